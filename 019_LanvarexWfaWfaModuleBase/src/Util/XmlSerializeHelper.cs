using System;
using System.Xml;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    /// <summary>
    /// Writes and reads answers: strings, numbers, booleans and dates as element text, all other
    /// types as an element of their own built by the XmlSerializer.
    /// </summary>
    public static class XmlSerializeHelper
    {
        /// <summary>
        /// The reader stands on the element to read. With isWrapped it is the question's element and
        /// a serialized object lies inside it; otherwise it is the object's own element.
        /// </summary>
        public static T ReadObject<T>(XmlReader reader, bool isWrapped)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (IsTextType(type))
            {
                return (T)reader.ReadElementContentAs(type, null);
            }
            if (!isWrapped)
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            reader.ReadStartElement();
            var value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            reader.ReadEndElement();
            return value;
        }

        /// <summary>
        /// Writes the value into the element that is open on the writer.
        /// </summary>
        public static void WriteObject<T>(XmlWriter writer, T value)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (IsTextType(type))
            {
                writer.WriteValue(value);
            }
            else
            {
                SerializeObject(writer, value);
            }
        }

        /// <summary>
        /// Writes the value as an element named after its type.
        /// </summary>
        public static void SerializeObject<T>(XmlWriter writer, T value)
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            new XmlSerializer(typeof(T)).Serialize(writer, value, namespaces);
        }

        private static bool IsTextType(Type type)
        {
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
}
