/*
 * One coverage line holding a type id, the ZielUG, ZielDB, QuelleUG and QuelleDB strings, a detail
 * budget, note and explanation texts, and a list of yearly amounts.
 */
#region Using
using System.Xml.Serialization;
using System.Collections.ObjectModel;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("BedeckungBund")]
    public class XmlBedeckungBund
    {
        public string Bedart_Id { get; set; }

        public string ZielUG { get; set; }

        public string ZielDB { get; set; }

        public string QuelleUG { get; set; }

        public string QuelleDB { get; set; }

        public string Detailbudget { get; set; }
            
        public string Anmerkung { get; set; }
        
        public string Erlaeuterung { get; set; }

        public ObservableCollection<XmlBedeckungsbetrag> Bedeckungsbetrag { get; set; }

        /// <summary>
        /// Bedeckungsbetrag starts empty, so amounts can be added at once.
        /// </summary>
        public XmlBedeckungBund()
        {
            this.Bedeckungsbetrag = new ObservableCollection<XmlBedeckungsbetrag>();
        }
    }
}
