using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Indicates that the export process has finished.
    /// </summary>
    public class ModuleExportedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
