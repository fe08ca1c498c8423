/*
 * View model for the LaufendeAuswirkungen page; it adds nothing to QuestionnairePage beyond being
 * paired with its model class.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    /// <summary>
    /// The attribute names Models.LaufendeAuswirkungen as the matching model class.
    /// </summary>
    [CorrespondingModel(typeof(Models.LaufendeAuswirkungen))]
    public class LaufendeAuswirkungen : QuestionnairePage
    {
        #region constructors and destructors

        /// <summary>
        /// Passes the model to QuestionnairePage unchanged.
        /// </summary>
        public LaufendeAuswirkungen(IModelBase model)
            : base(model)
        {
        }

        #endregion
    }
}
