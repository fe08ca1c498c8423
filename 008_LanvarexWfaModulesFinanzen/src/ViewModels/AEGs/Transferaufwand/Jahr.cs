/*
 * Year page view model for the Transferaufwand AEG part; it relies on AegJahrBase for AegItems and
 * the navigation name.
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
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Transferaufwand
{
    /// <summary>
    /// The attribute names Models.AEGs.Transferaufwand.Jahr as the model class.
    /// </summary>
    [CorrespondingModel(typeof(Models.AEGs.Transferaufwand.Jahr))]
    public class Jahr : AegJahrBase
    {
        #region constructors and destructors

        /// <summary>
        /// The model must be a Models.AEGs.AegJahrBase, because the base constructor reads AegItems
        /// from it.
        /// </summary>
        public Jahr(IModelBase model) : base(model)
        {
        }

        #endregion
    }
}
