using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Triggers the closing of the system.
    /// </summary>
    public class WfaModuleCloseRequestedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
