/*
 * Represents one year of the total net financing need, numbered by the year it stands for and
 * filled by NettofinanzierungGesamt.UpdateCalculations. Changing any of the four area parts
 * re-sums them into NettofinanzierungsbedarfGesamt. When the EU budget of the shared FinanzenModel
 * is enabled, that change also derives a separate EU total from the matching HaushaltOesterreich
 * year. That derivation reaches FinanzenModel through the parent reference set in the constructor.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using NumberedParentElement = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.NumberedParentElement;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    //Parent NettofinanzierungGesamt wird im Konstruktor an die Jahre übergeben,
    //Keine Benutzereingabe -> daher auch keine defaultvalues, etc
    public class NettofinanzierungGesamtJahr : NumberedParentElement
    {
        public override string Name
        {
            get
            {
                // Resources.Jahr is a format string whose first placeholder receives the year
                // number.
                return String.Format(Resources.Jahr, Number);
            }
        }

        /// <summary>
        /// Backing value of NettoFinanzierungGesamtEU; writing this public field directly skips the
        /// change event.
        /// </summary>
        public decimal nettoFinanzierungGesamtEU;

        public decimal NettoFinanzierungGesamtEU
        {
            get
            {
                return nettoFinanzierungGesamtEU;
            }
            set
            {
                if(nettoFinanzierungGesamtEU != value)
                {
                    nettoFinanzierungGesamtEU = value;
                    RaisePropertyChanged(() => this.NettoFinanzierungGesamtEU);
                }
            }
        }

        private decimal nettofinanzierungsbedarfBund;

        public decimal NettofinanzierungsbedarfBund
        {
            get
            {
                return nettofinanzierungsbedarfBund;
            }
            set
            {
                if (nettofinanzierungsbedarfBund != value)
                {
                    nettofinanzierungsbedarfBund = value;
                    RaisePropertyChanged(() => this.NettofinanzierungsbedarfBund);
                    // The re-sum runs after the field is stored because the sum reads the
                    // properties; an unchanged value skips both the event and the re-sum.
                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        private decimal nettofinanzierungsbedarfGemeinden;

        public decimal NettofinanzierungsbedarfGemeinden
        {
            get
            {
                return nettofinanzierungsbedarfGemeinden;
            }
            set
            {
                if (nettofinanzierungsbedarfGemeinden != value)
                {
                    nettofinanzierungsbedarfGemeinden = value;
                    RaisePropertyChanged(() => this.NettofinanzierungsbedarfGemeinden);
                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        private decimal nettofinanzierungsbedarfGesamt;

        public decimal NettofinanzierungsbedarfGesamt
        {
            get
            {
                return nettofinanzierungsbedarfGesamt;
            }
            set
            {
                if (nettofinanzierungsbedarfGesamt != value)
                {
                    nettofinanzierungsbedarfGesamt = value;
                    // Derived value with no cascade of its own; a value written here directly is
                    // overwritten the next time any part changes.
                    RaisePropertyChanged(() => this.NettofinanzierungsbedarfGesamt);
                }
            }
        }

        private decimal nettofinanzierungsbedarfLaender;

        public decimal NettofinanzierungsbedarfLaender
        {
            get
            {
                return nettofinanzierungsbedarfLaender;
            }
            set
            {
                if (nettofinanzierungsbedarfLaender != value)
                {
                    nettofinanzierungsbedarfLaender = value;
                    RaisePropertyChanged(() => this.NettofinanzierungsbedarfLaender);
                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        private decimal nettofinanzierungsbedarfSozialversicherungstraeger;

        public decimal NettofinanzierungsbedarfSozialversicherungstraeger
        {
            get
            {
                return nettofinanzierungsbedarfSozialversicherungstraeger;
            }
            set
            {
                if (nettofinanzierungsbedarfSozialversicherungstraeger != value)
                {
                    nettofinanzierungsbedarfSozialversicherungstraeger = value;
                    RaisePropertyChanged(() => this.NettofinanzierungsbedarfSozialversicherungstraeger);
                    UpdateNettofinanzierungsbedarfGesamt();
                }
            }
        }

        public NettofinanzierungGesamt NettofinanzierungGesamt { get; set; }

        public NettofinanzierungGesamtJahr(int jahr, NettofinanzierungGesamt parent) : base(jahr)
        {
            // UpdateNettofinanzierungsbedarfGesamt reaches FinanzenModel and its EUBudget through
            // this reference.
            NettofinanzierungGesamt = parent;
        }

        /// <summary>
        /// Laufendes Finanzjahr ändert sich um ein Jahr.
        /// </summary>
        /// <param name="neuesFinanzjahr"></param>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Only the number changes; the parts, Gesamt and EU total keep their values until a
            // part changes or UpdateNettofinanzierungsbedarfGesamt runs, so the EU total still
            // reflects the year number it was computed for.
            this.Number = neuesFinanzjahr;
        }

        public void UpdateNettofinanzierungsbedarfGesamt()
        {
            // Example: Bund 100, Gemeinden 20, Laender 50 and Sozialversicherungstraeger 30 give a
            // Gesamt of 200.
            NettofinanzierungsbedarfGesamt = NettofinanzierungsbedarfBund + NettofinanzierungsbedarfGemeinden + NettofinanzierungsbedarfLaender + NettofinanzierungsbedarfSozialversicherungstraeger;

            //bei Verknüpfung mit EUBudget aktualisiere "Nettofinanzierung gesamt EU"
            if (NettofinanzierungGesamt.FinanzenModel.EUBudget.IsEnabled)
            {
                //Rundung für koherente Ergebnisse
                decimal nettoPositionKofinanzierung = BedeckungErlaeuterungen.GetRoundedValue(NettofinanzierungGesamt.FinanzenModel.EUBudget.HaushaltOesterreich.Jahre.Single(jahr =>
                    jahr.Jahr == Number).NettopositionKofinanzierung * 1000000, 0);

                // NettopositionKofinanzierung is scaled by 1,000,000 and passed through
                // GetRoundedValue with 0. Single throws if HaushaltOesterreich has no year equal
                // to Number, or more than one. Only Bund and Laender are added: a scaled value of
                // 1,500,000 with Bund 100 and Laender 50 gives an EU total of 1,500,150, while
                // Gemeinden and Sozialversicherungstraeger are left out.
                NettoFinanzierungGesamtEU = nettoPositionKofinanzierung + NettofinanzierungsbedarfBund +
                                               NettofinanzierungsbedarfLaender;
            }
            else //kein eu budget, d.h. Summe bleibt leer
                NettoFinanzierungGesamtEU = decimal.Zero;
        }
    }
}
