/*
 * One coverage amount tied to a financing-budget year, both held as strings.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("Bedeckungsbetrag")]
    public class XmlBedeckungsbetrag
    {
        public string Jahr_FH { get; set; }
        public string Betrag { get; set; }
    }
}
