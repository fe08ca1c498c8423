/*
 * BedeckungUG adds nothing to EntryBase, BedeckungDB adds a UG id, and Bedeckung combines both,
 * with DB read-only from Bezeichnung.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class BedeckungUG : EntryBase {
    }

    public class BedeckungDB : EntryBase {
        public int UG_Id { get; set; }
    }

    public class Bedeckung : EntryBase {
        public int UG_Id { get; set; }
        public string UG { get; set; }
        public int DB_Id { get; set; }
        public string DB => Bezeichnung;
    }
}
