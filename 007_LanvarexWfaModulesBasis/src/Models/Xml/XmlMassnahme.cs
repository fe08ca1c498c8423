/*
 * XML shape of one measure: three text fields plus two collections, written as Erfolg and
 * MassnahmeZiel item elements. The constructor creates both collections so they start empty rather
 * than null.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Basis.Models.Xml
{
    [XmlType("Massnahme")]
    public class XmlMassnahme
    {
        public string Bezeichnung { get; set; }
        public string Beschreibung { get; set; }
        public string Erfolg_Txt { get; set; }
        public ObservableCollection<XmlMassnahmeErfolg> Erfolge { get; set; }
        public ObservableCollection<XmlMassnahmeZiel> MassnahmeZiele { get; set; }
        public XmlMassnahme()
        {
            Erfolge = new ObservableCollection<XmlMassnahmeErfolg>();
            MassnahmeZiele = new ObservableCollection<XmlMassnahmeZiel>();
        }
    }
}
