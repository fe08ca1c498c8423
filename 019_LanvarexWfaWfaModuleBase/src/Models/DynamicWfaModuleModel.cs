/*
 * Base model of modules whose questionnaire is built from pages at run time. InitializeModel puts
 * a fresh root Page into Data, and RenderModule hands the whole model to
 * RenderDynamicWfaModuleModels to fill a Word document body. WriteXml writes the module's
 * identifying attributes and lets the root page write the content, and ReadXml reads the content
 * back through the same root page, so Data must be initialized before reading.
 */
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    /// <summary>
    /// Module model built from pages: the root page holds the module's pages as SubPages and the
    /// model writes and reads its answers itself as one "modul" element.
    /// </summary>
    public abstract class DynamicWfaModuleModel : WfaModuleModel, IXmlSerializable
    {
        public abstract string XmlSchemaName { get; }

        public abstract ResourceManager ResourceManager { get; }

        public override void InitializeModel(object initializationData)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            // Replaces any earlier Data with an empty root page that shows the module's Name.
            Data = new Page(this)
            {
                ID = "root",
                Name = "root",
                UserFriendlyName = Name,
                ResourceManager = ResourceManager
            };
        }

        /// <summary>
        /// Derived modules can override this; the base writes into body only.
        /// </summary>
        public virtual void RenderModule(MainDocumentPart mainPart, Body body)
        {
            new RenderDynamicWfaModuleModels().RenderModule(body, this);
        }

        #region IXmlSerializable

        /// <summary>
        /// Returning null is what IXmlSerializable expects when no schema is provided.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // This must be read before ReadStartElement moves past the tag; for an empty <modul/>
            // there is no content and no end tag to consume.
            var isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmptyElement)
            {
                ((IXmlSerializable)Data).ReadXml(reader);
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // ReadXml's ReadStartElement skips these attributes, so they are written for other
            // readers of the file, not read back here.
            writer.WriteStartElement("modul");
            writer.WriteAttributeString("exportid", ExportId.ToString());
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("typeid", TypeId);
            ((IXmlSerializable)Data).WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
