/*
 * Percentage text box that rewrites its text when it loses focus. A parsed value is shown with two
 * decimals and at least one integer digit in the current UI culture, while empty or unparseable
 * text becomes zero in that format.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Globalization;
using System.Windows;

namespace Lanvarex.Wfa.Controls.Model
{
    public class ProzentsatzTextBox : Lanvarex.Wpf.Controls.DecimalTextBox
    {
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Reformatting runs only when the event source's exact type is this class, so focus
            // loss routed from other elements skips it.
            if (e.Source.GetType() == Type.GetType("Lanvarex.Wfa.Controls.Model.ProzentsatzTextBox"))
            {
                if (this.Text != "")
                {
                    decimal decDecimalZahl = 0;
                    // Group separators are removed before parsing. For example, in de-DE "1.234,5"
                    // becomes "1234,5" and is shown as "1234,50".
                    if (Decimal.TryParse(Text.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, ""), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out decDecimalZahl))
                    {
                        string sReturn = (string.Format(CultureInfo.CurrentUICulture, formattingString, decDecimalZahl));
                        this.Text = sReturn;
                    }
                    else
                    {
                        this.Text = (string.Format(CultureInfo.CurrentUICulture, formattingString, 0));
                    }
                }
                else
                {
                    this.Text = (string.Format(CultureInfo.CurrentUICulture, formattingString, 0));
                }
            }
            base.OnLostFocus(e);
        }
        
        /// <summary>
        /// The value 2 goes to the DecimalTextBox constructor, and Precision and Scale are set
        /// after the base constructor runs.
        /// </summary>
        public ProzentsatzTextBox():
            base(2)
        {
            formattingString = "{0:##0.00}";
            this.Precision = 5;
            this.Scale = 2;
        }
    }
}
