using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// One tax-instrument row for export. Counts and sums are strings, and the totals are not
	/// derived from the women and men values here, so they can disagree.
	/// </summary>
	[XmlType("Steuerbeguenstigte")]
	public class XmlSteuerbeguenstigte
	{
		/// <summary>
		/// Steuerinstrument
		/// </summary>
		public string Instrument { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }

		/// <summary>
		/// Anzahl Nutznießer_innen gesamt absolut
		/// </summary>
		public string Anzahl_Gesamt { get; set; }

		/// <summary>
		/// Summe Nutznießer_innen gesamt absolut
		/// </summary>
		public string Summe_Gesamt { get; set; }

		/// <summary>
		/// Anzahl Nutznießer_innen aufgegliedert nach Frauen absolut
		/// </summary>
		public string Anzahl_Frauen { get; set; }

		/// <summary>
		/// Summe Nutznießer_innen aufgegliedert nach Frauen absolut
		/// </summary>
		public string Summe_Frauen { get; set; }

		/// <summary>
		/// Anzahl Nutznießer_innen aufgegliedert nach Männer absolut
		/// </summary>
		public string Anzahl_Maenner { get; set; }

		/// <summary>
		/// Summe Nutznießer_innen aufgegliedert nach Männer absolut
		/// </summary>
		public string Summe_Maenner { get; set; }
	}
}
