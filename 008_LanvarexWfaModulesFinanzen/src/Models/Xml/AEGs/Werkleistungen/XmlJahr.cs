/*
 * One year of contracted work: year, remark and explanation strings and a list of XmlWerkleistung
 * items that the constructor starts empty.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen
{
    [XmlType("AEG_Werkleistung")]
    public class XmlJahr
    {
        /// <summary>
        /// The year stays a string, unchecked here.
        /// </summary>
        public string Jahr_EH { get; set; }

        public string Anmerkung { get; set; }

        public string Erlaeuterung { get; set; }
        
        public ObservableCollection<XmlWerkleistung> Werkleistungen { get; set; }

        public XmlJahr()
        {
            this.Werkleistungen = new ObservableCollection<XmlWerkleistung>();
        }
    }
}
