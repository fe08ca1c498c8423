/*
 * Adds a non-negativity rule to IntegerQuestion. It replaces the base Answer setter completely,
 * running SQL validation, the digit-count check and the sign check in that order. Each failed
 * check marks the question inconsistent, sets ErrorText and throws ArgumentException.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;


namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class PositiveIntegerQuestion : IntegerQuestion
    {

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

                    // There is no extra allowance for a sign here. With Precision 3, 999 passes
                    // and 1000 fails. -5 ("-5", length 2) passes this check and is caught by the
                    // sign check below, but -999 (length 4) fails here with the precision message
                    // instead.
                    if (value.ToString().Length > Precision)
                    {
                        this.IsConsistent = false;
                        this.ErrorText = String.Format(Resources.PrecisionIsExceeded, Precision);
                        throw new ArgumentException(String.Format(Resources.PrecisionIsExceeded, Precision));
                    }

                    if (value < 0)
                    {
                        this.IsConsistent = false;
                        this.ErrorText = Resources.NumberIsNegative;
                        throw new ArgumentException(Resources.NumberIsNegative);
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


        #region constructors

        public PositiveIntegerQuestion()
            : this(19)
        {
        }

        public PositiveIntegerQuestion(byte precision)
            : base(precision)
        {
            // The base constructor has already refused 0 and set Precision; both steps repeat
            // here.
            if (precision == 0)
            {
                throw new ArgumentException(Resources.PrecisionIsZero);
            }

            this.Precision = precision;
        }
        #endregion
    }
}
