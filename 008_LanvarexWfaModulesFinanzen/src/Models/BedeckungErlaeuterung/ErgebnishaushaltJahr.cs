/*
 * Holds one year's row: five expense categories and one income figure. AufwendungenGesamt sums the
 * five expenses, and Nettoergebnis is income minus that sum. Each amount setter raises change
 * notifications only when the value actually differs, and it also notifies every computed property
 * that depends on the amount. The row's year is the Number passed to the base constructor;
 * UpdateLaufendesFinanzjahr overwrites it.
 */
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class ErgebnishaushaltJahr : NumberedParentElement
    {
        private decimal betrieblicherSachaufwand;

        private decimal ertraege;

        private decimal personalaufwand;

        private decimal sonstigeAufwendungen;

        private decimal transferaufwand;

        private decimal werkleistungen;

        /// <summary>
        /// The year is passed to the base class as Number, which Name and the parent's matching
        /// rely on; the parent reference is kept in Ergebnishaushalt.
        /// </summary>
        public ErgebnishaushaltJahr(int jahr, Ergebnishaushalt parent)
            : base(jahr)
        {
            this.Ergebnishaushalt = parent;
        }

        public override string Name
        {
            get
            {
                return string.Format(Resources.Jahr, this.Number);
            }
        }

        /// <summary>
        /// Ertraege is not part of this sum. With 10, 20, 0, 5 and 15 across the five expense
        /// categories the result is 50.
        /// </summary>
        public decimal AufwendungenGesamt
        {
            get
            {
                return this.BetrieblicherSachaufwand + this.Personalaufwand + this.SonstigeAufwendungen
                       + this.Transferaufwand + this.Werkleistungen;
            }
        }

        public decimal BetrieblicherSachaufwand
        {
            get
            {
                return this.betrieblicherSachaufwand;
            }
            set
            {
                // The equality guard means assigning the same value raises no notifications, which
                // keeps repeated recalculations quiet.
                if (this.betrieblicherSachaufwand != value)
                {
                    this.betrieblicherSachaufwand = value;
                    // Besides the changed amount, the two computed values that depend on it are
                    // announced so that bound views re-read them.
                    this.RaisePropertyChanged(() => this.BetrieblicherSachaufwand);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public Ergebnishaushalt Ergebnishaushalt { get; set; }

        public decimal Ertraege
        {
            get
            {
                return this.ertraege;
            }
            set
            {
                if (this.ertraege != value)
                {
                    // Income does not enter AufwendungenGesamt, so only Nettoergebnis is notified
                    // alongside Ertraege.
                    this.ertraege = value;
                    this.RaisePropertyChanged(() => this.Ertraege);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public decimal Nettoergebnis
        {
            get
            {
                // With income 80 and total expenses 50 the result is 30; it is negative whenever
                // expenses exceed income.
                return this.Ertraege - this.AufwendungenGesamt;
            }
        }

        public bool NettoertraegeExists
        {
            get
            {
                // Requires both values to be nonzero, and the setters raise no notification for
                // this property.
                return this.Ertraege != 0 && this.AufwendungenGesamt != 0;
            }
        }

        public decimal Personalaufwand
        {
            get
            {
                return this.personalaufwand;
            }
            set
            {
                if (this.personalaufwand != value)
                {
                    this.personalaufwand = value;
                    this.RaisePropertyChanged(() => this.Personalaufwand);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public decimal SonstigeAufwendungen
        {
            get
            {
                return this.sonstigeAufwendungen;
            }
            set
            {
                if (this.sonstigeAufwendungen != value)
                {
                    this.sonstigeAufwendungen = value;
                    this.RaisePropertyChanged(() => this.SonstigeAufwendungen);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public decimal Transferaufwand
        {
            get
            {
                return this.transferaufwand;
            }
            set
            {
                if (this.transferaufwand != value)
                {
                    this.transferaufwand = value;
                    this.RaisePropertyChanged(() => this.Transferaufwand);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public decimal Werkleistungen
        {
            get
            {
                return this.werkleistungen;
            }
            set
            {
                if (this.werkleistungen != value)
                {
                    this.werkleistungen = value;
                    this.RaisePropertyChanged(() => this.Werkleistungen);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Only the number changes; the amounts stay as they were until the parent
            // recalculates.
            this.Number = neuesFinanzjahr;
        }
    }
}
