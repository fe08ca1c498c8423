/*
 * Abstract string-choice question; the collection factory is passed to the base, which copies its
 * items.
 */
using System;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public abstract class TextSelectionQuestion : SelectionQuestion<string>
    {
        public TextSelectionQuestion()
        {
        }

        public TextSelectionQuestion(Func<ObservableCollection<string>> options)
            : base(options)
        {
        }
    }
}
