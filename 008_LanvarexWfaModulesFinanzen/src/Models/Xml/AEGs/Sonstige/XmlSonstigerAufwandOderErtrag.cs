/*
 * Holds one other expense or revenue item with its calculation note and three per-year amount
 * lists, for the result, financing and asset budgets.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige
{
    [XmlType("Sonstige")]
    public class XmlSonstigerAufwandOderErtrag
    {
        public string Bezeichnung { get; set; }

        public string Beschreibung { get; set; }
                
        public string Oe_Id { get; set; }
                
        public string Kalkulationserlaeuterung { get; set; }
        
        /// <summary>
        /// EH, FH and VH use separate item types with different XML type names, so each list's
        /// entries serialize under their own element name.
        /// </summary>
        public ObservableCollection<XmlEHItem> EH { get; set; }
        
        public ObservableCollection<XmlFHItem> FH { get; set; }

        public ObservableCollection<XmlVHItem> VH { get; set; }

        public XmlSonstigerAufwandOderErtrag()
        {
            this.EH = new ObservableCollection<XmlEHItem>();
            this.FH = new ObservableCollection<XmlFHItem>();
            this.VH = new ObservableCollection<XmlVHItem>();
        }
    }
}
