using System.Xml.Serialization;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// One row of employees by economic sector. The women's shares for staff and for leadership
	/// positions are strings stored as given, and they are not computed from the
	/// full-time-equivalent counts here.
	/// </summary>
	[XmlType("Unselbstaendige")]
	public class XmlUnselbstaendige
	{
		/// <summary>
		/// ID
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Wirtschaftszweig
		/// </summary>
		public string Wirtschaftszweig { get; set; }

		/// <summary>
		/// Beschäftigte gesamt VBÄ Frauen gerundet nominal
		/// </summary>
		public string Arbeitsplatze_Vbae_Frauen { get; set; }

		/// <summary>
		/// Beschäftigte gesamt VBÄ Männer gerundet nominal
		/// </summary>
		public string Arbeitsplatze_Vbae_Maenner { get; set; }

		/// <summary>
		/// Frauenanteil an Beschäftigten derzeit
		/// </summary>
		public string Frauenanteil_Besch_Derzeit { get; set; }

		/// <summary>
		/// Frauenanteil an Beschäftigten gem. Maßnahme
		/// </summary>
		public string Frauenanteil_Besch_Erwartet { get; set; }

		/// <summary>
		/// Frauenanteil an Führungspositionen derzeit
		/// </summary>
		public string Frauenanteil_Leitung_Derzeit { get; set; }

		/// <summary>
		/// Frauenanteil an Führungspositionen gem. Maßnahme
		/// </summary>
		public string Frauenanteil_Leitung_Erwartet { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }
	}
}
