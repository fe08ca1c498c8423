/*
 * Clears a question's consistency error when the user leaves a TextBox after changing its text.
 * Gaining keyboard focus stores the box's text in one static field. Losing focus compares the
 * current text with that stored value and sets DisplayConsistencyError to false on the IQuestion
 * DataContext only when they differ. The two handlers depend on this got-then-lost order and share
 * the field across all boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lanvarex.Wpf.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnTbFocusLostBehavior
    {
        public static readonly DependencyProperty ClearConsistencyErrorOnTbFocusLostProperty =
            DependencyProperty.RegisterAttached("ClearConsistencyErrorOnTbFocusLost", typeof(bool), typeof(ClearConsistencyErrorOnTbFocusLostBehavior),
                new UIPropertyMetadata(false, ClearConsistencyErrorOnTbFocusLostPropertyChanged));

        /// <summary>
        /// Holds the text of whichever opted-in TextBox most recently gained focus; every box using
        /// this behavior shares it.
        /// </summary>
        private static String text_onGotFocus;

        public static bool GetClearConsistencyErrorOnTbFocusLost(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnTbFocusLostProperty);
        }

        public static void SetClearConsistencyErrorOnTbFocusLost(DependencyObject obj, bool value)
        {
            obj.SetValue(ClearConsistencyErrorOnTbFocusLostProperty, value);
        }

        private static void ClearConsistencyErrorOnTbFocusLostPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var textbox = dependencyObject as TextBox;

            if (textbox == null)
                return;

            if ((bool)e.NewValue)
            {
                // Both handlers are needed together: the lost-focus comparison relies on the value
                // captured when focus was gained.
                textbox.GotKeyboardFocus += OnGotKeyboardFocus;
                textbox.LostKeyboardFocus += OnPopup_PreviewLostKeyboardFocus;
            }
            else
            {
                textbox.LostKeyboardFocus -= OnPopup_PreviewLostKeyboardFocus;
            }
        }

        private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
          
            // Accepts an original source that is a TextBox or a direct subclass of it; a type two
            // levels below TextBox does not match.
            if (e.OriginalSource.GetType() == typeof(TextBox) || e.OriginalSource.GetType().BaseType ==typeof(TextBox) )
            {
                var textbox = sender as TextBox;
                if (textbox != null)
                {
                    // Example: focus arrives while the box holds 12, so 12 is stored here for the
                    // next lost-focus check.
                    text_onGotFocus = textbox.Text;
                }

            }
        }

        private static void OnPopup_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(TextBox) || e.OriginalSource.GetType().BaseType == typeof(TextBox))
            {
                var textbox = (sender as TextBox);
                IQuestion question = textbox.DataContext as IQuestion;
                if (question != null)
                {
                    // Continuing the example, leaving with 12 keeps the error shown and leaving
                    // with 13 hides it. The string comparison is ordinal and case-sensitive.
                    if (textbox.Text != text_onGotFocus)
                        question.DisplayConsistencyError = false;
                }

            }
        }
    }
}
