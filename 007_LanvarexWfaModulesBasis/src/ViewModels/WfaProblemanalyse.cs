/*
 * Questionnaire page view model for the WfaProblemanalyse model, with no behaviour of its own.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class WfaProblemanalyse : QuestionnairePage
    {
        public WfaProblemanalyse(IModelBase model)
            : base(model)
        {
        }
    }
}
