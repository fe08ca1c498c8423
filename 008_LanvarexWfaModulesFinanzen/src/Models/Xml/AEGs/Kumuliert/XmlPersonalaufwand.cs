/*
 * One personnel-cost row of the cumulated view, keyed by a Vwgr id with salary and hours; every
 * value, numbers included, is kept as a string.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert
{
    [XmlType("Aeg_Kum_Personalaufwand")]
	public class XmlPersonalaufwand
	{
		public string Vwgr_Id { get; set; }
		public string Vwgr_Gehalt { get; set; }
		public string Vwgr_Leistungsstunden { get; set; }
		public string Oe_Id { get; set; }
        public string Vbae { get; set; }
        public string PbbSa_Prozentsatz { get; set; }
        public string PbbSa_Erlaeuterung { get; set; }
	}
}
