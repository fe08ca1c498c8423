/*
 * EntryBase entry with a Code, year fields, Anzahl and Durchschnitt values for Frauen and Maenner,
 * and a Sortierung. Counts are long and averages are double, unlike the decimal factors elsewhere.
 */
namespace Lanvarex.Wfa.DataStructures.Wertebereichslisten {
    public class Oenace : EntryBase {
        public int LaufendesFinanzjahr { get; set; }
        public string Bereich { get; set; }
        public int BereichJahr { get; set; }
        public int ReferenzJahr { get; set; }
        public string Code { get; set; }
        public long AnzahlFrauen { get; set; }
        public double DurchschnittFrauen { get; set; }
        public long AnzahlMaenner { get; set; }
        public double DurchschnittMaenner { get; set; }
        public int Sortierung { get; set; }
    }
}
