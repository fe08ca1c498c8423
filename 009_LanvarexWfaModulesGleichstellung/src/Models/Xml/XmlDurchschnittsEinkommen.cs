using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
	/// <summary>
	/// Average-income row per institution. Headcounts and monthly incomes are unparsed strings, and
	/// nothing here computes an average from them.
	/// </summary>
	[XmlType("DurchschnittsEinkommen")]
	public class XmlDurchschnittsEinkommen
	{
		/// <summary>
		/// ID
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Institution
		/// </summary>
		public string Institution { get; set; }

		/// <summary>
		/// Beschaeftigung Vollzeitäquivalent Frauen gerundet nominal
		/// </summary>
		public string Beschaeftigung_Vbae_Frauen { get; set; }

		/// <summary>
		/// Beschaeftigung Vollzeitäquivalent Männer gerundet nominal
		/// </summary>
		public string Beschaeftigung_Vbae_Maenner { get; set; }

		/// <summary>
		/// Einkommen Frauen Euro monatlich
		/// </summary>
		public string Einkommen_Frauen { get; set; }

		/// <summary>
		/// Einkommen Männer Euro monatlich
		/// </summary>
		public string Einkommen_Maenner { get; set; }

		/// <summary>
		/// Quelle
		/// </summary>
		public string Quelle { get; set; }
	}
}
