/*
 * One year row of the VBAE summary, numbered with its calendar year and holding the total that
 * VbaeProjektNeu adds up for that year.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class VbaeProjektNeuJahr : NumberedParentElement
    {
        #region Fields

        private decimal vbaes;

        #endregion

        #region Properties

        /// <summary>
        /// The display name is the Jahr resource formatted with the current Number, so it follows
        /// any renumbering.
        /// </summary>
        public override string Name
        {
            get
            {
                return string.Format(Resources.Jahr, this.Number);
            }
        }

        /// <summary>
        /// Vbaes
        /// </summary>
        public decimal Vbaes
        {
            get
            {
                return this.vbaes;
            }
            set
            {
                // Notifies only on an actual change.
                if (this.vbaes != value)
                {
                    this.vbaes = value;
                    this.RaisePropertyChanged(() => this.Vbaes);
                }
            }
        }

        #endregion //Properties

        public VbaeProjektNeuJahr(int jahr) : base(jahr)
        {
        }

        /// <summary>
        /// Only changes Number; Vbaes keeps its value.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }
    }
}
