using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    /// <summary>
    /// Header of a module that writes its own XML; the whole module element is kept in ModuleXml
    /// for the model to read.
    /// </summary>
    [XmlRoot("modul")]
    public class DynamicXmlModel : XmlModel
    {
        [XmlIgnore]
        public string ModuleXml { get; set; }
    }
}
