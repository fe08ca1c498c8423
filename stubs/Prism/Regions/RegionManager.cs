// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): holds the named regions. The
// attached property RegionName makes an ItemsControl (e.g. a TabControl) or a ContentControl show
// the views of a region of that name, registered with the IRegionManager of the ServiceLocator.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.Practices.Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                                                new PropertyMetadata(null, OnRegionNameChanged));

        private readonly RegionCollection regions = new RegionCollection();

        public IRegionCollection Regions
        {
            get { return regions; }
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            Regions[regionName].Add(view);
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d) || e.NewValue == null)
            {
                return;
            }
            Region region = new Region((string)e.NewValue);
            region.AttachTo(d);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IRegionManager>().Regions.Add(region);
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get { return regions[regionName]; }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return regions.ContainsKey(regionName);
            }

            public void Add(IRegion region)
            {
                // A second region of the same name replaces the first here; Prism's region
                // collection instead throws an ArgumentException for a name already registered.
                regions[region.Name] = region;
            }
        }
    }
}
