/*
 * Edits a TextBox's text in a larger popup: each time the TextBox gets focus, a new popup opens
 * over it with a multi-line, wrapping TextBox that is pre-filled with the current text and
 * MaxLength. When the popup closes, the text is copied back and pushed to the binding source
 * unless Escape closed it. When Tab or Shift+Tab closes the popup, focus also moves to the next or
 * previous element. The Escape flag, the Tab flag and the direction are static and shared by every
 * TextBox using this behaviour, and Popup_Opened resets them, so they always describe the popup
 * that opened last.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Views.Behaviours
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    public class ShowTextBoxPopupOnGotFocusBehaviour
    {
        #region Properties

        public static readonly DependencyProperty ShowTextBoxPopupOnGotFocusProperty
            = DependencyProperty.RegisterAttached(
                "ShowTextBoxPopupOnGotFocus",
                typeof(bool),
                typeof(ShowTextBoxPopupOnGotFocusBehaviour),
                new UIPropertyMetadata(false, OnShowTextBoxPopupOnGotFocusPropertyChanged));

        /// <summary>
        /// Set when Tab is pressed in Popup_PreviewKeyDown and read in Popup_Closed for the focus
        /// move.
        /// </summary>
        private static FocusNavigationDirection direction;
        private static bool wasEscPressedToLeavePopup;
        private static bool wasTabPressedToLeavePopup;

        public static bool GetShowTextBoxPopupOnGotFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowTextBoxPopupOnGotFocusProperty);
        }

        public static void SetShowTextBoxPopupOnGotFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowTextBoxPopupOnGotFocusProperty, value);
        }

        private static void OnShowTextBoxPopupOnGotFocusPropertyChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var textBox = dependencyObject as TextBox;
            if (textBox != null)
            {
                if ((bool)e.NewValue)
                {
                    textBox.GotFocus += TextBox_GotFocus;
                }
                else
                {
                    textBox.GotFocus -= TextBox_GotFocus;
                }
            }
        }

        #endregion Properties

        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Display the popup
            var textBox = sender as TextBox;
            var popup = new Popup();

            // open the popup at the dimensions of the textbox
            popup.Height = 100;
            // The width is at least 300: a TextBox 180 wide gets a popup 300 wide, while one 450
            // wide gets 450.
            popup.Width = Math.Max(textBox.ActualWidth, 300);

            // inherit zoom from main window
            var zoom = new ScaleTransform((double)Application.Current.Properties["ZoomFactor"], (double)Application.Current.Properties["ZoomFactor"], 0, 0);
            // The ZoomFactor entry must hold a boxed double or the casts throw; as a
            // LayoutTransform the zoom scales the popup, so the 300 minimum and the 100 height are
            // in unscaled units.
            popup.LayoutTransform = zoom;

            var expandedTextBox = new TextBox();
            expandedTextBox.AcceptsReturn = true;
            expandedTextBox.MinHeight = 100;
            // The popup's fixed height of 100 bounds the editor, and its always-visible vertical
            // scrollbar handles text that does not fit.
            expandedTextBox.Width = popup.Width;
            expandedTextBox.TextWrapping = TextWrapping.Wrap;
            expandedTextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            popup.Child = expandedTextBox;
            popup.PlacementTarget = textBox;
            popup.StaysOpen = false;
            // Tag links the popup back to the original TextBox for the Opened and Closed handlers.
            popup.Tag = textBox;

            // move the popup up to be the same as the textbox
            popup.VerticalOffset = -textBox.ActualHeight;
            // The handlers are attached before IsOpen is set, so Popup_Opened runs for this
            // opening and fills the editor.
            popup.Closed += Popup_Closed;
            popup.Opened += Popup_Opened;
            popup.PreviewKeyDown += Popup_PreviewKeyDown;
            popup.IsOpen = true;
        }

        /// <summary>
        /// Runs on every close, including a click outside because StaysOpen is false; that case
        /// sets neither flag, so the edit is accepted.
        /// </summary>
        private static void Popup_Closed( object sender, EventArgs e )
        {
            var popup = sender as Popup;
            var textBox = popup.Tag as TextBox;
            var expandedTextBox = popup.Child as TextBox;

            if( expandedTextBox != null )
            {
                if( !wasEscPressedToLeavePopup )
                {
                    textBox.Text = expandedTextBox.Text;
                    // UpdateSource pushes the copied text to the source at once instead of waiting
                    // for the binding's trigger; the TextBox needs a binding on Text, because
                    // GetBindingExpression returns null otherwise.
                    textBox.GetBindingExpression( TextBox.TextProperty ).UpdateSource();
                }

                // Focus moves from the original TextBox so that tab traversal starts from its
                // place, in the direction captured when Tab was pressed.
                if( wasTabPressedToLeavePopup )
                {
                    // need to move focus to the next textbox:
                    textBox.MoveFocus( new TraversalRequest( direction ) );
                }
            }
        }

        private static void Popup_Opened( object sender, EventArgs e )
        {
            var popup = sender as Popup;
            var textBox = popup.Tag as TextBox;
            var expandedTextBox = popup.Child as TextBox;

            // The flags are cleared on every open so an earlier popup's Escape or Tab does not
            // carry over.
            wasTabPressedToLeavePopup = false;
            wasEscPressedToLeavePopup = false;

            if( expandedTextBox != null )
            {
                // Copying MaxLength keeps the editor within the original limit, so the text
                // written back fits the original TextBox.
                expandedTextBox.MaxLength = textBox.MaxLength;
                expandedTextBox.Text = textBox.Text;

                // Set focus to first element of popup.
                expandedTextBox.Focus();
            }
        }

        /// <summary>
        /// Each flag is set before IsOpen is cleared, because Popup_Closed decides on the copy and
        /// the focus move from these flags.
        /// </summary>
        private static void Popup_PreviewKeyDown( object sender, KeyEventArgs e )
        {
            var popup = sender as Popup;
            if( e.Key == Key.Tab )
            {
                // Any combination that includes Shift goes backwards, so Ctrl+Shift+Tab moves to
                // the previous element and Ctrl+Tab to the next.
                if( ( Keyboard.Modifiers & ModifierKeys.Shift ) == ModifierKeys.Shift )
                {
                    direction = FocusNavigationDirection.Previous;
                }
                else
                {
                    direction = FocusNavigationDirection.Next;
                }

                wasTabPressedToLeavePopup = true;

                // close popup
                popup.IsOpen = false;

                // mark event as handled
                e.Handled = true;
            }

            if( e.Key == Key.Escape )
            {
                wasEscPressedToLeavePopup = true;

                // close popup
                popup.IsOpen = false;

                // mark event as handled
                e.Handled = true;
            }
        }
    }
}
