/*
 * EntryBase entry carrying Wirkungsziel_Id, Untergliederung_Id and Res_id.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Massnahme : EntryBase {
        public int Wirkungsziel_Id { get; set; }
        public int Untergliederung_Id { get; set; }
        public int Res_id { get; set; }
    }
}
