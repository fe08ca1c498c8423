using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Benachrichtigt das MainWindow, dass ein neuer Fragebogen geöffnet werden soll.
    /// </summary>
    public class NewQuestionnairePageRequestedEvent :
        CompositePresentationEvent<INewQuestionnairePageRequestedEventPayload>
    {
    }
}
