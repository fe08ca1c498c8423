// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): IActiveAware.
using System;

namespace Microsoft.Practices.Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
