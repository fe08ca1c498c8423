/*
 * Limits IntegerTextBox to non-negative whole numbers. The base OnKeyDown calls the two hooks
 * overridden here, so a typed minus sign or a negative result is refused. Pasting has its own
 * handler, which rejects text that is not an unsigned integer or is too long for Precision. On
 * losing focus, the text is parsed again and shown through formattingString with "." as the group
 * separator, and empty, unparsable or negative text becomes a formatted 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Lanvarex.Wpf.Controls
{
    /// <summary>
    /// Positive integer textbox control
    /// </summary>
    public class PositiveIntegerTextBox : IntegerTextBox
    {
        protected override bool CheckAmountConformsToOtherRequirements(decimal amount)
        {
            // The base OnKeyDown calls this with the number that would result from the keystroke
            // and swallows the key when this returns false.
            if (amount < 0)
            {
                return false;
            }
            return true;
        }

        protected override bool CheckKeyConfirmsToOtherRequirements(string currentText, Key key)
        {
            // This compares the key's text against the culture's negative sign, so a minus key is
            // refused at any caret position.
            if (MapKeyToString(key) == CultureInfo.CurrentUICulture.NumberFormat.NegativeSign)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles paste: paste is allowed whenever resulting value is a valid integer 
        /// (belongs to Int64 domain).
        /// </summary>
        /// <param name="sender">Object, that sent the event</param>
        /// <param name="e">Data with pasted object</param>
        protected override void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            var stringToPaste = e.DataObject.GetData(typeof(string)) as string;
            long longToPaste;

            // AllowThousands alone permits group separators but no sign, whitespace or decimal
            // point. Under a comma-grouping culture "1,234" parses, while "-5", " 5" or "1.5" is
            // cancelled here. Non-text data gives null, which also fails the parse.
            if (!Int64.TryParse(stringToPaste, NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out longToPaste))
            {
                e.CancelCommand();
                e.Handled = true;
                return;
            }
            if (SelectedText != Text) // not whole text selected
            {
                // length control has to be done here at first
                if (longToPaste.ToString().Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign))
                {
                    e.CancelCommand();
                    e.Handled = true;
                }
            }

            // Unlike the base version, separators and signs are counted as symbols. For example,
            // Text "1.234" (5) plus a pasted "56" (2) minus a selection of 0 gives 7.
            var enteredSymbols =
                Text.Length +
                stringToPaste.Length -
                SelectionLength;

            if (enteredSymbols > Precision)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // The exact-type match runs the reformatting only when the event's source is a
            // PositiveIntegerTextBox itself.
            if (e.Source.GetType() == Type.GetType("Lanvarex.Wpf.Controls.PositiveIntegerTextBox"))
            {
                if (Text != "")
                {
                    long number;
                    // Group separators and dots are stripped before parsing, so a shown "1.234"
                    // reads back as 1234.
                    if (Int64.TryParse(Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, "").Replace(".", ""),
                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        CultureInfo.CurrentUICulture, out number))
                    {
                        if (number < 0)
                            Text = string.Format(formattingString, 0);
                        else
                        {
                            // formattingString is "{0:###,##0}" from the IntegerTextBox
                            // constructor, so 1234 becomes "1,234" under a comma culture and then
                            // "1.234" after the replacements below.
                            var format = string.Format(formattingString, number);
                            if (format.Contains(" "))
                                format = format.Replace(" ", "."); 
                            if (format.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator))
                                format = format.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ".");
                            Text = format; 
                        }
                    }
                    else
                        Text = string.Format(formattingString, 0);
                }
                else
                    Text = string.Format(formattingString, 0);
            }

            // This runs after Text is rewritten, so the base handling sees the reformatted value.
            base.OnLostFocus(e);
        }
    }
}
