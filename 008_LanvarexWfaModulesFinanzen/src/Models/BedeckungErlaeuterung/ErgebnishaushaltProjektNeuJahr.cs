/*
 * Holds one year's result-budget figures for a new project: income plus five expense categories,
 * with total expenses and net result computed on each read rather than stored. Each expense setter
 * raises change notifications for its own property and for the two derived totals, and the income
 * setter for itself and the net result, so anything bound to the totals refreshes whenever an
 * input changes. The year shown in Name comes from the inherited Number, which
 * UpdateLaufendesFinanzjahr replaces when the financial year shifts.
 */
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class ErgebnishaushaltProjektNeuJahr : NumberedParentElement
    {
        private decimal betrieblicherSachaufwand;
        private decimal ertraege;
        private decimal personalaufwand;
        private decimal sonstigeAufwendungen;
        private decimal transferaufwand;
        private decimal werkleistungen;
        /// <summary>
        /// Keeps a back-reference to the owning project result budget; the year value goes to the
        /// base constructor.
        /// </summary>
        public ErgebnishaushaltProjektNeuJahr(int jahr, ErgebnishaushaltProjektNeu parent) : base(jahr)
        {
            ErgebnishaushaltProjekt = parent;
        }

        public override string Name
        {
            // The display name is the Jahr resource format with the current Number filled in.
            get { return string.Format(Resources.Jahr, Number); }
        }

        public decimal AufwendungenGesamt
        {
            // Sums only the five expense categories and leaves Ertraege out; for example 10 + 20 +
            // 0 + 5 + 15 gives 50.
            get { return BetrieblicherSachaufwand + Personalaufwand + SonstigeAufwendungen + Transferaufwand + Werkleistungen; }
        }

        public decimal BetrieblicherSachaufwand
        {
            get { return betrieblicherSachaufwand; }
            set
            {
                // The equality guard skips assignment and notifications when the same value is set
                // again.
                if (betrieblicherSachaufwand != value)
                {
                    betrieblicherSachaufwand = value;
                    // Both derived totals depend on this field but have no setters of their own,
                    // so their notifications must be raised here or bound views keep stale totals.
                    RaisePropertyChanged(() => BetrieblicherSachaufwand);
                    RaisePropertyChanged(() => AufwendungenGesamt);
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public ErgebnishaushaltProjektNeu ErgebnishaushaltProjekt { get; set; }

        public decimal Ertraege
        {
            get { return ertraege; }
            set
            {
                if (ertraege != value)
                {
                    ertraege = value;
                    RaisePropertyChanged(() => Ertraege);
                    // Income feeds only the net result, so AufwendungenGesamt is not notified
                    // here.
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public decimal Nettoergebnis
        {
            // Income minus total expenses, e.g. 80 - 50 = 30; the result is negative when expenses
            // exceed income.
            get { return Ertraege - AufwendungenGesamt; }
        }

        /// <summary>
        /// No setter raises a notification for this flag, so readers must re-query it. Zero income
        /// gives false even with expenses of 40, and income 50 against expenses of 50 also gives
        /// false.
        /// </summary>
        public bool NettoertraegeExists
        {
            get { return Ertraege != 0 && AufwendungenGesamt != Ertraege; }
        }

        public decimal Personalaufwand
        {
            get { return personalaufwand; }
            set
            {
                if (personalaufwand != value)
                {
                    personalaufwand = value;
                    RaisePropertyChanged(() => Personalaufwand);
                    RaisePropertyChanged(() => AufwendungenGesamt);
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public decimal SonstigeAufwendungen
        {
            get { return sonstigeAufwendungen; }
            set
            {
                if (sonstigeAufwendungen != value)
                {
                    sonstigeAufwendungen = value;
                    RaisePropertyChanged(() => SonstigeAufwendungen);
                    RaisePropertyChanged(() => AufwendungenGesamt);
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public decimal Transferaufwand
        {
            get { return transferaufwand; }
            set
            {
                if (transferaufwand != value)
                {
                    transferaufwand = value;
                    RaisePropertyChanged(() => Transferaufwand);
                    RaisePropertyChanged(() => AufwendungenGesamt);
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public decimal Werkleistungen
        {
            get { return werkleistungen; }
            set
            {
                if (werkleistungen != value)
                {
                    werkleistungen = value;
                    RaisePropertyChanged(() => Werkleistungen);
                    RaisePropertyChanged(() => AufwendungenGesamt);
                    RaisePropertyChanged(() => Nettoergebnis);
                }
            }
        }

        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Only the year number changes; all stored amounts are kept.
            Number = neuesFinanzjahr;
        }
    }
}
