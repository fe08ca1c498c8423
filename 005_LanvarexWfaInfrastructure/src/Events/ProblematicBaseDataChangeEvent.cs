using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// This event infrorms, that a change in the currentmodel's base data will
    /// result in invalidating the data of subsequent modules.
    /// Consumers shall do something with this information, if possible. 
    /// </summary>
    public class ProblematicBaseDataChangeEvent :
        CompositePresentationEvent<IWfaModuleModel>
    {
    }
}
