/*
 * Groups one year's cumulated entries for a unit: personnel costs, investments, further expenses
 * and further revenues, each as its own serializable collection next to the year and remark
 * strings.
 */
#region Using
using System.Collections.ObjectModel;
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert
{
    [XmlType("Aeg_Kumuliert")]
	public class XmlJahr
	{
		public ObservableCollection<XmlPersonalaufwand> Personalaufwaende { get; set; }
        /// <summary>
        /// Spelled Pbbsa here but PbbSa in XmlPersonalaufwand; XML element names are
        /// case-sensitive, so each spelling must stay as written.
        /// </summary>
        public string Pbbsa_Prozentsatz { get; set; }
        public string Oe_Id { get; set; }
        public string Pbbsa_Erlaeuterung { get; set; }

        public ObservableCollection<XmlInvestition> Investitionen { get; set; }

        public ObservableCollection<XmlWeitererAufwand> WeitereAufwendungen { get; set; }

        public ObservableCollection<XmlWeitererErtrag> WeitereErtraege { get; set; }

        public string Anmerkung { get; set; }
		public string Jahr { get; set; }

		/// <summary>
		/// Starts every list empty rather than null, so rows can be added at once.
		/// </summary>
		public XmlJahr()
		{
			this.Personalaufwaende = new ObservableCollection<XmlPersonalaufwand>();
			this.Investitionen = new ObservableCollection<XmlInvestition>();
			this.WeitereAufwendungen = new ObservableCollection<XmlWeitererAufwand>();
			this.WeitereErtraege = new ObservableCollection<XmlWeitererErtrag>();
		}
	}
}
