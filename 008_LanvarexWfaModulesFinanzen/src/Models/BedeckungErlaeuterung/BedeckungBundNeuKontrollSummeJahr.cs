/*
 * Holds one yearly decimal sum and labels itself by formatting its Number into a resource string.
 * Summe raises a change notification only when its value really changes, and
 * UpdateLaufendesFinanzjahr renumbers the element to a new fiscal year.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungBundNeuKontrollSummeJahr : NumberedParentElement
    {
        // *****************************************************
        // *** Eigenschaften:
        // *****************************************************
        private decimal summe;
        /// <summary>
        /// Built on each read, so the label follows any new Number set by
        /// UpdateLaufendesFinanzjahr.
        /// </summary>
        public override string Name { get { return string.Format(Resources.Jahr, Number); } }
        public decimal Summe
        {
            get { return summe; }
            set
            {
                // Equal values are skipped, so setting 0 again on a fresh instance raises no
                // event.
                if (summe != value)
                {
                    summe = value;
                    RaisePropertyChanged(() => Summe);
                }
            }
        }

        // *****************************************************
        // *** Konstruktor:
        // *****************************************************
        #region Constructor

        public BedeckungBundNeuKontrollSummeJahr(int jahr) : base (jahr)
        {
        }

        #endregion

        #region Changed Event Handler

        /// <summary>
        /// Only Number is reassigned; the stored Summe stays unchanged.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Number = neuesFinanzjahr;
        }

        #endregion
    }
}
