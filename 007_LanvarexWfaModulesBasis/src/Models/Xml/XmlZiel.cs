/*
 * XML shape of one goal: four text fields and a collection of Ziel_Erfolg items, which the
 * constructor creates empty so it is never null after construction.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Basis.Models.Xml
{
    [XmlType("Ziel")]
    public class XmlZiel
    {
        public string Bezeichnung { get; set; }
        public string Beschreibung { get; set; }
        public string Zielverfolgung { get; set; }
        public string Beitrag_Zu_Wirkungsziel { get; set; }
        public ObservableCollection<XmlZielErfolg> Erfolge { get; set; }
        public XmlZiel()
        {
            Erfolge = new ObservableCollection<XmlZielErfolg>();
        }

    }
}
