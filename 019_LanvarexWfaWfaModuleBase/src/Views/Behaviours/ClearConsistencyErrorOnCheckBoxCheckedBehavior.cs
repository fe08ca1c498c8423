/*
 * Lets XAML opt a CheckBox into hiding the consistency error of the question it is bound to.
 * Setting the attached flag to true subscribes a handler to Checked, and setting it to false
 * removes that handler. The handler sets DisplayConsistencyError to false on an IQuestion
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnCheckBoxCheckedBehavior
    {

        /// <summary>
        /// Defaults to false, so no handler is attached until a binding or setter turns it on; the
        /// change callback does the wiring.
        /// </summary>
        public static readonly DependencyProperty ClearConsistencyErrorOnCheckBoxCheckedProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnCheckBoxChecked", typeof(bool), typeof(ClearConsistencyErrorOnCheckBoxCheckedBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnCheckBoxCheckedPropertyChanged));

        public static bool GetClearConsistencyErrorOnCheckBoxChecked(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnCheckBoxCheckedProperty);
        }

        public static void SetClearConsistencyErrorOnCheckBoxChecked(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnCheckBoxCheckedProperty, value);
        }

        private static void ClearConsistencyErrorOnCheckBoxCheckedPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a CheckBox are ignored without error, so the flag has no effect
            // on other controls.
            var checkBox = dependencyObject as CheckBox;

            if (checkBox == null)
                return;

            if ((bool)e.NewValue)
            {
                // Only Checked is handled; unchecking leaves the error flag as it is.
                checkBox.Checked += OnPopup_PreviewLeftButtonDown;
            }
            else
            {
                checkBox.Checked -= OnPopup_PreviewLeftButtonDown;
            }
        }

        private static void OnPopup_PreviewLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Requires the event's original source to be exactly a CheckBox, so derived checkbox
            // types do not trigger the clear.
            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                var checkBox = (sender as CheckBox);
                // A DataContext that is null or not an IQuestion makes this a no-op.
                IQuestion q = checkBox.DataContext as IQuestion;
                if (q != null)
                    q.DisplayConsistencyError = false;
            }
        }
    }
}
