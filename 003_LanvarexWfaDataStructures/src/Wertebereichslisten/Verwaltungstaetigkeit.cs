/*
 * Plain id and label pair outside the EntryBase hierarchy.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Verwaltungstaetigkeit {
        public int Id { get; set; }
        public string Bezeichnung { get; set; }
    }
}
