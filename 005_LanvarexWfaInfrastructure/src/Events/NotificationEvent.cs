using Lanvarex.Wfa.DataStructures.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Ermöglicht den Austausch von Nachrichten.
    /// </summary>
    public class NotificationEvent :
        CompositePresentationEvent<Notification>
    {
    }
}
