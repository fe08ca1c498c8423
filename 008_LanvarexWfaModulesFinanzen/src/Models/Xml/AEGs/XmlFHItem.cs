/*
 * One financing-budget entry of kind, year and amount as text, shared by several item types.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs
{
    [XmlType("Finanzierungshaushalt")]
    public class XmlFHItem
    {
        public string Art_FH { get; set; }
        public string Jahr_FH { get; set; }
        public string Betrag_FH { get; set; }
    }
}
