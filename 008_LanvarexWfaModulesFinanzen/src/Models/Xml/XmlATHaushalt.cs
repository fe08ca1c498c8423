/*
 * Defines the XML shape of an AT_Haushalt block: one explanation text and a Jahre list of rows,
 * each holding four decimal amounts.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("AT_Haushalt")]
    public class XmlATHaushalt
    {
        public string AT_Haushalt_Erlaeuterung { get; set; }
        public List<XmlATHaushaltJahr> Jahre { get; set; }

        public XmlATHaushalt()
        {
            // Starts empty rather than null, so callers can add rows to a new instance straight
            // away.
            Jahre = new List<XmlATHaushaltJahr>();
        }
    }

    [XmlType("AT_Haushalt_Jahr")]
    public class XmlATHaushaltJahr
    {
        public decimal AuszahlungenBund { get; set; }

        public decimal AuszahlungenLaender { get; set; }

        public decimal RueckfluesseBund { get; set; }

        public decimal RueckfluessePrivate { get; set; }
    }
}
