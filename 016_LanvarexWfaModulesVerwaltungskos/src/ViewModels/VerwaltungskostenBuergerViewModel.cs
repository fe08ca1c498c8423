/*
 * Module view model that adds nothing to DynamicWfaModuleViewModel; its constructor hands the
 * module model and sibling ID straight to the base class.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels
{
    public class VerwaltungskostenBuergerViewModel : DynamicWfaModuleViewModel
    {
        public VerwaltungskostenBuergerViewModel(IWfaModuleModel model, WfaSiblingId siblingId) : base(model, siblingId)
        {

        }
    }
}
