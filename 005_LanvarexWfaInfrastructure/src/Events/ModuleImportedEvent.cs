using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// This Event indicates, that the import process has finished
    /// </summary>
    public class ModuleImportedEvent :
        CompositePresentationEvent<IWfaModuleViewModel>
    {
    }
}
