using System.Xml.Serialization;
using System.Collections.ObjectModel;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Target-group table. The constructor sets Details so it is never null at creation.
	/// </summary>
	[XmlType("Zielgruppe")]
	public class XmlZielgruppe
	{ 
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

		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlZielgruppeDetail> Details { get; set; }

		public XmlZielgruppe()
		{
			Details = new ObservableCollection<XmlZielgruppeDetail>();
		}
	}

}
