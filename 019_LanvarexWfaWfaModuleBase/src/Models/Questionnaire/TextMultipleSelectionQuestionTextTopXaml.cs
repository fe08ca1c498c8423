/*
 * Serializes a multiple-selection question by the plain text of its selected options instead of
 * their XAML markup. WriteXml writes one string element per selected option inside an element
 * named by ID. ReadXml clears all selections, then selects the options whose converted text equals
 * a stored string. XamlToText converts by loading the markup into a FlowDocument and trimming its
 * text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextMultipleSelectionQuestionTextTopXaml : TextMultipleSelectionQuestionTextTop
    {
        public override void ReadXml(XmlReader reader)
        {
            // Cleared first, so an option missing from the XML ends up unselected whatever its
            // earlier state.
            foreach (var possibleAnswer in PossibleAnswers)
                possibleAnswer.IsSelected = false;

            var isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    // Reads one element's text and moves past it, which advances the loop. A
                    // string that matches no option is skipped, and only the first matching option
                    // is selected.
                    var serializeValues = reader.ReadElementContentAsString();
                    var selectedOption =
                        PossibleAnswers.FirstOrDefault(
                            i => XamlToText(i.ChoiceText) == serializeValues);
                    if (selectedOption != null)
                        selectedOption.IsSelected = true;
                }
                reader.ReadEndElement();
            }


        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ID);
            foreach (var possibleAnswer in PossibleAnswers)
            {
                if (possibleAnswer.IsSelected)
                    writer.WriteElementString("string", XamlToText(possibleAnswer.ChoiceText));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// use flowdocument to convert xaml string to usual string
        /// </summary>
        /// <param name="xaml"></param>
        /// <returns>remove wrong newline and line break from Text</returns>
        private string XamlToText(string xaml)
        {
            var document = new FlowDocument();
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            range.Load(new MemoryStream(Encoding.UTF8.GetBytes(xaml)), DataFormats.Xaml);
            return range.Text.Trim();
        }
    }
}
