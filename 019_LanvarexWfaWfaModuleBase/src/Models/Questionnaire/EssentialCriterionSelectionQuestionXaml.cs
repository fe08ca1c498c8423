/*
 * Adds no behaviour of its own. Both constructors forward to EssentialCriterionSelectionQuestion,
 * so the option-text and remark constructor keeps its rule that the remark list needs at least
 * three entries.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    using System;
    using System.Collections.ObjectModel;

    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.Infrastructure.Exceptions;
    using Lanvarex.Wfa.WfaModuleBase.Util;
    using Lanvarex.Wfa.WfaModuleBase.Properties;
    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    using Microsoft.Practices.Prism.ViewModel;

    [Serializable]
    public class EssentialCriterionSelectionQuestionXaml : EssentialCriterionSelectionQuestion
    {
        public EssentialCriterionSelectionQuestionXaml()
        {
        }

        public EssentialCriterionSelectionQuestionXaml(Func<ObservableCollection<string>> optionsText, Func<ObservableCollection<string>> optionsRemark)
            : base(optionsText, optionsRemark)
        {
        }
    }
}
