using System.Xml.Serialization;
using System.Collections.ObjectModel;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Export shape for the user table. Details is a public field that XmlSerializer still writes,
	/// and the constructor fills it so it is never null at creation.
	/// </summary>
	[XmlType("Nutzer")]
	public class XmlNutzer
	{
		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlNutzerDetail> Details;

		/// <summary>
		/// Titel der Tabelle
		/// </summary>
		public string Titel { get; set; }

		/// <summary>
		/// Teilbereich
		/// </summary>
		public string Bereich { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }

		public XmlNutzer()
		{
			Details = new ObservableCollection<XmlNutzerDetail>();
		}
	}

}
