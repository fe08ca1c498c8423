/*
 * Id and label with a decimal Stundensatz, outside EntryBase.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Gehaltsgruppe {
        public int Id { get; set; }
        public string Bezeichnung { get; set; }
        public decimal Stundensatz { get; set; }
    }
}
