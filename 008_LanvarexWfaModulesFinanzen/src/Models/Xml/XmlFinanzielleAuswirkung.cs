/*
 * Serializable row of a Beschreibung and five amounts, Betrag1 to Betrag5, all strings, so values
 * are written exactly as given and never parsed here.
 */
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("Finanzielle_Auswirkung")]
    public class XmlFinanzielleAuswirkung
    {
        public string Beschreibung { get; set; }
        public string Betrag1 { get; set; }
        public string Betrag2 { get; set; }
        public string Betrag3 { get; set; }
        public string Betrag4 { get; set; }
        public string Betrag5 { get; set; }
    }
}
