using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.Behaviour
{
    /// <summary>
    /// Behaviour to highlight the whole text of a textbox, when it gets focus
    /// Idea: http://stackoverflow.com/questions/1060556/wpf-textbox-select-all-in-window-focus-event
    /// </summary>
    public static class TextBoxOnFocusSelectAllBehavior
    {
        public static readonly DependencyProperty TextBoxOnFocusSelectAllProperty = DependencyProperty.RegisterAttached(
            "TextBoxOnFocusSelectAll", typeof(bool), typeof(TextBoxOnFocusSelectAllBehavior), 
            new UIPropertyMetadata(false, OnTextBoxOnFocusSelectAllPropertyChanged));

        public static bool GetTextBoxOnFocusSelectAll(DependencyObject obj)
        {
            return (bool)obj.GetValue(TextBoxOnFocusSelectAllProperty);
        }

        public static void SetTextBoxOnFocusSelectAll(DependencyObject obj, bool value)
        {
            obj.SetValue(TextBoxOnFocusSelectAllProperty, value);
        }

        private static void OnTextBoxOnFocusSelectAllPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Only TextBox instances react; setting the property on any other element is ignored.
            var textBox = dependencyObject as TextBox;
            if (textBox == null)
                return;

            // Subscribing and unsubscribing the same static handler keeps at most one handler per
            // box, as long as the value really changes between true and false.
            if ((bool)e.NewValue)
            {
                textBox.GotFocus += OnTextBox_GotFocus;
            }
            else
            {
                textBox.GotFocus -= OnTextBox_GotFocus;
            }
        }

        /// <summary>
        /// handles the GetFocus event of the TextBoxes and selects its whole content, so that the user can easily overwrite it
        /// </summary>
        private static void OnTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Uses the sender rather than the original source, so the box this handler was
            // attached to is always the one whose text gets selected.
            var textBox = sender as TextBox;
            if (textBox != null)
                textBox.SelectAll();
        }
    }
}
