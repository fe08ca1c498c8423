/*
 * Prism aggregator event whose subscribers receive an INewWfaModuleRequestedEventPayload when it
 * is published.
 */
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.Interfaces.Models;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class NewWfaModuleRequestedEvent :
        CompositePresentationEvent<INewWfaModuleRequestedEventPayload>
    {
    }
}
