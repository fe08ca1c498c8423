using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// One income row per economic sector. The difference value is stored as given and is not
	/// computed from the four income values in this class.
	/// </summary>
	[XmlType("Einkommenverteilung")]
	public class XmlEinkommenverteilung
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
		/// Durchschnittseinkommen derzeit Frauen Euro monatlich
		/// </summary>
		public string Einkommen_Frauen_Derzeit { get; set; }

		/// <summary>
		/// Durchschnittseinkommen Maßnahmenbedingt Frauen Euro monatlich
		/// </summary>
		public string Einkommen_Frauen_Erwartet { get; set; }

		/// <summary>
		/// Durchschnittseinkommen derzeit Männer Euro monatlich
		/// </summary>
		public string Einkommen_Maenner_Derzeit { get; set; }

		/// <summary>
		/// Durchschnittseinkommen Maßnahmenbedingt Männer Euro monatlich
		/// </summary>
		public string Einkommen_Maenner_Erwartet { get; set; }

		/// <summary>
		/// Durchschnittseinkommen Differenz Gender Pay Gap Euro monatlich
		/// </summary>
		public string Einkommen_Differenz_Erwartet { get; set; }

	}
}
