/*
 * XML item holding an indicator's starting and target values as text.
 */
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Basis.Models.Xml
{
    [XmlType("Erfolg")]
    public class XmlMassnahmeErfolg
    {
        public string Ausgangswert { get; set; }
        public string Zielwert { get; set; }
    }
}
