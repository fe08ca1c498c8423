using Lanvarex.Wfa.Interfaces.Models;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Zeichnet das Modul neu.
    /// </summary>
    public class RenderModuleRequested :
        CompositePresentationEvent<IWfaModuleModel>
    {
    }
}
