// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): the views of a region.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>
    {
    }
}
