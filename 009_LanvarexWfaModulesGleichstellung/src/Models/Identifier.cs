/*
 * Defines string key constants for this module, each value spelled exactly like its field name.
 * The keys form groups by prefix such as NP, JP or ST: a bare prefix key, in most groups a
 * prefix_Entscheidung key, then content keys, many paired with a matching Tabelle key.
 */
namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    /// <summary>
    /// These are const fields, so C# copies their values into every assembly that references them
    /// at compile time; changing a value means rebuilding those assemblies too.
    /// </summary>
    public static class Identifier
    {
        /// <summary>
        /// The WES_ keys are a set of their own, with no bare WES key and no Entscheidung key.
        /// </summary>
        public const string WES_DirekteLeistungen = "WES_DirekteLeistungen";
        public const string WES_BildungErwerbEinkommen = "WES_BildungErwerbEinkommen";
        public const string WES_UnbezahlteArbeit = "WES_UnbezahlteArbeit";
        public const string WES_OeffentlicheEinnahmen = "WES_OeffentlicheEinnahmen";
        public const string WES_Entscheidungsprozesse = "WES_Entscheidungsprozesse";
        public const string WES_Gesundheit = "WES_Gesundheit";
        public const string WES_WeitereAuswirkungen = "WES_WeitereAuswirkungen";

        /// <summary>
        /// NP is the first group with a bare prefix key, and NP_Entscheidung follows the
        /// prefix_Entscheidung pattern also used by JP, ER, BI, EIN and ST.
        /// </summary>
        public const string NP = "NP";
        public const string NP_Entscheidung = "NP_Entscheidung";

        public const string NP_Zielgruppen = "NP_Zielgruppen";
        public const string NP_ZielgruppenTabelle = "NP_ZielgruppenTabelle";
        public const string NP_Inanspruchnahme = "NP_Inanspruchnahme";
        public const string NP_InanspruchnahmeTabelle = "NP_InanspruchnahmeTabelle";
        /// <summary>
        /// This group has a second decision key beside its own content key, a pairing that ST
        /// repeats with ST_AusnahmenEntscheidung.
        /// </summary>
        public const string NP_SonderbestimmungEntscheidung = "NP_SonderbestimmungEntscheidung";
        public const string NP_Sonderbestimmung = "NP_Sonderbestimmung";

        public const string NP_Gleichstellung = "NP_Gleichstellung";

        public const string JP = "JP";
        public const string JP_Entscheidung = "JP_Entscheidung";

        public const string JP_Einkommen = "JP_Einkommen";
        public const string JP_EinkommenTabelle = "JP_EinkommenTabelle";

        public const string JP_Gleichstellungswirkung = "JP_Gleichstellungswirkung";

        public const string JP_Nutzer = "JP_Nutzer";
        public const string JP_NutzerTabelle = "JP_NutzerTabelle";

        public const string ER = "ER";
        public const string ER_Entscheidung = "ER_Entscheidung";

        public const string ER_Unselbstaendige = "ER_Unselbstaendige";
        public const string ER_UnselbstaendigeTabelle = "ER_UnselbstaendigeTabelle";

        public const string BI = "BI";
        public const string BI_Entscheidung = "BI_Entscheidung";

        public const string BI_Schultyp = "BI_Schultyp";
        public const string BI_SchultypTabelle = "BI_SchultypTabelle";

        public const string BI_Gleichstellung = "BI_Gleichstellung";

        public const string EIN = "EIN";
        public const string EIN_Entscheidung = "EIN_Entscheidung";

        /// <summary>
        /// EIN has only a table key and a text key, with no unsuffixed content key.
        /// </summary>
        public const string EIN_VerteilungTabelle = "EIN_VerteilungTabelle";
        public const string EIN_Text = "EIN_Text";

        /// <summary>
        /// UA, EP and GE have no Entscheidung key.
        /// </summary>
        public const string UA = "UA";
        public const string UA_VerteilungText = "UA_VerteilungText";
        public const string UA_VerteilungTabelle = "UA_VerteilungTabelle";

        public const string ST = "ST";
        public const string ST_Entscheidung = "ST_Entscheidung";

        public const string ST_Verteilung = "ST_Verteilung";
        /// <summary>
        /// The value contains VerteilungsTabelle with an s, unlike the EIN and UA keys, and must be
        /// matched exactly as spelled.
        /// </summary>
        public const string ST_VerteilungsTabelle = "ST_VerteilungsTabelle";

        public const string ST_AusnahmenEntscheidung = "ST_AusnahmenEntscheidung";
        public const string ST_AusnahmenTabelle = "ST_AusnahmenTabelle";
        public const string ST_AusnahmenText = "ST_AusnahmenText";

        public const string ST_Anreize = "ST_Anreize";
        public const string ST_Einkommensannaeherung = "ST_Einkommensannaeherung";

        public const string EP = "EP";
        public const string EP_Beteiligung = "EP_Beteiligung";
        public const string EP_BeteiligungTabelle = "EP_BeteiligungTabelle";

        public const string GE = "GE";
        public const string GE_Anzahl = "GE_Anzahl";
        public const string GE_Bereich = "GE_Bereich";
        public const string GE_BereichTabelle = "GE_BereichTabelle";
    }
}
