// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): identifies one subscription.
namespace Microsoft.Practices.Prism.Events
{
    public class SubscriptionToken
    {
    }
}
