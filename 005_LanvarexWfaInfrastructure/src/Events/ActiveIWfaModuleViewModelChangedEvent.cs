using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Benachrichtigt alle Objekte, wenn das ActiveWfaModuleViewModel geändert wurde.
    /// </summary>
    public class ActiveIWfaModuleViewModelChangedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
