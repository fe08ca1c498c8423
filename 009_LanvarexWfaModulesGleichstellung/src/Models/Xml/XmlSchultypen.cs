/*
 * XML shape of a Schultypen table: a title plus detail rows. The constructor creates the row list,
 * so a new instance starts with an empty list rather than null.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	[XmlType("Schultypen")]
	public class XmlSchultypen
	{
		/// <summary>
		/// Titel der Tabelle
		/// </summary>
		public string Titel { get; set; }

		/// <summary>
		/// Detail-Liehte
		/// </summary>
		public ObservableCollection<XmlSchultypenDetail> Details { get; set; }

		public XmlSchultypen()
		{
			Details = new ObservableCollection<XmlSchultypenDetail>();
		}
	}
}
