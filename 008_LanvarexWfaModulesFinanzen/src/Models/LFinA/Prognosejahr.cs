/*
 * Holds the values for one Jahr that Verschuldungsmodell builds from its value lists and looks up
 * by Jahr.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.LFinA
{
    public class Prognosejahr
    {
        public decimal BIP { get; set; }
        public int Jahr { get; set; }
        public decimal PriceConsPriv { get; set; }
        public decimal SchuldenInEuro { get; set; }
        public decimal SchuldenInProzent
        {
            // Gives the debt as a fraction of BIP, e.g. 600 over 2400 gives 0.25; a zero BIP
            // yields zero instead of a division error.
            get { return BIP != decimal.Zero ? SchuldenInEuro / BIP : decimal.Zero; }
        }
        public decimal Zinssatz { get; set; }
    }
}
