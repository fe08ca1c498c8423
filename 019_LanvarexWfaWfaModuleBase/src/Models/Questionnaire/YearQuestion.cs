/*
 * Holds a year as a short, starting at the current year, and checks each assignment before storing
 * it. Two-digit years are completed with the current century, other lengths except 0 are rejected,
 * negatives are rejected, and an optional SqlValidationStatement is checked. Each rejection sets
 * IsConsistent to false and ErrorText before throwing ArgumentException.
 */
using System;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Runtime.Serialization.Formatters.Soap;
using System.Diagnostics.CodeAnalysis;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class YearQuestion : Question<short>
    {
        public override short Answer
        {
            get
            {
                return base.Answer;
            }
            set
            {
                // Returns before any check when the value equals the stored answer.
                if (answer == value) { return; }
                // Length is that of the decimal text: 0 passes unchanged, 25 becomes 2025 in a
                // year from 2000 to 2099 by prefixing "20", and 5 or 123 throw.
                if (value.ToString().Length != 4 && value != 0)
                    if (value.ToString().Length == 2)
                        value = Int16.Parse(DateTime.Now.Year.ToString().Substring(0, 2) + value.ToString());
                    else
                    {
                        this.IsConsistent = false;
                        this.ErrorText = Resources.Not4Digits;
                        throw new ArgumentException(Lanvarex.Wfa.WfaModuleBase.Properties.Resources.Not4Digits);
                    }
                if (value < 0)
                {
                    this.IsConsistent = false;
                    this.ErrorText = Resources.NumberIsNegative;
                    throw new ArgumentException(Lanvarex.Wfa.WfaModuleBase.Properties.Resources.NumberIsNegative);
                }
                if (!string.IsNullOrEmpty(this.SqlValidationStatement))
                {
                    if (!QuestionValidator.GetShortIntegerIsValid(value, this.SqlValidationStatement))
                    {               
                        this.IsConsistent = false;
                        this.ErrorText = this.ValidInputDescription;
                        throw new ArgumentException(this.ValidInputDescription);
                    }
                }
                answer = value;
                IsConsistent = true;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => Answer);
                }
            }
        }
        public YearQuestion():base()
        {
            // Goes through the setter, so the current year is validated like any other value.
            this.Answer = (short)(DateTime.Now.Year);
        }
    }
}
