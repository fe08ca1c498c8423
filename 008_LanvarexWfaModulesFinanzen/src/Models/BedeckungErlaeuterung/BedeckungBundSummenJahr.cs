/*
 * Holds three per-year decimal totals, Auszahlungen, Einsparungen and Netto, as bindable values.
 * Each setter raises PropertyChanged only when the new value differs from the stored one. The
 * class computes none of the totals itself, so they hold whatever was last assigned. Number
 * carries the year, and Name is formatted from it through Resources.Jahr on every read.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungBundSummenJahr : NumberedParentElement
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

        /// <summary>
        /// Stored exactly as assigned. It is not derived here from Auszahlungen or Einsparungen, so
        /// keeping the three values consistent is up to the code that sets them.
        /// </summary>
        private decimal netto;
        public decimal Netto
        {
            get { return netto; }
            set
            {
                if (netto != value)
                {
                    netto = value;
                    RaisePropertyChanged(() => Netto);
                }
            }
        }

        public BedeckungBundSummenJahr(int jahr) : base(jahr)
        {
        }

        /// <summary>
        /// Reassigns Number only. Name reflects the new year right away, while all three totals
        /// stay unchanged until they are set again.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Number = neuesFinanzjahr;
        }
    }
}
