/*
 * One service entry with label, description and a percentage with its explanation, holding two
 * separate activity lists of types XmlTaetigkeit1 and XmlTaetigkeit2.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand
{
    [XmlType("Leistung")]
    public class XmlLeistung
    {
        public string Bezeichnung { get; set; }

        public string Beschreibung { get; set; }
        
        public string Pbbsa_Prozentsatz { get; set; }
            
        public string Pbbsa_Erlaeuterung { get; set; }       

        public ObservableCollection<XmlTaetigkeit1> Taetigkeiten1 { get; set; }

        public ObservableCollection<XmlTaetigkeit2> Taetigkeiten2 { get; set; }
        
        /// <summary>
        /// Both activity lists start empty, not null, so a new service can take activities at once.
        /// </summary>
        public XmlLeistung()
        {
            this.Taetigkeiten1 = new ObservableCollection<XmlTaetigkeit1>();
            this.Taetigkeiten2 = new ObservableCollection<XmlTaetigkeit2>();
        }
    }
}
