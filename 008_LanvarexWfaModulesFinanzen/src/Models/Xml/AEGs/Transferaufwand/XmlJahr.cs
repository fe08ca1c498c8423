/*
 * One year of transfer expenses: the year, two text fields and a list of XmlTransferaufwand items
 * that the constructor creates empty.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand
{
    [XmlType("AEG_Transferaufwand")]
    public class XmlJahr
    {
        public string Jahr_EH { get; set; }

        public string Anmerkung { get; set; }

        public string Erlaeuterung { get; set; }
        
        public ObservableCollection<XmlTransferaufwand> Transferaufwendungen { get; set; }

        /// <summary>
        /// Leaves Transferaufwendungen non-null on every new instance.
        /// </summary>
        public XmlJahr()
        {
            this.Transferaufwendungen = new ObservableCollection<XmlTransferaufwand>();
        }
    }
}
