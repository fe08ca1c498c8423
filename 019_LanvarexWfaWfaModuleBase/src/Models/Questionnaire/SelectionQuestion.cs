/*
 * Base for questions whose answer is chosen from a list of possible answers of reference type T.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public abstract class SelectionQuestion<T> : Question<T>
        where T : class
    {
        private ObservableCollection<T> possibleAnswers;

        public virtual ObservableCollection<T> PossibleAnswers
        {
            get
            {
                return possibleAnswers;
            }
            set
            {
                possibleAnswers = value;
            }
        }

        public SelectionQuestion()
        {
        }

        /// <summary>
        /// Invokes the factory once and copies its items into a new collection; the parameterless
        /// constructor leaves PossibleAnswers null.
        /// </summary>
        public SelectionQuestion(Func<IEnumerable<T>> options)
        {
            PossibleAnswers = new ObservableCollection<T>(options.Invoke());
        }
    }
}
