/*
 * Models an essential-criterion single-choice question that is mandatory from construction. When
 * no values are given, its remark, option texts and criteria description load lazily from
 * resources. A command raises CalculationClicked for listeners. The model stores the chosen option
 * text, while XML stores one letter from "NGW" at that option's position. Calculation drives
 * CalculationWidth for the view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System.Xml;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class EssentialCriterionSelectionQuestion : SingularSelectionQuestion<string>
    {
        #region Fields

        /// <summary>
        /// Null means not loaded yet; CriteriaDescription fills it from the "Option_2_Remark"
        /// resource on first read.
        /// </summary>
        private string criteriaDescription; // Beschreibung/Hinweis

        protected bool calculation;

        private string calculationTitle;

        private bool isEnabledCalculation;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created in the parameterless constructor and bound to ExecuteButtonCalculationClick,
        /// which ends in the CalculationClicked event.
        /// </summary>
        public DelegateCommand EssentialCriterionCalculationClick { get; set; } 
        #endregion 

        #region Events
        public delegate void CalculationClickedEventHandler(object sender, EventArgs e);
        public event CalculationClickedEventHandler CalculationClicked; 
        #endregion 

        

        public override string Remark
        {
            get
            {
                // The "Remark" resource is fetched only while the backing field is null, so any
                // value assigned before the first read wins.
                if (remark == null)
                    base.Remark = GetResource("Remark", "");

                return base.Remark;
            }
            set { base.Remark = value; }
        }


        public override ObservableCollection<string> PossibleAnswers
        {
            get
            {
                // A null or empty collection is replaced by resource texts built from the
                // "Option_{0}_Text" pattern, so clearing the list makes the next read reload it.
                if (base.PossibleAnswers == null || base.PossibleAnswers.Count == 0)
                    base.PossibleAnswers = new ObservableCollection<string>(GetResourceList("Option_{0}_Text"));
                
                return base.PossibleAnswers;

            }
            set
            {
                base.PossibleAnswers = value;
            }
        }


        public string CriteriaDescription
        {
            get
            {
                if (criteriaDescription == null)
                    criteriaDescription = GetResource("Option_2_Remark", string.Empty);

                return criteriaDescription;
            }
            set
            {
                criteriaDescription = value;
            }
        }


        public override int AnswerIndex
        {
            get
            {
                // Returns the first position whose text equals the answer, or -1 when unanswered
                // or not listed. A match also sets IsConsistent true, so reading this property can
                // change consistency.
                for (int i = 0; i < this.PossibleAnswers.Count; i++)
                {
                    if (this.Answer == this.PossibleAnswers[i])
                    {
                        this.IsConsistent = true;
                        return i;
                    }
                }
                return -1;
            }
        }


        public bool Calculation
        {
            get { return this.calculation; }
            set
            {
                if (this.calculation != value)
                {
                    this.calculation = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Calculation);
                    }
                }
            }
        }


        public string CalculationWidth
        {
            get
            {
                // The width is "100" while Calculation is on and "0" otherwise. No separate
                // notification is raised for this property.
                return Calculation ? "100" : "0";
            }
        }


        public string CalculationTitle
        {
            get { return calculationTitle; }
            set
            {
                if (calculationTitle != value)
                {
                    calculationTitle = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => CalculationTitle);
                    }
                }

            }
        }


        public bool IsEnabledCalculation
        {
            get { return isEnabledCalculation; }
            set
            {
                if (isEnabledCalculation != value)
                {
                    isEnabledCalculation = value;
                    // Unlike the other setters, this one notifies without checking
                    // ReadyToRaiseModelPropertyChangedEvent.
                    RaisePropertyChanged(() => IsEnabledCalculation);
                }
            }
        }

        public EssentialCriterionSelectionQuestion()
        {
            this.EssentialCriterionCalculationClick = new DelegateCommand(ExecuteButtonCalculationClick);
            this.IsMandatory = true;

            // The field is written directly so that construction raises no Calculation
            // notification.
            this.calculation = false;
        }
        /// <summary>
        /// Für Toogle-Radio-Buttons
        /// </summary>
        public EssentialCriterionSelectionQuestion(Func<ObservableCollection<string>> optionsText, Func<ObservableCollection<string>> optionsRemark)            
            : this()
        {
            // optionsRemark must yield at least three entries. Its third entry (index 2) becomes
            // CriteriaDescription; otherwise ElementAt throws.
            PossibleAnswers = optionsText();
            ObservableCollection<string> localOptions = optionsRemark();
            this.CriteriaDescription = localOptions.ElementAt(2);
        }

        protected virtual void ExecuteButtonCalculationClick()
        {
           OnCalculationClicked(new EventArgs());
        }

        protected virtual void OnCalculationClicked(EventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            CalculationClickedEventHandler handler = CalculationClicked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Antwort nach XML konvertieren
        /// </summary>
        /// <returns>Leerstring, falls keine Antwort im Model, ansonsten Antwort ("N", "G", "W") 
        /// bei der enstprechenden Indexposition</returns>
        public string ConvertAnswerModelToXml()
        {
            // Indices 0, 1 and 2 map to "N", "G" and "W"; -1 writes an empty string. For example,
            // an answer equal to PossibleAnswers[1] is written as "G".
            return this.AnswerIndex < 0 ? string.Empty : "NGW"[this.AnswerIndex].ToString();
        }

        /// <summary>
        /// Antwort ("NGW") nach Model konvertieren
        /// </summary>
        public string ConvertAnswerXmlToModel(string answer)
        {
            // An empty answer stays unanswered. Letters outside "NGW" are kept as the raw answer
            // text. A matching letter needs at least that many possible answers.
            if (string.IsNullOrEmpty(answer))
                return null;
            // The whole string is searched in "NGW". "G" gives 1 and becomes PossibleAnswers[1]. A
            // substring such as "GW" also matches, at its start position 1.
            var index = "NGW".IndexOf(answer);
            if (index > -1)
                answer = PossibleAnswers[index];
            return answer;
        }

        public override void ReadXml(XmlReader reader)
        {
            // An empty element leaves the current answer untouched.
            if (!reader.IsEmptyElement)
            {
                string tempAnswer = reader.ReadElementString();
                this.Answer = ConvertAnswerXmlToModel(tempAnswer);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Answers still on their default are not written. Otherwise the element is named by ID
            // and holds the answer letter.
            if (!HasDefaultValue)
            {
                writer.WriteStartElement(ID); // Name of Tag
                writer.WriteValue(this.ConvertAnswerModelToXml());
                writer.WriteEndElement();
            }
        }
    }
}
