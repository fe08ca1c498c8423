/*
 * Implements a single-choice question over strings whose options fall back to the list from
 * GetResourceList with the pattern Option_{0} when none are set. Setting Answer ignores null or
 * empty strings, stores and announces a new value, and then moves the Options position to the
 * answer's index in PossibleAnswers.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;
using DocumentFormat.OpenXml.Bibliography;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextSingularSelectionQuestion : SingularSelectionQuestion<string>
    {
        #region Public Constructors

        public override ObservableCollection<string> PossibleAnswers
        {
            get
            {
                // Filled lazily on the first read that finds no list or an empty one; the result
                // is stored through the setter so later reads return that same collection.
                if (base.PossibleAnswers == null || base.PossibleAnswers.Count == 0)
                {
                    ObservableCollection<string> options = new ObservableCollection<string>(GetResourceList("Option_{0}"));
                    this.PossibleAnswers = options;
                }
                return base.PossibleAnswers;
            }
            set
            {
                base.PossibleAnswers = value;
            }
        }
        public TextSingularSelectionQuestion()
            : base()
        {
        }

        public TextSingularSelectionQuestion(Func<IEnumerable<string>> options)
            : base(options)
        {
        }
        #endregion Public Constructors

        #region Public Properties
        public override string Answer
        {
            get
            {
                return answer;
            }
            set
            {
                // Null or empty input is ignored, so the answer cannot be cleared through this
                // setter.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (answer != value)
                {
                    answer = value;
                    IsConsistent = true;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer); 
                    }
                }
                // Runs even when the answer is unchanged, keeping Options in step with the answer;
                // an answer missing from PossibleAnswers gives index -1.
                if (!(PossibleAnswers.IndexOf(answer) == Options.CurrentPosition))
                {
                    Options.MoveCurrentToPosition(PossibleAnswers.IndexOf(answer));
                }
            }
        }
        /// <summary>
        /// Length of the longest option; Max throws InvalidOperationException if the list is still
        /// empty after the fallback.
        /// </summary>
        public int MaxAnswerLength { get { return PossibleAnswers.Max(s => s.Length); } }

        #endregion Public Properties
    }
}
