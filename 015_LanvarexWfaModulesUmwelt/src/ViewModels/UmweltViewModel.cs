using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.Umwelt.ViewModels
{
    /// <summary>
    /// Implements the viewmodel class of the Umwelt Module.
    /// </summary>
    public class UmweltViewModel : DynamicWfaModuleViewModel
    {
        /// <summary>
        /// Initializes a new instance of the UmweltViewModel class.
        /// </summary>
        public UmweltViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        {
        }

    }
}
