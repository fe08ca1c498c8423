/*
 * Adds a SelectedAnswers collection to SelectionQuestion for questions that accept several
 * answers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class MultipleSelectionQuestion<T> : SelectionQuestion<T>
        where T : class
    {
        #region Properties
        public ObservableCollection<T> SelectedAnswers { get; set; }
        #endregion
        #region Konstruktoren

        public MultipleSelectionQuestion()
            : base()
        {
            // Both constructors create an empty collection, so SelectedAnswers is not null after
            // construction unless a caller assigns null.
            SelectedAnswers=new ObservableCollection<T>(); 
        }
        
        /// <summary>
        /// Konstruktor mit Initialisierung 
        /// </summary>
        /// <param name="options"></param>
        public MultipleSelectionQuestion(Func<IEnumerable<T>> options)
            : base(options)
        {
            SelectedAnswers = new ObservableCollection<T>();
        }

        #endregion
    }
}
