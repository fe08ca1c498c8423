using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// This Event requests the import of data into a module.
    /// </summary>
    public class ImportRequestedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
