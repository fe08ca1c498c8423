using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.ViewModels
{
    /// <summary>
    /// Implements the viewmodel class of the Mikrooekonomie Module.
    /// </summary>
    public class MikrooekonomieViewModel : DynamicWfaModuleViewModel
    {
        /// <summary>
        /// Initializes a new instance of the MikrooekonomieViewModel class.
        /// </summary>
        public MikrooekonomieViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        {
        }

    }
}
