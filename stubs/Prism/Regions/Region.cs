// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): a region with one active view.
// The active view gets IsActive set when it implements IActiveAware. The shown views (all but the
// hidden ones, ordered by SortComparison) feed the control the region is attached to; a Selector's
// selection and the active view follow each other.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Practices.Prism.Regions
{
    public class Region : IRegion
    {
        private readonly List<object> views = new List<object>();
        private readonly List<object> hiddenViews = new List<object>();
        private readonly ObservableCollection<object> shownViews = new ObservableCollection<object>();
        private Comparison<object> sortComparison;
        private object activeView;

        public Region(string name)
        {
            Name = name;
        }

        public event EventHandler ActiveViewChanged = delegate { };

        public string Name { get; private set; }

        public IViewsCollection Views
        {
            // Each get returns a sorted copy of the views at that moment, while Prism 4's Views is
            // a live collection that raises CollectionChanged.
            get { return new ViewsCollection(Sorted(views)); }
        }

        public ObservableCollection<object> ShownViews
        {
            get { return shownViews; }
        }

        public object ActiveView
        {
            get { return activeView; }
        }

        public Comparison<object> SortComparison
        {
            get { return sortComparison; }
            set
            {
                sortComparison = value;
                UpdateShownViews();
            }
        }

        /// <summary>
        /// The same view can be added twice here, where Prism 4 throws InvalidOperationException. A
        /// view added while none is active becomes active here, which Prism 4 leaves to its region
        /// adapters.
        /// </summary>
        public void Add(object view)
        {
            views.Add(view);
            UpdateShownViews();
            if (activeView == null)
            {
                Activate(view);
            }
        }

        /// <summary>
        /// A view the region does not hold is ignored here, where Prism 4 throws ArgumentException.
        /// </summary>
        public void Remove(object view)
        {
            if (view == activeView)
            {
                Deactivate(view);
            }
            views.Remove(view);
            hiddenViews.Remove(view);
            UpdateShownViews();
        }

        /// <summary>
        /// A view that is not in the region still becomes active here, where Prism 4 throws
        /// ArgumentException.
        /// </summary>
        public void Activate(object view)
        {
            if (view == activeView)
            {
                return;
            }
            if (activeView != null)
            {
                SetIsActive(activeView, false);
            }
            activeView = view;
            SetIsActive(view, true);
            ActiveViewChanged(this, EventArgs.Empty);
        }

        public void Deactivate(object view)
        {
            if (view != activeView)
            {
                return;
            }
            activeView = null;
            SetIsActive(view, false);
            ActiveViewChanged(this, EventArgs.Empty);
        }

        public void Show(object view)
        {
            hiddenViews.Remove(view);
            UpdateShownViews();
        }

        public void Hide(object view)
        {
            if (!hiddenViews.Contains(view))
            {
                hiddenViews.Add(view);
            }
            UpdateShownViews();
        }

        public void AttachTo(DependencyObject target)
        {
            Selector selector = target as Selector;
            ItemsControl itemsControl = target as ItemsControl;
            ContentControl contentControl = target as ContentControl;
            if (selector != null)
            {
                selector.ItemsSource = shownViews;
                selector.SelectionChanged += (sender, e) =>
                {
                    if (e.OriginalSource != selector)
                    {
                        return;
                    }
                    foreach (object item in e.RemovedItems)
                    {
                        Deactivate(item);
                    }
                    foreach (object item in e.AddedItems)
                    {
                        if (views.Contains(item))
                        {
                            Activate(item);
                        }
                    }
                };
                ActiveViewChanged += (sender, e) =>
                {
                    if (activeView != null && shownViews.Contains(activeView))
                    {
                        selector.SelectedItem = activeView;
                    }
                };
            }
            else if (itemsControl != null)
            {
                itemsControl.ItemsSource = shownViews;
            }
            else if (contentControl != null)
            {
                ActiveViewChanged += (sender, e) => contentControl.Content = activeView;
            }
        }

        private static void SetIsActive(object view, bool isActive)
        {
            IActiveAware activeAware = view as IActiveAware;
            if (activeAware != null)
            {
                activeAware.IsActive = isActive;
            }
        }

        private List<object> Sorted(IEnumerable<object> items)
        {
            if (sortComparison == null)
            {
                return items.ToList();
            }
            return items.OrderBy(item => item, Comparer<object>.Create(sortComparison)).ToList();
        }

        private void UpdateShownViews()
        {
            List<object> target = Sorted(views.Where(view => !hiddenViews.Contains(view)));
            for (int i = 0; i < target.Count; i++)
            {
                int index = shownViews.IndexOf(target[i]);
                if (index < 0)
                {
                    shownViews.Insert(i, target[i]);
                }
                else if (index != i)
                {
                    shownViews.Move(index, i);
                }
            }
            while (shownViews.Count > target.Count)
            {
                shownViews.RemoveAt(shownViews.Count - 1);
            }
        }

        private class ViewsCollection : IViewsCollection
        {
            private readonly List<object> items;

            public ViewsCollection(List<object> items)
            {
                this.items = items;
            }

            public IEnumerator<object> GetEnumerator()
            {
                return items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
