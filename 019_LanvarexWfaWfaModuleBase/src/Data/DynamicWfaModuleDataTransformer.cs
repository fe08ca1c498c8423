/*
 * Transforms module data for models that read and write their own XML. Serialize hands the content
 * to the model's IXmlSerializable implementation, and Deserialize keeps the raw module XML inside
 * a DynamicXmlModel. GetIWfaModuleModelFromXmlModel later replays that stored XML into a fresh
 * model created through the controller.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Data
{
    public class DynamicWfaModuleDataTransformer: WfaModuleDataTransformer
    {
        #region Constructors

        public DynamicWfaModuleDataTransformer(IWfaModuleController moduleController)
            :base(moduleController)
        {
        }

        #endregion

        #region Methods

        public override void Serialize(IWfaModuleModel model, XmlWriter writer)
        {
            // The model must implement IXmlSerializable, or this cast throws InvalidCastException.
            var serializableModel = (IXmlSerializable) model;
            // Writes the same Modul/Wirkungsdimension wrapper as the base Serialize, but the
            // content comes from the model's WriteXml.
            writer.WriteStartElement("Modul");
            writer.WriteStartElement("Wirkungsdimension");
            serializableModel.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        public override XmlModel Deserialize(string xmlString)
        {
            var serializer = new XmlSerializer(typeof(DynamicXmlModel));
            // XmlResolver is null, so external references in the input are not resolved. The whole
            // input string is stored in ModuleXml because the model later reads its data from it.
            var dynamicModel = (DynamicXmlModel)serializer.Deserialize(new XmlTextReader(new System.IO.StringReader(xmlString)) { XmlResolver = null });
            dynamicModel.ModuleXml = xmlString;
            return dynamicModel;
        }

        public override IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModel)
        {
            var model = WfaModuleController.CreateIWfaModuleModelInstance();
            // The model is set up while IsLoading is true. The change handler is activated and
            // IsLoading is cleared only after ReadXml, so if ReadXml throws, the model stays
            // flagged as loading.
            model.IsLoading = true;
            model.InitializeModel(null);
            model.Data.ReadyToRaiseModelPropertyChangedEvent = true;
            // Guid.Parse throws FormatException when ExportId is not a valid GUID string.
            model.ExportId = Guid.Parse(xmlModel.ExportId);
            var serializableModel = (IXmlSerializable) model;
            var moduleXml = ((DynamicXmlModel)xmlModel).ModuleXml;
            var settings = new XmlReaderSettings()
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };
            XmlReader reader = XmlReader.Create(new System.IO.StringReader(moduleXml), settings);
            serializableModel.ReadXml(reader);
            model.ActivateModelPropertyChangedEventHandler();
            model.IsLoading = false;
            return model;
        }

        public override XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel model)
        {
            // Copies only the identifiers; the module's content is written through the model's
            // WriteXml in Serialize.
            var dynamicXmlModel = new DynamicXmlModel();
            dynamicXmlModel.Name = model.Name;
            dynamicXmlModel.TypeId = model.TypeId;
            dynamicXmlModel.ExportId = model.ExportId.ToString();
            return dynamicXmlModel;
        }

        #endregion
    }
}
