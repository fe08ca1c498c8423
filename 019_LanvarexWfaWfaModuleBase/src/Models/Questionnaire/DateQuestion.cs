/*
 * Holds a date-valued question. The Answer setter checks a new date against an optional SQL
 * validation statement before storing it. DefaultValue writes through Answer, so a default gets
 * the same check and the same change notification as a typed answer.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models;


namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class DateQuestion : Question<DateTime>
    {
        protected DateTime defaultValue;

        public override DateTime Answer
        {
            get
            {
                return answer;
            }
            set
            {
                // An unchanged value is ignored. A rejected date marks the question inconsistent,
                // copies ValidInputDescription into ErrorText and throws, so the previous answer
                // stays stored.
                if (answer != value)
                {
                    if (String.IsNullOrEmpty(SqlValidationStatement) == false)
                    {
                        if (!QuestionValidator.GetDateIsValid(value, this.SqlValidationStatement))
                        {
                            this.IsConsistent = false;
                            this.ErrorText = this.ValidInputDescription;
                            throw new ArgumentException(ValidInputDescription);
                        }
                    }

                    answer = value;
                    this.IsConsistent = true;
                    // While ReadyToRaiseModelPropertyChangedEvent is false the date is still
                    // stored, but no notification goes out.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }
        public DateTime DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                if (defaultValue != value)
                {
                    // defaultValue is assigned before Answer, so if the answer check throws, the
                    // new default is already kept.
                    defaultValue = value;
                    Answer = value;
                }
            }
        }
    }
}
