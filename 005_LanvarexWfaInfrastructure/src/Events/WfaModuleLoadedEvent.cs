using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Benachrichtigt, dass ein neues WfaModul eingefügt wurde.
    /// </summary>
    public class WfaModuleLoadedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
