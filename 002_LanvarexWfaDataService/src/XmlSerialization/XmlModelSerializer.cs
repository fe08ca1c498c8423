/*
 * Wraps an XmlModel so that models of any concrete subclass can round-trip through XML. WriteXml
 * stores the runtime type name in a "type" attribute and serializes the model inside; ReadXml
 * resolves that name to a Type and deserializes with a serializer built for it.
 */
using Lanvarex.Wfa.DataService.Exceptions;
using Lanvarex.Wfa.DataService.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.DataService.XmlSerialization
{
    public class XmlModelSerializer : IXmlSerializable
    {
        protected XmlModel model;

        public static implicit operator XmlModelSerializer(XmlModel p)
        {
            return p == null ? null : new XmlModelSerializer(p);
        }

        public static implicit operator XmlModel(XmlModelSerializer p)
        {
            return p == null ? null : p.Model;
        }

        public XmlModel Model
        {
            get
            {
                return model;
            }
        }

        public XmlModelSerializer()
        {

        }

        public XmlModelSerializer(XmlModel model)
        {
            this.model = model;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {

            string typeName = reader.GetAttribute("type");
            // Type.GetType searches only the calling assembly and the core library for unqualified
            // names, so every loaded assembly is tried next, and the first match wins.
            Type type = Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(typeName)).FirstOrDefault(t => t != null);

            if (type != null && !typeof(XmlModel).IsAssignableFrom(type))
            {
                throw new InvalidFileContentException(Resources.InvalidFile);
            }

            // Steps past the wrapper's start tag so the model element is read; ReadEndElement then
            // consumes the wrapper's closing tag.
            reader.ReadStartElement();

            model = (XmlModel)(new XmlSerializer(type)).Deserialize(reader);

            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("type", model.GetType().ToString());

            XmlSerializer serializer = new XmlSerializer(model.GetType());
            serializer.Serialize(writer, model);
        }
    }
}
