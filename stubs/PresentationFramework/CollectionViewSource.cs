// Stand-in for WPF's PresentationFramework, which Mono does not have; only the test run loads it (the
// program builds and runs against the real one): CollectionViewSource.GetDefaultView, the one view per
// collection whose current item the models' selection questions follow.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace System.Windows.Data
{
    public class CollectionViewSource
    {
        private static readonly ConditionalWeakTable<object, ICollectionView> views = new ConditionalWeakTable<object, ICollectionView>();

        public static ICollectionView GetDefaultView(object source)
        {
            // Any source that is not null is cast to IList, so any other IEnumerable throws
            // InvalidCastException here, while WPF builds a view over any IEnumerable.
            return source == null ? null : views.GetValue(source, s => new CollectionView((IList)s));
        }
    }

    /// <summary>
    /// Starts on the first item, like WPF's view over a list; moving the current item raises
    /// CurrentChanging (which may cancel) and CurrentChanged.
    /// </summary>
    public class CollectionView : ICollectionView
    {
        private readonly IList items;
        private int currentPosition;

        public CollectionView(IList items)
        {
            this.items = items;
            currentPosition = items.Count > 0 ? 0 : -1;
        }

        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        /// <summary>
        /// CollectionChanged is never raised, and the current position is not moved when the list
        /// changes, whereas WPF's view follows the changes of an INotifyCollectionChanged source.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged { add { } remove { } }

        public IEnumerable SourceCollection { get { return items; } }
        public object CurrentItem { get { return currentPosition >= 0 && currentPosition < items.Count ? items[currentPosition] : null; } }
        public int CurrentPosition { get { return currentPosition; } }
        public bool IsCurrentBeforeFirst { get { return currentPosition < 0; } }
        public bool IsCurrentAfterLast { get { return currentPosition >= items.Count; } }

        public bool MoveCurrentToPosition(int position)
        {
            if (position < -1 || position > items.Count)
                throw new ArgumentOutOfRangeException("position");
            if (position != currentPosition)
            {
                var changing = new CurrentChangingEventArgs();
                if (CurrentChanging != null)
                    CurrentChanging(this, changing);
                if (changing.Cancel)
                    return false;
                currentPosition = position;
                if (CurrentChanged != null)
                    CurrentChanged(this, EventArgs.Empty);
            }
            return !IsCurrentBeforeFirst && !IsCurrentAfterLast;
        }

        public bool MoveCurrentTo(object item)
        {
            return MoveCurrentToPosition(items.IndexOf(item));
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        /// <summary>
        /// These members throw NotSupportedException, and CanFilter, CanSort and CanGroup give
        /// false, where WPF's view over a list supports them.
        /// </summary>
        public bool IsEmpty { get { throw new NotSupportedException(); } }
        public bool MoveCurrentToFirst() { throw new NotSupportedException(); }
        public bool MoveCurrentToLast() { throw new NotSupportedException(); }
        public bool MoveCurrentToNext() { throw new NotSupportedException(); }
        public bool MoveCurrentToPrevious() { throw new NotSupportedException(); }
        public bool Contains(object item) { throw new NotSupportedException(); }
        public void Refresh() { throw new NotSupportedException(); }
        public IDisposable DeferRefresh() { throw new NotSupportedException(); }
        public CultureInfo Culture { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public bool CanFilter { get { return false; } }
        public bool CanSort { get { return false; } }
        public bool CanGroup { get { return false; } }
        public Predicate<object> Filter { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public SortDescriptionCollection SortDescriptions { get { throw new NotSupportedException(); } }
        public ObservableCollection<GroupDescription> GroupDescriptions { get { throw new NotSupportedException(); } }
        public ReadOnlyObservableCollection<object> Groups { get { throw new NotSupportedException(); } }
    }
}
