/*
 * Three EntryBase types: Ressort adds nothing, Untergliederung adds Res_Id, and Wirkungsziel adds
 * Untergliederung_Id and Res_id.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Wirkungsziel : EntryBase {
        public int Untergliederung_Id { get; set; }
        public int Res_id { get; set; }
    }

    public class Untergliederung : EntryBase {
        public int Res_Id { get; set; }
    }

    public class Ressort : EntryBase {
    }
}
