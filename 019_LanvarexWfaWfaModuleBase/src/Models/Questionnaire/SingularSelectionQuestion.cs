/*
 * Single-choice question that ties its answer to the current item of a WPF collection view over
 * PossibleAnswers: moving the view's current position sets Answer. The view is built lazily or
 * whenever the answer list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Data;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public abstract class SingularSelectionQuestion<T> : SelectionQuestion<T>
        where T : class
    {
        private ICollectionView options;

        /// <summary>
        /// Replacing the list rebuilds the view; this also runs from the base constructor that
        /// takes an options factory.
        /// </summary>
        public override ObservableCollection<T> PossibleAnswers
        {
            get
            {
                return base.PossibleAnswers;
            }
            set
            {
                base.PossibleAnswers = value;
                InitializeOptions();
            }
        }

        public ICollectionView Options
        {
            get
            {
                if (options == null)
                    InitializeOptions();
                return options;
            }
            // Detaches the handler from the old view, so rebuilding does not leave the old view
            // driving Answer.
            protected set
            {
                if (options != null)
                    options.CurrentChanged -= Options_CurrentChanged;
                options = value;
            }
        }

        /// <summary>
        /// Gives -1 when Answer is not in PossibleAnswers.
        /// </summary>
        public virtual int AnswerIndex
        {
            get
            {
                return PossibleAnswers.IndexOf(Answer);
            }
        }

        public SingularSelectionQuestion()
        {
        }

        public SingularSelectionQuestion(Func<IEnumerable<T>> options)
            : base(options)
        {
        }

        /// <summary>
        /// Uses the default view, which WPF shares with any binding to the same collection, and
        /// starts with no item selected; if that moves the position, Answer becomes null.
        /// </summary>
        public virtual void InitializeOptions()
        {
            Options = CollectionViewSource.GetDefaultView(PossibleAnswers);
            Options.CurrentChanged += Options_CurrentChanged;
            Options.MoveCurrentToPosition(-1);
        }

        protected void Options_CurrentChanged(object sender, EventArgs e)
        {
            Answer = (T)Options.CurrentItem;
        }
    }
}
