using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Export shape for the work-distribution table. The constructor always sets Details, but the
	/// public setter still allows it to be set to null later.
	/// </summary>
	[XmlType("ArbeitVerteilung")]
	public class XmlArbeitVerteilung
	{
		/// <summary>
		/// Titel der Tabelle
		/// </summary>
		public string Titel { get; set; }

		/// <summary>
		/// Bereich
		/// </summary>
		public string Bereich { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }

		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlArbeitVerteilungDetail> Details { get; set; }

		public XmlArbeitVerteilung()
		{
			Details = new ObservableCollection<XmlArbeitVerteilungDetail>();
		}
	}
}
