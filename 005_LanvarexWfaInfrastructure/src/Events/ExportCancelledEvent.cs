using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// This event indicates, that a already started export process has been cancelled by an external logic.
    /// </summary>
    public class ExportCancelledEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
