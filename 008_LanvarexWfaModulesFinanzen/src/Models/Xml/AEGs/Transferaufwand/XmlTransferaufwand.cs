/*
 * One transfer expense with type id, unit count, amount per unit and calculation note, plus
 * per-year financing-budget entries in FH.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand
{
    [XmlType("Transferaufwand")]
    public class XmlTransferaufwand
    {
        public string Bezeichnung { get; set; }
        public string Transfertyp_Id { get; set; }
        public string Beschreibung { get; set; }

        public string Oe_Id { get; set; }
        /// <summary>
        /// Einheiten and Betrag_Pro_Einheit are strings; nothing in this class parses or multiplies
        /// them.
        /// </summary>
        public string Einheiten { get; set; }
        public string Betrag_Pro_Einheit { get; set; }
        public string Kalkulationserlaeuterung { get; set; }


        public ObservableCollection<XmlFHItem> FH { get; set; }
        public string Set_FH_Manually { get; set; }

        public XmlTransferaufwand()
        {
            this.FH = new ObservableCollection<XmlFHItem>();
        }
    }
}
