/*
 * Holds one investment row of the cumulated view, with useful life, date and costs all kept as
 * plain, unparsed strings.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert
{
    [XmlType("Aeg_Kum_Investition")]
	public class XmlInvestition
	{
		public string Bezeichnung { get; set; }
		public string Oe_Id { get; set; }
		public string Anschtyp_Id { get; set; }
		public string Anschtyp_Nutzungsdauer { get; set; }
		public string Anschaffungsdatum { get; set; }
		public string Anschaffungskosten { get; set; }
	}
}
