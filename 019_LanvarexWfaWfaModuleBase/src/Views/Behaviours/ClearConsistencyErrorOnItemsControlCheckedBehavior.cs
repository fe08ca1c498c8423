/*
 * Clears the consistency error of the question bound to an ItemsControl when a toggle button
 * inside it becomes checked. The change callback registers a listener for the bubbling
 * ToggleButton.Checked routed event on the container. The handler then sets
 * DisplayConsistencyError to false on the container's IQuestion DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnItemsControlCheckedBehavior
    {
        public static readonly DependencyProperty ClearConsistencyErrorOnItemsControlCheckedProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnItemsControlChecked", typeof(bool), typeof(ClearConsistencyErrorOnItemsControlCheckedBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnItemsControlCheckedPropertyChanged));

        public static bool GetClearConsistencyErrorOnItemsControlChecked(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnItemsControlCheckedProperty);
        }

        public static void SetClearConsistencyErrorOnItemsControlChecked(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnItemsControlCheckedProperty, value);
        }

        private static void ClearConsistencyErrorOnItemsControlCheckedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Any ItemsControl passes this cast, including ListBox and other subclasses.
            var listBox = dependencyObject as ItemsControl;

            if (listBox == null)
                return;

            // Passing true for handledEventsToo means Checked events already marked handled by the
            // item toggles still reach this handler. In the handler, the sender is this container,
            // not the toggle that was checked.
            listBox.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(cb_ListSelectItemChangedEvent), true);
        }

        private static void cb_ListSelectItemChangedEvent(object sender, RoutedEventArgs e)
        {

            // Tests the sender rather than the original source, and only for the exact
            // ItemsControl type. A ListBox or other subclass with the flag set therefore never
            // clears the error.
            if (sender.GetType() == typeof(ItemsControl))
            {
                var listBox = sender as ItemsControl;
                // A DataContext that is null or not an IQuestion leaves the question untouched.
                IQuestion q = listBox.DataContext as IQuestion;
                if (q != null)
                q.DisplayConsistencyError = false;

            }
        }
    }
}
