/*
 * A contracted work item built like XmlTransferaufwand but without the transfer type id: units,
 * amount per unit, note and per-year FH entries.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen
{
    [XmlType("Werkleistung")]
    public class XmlWerkleistung
    {
        public string Bezeichnung { get; set; }

        public string Beschreibung { get; set; }
        
        public string Oe_Id { get; set; }

        public string Einheiten { get; set; }

        public string Betrag_Pro_Einheit { get; set; }

        public string Kalkulationserlaeuterung { get; set; }

        public ObservableCollection<XmlFHItem> FH { get; set; }

        /// <summary>
        /// A string flag stored beside FH and written out unchanged; this class gives it no
        /// meaning.
        /// </summary>
        public string Set_FH_Manually { get; set; }

        public XmlWerkleistung()
        {
            this.FH = new ObservableCollection<XmlFHItem>();
        }
    }
}
