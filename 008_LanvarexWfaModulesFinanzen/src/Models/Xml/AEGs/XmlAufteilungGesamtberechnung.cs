/*
 * One row of the total calculation per unit id and year, splitting its figures into four
 * ..._o_Invest amounts and two ..._Invest amounts, all stored as text.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs
{
    [XmlType("Ges_Ber_Aufteilung")]
    public class XmlAufteilungGesamtberechnung
    {
        public string Oe_Id { get; set; }

        public string Jahr_EH { get; set; }
        
        public string Aufwand_o_Invest { get; set; }

        public string Auszahlung_o_Invest { get; set; }

        public string Ertrag_o_Invest { get; set; }
                
        public string Einzahlung_o_Invest { get; set; }
        
        public string Auszahlung_Invest { get; set; }
                
        public string Einzahlung_Invest { get; set; }
    }
}
