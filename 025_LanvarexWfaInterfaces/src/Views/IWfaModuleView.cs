/*
 * Module view with its view model and a check that a model exists.
 */
using Lanvarex.Wfa.Interfaces.ViewModels;

namespace Lanvarex.Wfa.Interfaces.Views
{
    public interface IWfaModuleView
    {
        bool HasViewModelAndModel { get; }
        IWfaModuleViewModel ViewModel { get; set; }
    }
}
