/*
 * XML item with a goal indicator's starting and target values as text.
 */
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Basis.Models.Xml
{
    [XmlType("Ziel_Erfolg")]
    public class XmlZielErfolg
    {
        public string Ausgangswert { get; set; }
        public string Zielwert { get; set; }
    }
}
