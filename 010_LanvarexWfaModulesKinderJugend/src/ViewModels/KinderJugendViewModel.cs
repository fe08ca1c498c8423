/*
 * Adds no members of its own: the constructor hands the module model and sibling id unchanged to
 * DynamicWfaModuleViewModel, which supplies all behaviour.
 */
namespace Lanvarex.Wfa.Modules.KinderJugend.ViewModels
{
    using Lanvarex.Wfa.WfaModuleBase.ViewModels;
    using Lanvarex.Wfa.WfaModuleBase.Views;
    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.Interfaces.ViewModels;
    using Lanvarex.Wfa.DataStructures;

    public class KinderJugendViewModel : DynamicWfaModuleViewModel
    {
        public KinderJugendViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        { 
        }
    }
}
