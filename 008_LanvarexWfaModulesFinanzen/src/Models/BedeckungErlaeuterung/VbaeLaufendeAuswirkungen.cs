/*
 * Builds the per-year VBAE table for the running effects (LaufendeAuswirkungen) of the
 * FinanzenModel, with one Verwendungsgruppe row per distinct group name and a per-year total in
 * Gesamt. UpdateCalculations rebuilds the rows and totals from scratch on every call, using the
 * Koerperschaft to pick values through GetVbaes. It reads either one representative year, copied
 * into each year of the duration, or each year on its own. The number of years is the EU or
 * standard period, capped by Dauer. UpdateLaufendesFinanzjahr only relabels years and does not
 * recompute amounts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Repraesentiert den zweiten Teil der Tabelle "Berechnung des notwendigen Finanzbedarfs (Gesamtbedarf):
    /// Vollbeschaeftigen-Aequivalente"
    /// </summary>
    public class VbaeLaufendeAuswirkungen : ParentElement
    {
        public override string Name
        {
            get
            {
                return Resources.VBAE;
            }
        }

        /// <summary>
        /// Stored by the constructor without a check and dereferenced by UpdateCalculations and
        /// UpdateLaufendesFinanzjahr, so it must not be null.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        private List<decimal> gesamt;

        /// <summary>
        /// One total per year index, where index i belongs to JahresZahlen[i]. The setter only
        /// notifies when the reference changes, so the in-place Clear and Add calls in
        /// UpdateCalculations raise no change event for Gesamt.
        /// </summary>
        public List<decimal> Gesamt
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
        /// Passed to every GetVbaes call and so decides which values are counted. As a public
        /// field, changing it raises no notification and takes effect only on the next
        /// UpdateCalculations.
        /// </summary>
        public string Koerperschaft;

        protected int laufendesFinanzjahr;

        private List<int> jahresZahlen;

        /// <summary>
        /// Calendar year labels, where entry i is LaufendesFinanzjahr + i. The setter always
        /// notifies, even when the same list is assigned again.
        /// </summary>
        public List<int> JahresZahlen
        {
            get
            {
                return jahresZahlen;
            }
            set
            {
                jahresZahlen = value;
                RaisePropertyChanged(() => JahresZahlen);
            }
        }

        /// <summary>
        /// Setting this alone neither shifts JahresZahlen nor relabels the groups;
        /// UpdateLaufendesFinanzjahr does both.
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

        private bool vbaeLaufendeAuswirkungenExists;

        /// <summary>
        /// Written at the end of UpdateCalculations and true only when at least one item produced a
        /// non-zero VBAE value.
        /// </summary>
        public bool VbaeLaufendeAuswirkungenExists
        {
            get
            {
                return vbaeLaufendeAuswirkungenExists;
            }
            set
            {
                vbaeLaufendeAuswirkungenExists = value;
                RaisePropertyChanged(() => VbaeLaufendeAuswirkungenExists);
            }
        }

        private ObservableCollection<Verwendungsgruppe> verwendungsgruppen;

        /// <summary>
        /// Rows are matched by Name equality. They are created with the flag false, whereas
        /// VbaeProjekt creates its rows with true.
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
        /// Gesamt and JahresZahlen are sized with BetrachtungszeitraumEU whatever the project type.
        /// For a current year Y, JahresZahlen starts as Y, Y+1 and so on. The rows stay empty until
        /// UpdateCalculations runs.
        /// </summary>
        public VbaeLaufendeAuswirkungen(int laufendesFinanzjahr, FinanzenModel finanzenModel, string koerperschaft)
        {
            ID = "VbaeProjekt";
            UserFriendlyName = "Vollbeschäftigtenäquivalente";
            FinanzenModel = finanzenModel;

            Gesamt = new List<decimal>();
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                Gesamt.Add(decimal.Zero);
            }

            Koerperschaft = koerperschaft;
            LaufendesFinanzjahr = laufendesFinanzjahr;
            JahresZahlen = new List<int>();
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                JahresZahlen.Add(laufendesFinanzjahr + i);
            }

            Verwendungsgruppen = new ObservableCollection<Verwendungsgruppe>();
        }

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Keeps the existence flag from raising a model-level change event; every other
            // property name is decided by the base class.
            return (propertyName != ModelBase.GetPropertyName(() => VbaeLaufendeAuswirkungenExists)) && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Returns true when any non-zero VBAE value was found and stores the same result in
        /// VbaeLaufendeAuswirkungenExists.
        /// </summary>
        public bool UpdateCalculations()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            // The EU period replaces the standard one for EU projects, and every loop below also
            // caps it by Dauer.
            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            LaufendeAuswirkungen laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;
            bool laufendeAuswirkungenExists = false;

            // Rows are rebuilt from nothing, so calling this again does not add values twice.
            Verwendungsgruppen.Clear();

            // Only Jahre[0] is read here, and each item's value is added to every year up to
            // Min(Dauer, period). For example, with Dauer 3, a period of 5 and a value of 1.5,
            // years 0 to 2 each get 1.5 and years 3 and 4 get nothing from this item.
            if (laufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                Jahr personalaufwandJahr = laufendeAuswirkungen.Personalaufwand.Jahre[0] as Jahr;
                // A disabled representative year leaves the rows empty, and the method then
                // returns false.
                if (personalaufwandJahr.IsEnabled)
                {
                    // The filter compares the exact runtime type, so types derived from
                    // PersonalaufwandFallzahl are not picked up.
                    foreach (PersonalaufwandFallzahl personalaufwandFallzahl in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                    {
                        decimal vbaes = personalaufwandFallzahl.GetVbaes(Koerperschaft);

                        // Zero values are skipped, so they create no empty rows and do not set the
                        // flag.
                        if (vbaes != decimal.Zero)
                        {
                            laufendeAuswirkungenExists = true;

                            // Items sharing a group name add into one row instead of creating
                            // separate rows.
                            Verwendungsgruppe radio = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandFallzahl.Verwendungsgruppe);

                            // Verwendungsgruppe exisitert noch nicht
                            if (radio == null)
                            {
                                radio = new Verwendungsgruppe(false, LaufendesFinanzjahr);
                                radio.Name = personalaufwandFallzahl.Verwendungsgruppe;
                                Verwendungsgruppen.Add(radio);
                            }

                            // Betrag des repraesentativen Jahres wird in jedes Jahr der Dauer eingetragen
                            for (int i = 0; i < Math.Min(laufendeAuswirkungen.Dauer, betrachtungszeitraum); i++)
                            {
                                radio.Jahre[i].Betrag += vbaes;
                            }
                        }
                    }

                    // PersonalaufwandVbae items merge into the same rows as the Fallzahl items
                    // when their group names match.
                    foreach (PersonalaufwandVbae personalaufwandVbae in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                    {
                        decimal vbaes = personalaufwandVbae.GetVbaes(Koerperschaft);

                        if (vbaes != decimal.Zero)
                        {
                            laufendeAuswirkungenExists = true;

                            Verwendungsgruppe radio = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandVbae.Verwendungsgruppe);

                            // Verwendungsgruppe exisitert noch nicht
                            if (radio == null)
                            {
                                radio = new Verwendungsgruppe(false, LaufendesFinanzjahr);
                                radio.Name = personalaufwandVbae.Verwendungsgruppe;
                                Verwendungsgruppen.Add(radio);
                            }

                            // Betrag des repraesentativen Jahres wird in jedes Jahr der Dauer eingetragen
                            for (int i = 0; i < Math.Min(laufendeAuswirkungen.Dauer, betrachtungszeitraum); i++)
                            {
                                radio.Jahre[i].Betrag += vbaes;
                            }
                        }
                    }
                }
            }
            else
            {
                // Year by year: each year index reads its own Personalaufwand year and adds only
                // into the same index of a row.
                for (int jahr = 0; jahr < Math.Min(laufendeAuswirkungen.Dauer, betrachtungszeitraum); jahr++)
                {
                    Jahr personalaufwandJahr = laufendeAuswirkungen.Personalaufwand.Jahre[jahr] as Jahr;

                    // A disabled year contributes nothing, so its index keeps whatever the new
                    // rows start with.
                    if (personalaufwandJahr.IsEnabled)
                    {
                        foreach (PersonalaufwandFallzahl personalaufwandFallzahl in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                        {
                            decimal vbaes = personalaufwandFallzahl.GetVbaes(Koerperschaft);

                            if (vbaes != decimal.Zero)
                            {
                                laufendeAuswirkungenExists = true;

                                Verwendungsgruppe radio = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandFallzahl.Verwendungsgruppe);

                                // Verwendungsgruppe exisitert noch nicht
                                if (radio == null)
                                {
                                    radio = new Verwendungsgruppe(false, LaufendesFinanzjahr);
                                    radio.Name = personalaufwandFallzahl.Verwendungsgruppe;
                                    Verwendungsgruppen.Add(radio);
                                }

                                // For example, a row that gets 1.0 in year 0 and 2.0 in year 1
                                // holds those two values at indexes 0 and 1.
                                radio.Jahre[jahr].Betrag += vbaes;
                            }
                        }

                        foreach (PersonalaufwandVbae personalaufwandVbae in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                        {
                            decimal vbaes = personalaufwandVbae.GetVbaes(Koerperschaft);

                            if (vbaes != decimal.Zero)
                            {
                                laufendeAuswirkungenExists = true;

                                Verwendungsgruppe radio = Verwendungsgruppen.FirstOrDefault(element => element.Name == personalaufwandVbae.Verwendungsgruppe);

                                // Verwendungsgruppe exisitert noch nicht
                                if (radio == null)
                                {
                                    radio = new Verwendungsgruppe(false, LaufendesFinanzjahr);
                                    radio.Name = personalaufwandVbae.Verwendungsgruppe;
                                    Verwendungsgruppen.Add(radio);
                                }

                                radio.Jahre[jahr].Betrag += vbaes;
                            }
                        }
                    }
                }
            }

            Gesamt.Clear();

            // Gesamt gets 7 slots for EU projects and 5 otherwise. Only the first Min(Dauer,
            // period) slots are filled below, and the rest stay zero.
            int gesamtlaenge = 5;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                gesamtlaenge = 7;
            }

            for (int i = 0; i < gesamtlaenge; i++)
            {
                Gesamt.Add(decimal.Zero);
            }

            // Column sums across all rows. For example, rows holding 1.0 and 0.5 in year 0 give
            // Gesamt[0] = 1.5.
            foreach (Verwendungsgruppe verwendungsgruppe in Verwendungsgruppen)
            {
                for (int jahr = 0; jahr < Math.Min(laufendeAuswirkungen.Dauer, betrachtungszeitraum); jahr++)
                {
                    Gesamt[jahr] = Gesamt[jahr] + verwendungsgruppe.Jahre[jahr].Betrag;
                }
            }

            // Setting the property raises its change notification, which
            // DoRaiseModelPropertyChangedEvent keeps at the view level only.
            VbaeLaufendeAuswirkungenExists = laufendeAuswirkungenExists;
            return laufendeAuswirkungenExists;
        }

        /// <summary>
        /// Aktualisiert alle abhaengigen Properties bei aenderungen am laufenden FInanzjahr
        /// </summary>
        /// <param name="neuesFinanzjahr"></param>
        internal void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            LaufendesFinanzjahr = neuesFinanzjahr;

            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            // Each row shifts its own year labels; the stored amounts are left as they are.
            foreach (Verwendungsgruppe verwendungsgruppe in Verwendungsgruppen)
            {
                verwendungsgruppe.UpdateLaufendesFinanzjahr(neuesFinanzjahr);
            }

            // Assigning a new list makes the JahresZahlen setter notify. Its length follows the
            // current period, which can differ from the BetrachtungszeitraumEU length set by the
            // constructor.
            var neueJahre = new List<int>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                neueJahre.Add(neuesFinanzjahr + i);
            }
            JahresZahlen = neueJahre;
        }
    }
}
