/*
 * Specializes LaufendeAuswirkungen for a project. The constructor sets the maximum duration to 30,
 * relabels the base class's first two questions and appends a Gesamtberechnung section. The two
 * overrides react to Dauer and RepraesentativesJahr: they toggle one entry of the AEG selection
 * list and each AEG's enablement, year range and calculations. They also decide whether
 * Gesamtberechnung and the matrices are active. While Dauer is zero or less, both overrides leave
 * everything unchanged.
 */
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Resources = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public enum GesamtberechnungVisibility
    {
        None,
        Enabled,
        Disabled
    }

    public class Projekt : LaufendeAuswirkungen
    {
        /// <summary>
        /// Created and appended in the constructor; SetAegsAvailability enables it only for a Yes
        /// representative year, and then only as far as the project itself is enabled.
        /// </summary>
        public Gesamtberechnung Gesamtberechnung;

        public override string Name
        {
            get { return Resources.Projekt; }
        }

        // Überschreiben von SetAegsAvailability
        protected internal override void SetAegsAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            // Without a positive duration or a defined RepraesentativesJahr, every AEG and both
            // matrices keep their current state.
            if (Dauer > 0)
            {
                if (RepraesentativesJahr != YesNoUndefined.NotDefined)
                {
                    if (RepraesentativesJahr == YesNoUndefined.Yes)
                    {
                        foreach (var aeg in Aegs)
                        {
                            // The exact-type comparison sends subclasses of Sonstige to the else
                            // branch; Sonstige itself is always disabled here but still gets its
                            // year range and a recalculation.
                            if (aeg.GetType() == typeof (Sonstige))
                            {
                                aeg.IsEnabled = false;
                                aeg.SetJahrAvailability(Dauer, RepraesentativesJahr);
                                aeg.UpdateCalculations();
                            }
                            else
                            {
                                // An AEG is enabled only if its selection entry, whose ID is "Aeg"
                                // plus the AEG's ID, is answered yes and the project is enabled;
                                // First throws an InvalidOperationException when an AEG has no
                                // such entry.
                                aeg.IsEnabled = ((YesNoQuestion) AegAuswahlListe.Children.First(item => item.ID == "Aeg" + aeg.ID)).Answer && IsEnabled;
                                aeg.SetJahrAvailability(Dauer, RepraesentativesJahr);
                                aeg.UpdateCalculations();
                            }
                        }

                        Gesamtberechnung.IsEnabled = IsEnabled;

                        if (AegMatrix != null)
                        {
                            AegMatrix.UpdateAegMatrixesAvailability(true);
                        }
                    }
                    else
                    {
                        foreach (var aeg in Aegs)
                        {
                            aeg.IsEnabled = ((YesNoQuestion)AegAuswahlListe.Children.First(item => item.ID == "Aeg" + aeg.ID)).Answer && IsEnabled;
                            aeg.SetJahrAvailability(Dauer, RepraesentativesJahr);
                            aeg.UpdateCalculations();
                        }

                        // Without a representative year, Sonstige follows its selection like the
                        // other AEGs, Gesamtberechnung is switched off, and AegMatrix gets false
                        // plus year rows set from Dauer.
                        Gesamtberechnung.IsEnabled = false;

                        if (AegMatrix != null)
                        {
                            AegMatrix.UpdateAegMatrixesAvailability(false);
                            AegMatrix.SetYearRowAvailability(Dauer);
                        }
                    }
                    if (AegMatrix2 != null)
                        AegMatrix2.SetYearsAvailability(Dauer, RepraesentativesJahr);
                }
            }
        }

        protected internal override void SetAegAuswahlListeAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

            if (Dauer > 0)
            {
                if (RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    // The entry is addressed by position 6, not by ID, so reordering the list's
                    // children changes which entry is toggled; NotDefined leaves it as it is.
                    AegAuswahlListe.Children[6].IsEnabled = false;
                }
                else if (RepraesentativesJahr == YesNoUndefined.No)
                {
                    AegAuswahlListe.Children[6].IsEnabled = true;
                }
            }
        }

        // Konstruktor
        public Projekt(int laufendesFinanzjahr, int maximaleDauer)
            : base(laufendesFinanzjahr, maximaleDauer, true)
        {
            ID = "Projekt";
            UserFriendlyName = "Projekt";

            MaximaleDauer = 30;
            AuswirkungsdauerFrage.MaximalSichtbareDauer = 30;

            ((AuswirkungsdauerFrage) Children[0]).Query = Resources.Auswirkungsdauer_Projekt;
            ((AuswirkungsdauerFrage) Children[0]).HelpText = Hilfe.Help4;

            ((YesNoUnknownQuestion)Children[1]).Query = Resources.Projekt_Gesamtberechnung;
            ((YesNoUnknownQuestion)Children[1]).HelpText = Hilfe.Help14;
            ((YesNoUnknownQuestion) Children[1]).IsEnabled = false;

            // The casts above require the base constructor to put an AuswirkungsdauerFrage first
            // and a YesNoUnknownQuestion second; Gesamtberechnung is appended after them, so those
            // positions stay valid.
            Gesamtberechnung = new Gesamtberechnung(laufendesFinanzjahr, this);
            Children.Add(Gesamtberechnung);

            // First throws if the base class created no child with the ID "Langfr_Ausw_Exist".
            Children.First(item => item.ID == "Langfr_Ausw_Exist").IsEnabled = false;
        }
    }
}
