/*
 * Holds a decimal question that checks an answer in a fixed order: optional SQL validation, then
 * total digit count (Precision), then fractional digit count (Scale). Each failed check sets
 * IsConsistent false, puts a message in ErrorText and throws ArgumentException, so the stored
 * answer keeps its old value. Precision and Scale come from the constructor. DefaultValue writes
 * through Answer, so defaults pass the same checks.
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
using System.Globalization;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class DecimalQuestion : Question<decimal>
    {
        protected decimal defaultValue;

        private byte precision;
        private byte scale;

        #region Properties

        public override decimal Answer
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
                        if (!QuestionValidator.GetDecimalIsValid(value, this.SqlValidationStatement))
                        {
                            this.IsConsistent = false;
                            this.ErrorText = this.ValidInputDescription;
                            throw new ArgumentException(ValidInputDescription);
                        }
                    }

                    // Digits are counted on the current-culture string with the decimal separator
                    // and negative sign removed. For example, -12.34 in a culture using "."
                    // becomes "1234", four digits, and throws when Precision is 3. Trailing zeros
                    // carried by the decimal count too: 1.50m gives "150".
                    if(value.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "").Replace(CultureInfo.CurrentCulture.NumberFormat.NegativeSign, "").Length > Precision)
                    {
                        this.IsConsistent = false;
                        this.ErrorText = String.Format(Resources.PrecisionIsExceeded, Precision);
                        throw new ArgumentException(String.Format(Resources.PrecisionIsExceeded, Precision));
                    }
                    // The fractional part is the value minus its floor, rendered as "0.xyz". The
                    // leading "0" and the separator are subtracted as two characters. For example,
                    // 2.375 gives 0.375, "0.375" has length 5, so there are 3 fractional digits;
                    // with Scale 2 this throws. For -2.375 the floor is -3, so the part is 0.625,
                    // again 3 digits.
                    if ((value - Math.Floor(value)).ToString().Length - 2 > Scale)
                    {
                        this.IsConsistent = false;
                        this.ErrorText = String.Format(Resources.ScaleIsExceeded, Scale);
                        throw new ArgumentException(String.Format(Resources.ScaleIsExceeded, Scale));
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

        public override bool HasDefaultValue
        {
            get
            {
                // The question counts as still on its default whenever the current answer equals
                // DefaultValue, even if it was typed in.
                return Answer == DefaultValue;
            }
        }
        public decimal DefaultValue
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

        public byte Precision
        {
            get { return this.precision; }
            // Only this class hierarchy can change Precision; the constructor sets it once.
            protected set
            {
                if (this.precision != value)
                {
                    this.precision = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Precision);
                    }
                }
            }
        }

        public byte Scale
        {
            get { return this.scale; }
            set
            {
                if (this.scale != value)
                {
                    this.scale = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Scale);
                    }
                }
            }
        }

        #endregion

        #region constructors

        public DecimalQuestion(byte precision, byte scale)
        {
            // Zero is refused because even the answer 0 has one digit and would fail the Precision
            // check. Scale may be 0, which allows only whole numbers: 2.5 gives "0.5", one
            // fractional digit.
            if (precision == 0)
            {
                throw new ArgumentException(Resources.PrecisionIsZero);
            }

            this.Precision = precision;
            this.Scale = scale;
        }
        
        #endregion
    }
}
