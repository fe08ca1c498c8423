/*
 * The revenue counterpart of XmlWeitererAufwand: label, unit id and total revenue, all kept as
 * text strings.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert
{
    [XmlType("Aeg_Kum_Weiterer_Ertrag")]
    public class XmlWeitererErtrag
    {
        public string Bezeichnung { get; set; }
        public string Oe_Id { get; set; }
        public string Gesamtertrag { get; set; }
    }
}
