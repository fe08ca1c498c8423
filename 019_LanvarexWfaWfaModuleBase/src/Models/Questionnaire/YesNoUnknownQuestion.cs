/*
 * Models a yes/no question that may also stay unanswered, using a nullable bool Answer and two
 * nullable check flags kept in step with it. Checking a flag sets the other to false and assigns
 * Answer; the Answer setter rewrites both flag fields and raises their change events. The answer
 * is serialized as J or N: ReadXml also accepts true and false spellings, and WriteXml emits an
 * element named after ID only when HasDefaultValue is false. YesNoUnknownQuestionWithRemark only
 * adds a constructor that sets Remark.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Soap;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using System.Xml;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class YesNoUnknownQuestion : Question<Nullable<bool>>
    {
        #region Protected Fields

        protected string noButtonText;

        /// <summary>
        /// Both flags start false, so a new question shows neither option checked.
        /// </summary>
        protected Nullable<bool> noIsChecked = new Nullable<bool>(false);

        protected string yesButtonText;

        protected Nullable<bool> yesIsChecked = new Nullable<bool>(false);

        #endregion Protected Fields
        /// <summary>
        /// Changes to this flag are announced only when ReadyToRaiseModelPropertyChangedEvent is
        /// set.
        /// </summary>
        private bool isVisible = true;

        public YesNoUnknownQuestion()
            : base()
        {
            NoButtonText = Resources.NoButtonText;
            YesButtonText = Resources.YesButtonText;
        }

        #region Public Properties

        public override Nullable<bool> Answer
        {
            get
            {
                return answer;
            }
            set
            {
                if (answer != value)
                {
                    answer = value;
                    // A null answer leaves both flags as they were; true or false checks one flag
                    // and clears the other.
                    if (value == true)
                    {
                        this.yesIsChecked = new Nullable<bool>(true);
                        this.noIsChecked = new Nullable<bool>(false);
                        // Flag events are raised regardless of
                        // ReadyToRaiseModelPropertyChangedEvent, so bound check boxes follow the
                        // answer; only the Answer event is gated.
                        RaisePropertyChanged(() => YesIsChecked);
                        RaisePropertyChanged(() => NoIsChecked);
                    }
                    else if (value == false)
                    {
                        this.noIsChecked = new Nullable<bool>(true);
                        this.yesIsChecked = new Nullable<bool>(false);
                        RaisePropertyChanged(() => NoIsChecked);
                        RaisePropertyChanged(() => YesIsChecked);
                    }
                    // Consistency is set for every change, including a change to null.
                    IsConsistent=true;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsVisible);
                    }
                }
            }
        }
        public string NoButtonText
        {
            get
            {
                return noButtonText;
            }
            set
            {
                if (noButtonText != value)
                {
                    noButtonText = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => NoButtonText);
                    }
                }
            }
        }
        public Nullable<bool> NoIsChecked
        {
            get
            {
                return this.noIsChecked;
            }
            set
            {
                if (this.noIsChecked != value)
                {
                    this.noIsChecked = value;
                    // Setting the flag to false or null only stores it; Answer and the other flag
                    // stay as they are.
                    if (noIsChecked == true)
                    {
                        this.YesIsChecked = new Nullable<bool>(false);
                        this.Answer = new Nullable<bool>(false);
                    }
                }
            }
        }
        public string YesButtonText
        {
            get
            {
                return yesButtonText;
            }
            set
            {
                if (yesButtonText != value)
                {
                    yesButtonText = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => YesButtonText);
                    }
                }
            }
        }
        public Nullable<bool> YesIsChecked
        {
            get
            {
                return yesIsChecked;
            }
            set
            {
                if (yesIsChecked != value)
                {
                    yesIsChecked = value;
                    if (yesIsChecked == true)
                    {
                        // Example: with no checked, setting YesIsChecked true clears NoIsChecked
                        // through its property, then sets Answer true, whose setter sets yes true
                        // and no false and raises both flag events.
                        this.NoIsChecked = new Nullable<bool>(false);
                        this.Answer = new Nullable<bool>(true);
                    }
                }
            }
        }
        public string AnswerXml
        {
            get
            {
                // Null maps to an empty string, true to J and false to N.
                if (!Answer.HasValue) return string.Empty;
                return (Answer.Value) ? "J" : "N";
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override void ReadXml(XmlReader reader)
        {
            // A non-empty element is read as text, and a value other than J, N, true, True, false
            // or False leaves Answer unchanged while still consuming the element; an empty element
            // is consumed with ReadInnerXml and sets nothing.
            if (!reader.IsEmptyElement)
            {
                string answerXml = reader.ReadElementString();
                if (answerXml == "J" || answerXml == "true" || answerXml == "True")
                    this.Answer = new Nullable<bool>(true);
                else if (answerXml == "N" || answerXml == "false" || answerXml == "False")
                    this.Answer = new Nullable<bool>(false);
            }
            else
                reader.ReadInnerXml();
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Nothing is written while HasDefaultValue is true; otherwise the element carries J
            // for true and N for false.
            if (!HasDefaultValue)
            {
                writer.WriteStartElement(this.ID);
                writer.WriteValue(this.Answer.Value ? "J" : "N");
                writer.WriteEndElement();
            }
        }
        #endregion Public Methods
    }

    [Serializable]
    public class YesNoUnknownQuestionWithRemark : YesNoUnknownQuestion
    {
        public YesNoUnknownQuestionWithRemark()
        {

        }
        /// <summary>
        /// Sets Remark after the base constructor has set the button texts.
        /// </summary>
        public YesNoUnknownQuestionWithRemark(string remark):base()
        {
            this.Remark = remark; 
        }
    }
}
