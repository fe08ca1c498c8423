using System.Collections.Generic;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// notifies the subscriber that a module or a question has chenged its state.
    /// </summary>
    public class ModelComponentsAvailabilityChangedEvent :
        CompositePresentationEvent<List<ModelPropertyChangedEventArgs>>
    {
    }
}
