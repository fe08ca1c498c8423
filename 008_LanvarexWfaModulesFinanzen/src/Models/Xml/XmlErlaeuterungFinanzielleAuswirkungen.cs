/*
 * All three fields are plain text, and XmlSerializer uses the type name Erlaeuterung for this
 * class's elements in lists.
 */
#region Using
using System.Xml.Serialization;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("Erlaeuterung")]
    public class XmlErlaeuterungFinanzielleAuswirkungen
    {
        // Oe_Id, betrifft, Erlaeuterungstext
        public string Oe_Id { get; set; }

        public string betrifft { get; set; }

        public string Erlaeuterungstext { get; set; }
    }
}
