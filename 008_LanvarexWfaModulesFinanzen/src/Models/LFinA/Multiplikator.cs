/*
 * Holds the year-one and year-two tax and Staatsausgaben multipliers for one Institut, which
 * Verschuldungsmodell.Calculate selects by that name.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.LFinA
{
    public class Multiplikator
    {
        public string Institut { get; set; }
        public decimal StaatsausgabenJahr1 { get; set; }
        public decimal StaatsausgabenJahr2 { get; set; }
        public decimal SteuerJahr1 { get; set; }
        public decimal SteuerJahr2 { get; set; }
    }
}
