// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): base of the aggregated events.
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
