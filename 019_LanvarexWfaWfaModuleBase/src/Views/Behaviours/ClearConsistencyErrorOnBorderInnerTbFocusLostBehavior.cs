/*
 * Attached Boolean property for a Border that clears the question's consistency error once the
 * user changes text in a TextBox or IntegerTextBox inside it. Setting the property adds GotFocus
 * and LostFocus handlers to the Border. GotFocus stores the inner box's text in one static field.
 * LostFocus compares the box's current text with that stored text and, if they differ, sets
 * DisplayConsistencyError to false on the IQuestion that is the Border's DataContext. The
 * comparison only makes sense if GotFocus for a box arrives before its LostFocus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wpf.Controls;

namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    public static class ClearConsistencyErrorOnBorderInnerTbFocusLostBehavior
    {
        // ============================================================================
        // =============================== ATTACHED PROPERTIES ========================
        // ============================================================================

        public static readonly DependencyProperty ClearConsistencyErrorOnBorderInnerTbFocusLostProperty =
          DependencyProperty.RegisterAttached("ClearConsistencyErrorOnBorderInnerTbFocusLost", typeof(bool), typeof(ClearConsistencyErrorOnBorderInnerTbFocusLostBehavior),
             new UIPropertyMetadata(false, ClearConsistencyErrorOnBorderInnerTbFocusLostPropertyChanged));

        public static Boolean GetClearConsistencyErrorOnBorderInnerTbFocusLost(DependencyObject obj)
        {
            return (bool)obj.GetValue(ClearConsistencyErrorOnBorderInnerTbFocusLostProperty);
        }

        public static void SetClearConsistencyErrorOnBorderInnerTbFocusLost(DependencyObject obj, Boolean value)
        {
            obj.SetValue(ClearConsistencyErrorOnBorderInnerTbFocusLostProperty, value);
        }

        /// <summary>
        /// Static, so one value is shared by every Border using this behavior; it holds the text of
        /// whichever box last got focus.
        /// </summary>
        private static string textOnGotFocus;

        // ============================================================================
        // =============================== Property Changed ===========================
        // ============================================================================

        private static void ClearConsistencyErrorOnBorderInnerTbFocusLostPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            Border border = dependencyObject as Border;
           

            //Called when item controlled is loaded.
            if (border != null) 
            {
                  // Passing true makes the handlers run even when an inner control has already
                  // marked the routed focus event as handled.
                  border.AddHandler(Border.GotFocusEvent, new RoutedEventHandler(HandleGotFocus), true);      
                  border.AddHandler(Border.LostFocusEvent, new RoutedEventHandler(HandleLostFocus), true);        
            }


         }



        private static void HandleGotFocus(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that actually received focus; the exact type check
            // means other TextBox subclasses are ignored.
            if (e.OriginalSource.GetType() == typeof(TextBox) || e.OriginalSource.GetType() == typeof(IntegerTextBox))
            {
                TextBox tb = e.OriginalSource as TextBox;
                textOnGotFocus = tb.Text;                   
            }
        }

        private static void HandleLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(Border))
            {
                Border border = sender as Border;
                IQuestion question = border.DataContext as IQuestion;
                   
                if (question != null)
                {
                    if (e.OriginalSource.GetType() == typeof(TextBox) || e.OriginalSource.GetType() == typeof(IntegerTextBox))
                    {
                        TextBox tb = e.OriginalSource as TextBox;
                        // Example: text "12" on focus and "15" on leaving clears the error;
                        // leaving it at "12" keeps the error shown.
                        if (textOnGotFocus != tb.Text)
                            question.DisplayConsistencyError = false;
                    }
                }
            }
        }
      
    }
}
