// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): IEventAggregator.
namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
