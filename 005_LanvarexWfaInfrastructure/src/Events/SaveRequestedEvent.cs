using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Requests if the system shall be saved.
    /// </summary>
    public class SaveRequestedEvent :
        CompositePresentationEvent<IWfaModuleModel>
    {
    }
}
