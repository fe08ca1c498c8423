/*
 * Questionnaire page view model for the Wfa model that adds nothing to QuestionnairePage.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class Wfa : QuestionnairePage
    {
        public Wfa(IModelBase model)
            : base(model)
        {
        }
    }
}
