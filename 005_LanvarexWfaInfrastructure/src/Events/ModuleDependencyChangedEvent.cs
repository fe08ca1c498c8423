using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// notifies the observing listener of changes in module dependencies
    /// </summary>
    public class ModuleDependencyChangedEvent :
        CompositePresentationEvent<IModuleDependency>
    {
    }
}
