/*
 * One decimal Betrag per Jahr, identified by Id.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class BruttoInlandsProdukt {
        public int Id { get; set; }
        public int Jahr { get; set; }
        public decimal Betrag { get; set; }
    }
}
