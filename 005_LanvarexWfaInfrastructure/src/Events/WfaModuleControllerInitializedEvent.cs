using Lanvarex.Wfa.Interfaces.Controller;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Indicates that a Controller has been fully initialized.
    /// </summary>
    public class WfaModuleControllerInitializedEvent :
        CompositePresentationEvent<IWfaModuleController>
    {
    }
}
