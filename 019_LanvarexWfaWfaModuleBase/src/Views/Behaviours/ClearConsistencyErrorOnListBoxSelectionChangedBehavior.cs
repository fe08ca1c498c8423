/*
 * Attached flag for ListBox controls. Setting it to true subscribes to SelectionChanged, and
 * setting it to false unsubscribes. Each qualifying selection change sets DisplayConsistencyError
 * to false on the IQuestion held in the list's DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnListBoxSelectionChangedBehavior
    {

        /// <summary>
        /// Default false; the callback below performs the subscription, and the handler never reads
        /// the property's value.
        /// </summary>
        public static readonly DependencyProperty ClearConsistencyErrorOnListBoxSelectionChangedProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnListBoxSelectionChanged", typeof(bool), typeof(ClearConsistencyErrorOnListBoxSelectionChangedBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnListBoxSelectionChangedPropertyChanged));

        public static bool GetClearConsistencyErrorOnListBoxSelectionChanged(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnListBoxSelectionChangedProperty);
        }

        public static void SetClearConsistencyErrorOnListBoxSelectionChanged(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnListBoxSelectionChangedProperty, value);
        }

        private static void ClearConsistencyErrorOnListBoxSelectionChangedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Other element types are skipped without subscribing.
            var listBox = dependencyObject as ListBox;

            if (listBox == null)
                return;

            if ((bool)e.NewValue)
            {
                // One subscription per false-to-true transition, since WPF invokes the callback
                // only when the value differs from the previous one.
                listBox.SelectionChanged += OnSelectedDateChanged_EventHandler;
            }
            else
            {
                listBox.SelectionChanged -= OnSelectedDateChanged_EventHandler; ;
            }
        }

        private static void OnSelectedDateChanged_EventHandler(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so a nested selector such as a ComboBox in an item
            // template also reaches this handler. The exact ListBox check on the original source
            // keeps those events from clearing the error.
            if (e.OriginalSource.GetType() == typeof(ListBox))
            {
                var listBox = (sender as ListBox);
                // A DataContext that is null or not an IQuestion leaves the error flag untouched.
                IQuestion q = listBox.DataContext as IQuestion;
                if(q != null)
                    q.DisplayConsistencyError = false;
            }
         
               
        }
    }
}
