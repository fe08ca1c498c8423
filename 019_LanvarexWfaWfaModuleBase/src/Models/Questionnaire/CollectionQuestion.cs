/*
 * Reads and writes a question whose answer is an observable collection as XML. WriteXml wraps each
 * item in an element named by ID, and ReadXml rebuilds a fresh collection from the child items.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class CollectionQuestion<T> :
        Question<ObservableCollection<T>>
    {
        public override void ReadXml(XmlReader reader)
        {
            Answer = new ObservableCollection<T>();
            // Checked before ReadStartElement moves the reader. A self-closing element has no end
            // tag, so it gives an empty collection and ReadEndElement is skipped.
            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    // Each ReadObject call must move the reader past one item, or this loop would
                    // not reach the end element.
                    var item = XmlSerializeHelper.ReadObject<T>(reader, false);
                    Answer.Add(item);
                }

                reader.ReadEndElement();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ID);
            foreach (var item in Answer)
            {
                XmlSerializeHelper.SerializeObject(writer, item);
            }
            writer.WriteEndElement();
        }
    }
}
