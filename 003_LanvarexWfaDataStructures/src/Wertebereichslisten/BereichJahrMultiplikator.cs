/*
 * Row of nine decimal factors identified by Id and tied to a BereichId, a Jahr and a
 * LaufendesFinanzjahr. UnselbstaendigeBeschaeftigung appears as a total and in five further
 * breakdown columns, and nothing here checks that they add up.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class BereichJahrMultiplikator {
        public int Id { get; set; }
        public int LaufendesFinanzjahr { get; set; }
        public int BereichId { get; set; }
        public int Jahr { get; set; }
        public decimal Wertschoepfung { get; set; }
        public decimal Beschaeftigung { get; set; }
        public decimal Import { get; set; }
        public decimal UnselbstaendigeBeschaeftigung { get; set; }
        public decimal UnselbstaendigeBeschaeftigungFrauen { get; set; }
        public decimal UnselbstaendigeBeschaeftigungMaenner { get; set; }
        public decimal UnselbstaendigeBeschaeftigung1524 { get; set; }
        public decimal UnselbstaendigeBeschaeftigung2549 { get; set; }
        public decimal UnselbstaendigeBeschaeftigung50plus { get; set; }
    }
}
