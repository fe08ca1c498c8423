/*
 * One result-budget amount for a year, with its kind, year and amount all held as strings.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs
{
    [XmlType("Ergebnishaushalt")]
    public class XmlEHItem
    {
        public string Art_EH { get; set; }
        public string Jahr_EH { get; set; }
        public string Betrag_EH { get; set; }
    }
}
