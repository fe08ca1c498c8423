/*
 * Serializable pair of Ausgangswert and Zielwert, both kept as free text rather than numbers.
 */
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("EU_Budget_Erfolg")]
    public class XmlErfolg
    {
        public string Ausgangswert { get; set; }
        public string Zielwert { get; set; }
    }
}
