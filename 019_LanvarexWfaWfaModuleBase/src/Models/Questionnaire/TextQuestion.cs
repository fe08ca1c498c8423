/*
 * Free-text question with a length limit and an expandable row count. Accepted answers mark the
 * question consistent. An empty answer counts as the default value, which the parent's consistency
 * check reports when the question is mandatory. A command toggles the displayed rows between their
 * first set value and 20.
 */
using System;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextQuestion : Question<string>, ITextQuestion
    {
        protected double maxLength;
        private int rows = 1;

        public TextQuestion()
        {
            MaxLength = 1000;
            ExpanderRowChangeCommand = new DelegateCommand(this.ExecuteExpanderRowChange);
        }

        public override string Answer
        {
            get
            {
                return base.Answer;
            }
            // Null and unchanged values are ignored, so an answer can never be cleared back to
            // null. Text longer than MaxLength throws TextIsTooLongException and keeps the old
            // answer: 1001 characters fails against the default of 1000.
            set
            {
                if (value != null && answer != value)
                {
                    if (value.ToString().Length > MaxLength)
                    {
                        throw new TextIsTooLongException(string.Format(Lanvarex.Wfa.WfaModuleBase.Properties.Resources.TextIsTooLong, MaxLength));
                    }
                    else
                    {
                        answer = value;
                        this.IsConsistent = true;
                        if (ReadyToRaiseModelPropertyChangedEvent)
                        {
                            RaisePropertyChanged(() => Answer);
                        }
                    }
                }
            }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return string.IsNullOrEmpty(Answer);
            }
        }

        public DelegateCommand ExpanderRowChangeCommand { get; protected set; }

        public double MaxLength
        {
            get
            {
                return maxLength;
            }
            // Negative values throw; 0 allows only empty text.
            set
            {
                if (maxLength != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(Lanvarex.Wfa.WfaModuleBase.Properties.Resources.MaxLengthIsNegative);
                    }
                    maxLength = value;
                }
            }
        }

        public int Rows
        {
            get
            {
                return rows;
            }
            // The first change made while OriginalRows is 0 records the new value as OriginalRows.
            set
            {
                if (rows != value)
                {
                    rows = value;
                    if (OriginalRows == 0)
                    {
                        OriginalRows = value;
                    }
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Rows);
                    }
                }
            }
        }

        public int OriginalRows { get; set; }

        /// <summary>
        /// Rows above OriginalRows go back to it; otherwise they expand to 20, so with OriginalRows
        /// 3 the command alternates between 3 and 20.
        /// </summary>
        protected virtual void ExecuteExpanderRowChange()
        {
            if (this.Rows > this.OriginalRows)
            {
                Rows = OriginalRows;
            }
            else
            {
                Rows = 20;
            }

        }
    }
}
