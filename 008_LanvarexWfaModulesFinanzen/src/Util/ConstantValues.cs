/*
 * Holds the module's fixed identifiers, limits and label texts as constants, plus one lookup that
 * turns an AEG identifier into the German noun phrase for that part. The short AEG id strings are
 * the keys that GetErlaeuterungsbezeichnung switches on, so changing one of them also changes
 * which phrase it returns. The class keeps no state, and callers read the values directly.
 */
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Util
{
    public static class ConstantValues
    {
        /// <summary>
        /// Every AegXYZId except AegKumuliertId has a case in GetErlaeuterungsbezeichnung, and the
        /// ids are matched exactly, including case.
        /// </summary>
        public const string AegBetrieblicherSachaufwandId = "bSA";
        public const string AegEoVTId = "EoVT";
        public const string AegInvestitionenId = "Inv";
        public const string AegKumuliertId = "Kum";
        public const string AegPersonalaufwandId = "Per";
        public const string AegSonstigeId = "Son";
        public const string AegTransferaufwandId = "Tfa";
        public const string AegWerkleistungenId = "Wkl";
        /// <summary>
        /// These are const ints, so their values are copied into any calling assembly at compile
        /// time; a changed value reaches that assembly only after it is rebuilt.
        /// </summary>
        public const int EUBudgetEndjahr = 2022;
        public const int EuBudgetMinimumJahre = 7;
        public const int MaximaleDauerAegsKumuliert = 5;
        public const int MaximaleDauerLaufendeAuswirkungen = 35;
        public const int MaximaleDauerLaufendeAuswirkungenNichtEU = 5;
        public const int MaximaleDauerProjekt = 30;
        public const string Vorhabensart_EU_Beschluss = "EU-Beschluss";
        public const string Vorhabensart_EU_Richtlinie = "EU-Richtlinie";
        public const string Vorhabensart_EU_sonstiges_Vorhaben = "EU, sonstiges Vorhaben";
        public const string Vorhabensart_EU_Verordnung = "EU-Verordnung";
        public const string Vorhabensart_Paragraph58 = "Vorhaben gemäß § 58 Abs. 2 BHG 2013";
        public const string Vorhabensart_Paragraph59 = "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner";
        public const string Vorhabensart_Paragraph60 = "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner";

        /// <summary>
        /// Fortsetzung des Satzes "Legen Sie in aller Kürze dar, welche wesentliche(n) Wirkung(en) im Besonderen im Zusammenhang mit ..." 
        /// </summary>
        /// <param name="aegID">Die ID des AEG; eines der ConstantValues.AegXYZ</param>
        /// <returns>aussagekräftige Bezeichnung des Teil-AEG</returns>
        public static string GetErlaeuterungsbezeichnung(string aegID)
        {
            // A C# switch on string compares ordinally and case-sensitively, so "Per" yields "den
            // Personalaufwand", while "per", null or AegKumuliertId all fall through to default.
            switch (aegID)
            {
                case AegBetrieblicherSachaufwandId:
                    return "den Sachaufwand";
                case AegEoVTId:
                    return "die Erträge aus operativer Verwaltungstätigkeit";
                case AegInvestitionenId:
                    return "die Investitionen";
                case AegPersonalaufwandId:
                    return "den Personalaufwand";
                case AegSonstigeId:
                    return "die sonstigen Aufwendungen und Erträge";
                case AegTransferaufwandId:
                    return "den Transferaufwand";
                case AegWerkleistungenId:
                    return "die Werkleistungen";
                // An unknown id returns an empty string, not null, so the result can be appended
                // to a sentence without a null check.
                default:
                    return "";
            }
        }
        /// <summary>
        /// Unlike the const fields above, this static readonly decimal is read at run time, so
        /// calling assemblies see a changed value without being recompiled.
        /// </summary>
        public static readonly decimal BeitragsquoteAT = 0.03m;
    }
}
