// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): a named region holding views, one
// of them active; hidden views stay in the region but are not shown.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }

        IViewsCollection Views { get; }

        Comparison<object> SortComparison { get; set; }

        void Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Show(object view);

        void Hide(object view);
    }
}
