/*
 * Coverage entry for a unit id and effect type, holding a list of yearly XmlBedeckungsbetrag
 * amounts that the constructor starts empty.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("BedeckungAndere")]
    public class XmlBedeckungAndere
    {
        public string Oe_Id { get; set; }

        public string Auswirkungsart { get; set; }

        public ObservableCollection<XmlBedeckungsbetrag> Bedeckungsbetrag { get; set; }

        public XmlBedeckungAndere ()
        {
            this.Bedeckungsbetrag = new ObservableCollection<XmlBedeckungsbetrag>();
        }
    }
}
