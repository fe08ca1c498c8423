using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Dieses Event teilt dem WfaModul mit, dass der Inhalt gelöscht wird. Dies schliesst
    /// die herkunftsUri mit ein und setzt das Modul in den Status des Temutze.
    /// </summary>
    public class DeleteWfaModuleRequestedEvent :
        CompositePresentationEvent<IDeleteWfaModuleRequestedEventPayload>
    {
    }
}
