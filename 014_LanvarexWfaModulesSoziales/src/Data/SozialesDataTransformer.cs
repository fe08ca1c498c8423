/*
 * Supplies the Soziales module's data transformer, which adds nothing of its own and only passes
 * the module controller on to the dynamic base transformer.
 */
#region

using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;

#endregion

namespace Lanvarex.Wfa.Modules.Soziales.Data
{
    public class SozialesDataTransformer : DynamicWfaModuleDataTransformer
    {
        public SozialesDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }
    }
}
