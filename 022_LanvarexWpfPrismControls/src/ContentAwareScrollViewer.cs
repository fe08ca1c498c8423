/*
 * Remembers a scroll position for each content object and restores it when that content is shown
 * again. It also routes mouse-wheel input from nested lists, grids and combo boxes to this outer
 * viewer. All positions live in one static dictionary keyed by the content's hash code.
 * ScrollChanged writes the current offsets once the viewer is loaded, and Loaded and the
 * aggregated ContentChangedEvent read them back. The wheel handler looks at the visual ancestors
 * of the element under the pointer and at open drop-downs found by searching the visual tree
 * downward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanvarex.Wpf.Controls;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Media;

namespace Lanvarex.Wpf.Prism.Controls
{
    /// <summary>
    /// Used to support content dependent scrolling for forms in Content presenters. Add this as
    /// a normal ScrollViewer in the "first level" ContentPresenter (the one that is the child for
    /// a TabItem for example).
    /// <para>
    /// <example>
    /// <ContentAwareScrollViewer>
    ///     <ContentPresenter DataContext="{Binding CurrentTab.Tab}" Content="{Binding CurrentTab.Content}"
    ///                       ContentTemplateSelector="{StaticResource TabletTemplateSelector}" />
    /// </ContentAwareScrollViewer>
    /// </example>
    /// </para>
    /// </summary>
    public class ContentAwareScrollViewer : ScrollViewer
    {
        #region Static fields
        /// <summary>
        /// Shared by every instance and keyed by Content.GetHashCode() values. Entries are only
        /// added or overwritten in this class, never removed, so two viewers showing the same
        /// content share one position.
        /// </summary>
        public static readonly Dictionary<int, Point> ScrollbarPositions = new Dictionary<int, Point>();
        #endregion

        #region Instance fields
        protected IEventAggregator EventAggregator;
        #endregion

        #region Constructors
        public ContentAwareScrollViewer()
        {
            // Remember the scrolling
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Skipped in the designer, where EventAggregator stays null and no
                // ContentChangedEvent subscription is made.
                EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            }

            Loaded += ContentAwareScrollViewer_Loaded;
            ScrollChanged += ContentAwareScrollViewer_ScrollChanged;

            PreviewMouseWheel += ContentAwareScrollViewer_PreviewMouseWheel;

            if (EventAggregator != null)
            {
                EventAggregator.GetEvent<ContentChangedEvent>().Subscribe(ContentChangedEventHandler);
            }
        }
        #endregion

        #region  Event Handling
        /// <summary>
        /// Each branch scrolls this viewer by a third of the wheel delta, subtracted because a
        /// forward turn gives a positive delta: one standard notch of 120 moves VerticalOffset up
        /// by 40. The DataGrid and ListView branches return right after scrolling, but the
        /// ComboBox, auto-complete and ListBox checks run one after another and each may scroll.
        /// </summary>
        private void ContentAwareScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scroll the page only if no combobox dropdown is open
            var dataGrid = FindVisualParent<DataGrid>(e.OriginalSource as UIElement);
            if (dataGrid != null)
            {
                // An open drop-down keeps the wheel for its own list, so the page is left where it
                // is.
                if (AreComboBoxDropDownsOpened())
                {
                    return;
                }
                ScrollToVerticalOffset(VerticalOffset - e.Delta / 3);
                return;
            }

            var listView = FindVisualParent<ListView>(e.OriginalSource as UIElement);
            if (listView != null)
            {
                if (AreComboBoxDropDownsOpened())
                {
                    return;
                }
                ScrollToVerticalOffset(VerticalOffset - e.Delta / 3);
                return;
            }


            var element = FindVisualParent<ComboBox>(e.OriginalSource as UIElement);
            if (element == null)
            {
                if (AreComboBoxDropDownsOpened())
                {
                    return;
                }

                // The nearest ScrollViewer ancestor may be this viewer itself. The page scrolls
                // here only when that viewer has its vertical bar disabled, since it cannot take
                // the wheel itself.
                var parent2 = FindVisualParent<ScrollViewer>(e.OriginalSource as UIElement);
                if (parent2 != null)
                {
                    var verticalScrollbarVisibility = (ScrollBarVisibility)parent2.GetValue(VerticalScrollBarVisibilityProperty);
                    if (verticalScrollbarVisibility == ScrollBarVisibility.Disabled)
                    {
                        ScrollToVerticalOffset(VerticalOffset - e.Delta / 3);
                    }
                }
            }

            var element2 = FindVisualParent<FocusableAutoCompleteBox>(e.OriginalSource as UIElement);
            if (element2 == null)
            {
                if (AreAutoCompleteBoxDropDownsOpened())
                {
                    // Only this path marks the event handled, which stops the wheel event from
                    // reaching later handlers, including this viewer's own wheel scrolling.
                    e.Handled = true;
                    return;
                }

                var parent2 = FindVisualParent<ScrollViewer>(e.OriginalSource as UIElement);
                if (parent2 != null)
                {
                    var verticalScrollbarVisibility = (ScrollBarVisibility)parent2.GetValue(VerticalScrollBarVisibilityProperty);
                    if (verticalScrollbarVisibility == ScrollBarVisibility.Disabled)
                    {
                        ScrollToVerticalOffset(VerticalOffset - e.Delta / 3);
                    }
                }
            }

            var listBox = FindVisualParent<ListBox>(e.OriginalSource as UIElement);
            if (listBox != null)
            {
                ScrollToVerticalOffset(VerticalOffset - e.Delta / 3);
            }
        }

        private void ContentAwareScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            if (Content == null)
            {
                return;
            }
                
            // Content is keyed by its hash code, so different objects with equal hash codes share
            // one entry.
            int currentRequestHashCode = Content.GetHashCode();

            // Set the scrollbar position for this content to the saved one
            if (ScrollbarPositions.ContainsKey(currentRequestHashCode))
            {
                // Get offset
                Point offset = ScrollbarPositions[currentRequestHashCode];
                ScrollToHorizontalOffset(offset.X);
                ScrollToVerticalOffset(offset.Y);
            }
            else
            {
                // Create new entry
                Point offset = new Point(HorizontalOffset, VerticalOffset);
                // On the first showing of this content the current offsets are recorded, so later
                // lookups find an entry.
                ScrollbarPositions.Add(currentRequestHashCode, offset);
            }
        }

        private void ContentAwareScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = (ContentAwareScrollViewer)sender;
            // Scroll changes raised before Loaded are ignored, so they cannot overwrite the entry
            // that Loaded is about to restore.
            if (!scrollViewer.IsLoaded)
            {
                return;
            }
            if (Content == null)
            {
                return;
            }

            int currentRequestHashCode = Content.GetHashCode();

            // Save scrollbar position for this content
            Point offset = new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);

            if (ScrollbarPositions.ContainsKey(currentRequestHashCode))
            {
                ScrollbarPositions[currentRequestHashCode] = offset;
            }
            else
            {
                ScrollbarPositions.Add(currentRequestHashCode, offset);
            }
        }

        /// <summary>
        /// Handles the aggregated ContentChangedEvent. The payload is only tested for null, and the
        /// saved position is looked up by this viewer's own Content. Unlike Loaded, content with no
        /// saved entry is scrolled to the top-left corner and is not recorded.
        /// </summary>
        private void ContentChangedEventHandler(object content)
        {
            if (content == null)
            {
                return;
            }
            int contentHash = Content.GetHashCode();

            // Set the scrollbar position for this content to the saved one
            if (ScrollbarPositions.ContainsKey(contentHash))
            {
                // Get offset
                Point offset = ScrollbarPositions[contentHash];
                ScrollToHorizontalOffset(offset.X);
                ScrollToVerticalOffset(offset.Y);
            }
            else
            {
                ScrollToHorizontalOffset(0);
                ScrollToVerticalOffset(0);
            }

            GC.Collect();
        }
        #endregion

        #region Helper methods

        private bool AreComboBoxDropDownsOpened()
        {
            // Searches downward from this viewer, so only combo boxes inside its own content
            // count.
            IEnumerable<DependencyObject> combBoxes = FindInVisualTreeDown(this, typeof (ComboBox).Name);
            foreach (ComboBox cb in combBoxes)
            {
                if (cb.IsDropDownOpen)
                {
                    return true;
                }
            }

            return false;
        }

        private bool AreAutoCompleteBoxDropDownsOpened()
        {
            // Starts at the parent rather than this viewer, so auto-complete boxes beside the
            // viewer are included. With no parent the search yields nothing and the result is
            // false.
            IEnumerable<DependencyObject> items =
                FindInVisualTreeDown(Parent, typeof(FocusableAutoCompleteBox).Name);

            foreach (FocusableAutoCompleteBox cb in items)
            {
                if (cb.IsDropDownOpen)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first match of the downward search, or null when obj is null or nothing
        /// matches.
        /// </summary>
        private static DependencyObject FindFirstControlInChildren(DependencyObject obj, string controlType)
        {
            if (obj == null) return null;

            IEnumerable<DependencyObject> outputWindows = FindInVisualTreeDown(obj, controlType);

            if (outputWindows.Count() == 0) return null;
            return outputWindows.First();
        }

        // Finds a childern from parent obj of type type
        private static IEnumerable<DependencyObject> FindInVisualTreeDown(DependencyObject obj, string type)
        {
            // check to see if the object is child of type "typename"
            // if yes return it otherwise traverse more in tree.
            if (obj != null)
            {
                // Matches on the end of the full type name, so any type whose name ends with the
                // given text matches, while a derived type with a different name does not. The
                // node is checked before its children, giving a depth-first pre-order walk.
                if (obj.GetType().ToString().EndsWith(type))
                {
                    yield return obj;
                }

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    // Each level re-yields the results of the recursive call, so the search is
                    // lazy. A caller that stops early, like the drop-down checks on their first
                    // open box, visits no further branches.
                    foreach (DependencyObject item in FindInVisualTreeDown(VisualTreeHelper.GetChild(obj, i), type))
                    {
                        if (item != null)
                        {
                            yield return item;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts at element itself and climbs visual parents. The walk ends with null at the root
        /// or at the first ancestor that is not a UIElement.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }
        #endregion
    }
}
