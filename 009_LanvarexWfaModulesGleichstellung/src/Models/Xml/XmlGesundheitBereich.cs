using System.Xml.Serialization;
using System.Collections.ObjectModel;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Export shape for the health-area table. Details is a public field rather than a property,
	/// and XmlSerializer writes public fields too, so it still appears in the XML.
	/// </summary>
	[XmlType("GesundheitBereich")]
	public class XmlGesundheitBereich
	{
		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlGesundheitBereichDetail> Details;

		/// <summary>
		/// Titel der Tabelle
		/// </summary>
		public string Titel { get; set; }

		/// <summary>
		/// Bereich
		/// </summary>
		public string Bereich { get; set; }

		/// <summary>
		/// Detailierung der Betroffenen
		/// </summary>
		public string Betroffene { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }

		public XmlGesundheitBereich()
		{
			// The constructor creates Details, so a freshly built or deserialized object never has
			// a null list.
			Details = new ObservableCollection<XmlGesundheitBereichDetail>();
		}
	}

}
