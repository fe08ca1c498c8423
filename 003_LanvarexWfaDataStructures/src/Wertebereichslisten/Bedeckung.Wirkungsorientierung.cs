/*
 * Flat EntryBase row that pairs an id with a text for each of four levels: Res, Unt, Wz and Mas.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Wirkungsorientierung : EntryBase {
        public int Res_Id { get; set; }
        public string Ressort { get; set; }
        public int Unt_Id { get; set; }
        public string Untergliederung { get; set; }
        public int Wz_Id { get; set; }
        public string Wirkungsziel { get; set; }
        public int Mas_Id { get; set; }
        public string Massnahme { get; set; }
    }
}
