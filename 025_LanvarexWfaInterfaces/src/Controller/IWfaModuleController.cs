/*
 * Factory for one module type, identified by Guid and TypeId: it creates the module's data
 * transformer, model, view model (for a model and sibling id) and view (for a view model), and
 * reports the model's type.
 */
using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Data;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;

namespace Lanvarex.Wfa.Interfaces.Controller
{
    public interface IWfaModuleController
    {
        Guid Guid { get; }
        string TypeId { get; }
        IWfaModuleDataTransformer CreateIWfaModuleDataTransformer();
        IWfaModuleModel CreateIWfaModuleModelInstance();
        IWfaModuleView CreateIWfaModuleViewInstance(IWfaModuleViewModel viewModel);
        IWfaModuleViewModel CreateIWfaModuleViewModelInstance(IWfaModuleModel model, WfaSiblingId siblingId);
        Type GetIWfaModuleModelType();
    }
}
