/*
 * Per-unit explanation for the cumulated view, pairing a financial-effect text with a coverage
 * text, both strings; finanzielle_Auswirkung keeps its lowercase element name.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("Aeg_kumuliert_Erlaeuterung")]
    public class XmlErlaeuterungFinanzielleAuswirkungenKumuliert
    {
        // Oe_Id, finanzielle_Auswirkung, Bedeckung
        public string Oe_Id { get; set; }

        public string finanzielle_Auswirkung { get; set; }

        public string Bedeckung { get; set; }
    }
}
