/*
 * A TextBox that takes a year as at most four digits typed one key at a time. Every paste and
 * every drag-started copy is cancelled. Focusing the box selects all of its text so the next digit
 * replaces it. Space is stopped at the preview stage. OnKeyDown lets Backspace, Tab and Escape
 * through and accepts other keys only as unmodified digits at caret positions 0 to 3.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanvarex.Wpf.Controls
{
    public class YearTextBox : TextBox
    {
        public YearTextBox()
        {
            // Both handlers are virtual, so subclasses change the clipboard rules by overriding
            // them rather than by registering handlers again.
            DataObject.AddCopyingHandler(this, DataObjectCopyingEventHandler);
            DataObject.AddPastingHandler(this, DataObjectPastingEventHandler);
            
        }

        protected virtual void DataObjectCopyingEventHandler(object sender, DataObjectCopyingEventArgs e)
        {
            // Only drag-initiated copies are cancelled, and an ordinary clipboard copy goes ahead.
            if (e.IsDragDrop)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        protected virtual void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            e.CancelCommand();
            e.Handled = true;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // SelectAll comes after the base call. The selection then makes SelectionLength
            // non-zero, so a full four-digit year can be overtyped.
            SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            //Case for backspace, tab, esc keys
            if (e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Escape)
            {
                //Check for CapsLock being pressed
                if ((e.KeyboardDevice.GetKeyStates(Key.Capital) & KeyStates.Down) != KeyStates.None)
                {
                    // While Caps Lock is held down, every key except Backspace, Tab and Escape is
                    // swallowed.
                    e.Handled = true;
                }
                else
                    {
                        var index = CaretIndex;
                        // With the caret at 4 or beyond, the default branch swallows the key. For
                        // example, caret 3 in "202" lets "4" in, giving "2024", while caret 4 in
                        // "2024" is refused.
                        switch (index)
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                                // For example, "1999" with no selection blocks every digit, but
                                // with text selected the digit replaces it.
                                if (Text.Length > 3 && SelectionLength == 0)
                                {
                                    e.Handled = true;
                                    return;
                                }
                                //Regular Numbers pressed
                                if (e.Key < Key.D0 || e.Key > Key.D9)
                                {
                                    //Numpad Numbers pressed
                                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                }

                                // The modifier check comes after the digit check, so Shift+D2 and
                                // similar combinations are swallowed.
                                if (e.KeyboardDevice.Modifiers != 0)
                                {
                                    e.Handled = true;
                                }
                                break;
                            default:
                                e.Handled = true;
                                return;
                        }
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Marking Space handled here, at the preview stage, keeps it from reaching the
            // OnKeyDown filter.
            if (e.Key == Key.Space)
                e.Handled = true;
            base.OnPreviewKeyDown(e);
        }
    }
}
