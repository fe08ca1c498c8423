/*
 * View model for the Investitionen AEG page. It derives from QuestionnairePage rather than
 * AegJahrBase, so it has no AegItems and passes its model on without reading it.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Investitionen
{
    /// <summary>
    /// The attribute names Models.AEGs.Investitionen.Investitionen as the matching model class.
    /// </summary>
    [CorrespondingModel(typeof(Models.AEGs.Investitionen.Investitionen))]
    public class Investitionen : QuestionnairePage
    {
        #region constructors and destructors

        /// <summary>
        /// Forwards the model to QuestionnairePage; no type is checked here.
        /// </summary>
        public Investitionen(IModelBase model) : base(model)
        {
        }

        #endregion
    }
}
