using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// One participation row for export. Every count is a string, so the text is written as given,
	/// with no numeric check here.
	/// </summary>
	[XmlType("Beteiligung")]
	public class XmlBeteiligung
	{
		/// <summary>
		/// Name der Institution, des Gremiums bzw. der Position
		/// </summary>
		public string InstitutionGremiumPosition { get; set; }

		/// <summary>
		/// Frauen derzeit nominal
		/// </summary>
		public string Derzeit_Anzahl_Frauen { get; set; }

		/// <summary>
		/// Männer derzeit nominal
		/// </summary>
		public string Derzeit_Anzahl_Maenner { get; set; }

		/// <summary>
		/// Frauen geplant nominal
		/// </summary>
		public string Erwartet_Anzahl_Frauen { get; set; }

		/// <summary>
		/// Männer geplant nominal
		/// </summary>
		public string Erwartet_Anzahl_Maenner { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }
	}
}
