// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): the named regions of a region manager.
namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        void Add(IRegion region);
    }
}
