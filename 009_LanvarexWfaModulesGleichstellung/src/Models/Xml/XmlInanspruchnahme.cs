using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Usage table with two titles, one for affected persons and one for amounts. Details is a
	/// public field and is set in the constructor.
	/// </summary>
	[XmlType("Inanspruchnahme")]
	public class XmlInanspruchnahme
	{
		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlInanspruchnahmeDetail> Details;

		/// <summary>
		/// Titel der Tabelle Betroffene
		/// </summary>
		public string TitelBetroffene { get; set; }

		/// <summary>
		/// Titel der Tabelle Betrag
		/// </summary>
		public string TitelBetrag { get; set; }

		/// <summary>
		/// Bereich
		/// </summary>
		public string Bereich { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }

		public XmlInanspruchnahme()
		{
			Details = new ObservableCollection<XmlInanspruchnahmeDetail>();
		}
	}
}
