/*
 * Holds a long-valued question. The Answer setter runs an optional SQL validation and then a digit
 * limit (Precision, default 19) before storing. A failure marks the question inconsistent, sets
 * ErrorText and throws ArgumentException, keeping the old answer. DefaultValue writes through
 * Answer, so defaults are checked the same way.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class IntegerQuestion : Question<long>
    {
        protected long defaultValue;

        public override long Answer
        {
            get
            {
                return base.Answer;
            }
            set
            {
                if (answer != value)
                {
                    if (String.IsNullOrEmpty(SqlValidationStatement) == false)
                    {
                        if (!QuestionValidator.GetLongIntegerIsValid(value, this.SqlValidationStatement))
                        {
                            this.IsConsistent = false;
                            this.ErrorText = this.ValidInputDescription;
                            throw new ArgumentException(ValidInputDescription);
                        }
                    }

                    // Values of zero or below get one extra character for a minus sign. With
                    // Precision 3, -999 has length 4, which is within 3+1, and passes; 1000 has
                    // length 4 and throws. Zero gets the allowance too, so "0" always passes.
                    if (value.ToString().Length > Precision + (value > 0 ? 0 : 1))
                    {
                        this.IsConsistent = false;
                        this.ErrorText = String.Format(Resources.PrecisionIsExceeded, Precision);
                        throw new ArgumentException(String.Format(Resources.PrecisionIsExceeded, Precision));
                    }

                    answer = value;
                    this.IsConsistent = true;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public long DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                if (defaultValue != value)
                {
                    defaultValue = value;
                    Answer = value;
                }
            }
        }

        /// <summary>
        /// Only constructors and subclasses set Precision; the constructor refuses 0.
        /// </summary>
        public byte Precision
        {
            get;
            protected set;
        }

        #region constructors

        public IntegerQuestion()
            : this(19)
        {
        }

        public IntegerQuestion(byte precision)
        {
            if (precision == 0)
            {
                throw new ArgumentException(Resources.PrecisionIsZero);
            }

            this.Precision = precision;
        }
            #endregion
    }
}
