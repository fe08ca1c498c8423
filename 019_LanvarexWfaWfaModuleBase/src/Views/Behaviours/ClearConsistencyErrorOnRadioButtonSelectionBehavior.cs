/*
 * Attached boolean property that, when set true on a RadioButton, hides the consistency error of
 * the question bound as the button's DataContext as soon as the button is checked. Setting the
 * property only wires or unwires the Checked handler, so the behaviour keeps no state besides that
 * subscription. On any element other than a RadioButton the value is stored but has no effect. The
 * handler acts only when the event's original source is exactly of type RadioButton, so a source
 * of a derived type is ignored.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    using System.Windows;
    using System.Windows.Controls;

    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

    public static class ClearConsistencyErrorOnRadioButtonSelectionBehavior
    {
        // Using a DependencyProperty as the backing store for ClearConsistencyErrorOnRadioButtonSelection.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ClearConsistencyErrorOnRadioButtonSelectionProperty = DependencyProperty.RegisterAttached(
            "ClearConsistencyErrorOnRadioButtonSelection",
            typeof(bool),
            typeof(
                ClearConsistencyErrorOnRadioButtonSelectionBehavior),
            new UIPropertyMetadata(
                false,
                ClearConsistencyErrorOnRadioButtonSelectionPropertyChanged));

        public static bool GetClearConsistencyErrorOnRadioButtonSelection(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnRadioButtonSelectionProperty);
        }

        public static void SetClearConsistencyErrorOnRadioButtonSelection(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnRadioButtonSelectionProperty, value);
        }

        /// <summary>
        /// Runs on each value change: true adds the Checked handler and false removes it, and
        /// removing a handler that was never added does nothing.
        /// </summary>
        private static void ClearConsistencyErrorOnRadioButtonSelectionPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var radioButton = dependencyObject as RadioButton;
            if (radioButton != null)
            {
                if ((bool)e.NewValue)
                {
                    radioButton.Checked += OnRadioButtonChecked;
                }
                else
                {
                    radioButton.Checked -= OnRadioButtonChecked;
                }
            }
        }

        private static void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            // only change consistency error, if this was user action:
            if (e.OriginalSource.GetType() == typeof(RadioButton))
            {
                var radioButton = sender as RadioButton;
                // A DataContext that is null or does not implement IQuestion leaves the question
                // state unchanged.
                var question = radioButton.DataContext as IQuestion;

                if (question != null)
                {
                    question.DisplayConsistencyError = false;
                }
            }
        }
    }
}
