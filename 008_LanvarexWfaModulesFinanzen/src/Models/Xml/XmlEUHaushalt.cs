/*
 * Defines the XML shape of an EU_Haushalt block: a Jahre list of rows with five decimal amounts
 * each, plus one explanation text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("EU_Haushalt")]
    public class XmlEUHaushalt
    {
        public List<XmlEUHaushaltJahr> Jahre { get; set; }
        public string EU_Haushalt_Erlaeuterung { get; set; }

        public XmlEUHaushalt()
        {
            // Created empty in the constructor, so a new instance never has a null Jahre list.
            Jahre = new List<XmlEUHaushaltJahr>();
        }
    }

    [XmlType("EU_Haushalt_Jahr")]
    public class XmlEUHaushaltJahr
    {
        public decimal Referenzbetrag { get; set; }
        public decimal Verwaltungsmittel { get; set; }
        public decimal Bedeckung_Finanzrahmen { get; set; }
        public decimal Bedeckung_Umschichtungen { get; set; }
        public decimal Bedeckung_Erhoehung { get; set; }
    }
}
