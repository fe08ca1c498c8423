using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Indicates that a value of a BaseModule has changed.
    /// </summary>
    public class BaseDataChangedEvent :
        CompositePresentationEvent<IBaseDataChangedEventPayload>
    {
    }
}
