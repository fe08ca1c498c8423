/*
 * Selection question that only passes its constructors through: the parameterless one, and one
 * handing the option-text and option-remark collection factories to the base class.
 */
using System;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class EssentialCriterionSelectionQuestionXamlOption : EssentialCriterionSelectionQuestion
    {
        public EssentialCriterionSelectionQuestionXamlOption()
            : base() { }

        public EssentialCriterionSelectionQuestionXamlOption(
            Func<ObservableCollection<string>> optionsText,
            Func<ObservableCollection<string>> optionsRemark)
            : base(optionsText, optionsRemark)
        {
        }
    }
}
