/*
 * One year of personnel costs: the year, remark and explanation texts, and two lists, expenses and
 * services, which the constructor starts empty.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand
{
    [XmlType("AEG_Personalaufwand")]
    public class XmlJahr
    {
        /// <summary>
        /// The year is kept as a string; nothing in this class checks or parses it.
        /// </summary>
        public string Jahr_EH { get; set; }
                        
        public string Anmerkung { get; set; }
                
        public string Erlaeuterung { get; set; }
        
        public ObservableCollection<XmlAufwendung> Aufwendungen { get; set; }

        public ObservableCollection<XmlLeistung> Leistungen { get; set; }

        public XmlJahr()
        {
            this.Aufwendungen = new ObservableCollection<XmlAufwendung>();
            this.Leistungen = new ObservableCollection<XmlLeistung>();
        }
    }
}
