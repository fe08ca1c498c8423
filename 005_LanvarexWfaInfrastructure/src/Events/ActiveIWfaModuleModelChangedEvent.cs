using System;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.Interfaces.ViewModels;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// This Event indicates, that tte current active Model has changed.
    /// </summary>
    public class ActiveIWfaModuleModelChangedEvent : CompositePresentationEvent<Guid>
    {
    }
}
