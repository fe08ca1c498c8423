using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Requests all ModuleViewModels to update their Commandbar
    /// </summary>
    public class UpdateCommandsAvailabilityRequested :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
