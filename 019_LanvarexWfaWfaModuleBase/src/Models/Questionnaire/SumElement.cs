/*
 * Element holding a decimal total and a caption text, both with change notification that respects
 * ReadyToRaiseModelPropertyChangedEvent. Its string value is the total.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class SumElement : Element
    {
        protected decimal sum;
        protected string text;

        public decimal Sum
        {
            get
            {
                return sum;
            }
            set
            {
                if (sum != value)
                {
                    sum = value;
                    if(ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Sum);
                    }
                }
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (text != value)
                {
                    text = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Text);
                    }
                }
            }
        }

        /// <summary>
        /// Formats with the current culture; decimal keeps its scale, so 12.50m gives 12.50 where a
        /// point is the decimal separator.
        /// </summary>
        public override string ToString()
        {
            return Sum.ToString();
        }

        public override string Value
        {
            get
            {
                return Sum.ToString();
            }
        }

        public SumElement()
        {
        }
    }
}
