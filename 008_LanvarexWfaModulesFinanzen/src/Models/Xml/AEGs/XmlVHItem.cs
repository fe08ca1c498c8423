/*
 * One asset-budget entry holding kind, year and amount as strings, built like the EH and FH items.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs
{
    [XmlType("Vermoegenshaushalt")]
    public class XmlVHItem
    {
        public string Art_VH { get; set; }
        public string Jahr_VH { get; set; }
        public string Betrag_VH { get; set; }
    }
}
