/*
 * View model for the Konsumentenschutz module; it adds nothing and only passes model and sibling
 * id to DynamicWfaModuleViewModel.
 */
namespace Lanvarex.Wfa.Modules.Konsumentenschutz.ViewModels
{
    using Lanvarex.Wfa.WfaModuleBase.ViewModels;
    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.DataStructures;

    public class KonsumentenschutzViewModel : DynamicWfaModuleViewModel
    {
        public KonsumentenschutzViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        {
        }
    }
}
