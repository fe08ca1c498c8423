/*
 * Builds and coordinates the questionnaire model for a project's financial effects.
 * InitializeModel parses the current fiscal year and creates each section with it: profile, EU
 * budget, cumulated AEGs, project, ongoing effects, coverage explanations, long-term effects and
 * closing. It adds each section to Data.Children and then subscribes to the sections' change
 * events. The handlers recompute which sections and questions are enabled through the
 * Set...Availability methods and then raise OnModelComponentsAvailabilityChanged.
 * InitializeBaseData and HandleBaseDataChanged copy shared base answers into the profile and push
 * a new fiscal year into every sub-model. Both depend on InitializeModel having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Modules.Finanzen.Models.LFinA;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Rendering;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    /// <summary>
    /// Every section is held in a public field or property and stays null until InitializeModel
    /// creates it. The availability methods below read and write these sections directly, so they
    /// all assume that initialization is complete.
    /// </summary>
    public class FinanzenModel : WfaModuleModel, IWfaModuleRenderDocx
    {
        #region Fields

        public Bedeckung Bedeckung;
        public ErlaeuterungFinanzielleAuswirkungen ErlaeuterungFinanzielleAuswirkungen;
        public EUBudget EUBudget;
        public LangfristigeAuswirkungen LangfristigeAuswirkungen;
        public LangfristigeFinanzielleAuswirkungen LangfristigeFinanzielleAuswirkungen;
        /// <summary>
        /// Holds the current fiscal year. InitializeModel sets it from the initialization data, and
        /// HandleBaseDataChanged replaces it. SetEUBudgetAvailability uses it as the base for the
        /// extra EU year entries LaufendesFinanzjahr + 5 and + 6.
        /// </summary>
        public int LaufendesFinanzjahr;
        /// <summary>
        /// Holds the two yes/no answers on whether a project and ongoing effects exist. Its two
        /// change events switch Projekt and LaufendeAuswirkungen on or off.
        /// </summary>
        public ProjektLaufendeAuswirkungenExist ProjektLaufendeAuswirkungenExist;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns a fixed display name for the module, independent of any model state.
        /// </summary>
        public override string Name
        {
            get { return "Finanzielle Auswirkungen"; }
        }

        public override string TypeId
        {
            // Returns a fixed type identifier string; it is not computed from the model.
            get { return "2000"; }
        }

        public Abschluss Abschluss { get; set; }

        public AegsKumuliert AegsKumuliert { get; set; }

        public BedeckungErlaeuterungen BedeckungErlaeuterungen { get; set; }

        public LaufendeAuswirkungen LaufendeAuswirkungen { get; set; }

        public Projekt Projekt { get; set; }

        /// <summary>
        /// True when at least one of the two effect sections is enabled. It throws
        /// NullReferenceException if read before InitializeModel has created both sections.
        /// </summary>
        public bool ProjektOrLaufendeAuswirkungenIsEnabled
        {
            get { return Projekt.IsEnabled || LaufendeAuswirkungen.IsEnabled; }
        }

        public ProfilDesVorhabens ProfilDesVorhabens { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Left empty because every section needs the fiscal year, which only arrives through
        /// InitializeModel.
        /// </summary>
        public FinanzenModel()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Copies the answers of base-data questions whose parent ID is "ProfilDesVorhabens" into
        /// the questions with the same ID in the profile section. It then applies the defaults.
        /// ProfilDesVorhabens must already exist, so this has to run after InitializeModel.
        /// </summary>
        public override void InitializeBaseData(IParentElement baseData)
        {
            // Only questions whose direct parent has that ID are taken; questions under any other
            // parent are ignored here.
            IEnumerable<IQuestion> baseDataIQuestionsFromProfilDesVorhabens = baseData.GetAllQuestions().Where(item => item.Parent.ID == "ProfilDesVorhabens");
            foreach (var question in baseDataIQuestionsFromProfilDesVorhabens)
            {
                // The lookup searches only the profile's direct children. A base question with no
                // matching ID there is skipped silently instead of raising an error.
                if (ProfilDesVorhabens.GetQuestionNonRecursive(question.ID) != null)
                {
                    ProfilDesVorhabens.GetQuestionNonRecursive(question.ID).SetAnswer(question.GetAnswer());
                }
            }

            // Runs after the answers are copied so the defaults and availabilities are derived
            // from the imported project type and size.
            SetDefaultValues();
        }

        public override void InitializeModel(object initializationData)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);


            int lfj;
            // The object's ToString result must parse as an int, otherwise
            // InvalidInitializationDataException is thrown. A null argument throws
            // NullReferenceException from ToString before the parse.
            if (!int.TryParse(initializationData.ToString(), out lfj))
            {
                throw new InvalidInitializationDataException(Resources.InvalidInitializationDataExceptionMessage);
            }

            // Stored before any section is built, because the sections below receive either this
            // field or the local lfj.
            LaufendesFinanzjahr = lfj; 

            // Base initialization receives the same raw object before any section is added to
            // Data.Children.
            base.InitializeModel(initializationData);


            // Erstelle die Elemente des Modells
            ProfilDesVorhabens = new ProfilDesVorhabens(lfj);
            // The order of the Add calls sets the order of the sections in Data.Children.
            Data.Children.Add(ProfilDesVorhabens);
            // AddErfolg is called right after the profile is attached, before any handler is
            // registered.
            ProfilDesVorhabens.AddErfolg();
            // This handler is attached right at creation; all other handlers are attached only
            // after every section exists, because they reach into several sections.
            ProfilDesVorhabens.VorhabensartChangedEvent += ProfilDesVorhabens_VorhabensartChangedEvent;

            // EUBudget must exist before AegsKumuliert, whose constructor reads
            // EUBudget.IsEnabled.
            EUBudget = new EUBudget(lfj);
            Data.Children.Add(EUBudget);

            AegsKumuliert = new AegsKumuliert(LaufendesFinanzjahr, EUBudget.IsEnabled);
            // The cumulated AEG section starts disabled, with all of its years disabled.
            // UpdateSumAvailability then runs against that state. SetAegsAvailability keeps it
            // disabled in every branch.
            AegsKumuliert.IsEnabled = false;
            foreach (var jahr in AegsKumuliert.Jahre)
            {
                jahr.IsEnabled = false;
            }
            AegsKumuliert.UpdateSumAvailability();
            Data.Children.Add(AegsKumuliert);

            // Created before Projekt and LaufendeAuswirkungen; its existence answers later drive
            // their IsEnabled flags.
            ProjektLaufendeAuswirkungenExist = new ProjektLaufendeAuswirkungenExist();
            Data.Children.Add(ProjektLaufendeAuswirkungenExist);
            // Both effect sections get the current fiscal year plus a fixed numeric argument (30
            // and 35) that is passed through unchanged.
            Projekt = new Projekt(LaufendesFinanzjahr, 30);
            Data.Children.Add(Projekt);
            LaufendeAuswirkungen = new LaufendeAuswirkungen(LaufendesFinanzjahr, 35, false);
            Data.Children.Add(LaufendeAuswirkungen);

            // These three sections receive this model itself, so they are created last, once the
            // sections they can reach through it already exist.
            BedeckungErlaeuterungen = new BedeckungErlaeuterungen(lfj, this);
            Data.Children.Add(BedeckungErlaeuterungen);

            LangfristigeFinanzielleAuswirkungen = new LangfristigeFinanzielleAuswirkungen(LaufendesFinanzjahr, this);
            Data.Children.Add(LangfristigeFinanzielleAuswirkungen);

            Abschluss = new Abschluss(this);
            Data.Children.Add(Abschluss);

            // Registriere die Eventhandler
            ProfilDesVorhabens.GroessenordnungChangedEvent += GroessenOrdnung_GroessenordnungChangedEvent;

            // From here on, the change events of the profile, cumulated AEGs, existence answers,
            // ongoing effects and project are wired to the handlers below.
            AegsKumuliert.AuswirkungsdauerChangedEvent += AegsKumuliert_AuswirkungsdauerChangedEvent;
            AegsKumuliert.RepraesentativesJahrChangedEvent += AegsKumuliert_RepraesentativesJahrChangedEvent;

            ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExistsChangedEvent += ProjektLaufendeAuswirkungenExists_LaufendeAuswirkungenExistsChangedEvent;
            ProjektLaufendeAuswirkungenExist.ProjektExistsChangedEvent += ProjektLaufendeAuswirkungenExists_ProjektExistsChangedEvent;

            LaufendeAuswirkungen.AegAuswahlChangedEvent += LaufendeAuswirkungen_AegAuswahlChangedEvent;
            LaufendeAuswirkungen.AuswirkungsdauerChangedEvent += LaufendeAuswirkungen_AuswirkungsdauerChangedEvent;
            LaufendeAuswirkungen.LangfristigeAuswirkungenChangedEvent += LaufendeAuswirkungen_LangfristigeAuswirkungenChangedEvent;
            LaufendeAuswirkungen.RepraesentativesJahrChangedEvent += LaufendeAuswirkungen_RepraesentativesJahrChangedEvent;

            Projekt.AegAuswahlChangedEvent += Projekt_AegAuswahlChangedEvent;
            Projekt.AuswirkungsdauerChangedEvent += Projekt_AuswirkungsdauerChangedEvent;
            Projekt.RepraesentativesJahrChangedEvent += Projekt_RepraesentativesJahrChangedEvent;
        }
        
        /// <summary>
        /// Walks every key/answer pair in the payload; only four keys are acted on and all others
        /// fall into the empty default. Pairs are applied in enumeration order, so a type change
        /// processed before a fiscal-year change sees the old year.
        /// </summary>
        public override void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // wenn sich an den relevanten Basisdaten etwas ändert müssen alle Items des Fragebogens aktualisiert werden
            foreach (var keyvalue in payload.BaseDataAnswers)
            {
                // Each case looks up the profile child by ID with First, which throws
                // InvalidOperationException if it is missing. The "as" cast yields null and then
                // throws NullReferenceException if the child has another type.
                switch (keyvalue.Key)
                {
                    case "Vorhabensbezeichnung":
                        (ProfilDesVorhabens.Children.First(item => item.ID == "Vorhabensbezeichnung") as TextQuestion).Answer = keyvalue.Value.Text;
                        break;
                    case "Einbringende_Stelle":
                        (ProfilDesVorhabens.Children.First(item => item.ID == "Einbringende_Stelle") as TextQuestion).Answer = keyvalue.Value.Text;
                        break;
                    case "Vorhabensart":
                        (ProfilDesVorhabens.Children.First(item => item.ID == "Vorhabensart") as TextQuestion).Answer = keyvalue.Value.Text;
                        // After the new type is written, the profile's IsEUVorhaben value is
                        // copied into the duration question of the ongoing-effects section.
                        LaufendeAuswirkungen.AuswirkungsdauerFrage.IsEUVorhaben = ProfilDesVorhabens.IsEUVorhaben;
                        if (ProfilDesVorhabens.IsEUVorhaben)
                        {
                            // EU types take the duration from the EU budget: the visible maximum
                            // becomes the number of editable EU years, and both the answer and
                            // Dauer become AnzahlJahre.
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.MaximalSichtbareDauer = EUBudget.EUHaushalt.BearbeitbareJahre.Count;
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer = EUBudget.EUHaushalt.AnzahlJahre.ToString();
                            LaufendeAuswirkungen.Dauer = EUBudget.EUHaushalt.AnzahlJahre;
                        }
                        else
                        {
                            // Non-EU types cap the visible duration at 5 and clamp the stored
                            // answer. For example, "7" becomes "5" and "3" stays "3". int.Parse
                            // throws if the answer is empty or not numeric.
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.MaximalSichtbareDauer = 5;
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer = Math.Min(int.Parse(LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer), 5).ToString();
                            LaufendeAuswirkungen.Dauer = int.Parse(LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer);
                        }
                        // Reapplies defaults and all availability rules for the new project type.
                        SetDefaultValues();
                        break;
                    case "Laufendes_Finanzjahr":
                        // short.Parse throws FormatException for non-numeric text and
                        // OverflowException for values outside the short range, leaving all later
                        // steps undone.
                        short neuesLaufendesFinanzjahr = short.Parse(keyvalue.Value.Text);
                        (ProfilDesVorhabens.Children.First(item => item.ID == "Laufendes_Finanzjahr") as YearQuestion).Answer = neuesLaufendesFinanzjahr;
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Das laufende Finanzjahr wurde von " + LaufendesFinanzjahr.ToString() + " auf " + neuesLaufendesFinanzjahr.ToString() + " geändert.");
                        // The model's own field, the two effect sections and their AEG matrices
                        // are switched to the new year first. The remaining sub-models follow in
                        // the order below.
                        LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
                        Projekt.LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
                        LaufendeAuswirkungen.LaufendesFinanzjahr = neuesLaufendesFinanzjahr;

                        // Aktualisiere jetzt auch sämtliche Teilberechnungsmodelle

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die AEG-Matrix (alt)...");
                        // Both the older AegMatrix and the newer AegMatrix2 are updated, each for
                        // the project and the ongoing effects.
                        Projekt.AegMatrix.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.AegMatrix.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die AEGs kumuliert...");
                        AegsKumuliert.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Personalaufwand
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Personalaufwand...");
                        Projekt.Personalaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.Personalaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Betrieblicher Sachaufwand
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Betrieblichen Sachaufwand...");
                        Projekt.BetrieblicherSachaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.BetrieblicherSachaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Werkleistungen
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Werkleistungen...");
                        Projekt.Werkleistungen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.Werkleistungen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Transferaufwand
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Transferaufwand...");
                        Projekt.Transferaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.Transferaufwand.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Investitionen
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Investitionen...");
                        Projekt.Investitionen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.Investitionen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Ertraege aus laufender Verwaltungstaetigkeit und Transfers
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Erträge aus der operativen Verwaltungstätigkeit und Transfers...");
                        Projekt.EoVT.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.EoVT.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Sonstige Aufwand (ehemals Fremdfinanzierungszinssatz)
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere Sonstige...");
                        Projekt.Sonstige.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.Sonstige.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Gesamtberechnung
                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die Gesamtberechnung...");
                        // Only the project section's Gesamtberechnung is updated here.
                        Projekt.Gesamtberechnung.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die AEG-Matrix (neu)...");
                        Projekt.AegMatrix2.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        LaufendeAuswirkungen.AegMatrix2.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die Bedeckung...");
                        BedeckungErlaeuterungen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere den EU-Haushalt...");

                        // The EU budget is moved to the new year before the duration is recomputed
                        // below, so the EU branch reads the year counts for the new year.
                        EUBudget.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        // Same duration rule as in the project-type case, now using the updated EU
                        // budget. A non-EU answer of "6" is clamped to "5".
                        if (ProfilDesVorhabens.IsEUVorhaben)
                        {
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.MaximalSichtbareDauer = EUBudget.EUHaushalt.BearbeitbareJahre.Count;
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer = EUBudget.EUHaushalt.AnzahlJahre.ToString();
                            LaufendeAuswirkungen.Dauer = EUBudget.EUHaushalt.AnzahlJahre;
                        }
                        else
                        {
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.MaximalSichtbareDauer = 5;
                            LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer = Math.Min(int.Parse(LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer), 5).ToString();
                            LaufendeAuswirkungen.Dauer = int.Parse(LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer);
                        }

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die langfristigen Auswirkungen...");
                        // Long-term effects are updated after the EU duration adjustment and
                        // before the investment recalculation.
                        LangfristigeFinanzielleAuswirkungen.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);

                        LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Aktualisiere die Berechnungen der Investitionen...");
                        // For each enabled investment section, every completed investment is reset
                        // with SetFinanzierungshaushalt(0) and recalculated, and then the section
                        // totals are recalculated. Disabled sections are left untouched.
                        if (Projekt.Investitionen.IsEnabled)
                        {
                            foreach (var investition in Projekt.Investitionen.GetaetigteInvestitionen)
                            {
                                investition.SetFinanzierungshaushalt(0);
                                investition.UpdateCalculations();
                            }

                            Projekt.Investitionen.UpdateCalculations();
                        }

                        if (LaufendeAuswirkungen.Investitionen.IsEnabled)
                        {
                            foreach (var investition in LaufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                            {
                                investition.SetFinanzierungshaushalt(0);
                                investition.UpdateCalculations();
                            }

                            LaufendeAuswirkungen.Investitionen.UpdateCalculations();
                        }

                        // The closing section is moved to the new year last, after every other
                        // sub-model.
                        Abschluss.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
                        break;
                    default:
                        break;
                }
            }

            // Logged once after all pairs are processed, even when no pair matched any case.
            LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Die Änderungen der Basisdaten wurden vom Modul Finanzen verarbeitet.");
        }

        /// <summary>
        /// Recalculates coverage and then the long-term funding budgets before rendering;
        /// PrepareForSave runs the same two steps in the same order.
        /// </summary>
        public override void PrepareForRender()
        {
            BedeckungErlaeuterungen.UpdateCalculations();

            LangfristigeFinanzielleAuswirkungen.UpdateFinanzierungshaushalte(false);
        }

        /// <summary>
        /// Same two steps as PrepareForRender, so saved and rendered data come from one
        /// calculation.
        /// </summary>
        public override void PrepareForSave()
        {
            BedeckungErlaeuterungen.UpdateCalculations();

            LangfristigeFinanzielleAuswirkungen.UpdateFinanzierungshaushalte(false);
        }

        /// <summary>
        /// Forwards the event as an availability change whose source is the cumulated AEG section;
        /// no availability is recomputed here.
        /// </summary>
        private void AegsKumuliert_AuswirkungsdauerChangedEvent(object sender, AuswirkungsdauerChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, AegsKumuliert));
        }

        private void AegsKumuliert_RepraesentativesJahrChangedEvent(object sender, RepraesentativesJahrChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, AegsKumuliert));
        }

        /// <summary>
        /// SetAegsAvailability sets LaufendeAuswirkungen.IsEnabled, which
        /// SetLangfristigeFinanzielleAuswirkungenAvailability reads. That method sets
        /// LangfristigeFinanzielleAuswirkungen.IsEnabled, which SetExterneFaktorenAvailability
        /// reads. The calls must therefore stay in this order.
        /// </summary>
        private void GroessenOrdnung_GroessenordnungChangedEvent(object sender, GroessenordnungChangedEventArgs e)
        {
            // Aendert sich die Grössenordnung, dann kann sich die Sichtbarkeit von Elementen verringern, d.h. es müssen auch die sichtbaren andern Eingabeschichten von diesem Ereignis aktualisiert werden
            SetAegsAvailability();
            SetLangfristigeFinanzielleAuswirkungenAvailability();
            SetExterneFaktorenAvailability();
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, ProfilDesVorhabens));
        }

        /// <summary>
        /// Forwards changes of the ongoing-effects section unchanged, with that section as the
        /// source.
        /// </summary>
        private void LaufendeAuswirkungen_AegAuswahlChangedEvent(object sender, AegAuswahlChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, LaufendeAuswirkungen));
        }

        private void LaufendeAuswirkungen_AuswirkungsdauerChangedEvent(object sender, AuswirkungsdauerChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, LaufendeAuswirkungen));
        }

        /// <summary>
        /// A changed answer on long-term effects can switch the long-term section on or off, so its
        /// availability and then the external factors are recomputed before notifying.
        /// </summary>
        private void LaufendeAuswirkungen_LangfristigeAuswirkungenChangedEvent(object sender, LangfristigeAuswirkungenChangedEventArgs e)
        {
            SetLangfristigeFinanzielleAuswirkungenAvailability();
            SetExterneFaktorenAvailability();
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, LaufendeAuswirkungen));
        }

        private void LaufendeAuswirkungen_RepraesentativesJahrChangedEvent(object sender, RepraesentativesJahrChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, LaufendeAuswirkungen));
        }

        /// <summary>
        ///     Wenn sich die Vorhabensart ändert, muss sichergestellt werden, dass alle noch sichtbaren
        ///     Eingabeschichten der Datenmodelle ihre Verfügbarkeit aktualisieren
        /// </summary>
        /// <param name="sender">
        ///     Ereignisauslöser
        /// </param>
        /// <param name="e">
        ///     Übergabeargumente
        /// </param>
        private void ProfilDesVorhabens_VorhabensartChangedEvent(object sender, VorhabensartChangedEventArgs e)
        {
            // Unlike a size change, a type change also recomputes duration, EU budget and size
            // availability. The AEG call still comes before the long-term and external-factor
            // calls that depend on it.
            SetAegsAvailability();
            SetAuswirkungsdauerAvailability();
            SetEUBudgetAvailability();
            SetGroessenordnungAvailability();
            SetLangfristigeFinanzielleAuswirkungenAvailability();
            SetExterneFaktorenAvailability();
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, ProfilDesVorhabens));
        }

        /// <summary>
        /// The project handlers only forward the event, with the project section as the source.
        /// </summary>
        private void Projekt_AegAuswahlChangedEvent(object sender, AegAuswahlChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, Projekt));
        }

        private void Projekt_AuswirkungsdauerChangedEvent(object sender, AuswirkungsdauerChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, Projekt));
        }

        private void Projekt_RepraesentativesJahrChangedEvent(object sender, RepraesentativesJahrChangedEventArgs e)
        {
            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, Projekt));
        }

        /// <summary>
        /// The ongoing-effects section is enabled from the event before its AEGs are refreshed. The
        /// long-term and external-factor rules are then recomputed because both read
        /// LaufendeAuswirkungen.IsEnabled.
        /// </summary>
        private void ProjektLaufendeAuswirkungenExists_LaufendeAuswirkungenExistsChangedEvent(object sender, LaufendeAuswirkungenExistsChangedEventArgs e)
        {
            LaufendeAuswirkungen.IsEnabled = e.ItemIsAvailable;
            LaufendeAuswirkungen.SetAegsAvailability();

            SetLangfristigeFinanzielleAuswirkungenAvailability();
            SetExterneFaktorenAvailability();

            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, ProjektLaufendeAuswirkungenExist));
        }

        /// <summary>
        /// Only the project section is toggled; no long-term rule reads Projekt, so nothing further
        /// is recomputed.
        /// </summary>
        private void ProjektLaufendeAuswirkungenExists_ProjektExistsChangedEvent(object sender, ProjektExistsChangedEventArgs e)
        {
            Projekt.IsEnabled = e.ItemIsAvailable;
            Projekt.SetAegsAvailability();

            OnModelComponentsAvailabilityChanged(new ModelComponentsAvailabilityChangedEventArgs(e, ProjektLaufendeAuswirkungenExist));
        }

        /// <summary>
        ///     In diesem Handler wird sichergestellt, wer welchen Eingabeschichten wie aktualisiert werden muss
        /// </summary>
        internal void SetAegsAvailability()
        {
            // Every branch disables AegsKumuliert and refreshes its years. The branches differ
            // only in how the existence question, the two effect sections and the coverage section
            // are enabled.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Vorhaben gemäß § 58 Abs. 2
            if (ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" ||
                ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" ||
                ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner"
                )
            {
                AegsKumuliert.IsEnabled = false;
                AegsKumuliert.SetJahrAvailability();

                // For the § 58/59/60 types, the existence question is enabled only when the size
                // is Ueber100000Euro. The two effect sections then follow the stored existence
                // answers.
                ProjektLaufendeAuswirkungenExist.IsEnabled = ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro;

                Projekt.IsEnabled = ProjektLaufendeAuswirkungenExist.ProjektExists;
                Projekt.SetAegsAvailability();

                LaufendeAuswirkungen.IsEnabled = ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists;
                LaufendeAuswirkungen.SetAegsAvailability();

                // Bedeckung wird hier gesetzt, da auf ein GroessenOrdnungChangedEvent umsonst aktualisiert wird.
                BedeckungErlaeuterungen.IsEnabled = true;
            }
            // EU-Vorhaben
            if (ProfilDesVorhabens.Vorhabensart == "EU-Richtlinie" ||
                ProfilDesVorhabens.Vorhabensart == "EU, sonstiges Vorhaben" ||
                ProfilDesVorhabens.Vorhabensart == "EU-Verordnung" ||
                ProfilDesVorhabens.Vorhabensart == "EU-Beschluss")
            {
                // This EU check is a separate if, and the size branches below are chained to it
                // with else if. An EU type skips the size branches, while a § 58/59/60 type,
                // already handled above, also runs the size branch that matches its Groesse.
                AegsKumuliert.IsEnabled = false;
                AegsKumuliert.SetJahrAvailability();

                ProjektLaufendeAuswirkungenExist.IsEnabled = false;
                // EU types have no project part, so the answer and the flag are forced to "no" and
                // the project section is disabled.
                ProjektLaufendeAuswirkungenExist.ProjektExistsQuestion.Answer = false;
                ProjektLaufendeAuswirkungenExist.ProjektExists = false;

                Projekt.IsEnabled = false;
                Projekt.SetAegsAvailability();

                // Ongoing effects are forced to exist and enabled. The duration equals the number
                // of editable EU years, so 7 editable years gives answer "7" and Dauer 7.
                ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExistsQuestion.Answer = true;
                ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists = true;
                LaufendeAuswirkungen.IsEnabled = true;
                LaufendeAuswirkungen.AuswirkungsdauerFrage.MaximalSichtbareDauer = EUBudget.EUHaushalt.BearbeitbareJahre.Count;
                LaufendeAuswirkungen.AuswirkungsdauerFrage.Answer = EUBudget.EUHaushalt.BearbeitbareJahre.Count.ToString();
                LaufendeAuswirkungen.Dauer = EUBudget.EUHaushalt.BearbeitbareJahre.Count;

                // Bedeckung wird hier gesetzt, da auf ein GroessenOrdnungChangedEvent umsonst aktualisiert wird.
                BedeckungErlaeuterungen.IsEnabled = true;
            }
            // Unter 100.000 Euro
            else if (ProfilDesVorhabens.Groesse == Util.Groessenordnung.Unter100000Euro)
            {
                // Below the size threshold, every effect section and the coverage section are
                // disabled, whatever the stored existence answers say.
                AegsKumuliert.IsEnabled = false;
                AegsKumuliert.SetJahrAvailability();

                ProjektLaufendeAuswirkungenExist.IsEnabled = false;

                Projekt.IsEnabled = false;
                Projekt.SetAegsAvailability();

                LaufendeAuswirkungen.IsEnabled = false;
                LaufendeAuswirkungen.SetAegsAvailability();

                // Bedeckung wird hier gesetzt, da auf ein GroessenOrdnungChangedEvent umsonst aktualisiert wird.
                BedeckungErlaeuterungen.IsEnabled = false;
            }
            // Über 100.000
            else if (ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
            {
                // Above the threshold, the existence question is shown and each effect section
                // follows its stored existence answer.
                AegsKumuliert.IsEnabled = false;
                AegsKumuliert.SetJahrAvailability();

                ProjektLaufendeAuswirkungenExist.IsEnabled = true;

                Projekt.IsEnabled = ProjektLaufendeAuswirkungenExist.ProjektExists;
                Projekt.SetAegsAvailability();

                LaufendeAuswirkungen.IsEnabled = ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists;
                LaufendeAuswirkungen.SetAegsAvailability();

                // Bedeckung wird hier gesetzt, da auf ein GroessenOrdnungChangedEvent umsonst aktualisiert wird.
                BedeckungErlaeuterungen.IsEnabled = true;
            }
        }

        /// <summary>
        ///     Laut Vorgabe ist die Auswirkungsdauer bei EU-Vorhaben automatisch anzugeben, daher wird
        ///     die Sichtbarkeit der Eingabeschicht über diese Methode angepasst
        /// </summary>
        internal void SetAuswirkungsdauerAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // EU types disable the duration question in the ongoing-effects section, whose value
            // is set from the EU budget elsewhere; all other types enable it. First throws if no
            // child has the ID "Auswirkungsdauer".
            switch (ProfilDesVorhabens.Vorhabensart)
            {
                case "EU-Richtlinie":
                case "EU, sonstiges Vorhaben":
                case "EU-Verordnung":
                case "EU-Beschluss":
                    (LaufendeAuswirkungen.Children.First(item => item.ID == "Auswirkungsdauer")).IsEnabled = false;
                    break;
                default:
                    (LaufendeAuswirkungen.Children.First(item => item.ID == "Auswirkungsdauer")).IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        ///     Hiermit wird die initiale Sichtbarkeit und Belegung einiger Eingabeschichten vorgenommen
        /// </summary>
        public void SetDefaultValues()
        {
            // Vorhaben gemäß § 58 Abs. 2
            if (ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" ||
                ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" ||
                ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner"
                )
            {
                // For the § 58/59/60 types, the size answer is set to false and Groesse is fixed
                // to Ueber100000Euro before the availability calls. This lets SetAegsAvailability
                // take the above-threshold branch.
                ProfilDesVorhabens.groessenordnungFrage.Answer = false;
                ProfilDesVorhabens.Groesse = Util.Groessenordnung.Ueber100000Euro;

                SetAegsAvailability();
                SetEUBudgetAvailability();
                SetGroessenordnungAvailability();
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                SetExterneFaktorenAvailability();
            }
            // EU-Vorhaben
            if (ProfilDesVorhabens.Vorhabensart == "EU-Richtlinie" ||
                ProfilDesVorhabens.Vorhabensart == "EU, sonstiges Vorhaben" ||
                ProfilDesVorhabens.Vorhabensart == "EU-Verordnung" ||
                ProfilDesVorhabens.Vorhabensart == "EU-Beschluss")
            {
                // EU types additionally set IsEUVorhaben to true. This method never sets it back
                // to false for other types.
                ProfilDesVorhabens.groessenordnungFrage.Answer = false;
                ProfilDesVorhabens.IsEUVorhaben = true;
                ProfilDesVorhabens.Groesse = Util.Groessenordnung.Ueber100000Euro;

                SetAegsAvailability();
                SetEUBudgetAvailability();
                SetAuswirkungsdauerAvailability();
                SetGroessenordnungAvailability();
                SetLangfristigeFinanzielleAuswirkungenAvailability();
                SetExterneFaktorenAvailability();
            }

            // Wenn die Auswirkungsdauer noch nicht besetzt ist, dann wird sie auf 1 gesetzt
            var auswirkungsdauerFrage = (AuswirkungsdauerFrage)Projekt.Children.First(Question => Question.ID == "Auswirkungsdauer");
            // An empty project duration becomes "1" with Dauer 1. The property-changed handler is
            // then called directly, so dependent state updates as it would after a user edit.
            if (string.IsNullOrEmpty(auswirkungsdauerFrage.Answer))
            {
                auswirkungsdauerFrage.Answer = 1.ToString();
                Projekt.Dauer = 1;
                Projekt.AuswirkungsdauerFrage_PropertyChanged(Projekt.AuswirkungsdauerFrage, new PropertyChangedEventArgs("Answer"));
            }
            // Wenn das repräsentative Jahr noch nicht besetzt ist, dann wird es auf Nein gesetzt
            var repraesentativesJahrProjektFrage =
                (YesNoUnknownQuestion)Projekt.Children.First(question => question.ID == "Repraesentatives_Jahr");
            // The answer is a nullable bool; only null is replaced, and an existing true or false
            // is kept.
            if (!repraesentativesJahrProjektFrage.Answer.HasValue)
            {
                repraesentativesJahrProjektFrage.Answer = false;
                Projekt.RepraesentativesJahr =  YesNoUndefined.No;
                Projekt.RepraesentativesJahrFrage_PropertyChanged(LaufendeAuswirkungen.RepraesentativesJahrFrage, new PropertyChangedEventArgs("Answer"));
            }

            // Wenn die Auswirkungsdauer noch nicht besetzt ist, dann wird sie auf 5 gesetzt
            auswirkungsdauerFrage = (AuswirkungsdauerFrage)LaufendeAuswirkungen.Children.First(Question => Question.ID == "Auswirkungsdauer");
            // An empty ongoing-effects duration defaults to "5" with Dauer 5, again followed by a
            // direct handler call.
            if (string.IsNullOrEmpty(auswirkungsdauerFrage.Answer))
            {
                auswirkungsdauerFrage.Answer = 5.ToString();
                LaufendeAuswirkungen.Dauer = 5;
                LaufendeAuswirkungen.AuswirkungsdauerFrage_PropertyChanged(Projekt.AuswirkungsdauerFrage, new PropertyChangedEventArgs("Answer"));
            }

            // Wenn das repräsentative Jahr noch nicht besetzt ist, dann wird es auf Nein gesetzt
            var repraesentativesJahrLaufendeAuswirkungenFrage =
                (YesNoUnknownQuestion)LaufendeAuswirkungen.Children.First(question => question.ID == "Repraesentatives_Jahr");
            if (!repraesentativesJahrLaufendeAuswirkungenFrage.Answer.HasValue)
            {
                repraesentativesJahrLaufendeAuswirkungenFrage.Answer = false;
                LaufendeAuswirkungen.RepraesentativesJahr = YesNoUndefined.No;
                LaufendeAuswirkungen.RepraesentativesJahrFrage_PropertyChanged(LaufendeAuswirkungen.RepraesentativesJahrFrage, new PropertyChangedEventArgs("Answer"));
            }

            // The profile's EU question availability is set first; the EU budget availability then
            // runs once more at the end, after all of the above.
            ProfilDesVorhabens.SetEUVorhabenQuestionAvailability();

            SetEUBudgetAvailability();
        }

        internal void SetEUBudgetAvailability()
        {
            // The EU budget section is enabled exactly when the project is an EU project. The
            // coverage layout is then switched between 5 and 7 year columns.
            EUBudget.IsEnabled = ProfilDesVorhabens.IsEUVorhaben;

            if (!ProfilDesVorhabens.IsEUVorhaben)
            {
                // Non-EU: the EU flag is cleared on the coverage section and on each of its
                // entries.
                BedeckungErlaeuterungen.BedeckungBund.IsEUVorhaben = false;
                foreach (var neueBedeckung in BedeckungErlaeuterungen.BedeckungBund.Bedeckungen)
                {
                    neueBedeckung.IsEUVorhaben = false;
                }

                // A 7-entry list is reduced to 5 by removing the entries numbered
                // LaufendesFinanzjahr + 5 and + 6. A list of any other length is left as it is.
                if (BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Count == 7)
                {
                    var summe1 = BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.FirstOrDefault(j =>
                        j.Number == LaufendesFinanzjahr + 5);
                    var summe2 = BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.FirstOrDefault(j =>
                        j.Number == LaufendesFinanzjahr + 6);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Remove(summe1);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Remove(summe2);
                }
                if (BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Count == 7)
                {
                    var summe1 = BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.FirstOrDefault(j =>
                        j.Number == LaufendesFinanzjahr + 5);
                    var summe2 = BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.FirstOrDefault(j =>
                        j.Number == LaufendesFinanzjahr + 6);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Remove(summe1);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Remove(summe2);
                }
                if (BedeckungErlaeuterungen.BedeckungBund.Bedeckungen.Count == 1)
                {
                    // A sole coverage entry with 12 children loses "Betrag6" and "Betrag7",
                    // leaving 10. Other layouts are not changed.
                    if (BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Count == 12)
                    {
                        // 'EU-spezifischer'-Eintrag mit der Jahreszahl LFJ+5

                        var betrag1 = BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.FirstOrDefault(j => j.ID == "Betrag6");
                        var betrag2 = BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.FirstOrDefault(j => j.ID == "Betrag7");
                        BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Remove(betrag1);
                        BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Remove(betrag2);
                    }
                }
            }
            else
            {

                // EU: the flag is set on the coverage section and each entry.
                BedeckungErlaeuterungen.BedeckungBund.IsEUVorhaben = true;
                foreach (var neueBedeckung in BedeckungErlaeuterungen.BedeckungBund.Bedeckungen)
                {
                    neueBedeckung.IsEUVorhaben = true;
                }

                // A 5-entry list grows to 7 with the years LaufendesFinanzjahr + 5 and + 6. The
                // count checks make repeated calls idempotent: a list already at 7 gets no
                // duplicates.
                if (BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Count == 5)
                {
                    var summe1 = new BedeckungBundNeuKontrollSummeJahr(LaufendesFinanzjahr + 5);
                    var summe2 = new BedeckungBundNeuKontrollSummeJahr(LaufendesFinanzjahr + 6);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Add(summe1);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsKontrollsummen.Add(summe2);
                }
                if (BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Count == 5)
                {
                    var summe1 = new BedeckungBundSummenJahr(LaufendesFinanzjahr + 5);
                    var summe2 = new BedeckungBundSummenJahr(LaufendesFinanzjahr + 6);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Add(summe1);
                    BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen.Add(summe2);
                }
                if (BedeckungErlaeuterungen.BedeckungBund.Bedeckungen.Count == 1)
                {
                    // The two EU year amounts are added only to a single coverage entry that has
                    // exactly 10 children, so other layouts stay unchanged.
                    if (BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Count == 10)
                    {
                        // 'EU-spezifischer'-Eintrag mit der Jahreszahl LFJ+5

                        var neubetrag1 = new DecimalQuestion(21, 2) { ID = "Betrag6", Query = "Betrag 6" };
                        var neubetrag2 = new DecimalQuestion(21, 2) { ID = "Betrag7", Query = "Betrag 7" };
                        BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Add(neubetrag1);
                        BedeckungErlaeuterungen.BedeckungBund.Bedeckungen[0].Children.Add(neubetrag2);
                    }
                }

            }

            // The content-positioning part is enabled only for EU projects. The cover-sheet
            // summary is enabled and mandatory unless the profile reports IsNonVorblattVorhaben.
            Abschluss.InhaltlichePositionierung.IsEnabled = ProfilDesVorhabens.IsEUVorhaben;
            Abschluss.ZusammenfassungVorblatt.IsEnabled = !ProfilDesVorhabens.IsNonVorblattVorhaben;
            Abschluss.ZusammenfassungVorblatt.IsMandatory = !ProfilDesVorhabens.IsNonVorblattVorhaben;
        }

        /// <summary>
        ///     Laut Vorgabe ist für die Angabe der externen Faktoren die Grössenordnung des Vorhabens
        ///     auszuschlaggeben, falls es keine Finanziellen Auswirkungen gibt
        /// </summary>
        internal void SetExterneFaktorenAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Each path ends in the section's own parameterless SetExterneFaktorenAvailability.
            // That section decides its external-factor availability itself, after its IsEnabled
            // flag has been set.
            if (!LangfristigeFinanzielleAuswirkungen.IsEnabled)
            {
                LangfristigeFinanzielleAuswirkungen.SetExterneFaktorenAvailability();
            }
            // Wenn der Abschnitt 'LFinAus' sichtbar ist
            else
            {
                if ((LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == false
                     && ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro &&
                     LaufendeAuswirkungen.LangfristigeAuswirkungen == YesNoUndefined.Yes) ||
                    ProfilDesVorhabens.Groesse == Util.Groessenordnung.Unter100000Euro && LaufendeAuswirkungen.LangfristigeAuswirkungen == YesNoUndefined.Yes)
                {
                    LangfristigeFinanzielleAuswirkungen.SetExterneFaktorenAvailability();
                }
                else
                {
                    LangfristigeFinanzielleAuswirkungen.SetExterneFaktorenAvailability();
                }
            }
        }

        /// <summary>
        ///     Hiermit wird die Verfügbarkeit der Grössenordnung in Abhängigkeit der Vorhabensart angepasst
        /// </summary>
        internal void SetGroessenordnungAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // The size question is disabled for the EU types and the § 58/59/60 types, the same
            // types for which SetDefaultValues fixes Groesse to Ueber100000Euro. It is enabled for
            // every other type. First throws if no child has the ID "Groessenordnung".
            switch (ProfilDesVorhabens.Vorhabensart)
            {
                case "EU-Richtlinie":
                case "EU, sonstiges Vorhaben":
                case "EU-Verordnung":
                case "EU-Beschluss":
                    ProfilDesVorhabens.Children.First(item => item.ID == "Groessenordnung").IsEnabled = false;
                    break;

                case "Vorhaben gemäß § 58 Abs. 2 BHG 2013":
                case "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                case "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner":
                    ProfilDesVorhabens.Children.First(item => item.ID == "Groessenordnung").IsEnabled = false;
                    break;
                default:
                    ProfilDesVorhabens.Children.First(item => item.ID == "Groessenordnung").IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        ///     In diesem Handler wird sichergestellt, wer welchen Eingabeschichtengruppen wie aktualisiert
        ///     werden muss
        /// </summary>
        internal void SetLangfristigeFinanzielleAuswirkungenAvailability()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // A disabled ongoing-effects section always disables the long-term section, whatever
            // the project type.
            if (!LaufendeAuswirkungen.IsEnabled == true)
            {
                LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
            }
            else
            {
                // Vorhaben gemäß § 58 Abs. 2 und EU-Vorhaben
                if (ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" ||
                    ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" ||
                    ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner" ||
                    ProfilDesVorhabens.Vorhabensart == "EU-Richtlinie" ||
                    ProfilDesVorhabens.Vorhabensart == "EU, sonstiges Vorhaben" ||
                    ProfilDesVorhabens.Vorhabensart == "EU-Verordnung" ||
                    ProfilDesVorhabens.Vorhabensart == "EU-Beschluss")
                {
                    // For the § 58/59/60 and EU types, both the long-term question in the
                    // ongoing-effects section and the long-term section itself are disabled.
                    LaufendeAuswirkungen.Children.First(item => item.ID == "Langfr_Ausw_Exist").IsEnabled = false;
                    LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
                }
                else 
                {
                    LaufendeAuswirkungen.Children.First(item => item.ID == "Langfr_Ausw_Exist").IsEnabled = true;
                    // For other types the question is shown. The section is enabled only for a Yes
                    // answer combined with Ueber100000Euro. For example, Yes with Unter100000Euro,
                    // or an undefined answer, leaves it disabled.
                    if (LaufendeAuswirkungen.LangfristigeAuswirkungen == YesNoUndefined.Yes)
                    {
                        LangfristigeFinanzielleAuswirkungen.IsEnabled = ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro;
                    }
                    else
                    {
                        LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Rendering is delegated to RenderFinanzenModel, which receives the requested category and
        /// this model. It returns an array of OpenXml element lists.
        /// </summary>
        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            return RenderFinanzenModel.GetDocumentParts(Category, this);
        }

        #endregion Methods
    }
}
