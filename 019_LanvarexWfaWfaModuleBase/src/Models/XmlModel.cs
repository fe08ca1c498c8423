/*
 * Abstract base for XML-mapped models: XmlSerializer writes ExportId, Name and TypeId as the
 * attributes exportid, name and typeid.
 */
using System;
using System.Xml.Serialization;
using Lanvarex.Wfa.WfaModuleBase.Interfaces;


namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    public abstract class XmlModel : IXmlModel
    {
        /// <summary>
        /// Not public, so XmlSerializer skips it anyway; NonSerialized also keeps it out of binary
        /// serialization.
        /// </summary>
        [NonSerialized]
        protected internal string XmlSchemaName;

        #region properties
        [XmlAttribute("exportid")]
        public string ExportId { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("typeid")]
        public string TypeId { get; set; }
        #endregion
    }
}
