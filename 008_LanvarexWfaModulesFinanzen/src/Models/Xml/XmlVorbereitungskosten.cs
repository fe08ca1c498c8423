/*
 * Preparation costs: coverage and explanation text plus two decimal lists, created empty by the
 * constructor.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.Generic;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("Vorbereitungskosten")]
    public class XmlVorbereitungskosten
    { 
        public string Vorbereitung_Bedeckung { get; set; }
        /// <summary>
        /// Written as an Auszahlungen element holding one Betrag element per value in
        /// culture-invariant form, so 1500.5m appears as 1500.5; values carry no year, only their
        /// list position.
        /// </summary>
        [XmlArray("Auszahlungen")]
        [XmlArrayItem("Betrag")]
        public List<decimal> Auszahlungen { get; set; }
        [XmlArray("Einzahlungen")]
        [XmlArrayItem("Betrag")]
        public List<decimal> Einzahlungen { get; set; }
        public string Vorbereitung_Erlaeuterung { get; set; }

        public XmlVorbereitungskosten()
        {
            this.Auszahlungen = new List<decimal>();
            this.Einzahlungen = new List<decimal>();
        }
    }
}
