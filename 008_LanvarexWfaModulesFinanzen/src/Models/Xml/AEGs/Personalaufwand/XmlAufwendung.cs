/*
 * Describes one personnel expense item with count, cost and explanation strings, plus a per-year
 * list of financing-budget entries in FH.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand
{
    [XmlType("Aufwendung")]
    public class XmlAufwendung
    {
        public string Bezeichnung { get; set; }

        public string Beschreibung { get; set; }
                
		public string Oe_Id { get; set; }
		
		public string Anzahl { get; set; }
        
        public string Aufwand { get; set; }
        
        public string Pbbsa_Prozentsatz { get; set; }
        
        public string Pbbsa_Erlaeuterung { get; set; }

        public string Kalkulationserlaeuterung { get; set; }

        public ObservableCollection<XmlFHItem> FH { get; set; }

        /// <summary>
        /// A text flag kept beside FH and written out unchanged, like every other string in this
        /// class.
        /// </summary>
        public string Set_FH_Manually { get; set; }


        /// <summary>
        /// Sets FH to an empty list, so a new item never exposes a null collection.
        /// </summary>
        public XmlAufwendung()
        {
            this.FH = new ObservableCollection<XmlFHItem>();
        }
    }
}
