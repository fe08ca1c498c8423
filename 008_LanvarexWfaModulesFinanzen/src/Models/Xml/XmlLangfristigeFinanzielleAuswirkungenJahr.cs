/*
 * Serializable row keyed by Jahr, with Auszahlungen and Einzahlungen for each of Bund, Laender,
 * Gemeinden and Sozialversicherungstraeger. Every member, Jahr included, is a string, so nothing
 * here checks that the amounts or Jahr are numeric.
 */
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    [XmlType("LangfristigeFinanzielleAuswirkungenJahr")]
    public class XmlLangfristigeFinanzielleAuswirkungenJahr
    {
        public string BundAuszahlungen { get; set; }
        public string BundEinzahlungen { get; set; }
        public string GemeindenAuszahlungen { get; set; }
        public string GemeindenEinzahlungen { get; set; }
        public string Jahr { get; set; }
        public string LaenderAuszahlungen { get; set; }
        public string LaenderEinzahlungen { get; set; }
        public string SozialversicherungstraegerAuszahlungen { get; set; }
        public string SozialversicherungstraegerEinzahlungen { get; set; }
    }
}
