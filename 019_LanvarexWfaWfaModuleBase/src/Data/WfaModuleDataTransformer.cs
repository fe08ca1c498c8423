/*
 * Abstract base for converting module models to and from XML. Subclasses provide Deserialize and
 * the two mappings between IWfaModuleModel and XmlModel. The base serializes an XmlModel with
 * XmlSerializer inside Modul and Wirkungsdimension elements. The controller passed at construction
 * is kept for subclasses, which use it to create model instances, while the log service and type
 * name are resolved lazily on first use.
 */
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Data;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Properties;

using Microsoft.Practices.ServiceLocation;

using IWfaModuleModel = Lanvarex.Wfa.Interfaces.Models.IWfaModuleModel;

namespace Lanvarex.Wfa.WfaModuleBase.Data
{
    public abstract class WfaModuleDataTransformer : IWfaModuleDataTransformer
    {
        #region Fields

        private string classTypeName;
        private LogService.LogService logService;

        #endregion

        #region Properties

        /// <summary>
        /// Caches the runtime subclass name on first read.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = GetType().Name;
                }

                return classTypeName;
            }
        }

        /// <summary>
        /// Resolved from the service locator on first access and reused after that.
        /// </summary>
        protected LogService.LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return logService;
            }
        }

        public IWfaModuleController WfaModuleController { get; set; }
        #endregion

        #region Constructors

        public WfaModuleDataTransformer(IWfaModuleController moduleController)
        {
            WfaModuleController = moduleController;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new XmlSerializer on each call, using the model's runtime type and its
        /// XmlSchemaName as the default namespace.
        /// </summary>
        protected XmlSerializer CreateXmlSerializer(XmlModel xmlModel)
        {
            XmlSerializer xmlSerializer;
            xmlSerializer = new XmlSerializer(xmlModel.GetType(), xmlModel.XmlSchemaName);
            return xmlSerializer;
        }

        /// <summary>
        /// Case-sensitive mapping: "True" or "J" gives true, "False" or "N" gives false, and
        /// anything else, including "true" or null, gives null.
        /// </summary>
        protected bool? GetNullableBoolFromString(string nullableBoolAsString)
        {
            switch (nullableBoolAsString)
            {
                case "True":
                case "J":
                    return true;
                case "False":
                case "N":
                    return false;
                default:
                    return null;
            }
        }

        public virtual void Serialize(IWfaModuleModel model, XmlWriter writer)
        {
            // Converts through the subclass mapping first, then writes Modul, then
            // Wirkungsdimension, then the serialized XmlModel inside them.
            var xmlModel = GetXmlModelFromIWfaModuleModel(model);
            writer.WriteStartElement("Modul");
            writer.WriteStartElement("Wirkungsdimension");
            Serialize(xmlModel, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public virtual void Serialize(XmlModel xmlModel, XmlWriter writer)
        {
            XmlSerializer xmlSerializer = CreateXmlSerializer(xmlModel);
            var serializerNamespaces = new XmlSerializerNamespaces();
            // Registering an empty prefix with an empty namespace stops XmlSerializer from adding
            // the xsi and xsd namespace declarations to the root element.
            serializerNamespaces.Add(string.Empty, string.Empty);
            xmlSerializer.Serialize(writer, xmlModel, serializerNamespaces);
        }

        public abstract XmlModel Deserialize(string xmlString);

        public abstract IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModel);

        public abstract XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel model);

        #endregion
    }
}
