/*
 * Multiple-choice question whose options are ListSelectItem objects, loaded from Option_n
 * resources when none are given, with the answer kept in SelectedAnswers. Each option's
 * ListSelectItemChangedEvent is handled to add or remove the item and announce an Answer change,
 * and consistency and the default check are computed from that collection. XML holds the selected
 * choices as string elements under an element named by ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextMultipleSelectionQuestionTextTop : MultipleSelectionQuestion<ListSelectItem>
    {
        #region Properties

        /// <summary>
        /// Liste der verfügbaren Antworten
        /// </summary>
        /// <value>The possible answers.</value>
        public override ObservableCollection<ListSelectItem> PossibleAnswers
        {
            get
            {
                // An empty or missing list is refilled from resources on each read, with keys
                // ID_Option_0, ID_Option_1 and so on; handlers are attached only if that yields
                // items.
                if (base.PossibleAnswers == null || base.PossibleAnswers.Count == 0)
                {
                    var options = GetResourceList("Option_{0}").Select(opt => new ListSelectItem(opt));
                    PossibleAnswers = new ObservableCollection<ListSelectItem>(options);
                    if (base.PossibleAnswers != null && base.PossibleAnswers.Count > 0)
                        AttachListSelectItemChangedEvent();
                }
                return base.PossibleAnswers;
            }
            set
            {
                base.PossibleAnswers = value;
            }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // Default means nothing selected; the inherited Answer plays no part here.
                return SelectedAnswers.Count == 0;
            }
        }

        public override bool IsConsistent
        {
            get
            {
                // Computed, not stored: a mandatory question with no selection is inconsistent,
                // any optional one consistent.
                return !IsMandatory || !HasDefaultValue;
            }
            set { } // hier wird nie was gesetzt
        }

        #endregion

        #region Constructors

        public TextMultipleSelectionQuestionTextTop() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextMultipleSelectionQuestionTextTop"/> class.
        /// </summary>
        /// <param name="options">Liste der Antworten</param>
        public TextMultipleSelectionQuestionTextTop(Func<IEnumerable<ListSelectItem>> options)
            : base(options)
        {
            AttachListSelectItemChangedEvent();
        }

        private void AttachListSelectItemChangedEvent()
        {
            foreach (var item in PossibleAnswers)
                item.ListSelectItemChangedEvent += TextMultipleSelectionQuestionTextTop_ListSelectItemChangedEvent;
        }

        /// <summary>
        /// Keeps SelectedAnswers in step with the item's IsSelected, the Contains checks preventing
        /// duplicates. Raising Answer also fires AnswerChanged through Question's
        /// RaisePropertyChanged override, though the answer field is untouched.
        /// </summary>
        private void TextMultipleSelectionQuestionTextTop_ListSelectItemChangedEvent(object sender, EventArgs e)
        {
            var item = sender as ListSelectItem;
            if (item != null)
            {
                if (item.IsSelected)
                {
                    if (!SelectedAnswers.Contains(item))
                        SelectedAnswers.Add(item);
                }
                else
                {
                    if (SelectedAnswers.Contains(item))
                        SelectedAnswers.Remove(item);
                }
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Answer);
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Clears every selection first, so choices absent from the XML end up deselected; reading
        /// PossibleAnswers can load options from resources.
        /// </summary>
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // deselect all Possible Answers
            foreach (var item in PossibleAnswers)
                item.IsSelected = false;

            // read each Possible Answer
            var empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!empty)
            {
                // Reads child elements up to the closing tag, matching each text against
                // ChoiceText and skipping unknown texts; selection is restored only through
                // IsSelected.
                while (!(reader.NodeType == System.Xml.XmlNodeType.EndElement))
                {
                    var sel = reader.ReadElementContentAsString();
                    var pa = PossibleAnswers.FirstOrDefault(i => i.ChoiceText == sel);
                    if (pa != null)
                        pa.IsSelected = true;
                }
                reader.ReadEndElement();
            }
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            // Unlike Question.WriteXml, writes the element even with nothing selected, giving an
            // empty element that ReadXml handles through IsEmptyElement.
            writer.WriteStartElement(ID);
            foreach (var item in PossibleAnswers)
            {
                if (item.IsSelected)
                    writer.WriteElementString("string", item.ChoiceText);
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
