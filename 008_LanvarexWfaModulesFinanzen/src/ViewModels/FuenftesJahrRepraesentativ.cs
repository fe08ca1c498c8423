/*
 * Questionnaire page bound through its attribute to the FuenftesJahrRepraesentativ model, adding
 * nothing beyond the base page behaviour.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Lanvarex.Wfa.Modules.Finanzen.Models.FuenftesJahrRepraesentativ))]
    public class FuenftesJahrRepraesentativ: QuestionnairePage
    {
        public FuenftesJahrRepraesentativ(IModelBase model)
            : base(model)
        {
        }
    }
}
