/*
 * View model for the Sonstige AEG page. It derives directly from QuestionnairePage, so unlike the
 * year pages it has no AegItems.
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
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Sonstige
{
    /// <summary>
    /// The attribute names Models.AEGs.Sonstige.Sonstige as the matching model class.
    /// </summary>
    [CorrespondingModel(typeof(Models.AEGs.Sonstige.Sonstige))]
    public class Sonstige : QuestionnairePage
    {
        #region constructors and destructors

        /// <summary>
        /// Passes the model to QuestionnairePage unchanged.
        /// </summary>
        public Sonstige(IModelBase model) : base(model)
        {
        }

        #endregion
    }
}
