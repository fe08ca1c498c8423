/*
 * When this attached flag is true on a DatePicker, it subscribes to SelectedDateChanged and hides
 * the consistency error of the IQuestion bound as the picker's DataContext whenever the selected
 * date changes. Setting the flag back to false removes the subscription.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnDatePickerValueChangedBehavior
    {

        /// <summary>
        /// Registered with a false default, so pickers stay unaffected unless XAML sets it.
        /// </summary>
        public static readonly DependencyProperty ClearConsistencyErrorOnDatePickerValueChangedProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnDatePickerValueChanged", typeof(bool), typeof(ClearConsistencyErrorOnDatePickerValueChangedBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnDatePickerValueChangedPropertyChanged));

        public static bool GetClearConsistencyErrorOnDatePickerValueChanged(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnDatePickerValueChangedProperty);
        }

        public static void SetClearConsistencyErrorOnDatePickerValueChanged(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnDatePickerValueChangedProperty, value);
        }

        private static void ClearConsistencyErrorOnDatePickerValueChangedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // The cast filters out targets that are not a DatePicker, without error.
            var datepicker = dependencyObject as DatePicker;

            if (datepicker == null)
                return;

            if ((bool)e.NewValue)
            {
                // WPF runs the change callback only when the value actually differs, so setting
                // true twice in a row adds the handler once.
                datepicker.SelectedDateChanged += OnSelectedDateChanged_EventHandler;
            }
            else
            {
                datepicker.SelectedDateChanged -= OnSelectedDateChanged_EventHandler;
            }
        }

        private static void OnSelectedDateChanged_EventHandler(object sender, SelectionChangedEventArgs e)
        {
            // SelectedDateChanged carries SelectionChangedEventArgs; the exact-type check limits
            // clearing to events whose original source is a DatePicker itself.
            if (e.OriginalSource.GetType() == typeof(DatePicker))
            {
                var datepicker = (sender as DatePicker);
                // Without an IQuestion DataContext the event is ignored.
                IQuestion q = datepicker.DataContext as IQuestion;
                if (q != null)
                    q.DisplayConsistencyError = false;
            }          
            
        }
    }
}
