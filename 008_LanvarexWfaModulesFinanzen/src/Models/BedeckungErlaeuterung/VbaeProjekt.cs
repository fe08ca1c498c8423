/*
 * Collects VBAE values from the project (Projekt) personnel-expense years of the FinanzenModel
 * into one Verwendungsgruppe row per distinct group name. Every value is added into the first
 * period of its row, and Gesamt is a single decimal total. UpdateCalculations clears and rebuilds
 * the rows on each call, reading years 0 to Dauer − 1 and using the Koerperschaft to pick values
 * through GetVbaes. LaufendesFinanzjahr is only handed to rows created later. The existence flag
 * and Gesamt are kept out of model-level change events.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Repräsentiert den ersten Teil der Tabelle "Berechnung des notwendigen Finanzbedarfs (Gesamtbedarf): Vollbeschaeftigten-Aequivalente (VBAE)"
    /// </summary>
    public class VbaeProjekt : ParentElement
    {
        public override string Name
        {
            get
            {
                return Resources.VBAE;
            }
        }

        /// <summary>
        /// Read on every UpdateCalculations call for Projekt, including its Dauer and personnel
        /// years; it must not be null.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        private decimal gesamt;

        /// <summary>
        /// A single sum over all rows; the setter notifies only when the value actually changes.
        /// </summary>
        public decimal Gesamt
        {
            get
            {
                return gesamt;
            }
            set
            {
                if (gesamt != value)
                {
                    gesamt = value;
                    RaisePropertyChanged(() => Gesamt);
                }
            }
        }

        /// <summary>
        /// Passed to every GetVbaes call and so decides which values are counted. Changing it takes
        /// effect only on the next UpdateCalculations.
        /// </summary>
        public string Koerperschaft;

        protected int laufendesFinanzjahr;

        /// <summary>
        /// Handed to each row created in UpdateCalculations. Changing it does not relabel rows that
        /// already exist.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        private bool vbaeProjektExists;

        /// <summary>
        /// True only when the last UpdateCalculations found a non-zero value for an item that has a
        /// group name.
        /// </summary>
        public bool VbaeProjektExists
        {
            get
            {
                return vbaeProjektExists;
            }
            set
            {
                vbaeProjektExists = value;
                RaisePropertyChanged(() => VbaeProjektExists);
            }
        }

        private ObservableCollection<Verwendungsgruppe> verwendungsgruppen;

        /// <summary>
        /// Rows are created with the flag true, whereas VbaeLaufendeAuswirkungen creates its rows
        /// with false.
        /// </summary>
        public ObservableCollection<Verwendungsgruppe> Verwendungsgruppen
        {
            get
            {
                return verwendungsgruppen;
            }
            set
            {
                verwendungsgruppen = value;
                RaisePropertyChanged(() => Verwendungsgruppen);
            }
        }

        /// <summary>
        /// No rows yet, and Gesamt stays zero until UpdateCalculations runs.
        /// </summary>
        public VbaeProjekt(int laufendesFinanzjahr, FinanzenModel finanzenModel, string koerperschaft)
        {
            ID = "VbaeProjekt";
            UserFriendlyName = "Vollbeschäftigtenäquivalente";
            FinanzenModel = finanzenModel;
            Koerperschaft = koerperschaft;
            LaufendesFinanzjahr = laufendesFinanzjahr;
            Verwendungsgruppen = new ObservableCollection<Verwendungsgruppe>();
        }

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Both the existence flag and Gesamt are kept from raising model-level change events;
            // other property names go to the base class.
            return (propertyName != ModelBase.GetPropertyName(() => VbaeProjektExists))
                && (propertyName != ModelBase.GetPropertyName(() => Gesamt))
                && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        public bool UpdateCalculations()
        {
            // Returns true when any non-zero value was found and stores the same result in
            // VbaeProjektExists.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            bool vbaeProjektExists = false;

            Projekt projekt = FinanzenModel.Projekt;

            Verwendungsgruppen.Clear();
            // The loop runs over Projekt.Dauer with no period cap. With Dauer 0 the rows stay
            // empty, Gesamt becomes 0 and the method returns false.
            for (int projektjahr = 0; projektjahr < FinanzenModel.Projekt.Dauer; projektjahr++)
            {
                Jahr personalaufwandJahr = projekt.Personalaufwand.Jahre[projektjahr] as Jahr;

                // Disabled project years are skipped entirely and add nothing to any row.
                if (personalaufwandJahr.IsEnabled)
                {
                    foreach (PersonalaufwandFallzahl personalaufwandFallzahl in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                    {
                        // Items without a group are skipped before GetVbaes, so they count toward
                        // neither the flag nor the total.
                        if (personalaufwandFallzahl.Verwendungsgruppe is null)
                        {
                            continue;
                        }

                        decimal vbaes = personalaufwandFallzahl.GetVbaes(Koerperschaft);

                        if (vbaes != decimal.Zero)
                        {
                            vbaeProjektExists = true;
                            // All years add into one row per name at index 0. For example, 1.0 in
                            // year 0 and 0.5 in year 1 for the same group give Jahre[0] = 1.5.
                            Verwendungsgruppe verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandFallzahl.Verwendungsgruppe);

                            // Verwendungsgruppe exisitert noch nicht
                            if (verwendungsgruppe is null)
                            {
                                verwendungsgruppe = new Verwendungsgruppe(true, LaufendesFinanzjahr);
                                verwendungsgruppe.Name = personalaufwandFallzahl.Verwendungsgruppe;
                                Verwendungsgruppen.Add(verwendungsgruppe);
                            }

                            // Der Wert steht immer im 1. Projektjahr, deshalb jeweils auf den gleichen Wert (firstperiod!) aufaddieren
                            verwendungsgruppe.Jahre[0].Betrag += vbaes;
                        }
                    }

                    // Only items whose runtime type is exactly PersonalaufwandVbae are matched,
                    // and they merge into the same rows as Fallzahl items that share a group name.
                    foreach (PersonalaufwandVbae personalaufwandVbae in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                    {
                        if (personalaufwandVbae.Verwendungsgruppe is null)
                        {
                            continue;
                        }

                        decimal vbaes = personalaufwandVbae.GetVbaes(Koerperschaft);

                        if (vbaes != decimal.Zero)
                        {
                            vbaeProjektExists = true;
                            Verwendungsgruppe verwendungsgruppe = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandVbae.Verwendungsgruppe);

                            // Verwendungsgruppe exisitert noch nicht
                            if (verwendungsgruppe is null)
                            {
                                verwendungsgruppe = new Verwendungsgruppe(true, LaufendesFinanzjahr);
                                verwendungsgruppe.Name = personalaufwandVbae.Verwendungsgruppe;
                                Verwendungsgruppen.Add(verwendungsgruppe);
                            }

                            // Der Wert steht immer im 1. Projektjahr, deshalb jeweils auf den gleichen Wert (firstperiod!) aufaddieren
                            verwendungsgruppe.Jahre[0].Betrag += vbaes;
                        }
                    }

                    // The total is set after processing an enabled year and again after the loop,
                    // so it also matches the cleared groups when no year is enabled.
                    // For example, groups holding 1.0 and 0.5 give 1.5.
                    Gesamt = Verwendungsgruppen.Sum(item => item.Jahre[0].Betrag);
                }
            }

            Gesamt = Verwendungsgruppen.Sum(item => item.Jahre[0].Betrag);
            // The flag is written after the total, and both reflect only this call's rebuilt rows.
            VbaeProjektExists = vbaeProjektExists;
            return vbaeProjektExists;
        }

        /// <summary>
        /// Aktualisiert alle abhaengigen Properties bei aenderungen am laufenden FInanzjahr
        /// </summary>
        /// <param name="neuesFinanzjahr"></param>
        internal void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Only the stored year changes here. Existing rows keep their years until the next
            // UpdateCalculations recreates them with the new value.
            LaufendesFinanzjahr = neuesFinanzjahr;
        }
    }
}
