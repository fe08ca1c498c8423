// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): IRegionManager.
namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager AddToRegion(string regionName, object view);
    }
}
