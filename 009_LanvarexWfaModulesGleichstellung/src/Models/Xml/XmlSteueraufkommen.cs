using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Tax-revenue export with a current (Derzeit) block and an expected (Erwartet) block. Each
	/// block has a count and a sum for the total, women and men. All twelve values are plain
	/// strings, and no total is checked against its parts.
	/// </summary>
	[XmlType("Steueraufkommen")]
	public class XmlSteueraufkommen
	{
		/// <summary>
		/// Beitragszahler_innen derzeit gesamt absolut Anzahl
		/// </summary>
		public string Derzeit_Anz_Gesamt { get; set; }

		/// <summary>
		/// Beitragszahler_innen derzeit gesamt absolut Summe
		/// </summary>
		public string Derzeit_Sum_Gesamt { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgegliedert nach Frauen absolut Anzahl
		/// </summary>
		public string Derzeit_Anz_Frauen { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgegliedert nach Frauen absolut Summe
		/// </summary>
		public string Derzeit_Sum_Frauen { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgegliedert nach Männer absolut Anzahl
		/// </summary>
		public string Derzeit_Anz_Maenner { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgegliedert nach Männer absolut Summe
		/// </summary>
		public string Derzeit_Sum_Maenner { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme gesamt absolut Anzahl
		/// </summary>
		public string Erwartet_Anz_Gesamt { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme gesamt absolut Summe
		/// </summary>
		public string Erwartet_Sum_Gesamt { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme aufgegliedert nach Frauen absolut Anzahl
		/// </summary>
		public string Erwartet_Anz_Frauen { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme aufgegliedert nach Frauen absolut Summe
		/// </summary>
		public string Erwartet_Sum_Frauen { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme aufgegliedert nach Männer absolut Anzahl
		/// </summary>
		public string Erwartet_Anz_Maenner { get; set; }

		/// <summary>
		/// Beitragszahler_innen aufgrund der Maßnahme aufgegliedert nach Männer absolut Summe
		/// </summary>
		public string Erwartet_Sum_Maenner { get; set; }
	}
}
