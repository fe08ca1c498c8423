using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace Lanvarex.Wpf.Controls
{
    /// <summary>
    /// Integer textbox control
    /// </summary>
    /// <remarks>We have to inherit from DecimalTextBox because of complicated
    /// regex for entered number: there are too many cases when negative numbers are considered invalid
    /// (numbers like "-" or "-3-" or "--").
    /// Convenient solution: inherit from DecimalTextBox here with Precision set to 0.</remarks>
    public class IntegerTextBox : DecimalTextBox
    {
        /// <summary>
        /// Handles paste: paste is allowed whenever resulting value is a valid integer 
        /// (belongs to Int64 domain).
        /// </summary>
        /// <param name="sender">Object, that sent the event</param>
        /// <param name="e">Data with pasted object</param>
        protected override void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            // A non-string clipboard payload yields null here, and TryParse on null fails, so such
            // a paste is cancelled below.
            var stringToPaste = e.DataObject.GetData(typeof(string)) as string;
            long longToPaste;

            // Only digits and group separators pass with this style, so a pasted leading sign
            // fails and the paste is cancelled.
            if (!Int64.TryParse(stringToPaste, NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out longToPaste))
            {
                e.CancelCommand();
                e.Handled = true;
                return;
            }
            // When the whole text is selected the paste replaces everything, so the sign-position
            // checks below are skipped.
            if (SelectedText != Text) // not whole text selected
            {
                // length control has to be done here at first
                if (longToPaste.ToString().Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) &&
                    (Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) ||
                    CaretIndex != 0))
                {
                    e.CancelCommand();
                    e.Handled = true;
                }

                // With the caret at the start of a text that already has a minus, pasted digits
                // would land before the sign.
                if (Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) && CaretIndex == 0)
                {
                    e.CancelCommand();
                    e.Handled = true;
                }
            }

            // Signs do not count toward the limit: "-12" plus pasted "345" with nothing selected
            // gives 2 + 3 - 0 = 5 symbols.
            var enteredSymbols =
                Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign, "").Length +
                stringToPaste.Replace(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign, "").Length -
                SelectionLength;

            // Precision here is the maximum digit count, not decimal places; this check runs even
            // when the earlier sign checks already cancelled.
            if (enteredSymbols > Precision)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles key pressed (default behavior can be overriden)
        /// </summary>
        /// <param name="e">Data with key pressed event</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var currentText = Text;

            // The typed key replaces the selection, so the simulated text drops the selected range
            // first.
            if (SelectedText != "")
            {
                currentText = currentText.Substring(0, SelectionStart) +
                currentText.Substring(SelectionStart + SelectionLength);
            }

            // Subclass hook; PositiveIntegerTextBox rejects the minus key here before any other
            // check.
            if (!CheckKeyConfirmsToOtherRequirements(currentText, e.Key))
            {
                e.Handled = true;
                return;
            }

            //Case for backspace, tab, esc keys
            if (e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Escape)
            {
                //Check for CapsLock being pressed
                if ((e.KeyboardDevice.GetKeyStates(Key.Capital) & KeyStates.Down) != KeyStates.None)
                {
                    e.Handled = true;
                }
                else if (e.KeyboardDevice.Modifiers != 0)
                {
                    e.Handled = true;
                }
                else
                {
                    // A lone minus cannot be parsed as Int64, so it is let through on an empty box
                    // without the parse check.
                    if (currentText == "" && (e.Key == Key.OemMinus || e.Key == Key.Subtract))
                    {
                        return;
                    }

                    long longToBeEntered;
                    // The caret is clamped because it may sit past the end of the shortened text
                    // after the selection is removed.
                    if (Int64.TryParse(currentText.Insert(Math.Min(CaretIndex, currentText.Length), MapKeyToString(e.Key)),
                        out longToBeEntered))
                    {
                        // The parsed value is checked against the base-class digit limit and any
                        // subclass rule, such as non-negative.
                        if (!CheckAmountConformsToPrecisionAndScale(longToBeEntered) ||
                            !CheckAmountConformsToOtherRequirements(longToBeEntered))
                        {
                            e.Handled = true;
                        }
                    }
                    else
                        e.Handled = true;
                }
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Exact type match, so in a subclass such as PositiveIntegerTextBox this block is
            // skipped and the subclass does its own formatting.
            if (e.Source.GetType() == Type.GetType("Lanvarex.Wpf.Controls.IntegerTextBox"))
            {
                if (Text != "")
                {
                    long number;
                    // Group separators are stripped first so a previously formatted value such as
                    // "1.234" parses back as 1234.
                    if (Int64.TryParse(Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, "").Replace(".", ""),
                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        CultureInfo.CurrentUICulture, out number))
                    {
                        // With "{0:###,##0}", 1234567 becomes "1,234,567" in an invariant-style
                        // culture; the grouping is then forced to dots.
                        var format = string.Format(formattingString, number);
                        if (format.Contains(" "))
                            format = format.Replace(" ", ".");
                        if (format.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator))
                            format = format.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ".");
                        Text = format;
                    }
                    else
                        Text = string.Format(formattingString, 0);
                }
                else
                    Text = string.Format(formattingString, 0);
            }

            base.OnLostFocus(e);
        }

        public IntegerTextBox()
            : base(0)
        {
            // Zero is always shown as "0" because of the trailing 0 placeholder.
            formattingString = "{0:###,##0}";
        }
    }
}
