/*
 * Restricts a text box to a decimal number limited by Precision (total digits) and Scale (digits
 * after the separator), all under CurrentUICulture. Keystrokes and pastes are checked by building
 * the text that would result, parsing it as a decimal, and running
 * CheckAmountConformsToPrecisionAndScale and then the overridable
 * CheckAmountConformsToOtherRequirements. Focus removes group separators so the user edits bare
 * digits. Losing focus reformats the number with formattingString, which the Scale change callback
 * rebuilds. Subclasses add rules by overriding the two Check hooks.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Lanvarex.Wpf.Controls
{

    public class DecimalTextBox : TextBox
    {

        /// <summary>
        /// Composite format used on lost focus; the Scale callback replaces it.
        /// </summary>
        protected string formattingString = "{0:###,##0}";

        #region DependencyProperties

        /// <summary>
        /// Registered without a default, so Precision starts at 0 until it is set.
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision",
                                                                                                  typeof(short),
                                                                                                  typeof(DecimalTextBox));
        public short Precision
        {
            get { return (short)GetValue(PrecisionProperty); }
            set { SetValue(PrecisionProperty, value); }
        }

        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale",
                                                                                         typeof(short),
                                                                                         typeof(DecimalTextBox), new FrameworkPropertyMetadata(ScaleChangedCallBack));

        public short Scale
        {
            get { return (short)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }
        private static void ScaleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            short sc = (short)e.NewValue;
            DecimalTextBox t = (DecimalTextBox)obj;
            // Scale 2 gives "{0:###,##0.00}"; 0 gives whole numbers; any negative value, which the
            // parameterless constructor uses, shows at least two and at most thirty decimals.
            if (sc > 0)
            {
                String scaleFormat = new String('0', sc);
                t.formattingString = "{0:###,##0." + scaleFormat + "}";
            }
            else if (sc == 0)
            {
                t.formattingString = "{0:###,##0}";
            }
            else
            {//default    
                t.formattingString = "{0:###,##0.00##########################}";
            }
        }

        #endregion

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator))
            {
                // Example: "1,234.50" becomes "1234.50" under a culture whose group separator is a
                // comma.
                Text = Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, string.Empty);
            }
            this.SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            string strTest = this.Text;
            decimal decTest;

            // A typed key replaces the selection, so the checks run on the text with the selected
            // part removed.
            if (this.SelectedText != "")
            {
                strTest = strTest.Substring(0, this.SelectionStart) +
                          strTest.Substring(this.SelectionStart + this.SelectionLength);
            }

            // The overridable key hook runs first and can refuse any key, even Back, Tab and
            // Escape.
            if (!CheckKeyConfirmsToOtherRequirements(strTest, e.Key))
            {
                e.Handled = true;
            }
            else
                if (e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Escape)
                {
                    if ((e.KeyboardDevice.GetKeyStates(Key.Capital) & KeyStates.Down) != KeyStates.None || e.KeyboardDevice.Modifiers != ModifierKeys.None)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        if ((e.Key == Key.OemMinus || e.Key == Key.Subtract))//minus
                        {
                            // A minus is accepted only at the start of the text.
                            if (this.CaretIndex != 0)
                            {
                                e.Handled = true;
                                return;
                            }
                            // A lone "-" would fail the decimal parse below, so a minus typed into
                            // empty text is accepted at once.
                            if (strTest == "")
                                return;
                        }

                        // The key is turned into text and inserted at the caret; keys
                        // MapKeyToString does not list become "invalid", which never parses, so
                        // they are refused here.
                        if (decimal.TryParse(strTest.Insert(Math.Min(this.CaretIndex, strTest.Length), this.MapKeyToString(e.Key)), NumberStyles.Number, CultureInfo.CurrentUICulture, out decTest))
                        {
                            if (!CheckAmountConformsToPrecisionAndScale(decTest) || !CheckAmountConformsToOtherRequirements(decTest))
                                e.Handled = true;
                        }
                        else
                            e.Handled = true;
                    }
                }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Reformats only when the routed event's source has exactly this type, so the source's
            // type must be DecimalTextBox itself, not a derived type.
            if (e.Source.GetType() == Type.GetType("Lanvarex.Wpf.Controls.DecimalTextBox"))
            {
                if (Text != "")
                {
                    decimal result;
                    // Group separators are removed before parsing; for example, with Scale 2 and a
                    // comma group separator, "1234.5" is shown as "1,234.50".
                    if (Decimal.TryParse(Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, ""),
                        NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        CultureInfo.CurrentUICulture, out result))
                    {
                        string goodFormat = string.Format(CultureInfo.CurrentUICulture, this.formattingString, result);
                        Text = goodFormat;
                    }
                    else
                    {
                        // Text that will not parse is replaced by a formatted zero, as is empty
                        // text below.
                        Text = string.Format(CultureInfo.CurrentUICulture, this.formattingString, 0);
                    }
                }
                else
                {
                    Text = string.Format(CultureInfo.CurrentUICulture, this.formattingString, 0);
                }
            }
            base.OnLostFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            { // no blanks in the string, thank you!
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.LeftAlt)//avoid the first menu item of the context menu to be highlighted when alt is pressed
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Passes -1, so Scale takes its negative branch.
        /// </summary>
        public DecimalTextBox()
            : this(-1)
        {
        }

        /// <summary>
        /// Creates a new DecimalTextBox. Can set the scale behind the comma (does not work in the xaml-file!)
        /// </summary>
        /// <param name="scale">The scale has priority over the XAML-PropertyScale; however the XAML-property will be overwritten.</param>
        public DecimalTextBox(short scale)
        {
            Scale = scale;
            DataObject.AddCopyingHandler(this, DataObjectCopyingEventHandler);
            DataObject.AddPastingHandler(this, DataObjectPastingEventHandler);
        }

        protected virtual void DataObjectCopyingEventHandler(object sender, DataObjectCopyingEventArgs e)
        {
            // Cancels only drag-and-drop copies.
            if (e.IsDragDrop)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        protected virtual void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            String strInserted = e.DataObject.GetData(typeof(String)) as String;

            decimal decInserted;
            // A missing string yields null, which fails TryParse, so the paste is cancelled.
            if (!Decimal.TryParse(strInserted, NumberStyles.Number, CultureInfo.CurrentUICulture, out decInserted)) //unparseable number
            {
                e.CancelCommand();
                e.Handled = true;
            }
            else
            {
                // The checks in this block apply only when part of the text stays; when all text
                // is selected, the paste fully replaces it.
                if (this.SelectedText != this.Text)
                {
                    // Refuses a second decimal separator when the pasted number shows one and the
                    // text already contains one.
                    if ((this.Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator))
                            && decInserted.ToString(CultureInfo.CurrentUICulture).Contains(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator))
                    {
                        e.CancelCommand();
                        e.Handled = true;
                    }
                    if (decInserted.ToString().Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) &&
                        (this.Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) || this.CaretIndex != 0))
                    {
                        e.CancelCommand();
                        e.Handled = true;
                    }

                    // Refuses any paste in front of an existing minus sign.
                    if (this.Text.Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign) && this.CaretIndex == 0)
                    {
                        e.CancelCommand();
                        e.Handled = true;
                    }
                }

                // Cancelling above does not end the handler; this splice-and-parse check always
                // runs as well.
                String textToValidate = this.Text.Substring(0, this.SelectionStart) +
                                     strInserted +
                                     this.Text.Substring(this.SelectionStart + this.SelectionLength);
                if (!Decimal.TryParse(textToValidate, NumberStyles.Number, CultureInfo.CurrentUICulture, out decInserted)
                || decInserted.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, "").Length > this.Precision//too many digits
                || !CheckAmountConformsToPrecisionAndScale(decInserted) || !CheckAmountConformsToOtherRequirements(decInserted))
                { //not permitted
                    e.CancelCommand();
                    e.Handled = true;
                }
            }

        }

        /// <summary>
        /// This function does not check if the amount already conforms to the precision and scale specified.
        /// </summary>
        /// <param name="amount">The number in question.</param>
        /// <returns>True if the number confirms with the other requirements else false.</returns>
        protected virtual bool CheckAmountConformsToOtherRequirements(decimal amount)
        {
            // Extension point called after the precision and scale check in both the key and paste
            // paths; returning false refuses the input.
            return true;
        }

        /// <summary>
        /// Checks if the number does not exceed the specified numeric precision and scale.
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        protected virtual bool CheckAmountConformsToPrecisionAndScale(decimal amount)
        {
            // Decimal keeps trailing zeros from parsing, so "1.500" is checked as three fractional
            // digits.
            String stringRepresentation = amount.ToString(CultureInfo.CurrentUICulture);
            String[] splitNumberChunks = stringRepresentation.Replace(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign, "").Split(new string[] { CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None);

            // First the total digit count, with sign and separator removed, must not exceed
            // Precision.
            if (stringRepresentation.Replace(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign, "").Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator, "").Length > this.Precision)
            {
                return false;
            }

            if (splitNumberChunks.Length == 1)
            {
                // A number without a fraction may use up to Precision - Scale digits; with
                // Precision 5 and Scale 2, 1234 fails.
                if (splitNumberChunks[0].Length > (Precision - Scale))
                {
                    return false;
                }
            }

            if (splitNumberChunks.Length > 2)
            {
                return false;
            }
            else if (splitNumberChunks.Length == 2)
            {
                String leftPart = splitNumberChunks[0];
                String rightPart = splitNumberChunks[1];

                // With Precision 5 and Scale 2, 1234.5 fails here with four integer digits, while
                // 123.45 passes.
                if (leftPart.Length > (this.Precision - this.Scale))
                {
                    return false;
                }

                // A negative Scale leaves the fractional digits unchecked apart from the total
                // count above.
                if (this.Scale >= 0 && rightPart.Length > this.Scale)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This function checks if adding the allowed key to the currentText does not
        /// confirm to this control's customized requirements.
        /// </summary>
        /// <param name="currentText">The string that represents the decimal number in question.</param>
        /// <param name="key">The key that will be added to the current text.</param>
        /// <returns></returns>
        protected virtual bool CheckKeyConfirmsToOtherRequirements(String currentText, Key key)
        {
            // Receives the text with any selection removed; returning false refuses the key before
            // any other check.
            return true;
        }

        protected String MapKeyToString(Key key)
        {
            switch (key)
            {
                // Both the numpad decimal key and the comma key map to the culture's decimal
                // separator, for example "." in en-US.
                case Key.Decimal:
                case Key.OemComma:
                    return CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
                case Key.Subtract:
                case Key.OemMinus:
                    return CultureInfo.CurrentUICulture.NumberFormat.NegativeSign;
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                    // Key names such as "D5" lose their leading "D", giving "5".
                    return key.ToString().Substring(1);
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                    // "NumPad5" loses its six-letter prefix, giving "5".
                    return key.ToString().Substring(6);
                default:
                    return "invalid";
            }
        }
    }
}
