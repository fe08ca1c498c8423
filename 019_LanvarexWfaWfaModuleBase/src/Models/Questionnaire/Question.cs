using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using System.Xml;
using System.Runtime.Serialization;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable()]
    public class Question<T> : Element, IQuestion<T>
    {
        /// <summary>
        /// Not part of binary serialization; the constructor or deserialization recreates it.
        /// </summary>
        [NonSerialized]
        public Hilfe help; //default properties erlaubt nur statische getter

        public Hilfe gethelp
        {
            get { return this.help; }

        }

        private bool helpWasSet = false;
        /// <summary>
        /// The first read loads the help text once from the "&lt;ID&gt;_HelpText" resource; if it
        /// exists the help button is shown, otherwise the button stays hidden.
        /// </summary>
        public string HelpText { get
            {
                if (!helpWasSet)
                {
                    string helptext = GetResource("HelpText", null);
                    if (helptext != null)
                    {
                        help.HelpText = helptext;
                        help.buttonisvisible = true;
                    }
                    helpWasSet = true;
                }
                return this.help.HelpText; 
                
            }
            set { help.HelpText = value;
                help.buttonisvisible = true;
                helpWasSet = true;
            } }


        /// <summary>
        /// Shares the lazy load with HelpText, so visibility is right whichever of the two is read
        /// first.
        /// </summary>
        public bool HelpIsVisible
        {
            get
            {
                if (!helpWasSet)
                {
                    string helptext = GetResource("HelpText", null);
                    if (helptext != null)
                    {
                        help.HelpText = helptext;
                        help.buttonisvisible = true;
                    }
                    helpWasSet = true;
                }
                
                return this.help.buttonisvisible;
            }
            set{help.buttonisvisible=value;}
        }

        /// <summary>
        /// Gets or sets the valid and current answer of the question.
        /// </summary>
        /// <value>The answer of the question grouping this element.</value>
        protected T answer;
        public virtual T Answer
        {
            get { return answer; }
            set
            {
                // Null never clears the answer here, and values equal to the current answer are
                // dropped; SetAnswer skips both checks and raises nothing.
                if (value != null && !object.Equals(answer, value))
                {
                    answer = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        /// <summary>
        /// Every "Answer" notification, including those from subclasses, also raises AnswerChanged.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            if (propertyName == "Answer")
            {
                var handler = AnswerChanged;
                if (handler != null)
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs("Answer"));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler AnswerChanged;
        private string errorText = "";
        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        /// <value>
        /// Human readable error text if this element's answer differs from valid input.
        /// </value>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                if (errorText != value)
                {
                    errorText = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ErrorText);
                    }
                }
            }
        }

        protected bool displayConsistencyError;

        public bool DisplayConsistencyError
        {
            get { return displayConsistencyError; }
            set
            {
                if (!value.Equals(displayConsistencyError))
                {
                    displayConsistencyError = value;
                    // Raised even when ReadyToRaiseModelPropertyChangedEvent is false, unlike the
                    // other setters.
                    RaisePropertyChanged(() => DisplayConsistencyError);
                }
            }
        }

        /// <summary>
        /// Answered means different from default(T); e.g. for int an answer of 0 counts as the
        /// default.
        /// </summary>
        public virtual bool HasDefaultValue
        {
            get
            {
                object iAmMyself = this.Answer;
                object defaultOne = default(T);

                return (iAmMyself == null) ? defaultOne == null : iAmMyself.Equals(defaultOne);
            }
        }

        private bool isConsistent;

        /// <summary>
        /// Gets or sets a value indicating whether this element is consistent Pflichtfeld correct.
        /// TRUE: if question is right filled, false otherwise.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this element is consistent; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsConsistent
        {
            get { return isConsistent; }
            set
            {
                if (isConsistent != value)
                {
                    isConsistent = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsConsistent);
                    }
                }
            }
        }

        private bool isMandatory;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IElement"/> must have a valid answer
        /// before moving to next <see cref="IQuestionnaire.Elements"/>.
        /// </summary>
        /// <value><c>true</c> if this element must be answered correctly by the user; otherwise, <c>false</c>.</value>
        public bool IsMandatory
        {
            get { return isMandatory; }
            set
            {
                if (isMandatory != value)
                {
                    isMandatory = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsMandatory);
                    }
                }
            }
        }

        private bool isReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this element is read only and cannot be changed by the user.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsReadOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the question.
        /// </summary>
        /// <value>The question.</value>
        protected string query;
        /// <summary>
        /// Fallback order: parent resources, then ID, then "&lt;ID&gt;_Query". GetResourceString
        /// returns a "not found" text instead of null once a parent is set, so the ID fallback
        /// applies only without a parent.
        /// </summary>
        public virtual string Query
        {
            get
            {
                if (query == null)
                {
                    query = GetResourceString(() => Query);
                }
                if (query == null)
                {
                    query = ID;
                }
                if (query == null)
                    query = GetResource("Query");
                return query;
            }
            set
            {
                if (query != value)
                {
                    query = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Query);
                    }
                }
            }
        }

        /// <summary>
        /// An additional remark for the user with help for handling this element.
        /// </summary>
        /// <value>The remark.</value>
        protected string remark;
        public virtual string Remark
        {
            get
            {
                // Never null after the first read, since the default format always yields a
                // "Cannot find" text.
                if (remark == null)
                    remark = GetResource("Remark");
                return remark;
            }
            set
            {
                if (remark != value)
                {
                    remark = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Remark);
                }
            }
        }

        protected string sqlValidationStatement;
        /// <summary>
        /// Gets or sets the SQL validation statement.
        /// </summary>
        /// <value>
        /// SQL statement for checking if the user's input is allowed to be stored in the Data Access Layer.
        /// Is empty if there is no input check that requires external data access.
        /// </value>
        public string SqlValidationStatement
        {
            get { return sqlValidationStatement; }
            set
            {
                if (sqlValidationStatement != value)
                {
                    sqlValidationStatement = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SqlValidationStatement);
                    }
                }
            }
        }

        protected string validInputDescription;
        /// <summary>
        /// Gets or sets the valid input description.
        /// </summary>
        /// <value>
        /// Human understandable description of the valid input for the user if it does not differ from normal text values.
        /// Set to an empty string (default) if no further hints for the user are required.
        /// </value>
        public string ValidInputDescription
        {
            get { return validInputDescription; }
            set
            {
                if (validInputDescription != value)
                {
                    validInputDescription = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ValidInputDescription);
                    }
                }
            }
        }

        public override string Value
        {
            get { return answer != null ? answer.ToString() : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the human friendly name of this element.
        /// If it is empty then the query will be returned.
        /// </summary>
        /// <value>Name of the user friendly.</value>
        public override string UserFriendlyName
        {
            // An empty name falls back to Query; the setter raises no notification.
            get
            {
                if (string.IsNullOrEmpty(userFriendlyName))
                {
                    return this.Query;
                }
                return userFriendlyName;
            }
            set { userFriendlyName = value; }
        }

        /// <summary>
        /// Gets or sets the  DelegateCommand fpr resetting the errorText of this question.
        /// </summary>
        /// <value>The DelegateCommand fpr resetting the errorText of this question.</value>
        public DelegateCommand ResetDisplayConsistencyErrorCommand { get; set; }

        public Question()
            : base()
        {

            help = new Hilfe(this);
            help.buttonisvisible = false;
            // Runs in the constructor, before any caller can enable notifications, so it is
            // silent.
            IsConsistent = true;
            ResetDisplayConsistencyErrorCommand = new DelegateCommand(SetDisplayConsistencyErrorFalse);
        }

        [OnDeserialized]
        private void OnQuestionDeserialized(StreamingContext context)
        {
            help = new Hilfe(this);
            help.buttonisvisible = false;
            helpWasSet = false;
        }

        public void SetDisplayConsistencyErrorFalse()
        {
            DisplayConsistencyError = false;
        }

        /// <summary>
        /// Retrieves the current answer as an object.
        /// </summary>
        /// <returns>The current answer as an object.</returns>
        public object GetAnswer()
        {
            return Answer;
        }

        /// <summary>
        /// Sets the answer - can be <c>null</c> or be an object of the selected type.
        /// </summary>
        /// <param name="newAnswer">The new answer.</param>
        /// <exception cref="System.ArgumentException">if <c>newAnswer</c> is not of type of this
        /// Question instance.</exception>
        public void SetAnswer(object newAnswer)
        {
            if (newAnswer == null)
            {
                answer = default(T);
            }
            else
            {
                if (!(typeof(T).IsAssignableFrom(newAnswer.GetType())))
                {
                    throw new ArgumentException(string.Format(Resources.Exception_InvalidAnswerType,
                                                                typeof(T).Name, newAnswer.GetType().Name));
                }
                answer = (T)newAnswer;
            }
        }

        #region Overrides of ModelBase

        /// <summary>
        /// Besides the names listed here, IsEnabled from Element is also excluded.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // bei der Question nicht feuern
            return !(
                (propertyName == GetPropertyName(() => ErrorText))
                || (propertyName == GetPropertyName(() => IsConsistent))
                || (propertyName == GetPropertyName(() => IsReadOnly))
                || (propertyName == GetPropertyName(() => Query))
                || (propertyName == GetPropertyName(() => UserFriendlyName)))
                && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        #endregion
        #region ISerializable Members

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // An empty element holds no answer; ReadInnerXml only moves past it and leaves the
            // current answer.
            if (!(reader.IsEmptyElement))
            {
                Answer = XmlSerializeHelper.ReadObject<T>(reader, true);
            }
            else
            {
                reader.ReadInnerXml();
            }
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            // Default answers are not written at all, so a read of the form leaves such questions
            // at their default.
            if (!HasDefaultValue)
            {
                writer.WriteStartElement(ID);
                XmlSerializeHelper.WriteObject(writer,Answer);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
