/*
 * Holds compile-time string keys for the macro-economics module, grouped by topic: most groups
 * have a bare prefix constant such as INV or KON, plus keys whose values repeat that prefix, an
 * underscore and a field name. Because these are const, each value is copied into every compiled
 * caller, so changing one needs those callers rebuilt.
 */
namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public static class Identifier
    {
        //Wertschöpfung und Beschäftigung
        public const string WES_Nachfrage = "Nachfrage";
        /// <summary>
        /// Unlike the other groups, these two values carry no prefix, and there is no bare group
        /// constant for them.
        /// </summary>
        public const string WES_Angebot = "Angebot";

		// Investitionen
		public const string INV = "INV";
		/// <summary>
		/// The six INV keys here and the six KON keys below use the same suffixes and differ only
		/// in the prefix.
		/// </summary>
		public const string INV_Entscheidung = "INV_Entscheidung";
		public const string INV_Art = "INV_Art";
		public const string INV_OeffentlichText = "INV_OeffentlichText";
		public const string INV_OeffentlichAusmass = "INV_OeffentlichAusmass";
		public const string INV_PrivatText = "INV_PrivatText";
		public const string INV_PrivatAusmass = "INV_PrivatAusmass";

		// Konsum
		public const string KON = "KON";
		public const string KON_Entscheidung = "KON_Entscheidung";
		public const string KON_Art = "KON_Art";
		public const string KON_OeffentlichText = "KON_OeffentlichText";
		public const string KON_OeffentlichAusmass = "KON_OeffentlichAusmass";
		public const string KON_PrivatText = "KON_PrivatText";
		public const string KON_PrivatAusmass = "KON_PrivatAusmass";

		// Export
		public const string EX = "EX";
		public const string EX_Entscheidung = "EX_Entscheidung";
		public const string EX_Beeinflussung = "EX_Beeinflussung";
		public const string EX_Ausmass = "EX_Ausmass";

		// Gesamteffekt
		public const string GE = "GE";
		/// <summary>
		/// GE has only this one key besides its bare prefix.
		/// </summary>
		public const string GE_Auswirkungen = "GE_Auswirkungen";

		// Import, Abgabeneffekt
		public const string KA = "KA";
		public const string KA_Entscheidung = "KA_Entscheidung";
		public const string KA_BeeinflussungText = "KA_BeeinflussungText";

		// Arbeitsplaetze
		public const string AR = "AR";
		public const string AR_Entscheidung = "AR_Entscheidung";
		public const string AR_BeeinflussungText = "AR_BeeinflussungText";

		// Preisindex
		public const string PF = "PF";
		public const string PF_Entscheidung = "PF_Entscheidung";
		public const string PF_BeeinflussungText = "PF_BeeinflussungText";

		// Arbeitsmarkt
		public const string AM = "AM";
		public const string AM_QualitativeAuswirkung = "AM_QualitativeAuswirkung";
		public const string AM_AnzahlAuslaenderText = "AM_AnzahlAuslaenderText";
		/// <summary>
		/// The string value here is AM_AuswirkungAuslaenderTabelle, not the constant's name, so any
		/// lookup by literal text must use the value.
		/// </summary>
		public const string AM_AnzahlAuslaenderTabelle = "AM_AuswirkungAuslaenderTabelle";
		public const string AM_BeschaeftigungFrauMannEntscheidung = "AM_BeschaeftigungFrauMannEntscheidung";
		public const string AM_BeschaeftigungFrauMannAnzahlText = "AM_BeschaeftigungFrauMannAnzahlText";
		public const string AM_BeschaeftigungFrauMannAnzahlTabelle = "AM_BeschaeftigungFrauMannAnzahlTabelle";
		public const string AM_ArbeitsloseEntscheidung = "AM_ArbeitsloseEntscheidung";
		public const string AM_ArbeitsloseText = "AM_ArbeitsloseText";
		public const string AM_ArbeitsloseTabelle = "AM_ArbeitsloseTabelle";

		// Sozial
		public const string SE = "SE";
		public const string SE_Entscheidung = "SE_Entscheidung";
		public const string SE_Beeinflussung = "SE_Beeinflussung";

        /// <summary>
        /// A bare prefix, a Bereich key and five numbered year keys from Jahr0 to Jahr4; another
        /// year would need another constant here.
        /// </summary>
        public const string APJ = "APJ";
        public const string APJ_Bereich = "APJ_Bereich";
        public const string APJ_Jahr0 = "APJ_Jahr0";
        public const string APJ_Jahr1 = "APJ_Jahr1";
        public const string APJ_Jahr2 = "APJ_Jahr2";
        public const string APJ_Jahr3 = "APJ_Jahr3";
        public const string APJ_Jahr4 = "APJ_Jahr4";
	}
}
