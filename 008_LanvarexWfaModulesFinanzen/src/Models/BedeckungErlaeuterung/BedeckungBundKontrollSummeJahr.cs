/*
 * Holds two per-year decimal totals, Auszahlungen and Einsparungen, as bindable values. Their
 * setters raise PropertyChanged only when the new value differs, so assigning an equal value stays
 * silent. Number carries the year and feeds the Resources.Jahr format used by Name.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungBundKontrollSummeJahr : NumberedParentElement
    {
        public override string Name => string.Format(Resources.Jahr, Number);

        private decimal auszahlungen;
        public decimal Auszahlungen
        {
            get { return auszahlungen; }
            set
            {
                if (auszahlungen != value)
                {
                    auszahlungen = value;
                    RaisePropertyChanged(() => Auszahlungen);
                }
            }
        }

        private decimal einsparungen;
        public decimal Einsparungen
        {
            get { return einsparungen; }
            set
            {
                if (einsparungen != value)
                {
                    einsparungen = value;
                    RaisePropertyChanged(() => Einsparungen);
                }
            }
        }

        public BedeckungBundKontrollSummeJahr(int jahr) : base(jahr)
        {
        }

        /// <summary>
        /// Changes only Number. Name follows the new year on its next read, and both stored totals
        /// keep their values.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Number = neuesFinanzjahr;
        }
    }
}
