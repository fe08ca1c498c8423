namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    /// <summary>
    /// Das Modell der Ergebnishaushalt-Tabelle Jahr
    /// </summary>
    public class ErgebnishaushaltLaufendeAuswirkungenJahr : NumberedParentElement
    {
        /// <summary>
        /// Variablendeklarationen
        /// </summary>
        #region variables

        private decimal betrieblicherSachaufwand;

        /// <summary>
        /// Backing fields for the six amounts; the totals below are always recomputed from them and
        /// never stored.
        /// </summary>
        private decimal ertraege;

        private decimal personalaufwand;

        private decimal sonstigeAufwendungen;

        private decimal transferaufwand;

        private decimal werkleistungen;

        #endregion variables

        /// <summary>
        /// Gibt den Namen der Tabelle zurück, muss im ParentElement Child überschrieben werden
        /// </summary>
        /// <returns>Name der Tabelle</returns>
        public override string Name => string.Format(Resources.Jahr, this.Number);

        /// <summary>
        /// Gibt die Aufwendungen (indirekter Wert) zurück
        /// </summary>
        public decimal AufwendungenGesamt =>
            this.BetrieblicherSachaufwand + this.Personalaufwand + this.SonstigeAufwendungen
            + this.Transferaufwand + this.Werkleistungen;

        /// <summary>
        /// Gibt die betrieblichen Sachaufwändungen zurück
        /// </summary>
        public decimal BetrieblicherSachaufwand
        {
            get => this.betrieblicherSachaufwand;

            set
            {
                // The equality guard raises PropertyChanged only on a real change;
                // AufwendungenGesamt and Nettoergebnis are computed, so the setter raises their
                // events.
                if (this.betrieblicherSachaufwand != value)
                {
                    this.betrieblicherSachaufwand = value;
                    this.RaisePropertyChanged(() => this.BetrieblicherSachaufwand);
                    this.RaisePropertyChanged(() => this.AufwendungenGesamt);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        /// <summary>
        /// Aktueller ErgebnishaushaltLaufendeAuswirkungen
        /// </summary>
        public ErgebnishaushaltLaufendeAuswirkungen ErgebnishaushaltLaufendeAuswirkungen { get; set; }

        /// <summary>
        /// Gibt den Betrag der direkten Erträge zurück
        /// </summary>
        public decimal Ertraege
        {
            get => this.ertraege;

            set
            {
                // Same equality guard as for the expense amounts, so assigning an unchanged value
                // raises no event.
                if (this.ertraege != value)
                {
                    this.ertraege = value;
                    this.RaisePropertyChanged(() => this.Ertraege);
                    this.RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        /// <summary>
        /// Gibt das Nettoergebnis (indirekter Wert) zurück
        /// </summary>
        public decimal Nettoergebnis => this.Ertraege - this.AufwendungenGesamt;

        /// <summary>
        /// True only when revenues are non-zero and differ from total expenses, so a year with no
        /// revenues never counts even if it has expenses. Example: revenues 100 and expenses 100
        /// give false, revenues 100 and expenses 40 give true.
        /// </summary>
        public bool NettoertraegeExists => this.Ertraege != 0 && this.AufwendungenGesamt != this.Ertraege;

        /// <summary>
        /// Gibt die Personalaufwändungen zurück
        /// </summary>
        public decimal Personalaufwand
        {
            get => this.personalaufwand;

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

        /// <summary>
        /// Gibt die sonstigen Aufwändungen zurück
        /// </summary>
        public decimal SonstigeAufwendungen
        {
            get => this.sonstigeAufwendungen;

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

        /// <summary>
        /// Gibt die Transferaufwändungen zurück
        /// </summary>
        public decimal Transferaufwand
        {
            get => this.transferaufwand;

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

        /// <summary>
        /// Gibt die Werkleistungen zurück
        /// </summary>
        public decimal Werkleistungen
        {
            get => this.werkleistungen;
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

        /// <summary>
        /// Konstruktor der Ergebnishaushalt-Tabelle-Jahr-Klasse
        /// </summary>
        /// <param name="jahr">Finanzjahr der Klasse</param>
        /// <param name="parent">Ergebnishaushalt-Element</param>
        public ErgebnishaushaltLaufendeAuswirkungenJahr(int jahr, ErgebnishaushaltLaufendeAuswirkungen parent) : base(jahr)
        {
            // The parent is kept for navigation only; the base constructor receives the year as
            // the element number.
            this.ErgebnishaushaltLaufendeAuswirkungen = parent;
        }

        /// <summary>
        /// Aktualisiert das laufende Finanzjahr
        /// </summary>
        /// <param name="neuesFinanzjahr">das neue laufende Finanzjahr</param>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Only Number changes, and Name is formatted from it, so the displayed year label
            // follows. The amounts stay as they are.
            this.Number = neuesFinanzjahr;
        }
    }
}
