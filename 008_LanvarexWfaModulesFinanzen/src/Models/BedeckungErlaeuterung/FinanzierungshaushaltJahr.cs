/*
 * Plain per-year container for Auszahlungen, Einzahlungen and Nettofinanzierungsbedarf whose
 * setters raise PropertyChanged only on a real change. Nothing here derives the net value from the
 * other two, so whoever fills the year must set all three.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class FinanzierungshaushaltJahr : NumberedParentElement
    {

        
        #region Fields

        private decimal auszahlungen;

        private decimal einzahlungen;

        private decimal nettofinanzierungsbedarf;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Built from Resources.Jahr and Number, so the label follows UpdateLaufendesFinanzjahr.
        /// </summary>
        public override string Name { get { return string.Format(Resources.Jahr, Number); } }

        public decimal Auszahlungen
        {
            get { return this.auszahlungen; }
            set
            {
                if (this.auszahlungen != value)
                {
                    this.auszahlungen = value;
                    this.RaisePropertyChanged(() => this.Auszahlungen);
                }
            }
        }

        public decimal Einzahlungen
        {
            get { return this.einzahlungen; }
            set
            {
                if (this.einzahlungen != value)
                {
                    this.einzahlungen = value;
                    this.RaisePropertyChanged(() => this.Einzahlungen);
                }
            }
        }


        public decimal Nettofinanzierungsbedarf
        {
            get { return this.nettofinanzierungsbedarf; }
            set
            {
                if (this.nettofinanzierungsbedarf != value)
                {
                    this.nettofinanzierungsbedarf = value;
                    this.RaisePropertyChanged(() => this.Nettofinanzierungsbedarf);
                }
            }
        }


        #endregion // Properties

        #region Construction and Initialization

        /// <summary>
        /// jahr becomes Number through the base constructor; all amounts start at zero.
        /// </summary>
        public FinanzierungshaushaltJahr(int jahr)
            : base(jahr)
        {
        }

        #endregion // Construction and Initialization

        #region Methods

        /// <summary>
        /// Only Number changes; the amounts stay as they were.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }

        #endregion // Methods

    }
}
