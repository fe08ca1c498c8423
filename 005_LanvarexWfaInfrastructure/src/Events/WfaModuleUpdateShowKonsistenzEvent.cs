using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Dieses Event benachrichtigt das MainWindow, dass die ShowKonsistenz.
    /// Ein bereits geöffnetes Module kann die von HandelsstatistikModuleController im StartModule()-Event
    /// emfangene Info nicht verarbeiten.
    /// </summary>
    public class WfaModuleUpdateShowKonsistenzEvent :
        CompositePresentationEvent<bool>
    {
    }
}
