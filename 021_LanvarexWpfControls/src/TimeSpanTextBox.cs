using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace Lanvarex.Wpf.Controls
{

    /// <summary>
    /// TextBox to enter timespans in hours and minutes. E.g useful for timerecording affairs.
    /// Information is stored in the Value-property. The internal string-format ist "[-]h:m"; hours are limitted by 2147483647/60 (that should be enough!)
    /// </summary>
    public class TimeSpanTextBox : TextBox
    {

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                                                                                 typeof(TimeSpan),
                                                                                 typeof(TimeSpanTextBox), new FrameworkPropertyMetadata(ValueChangedCallBack));

        public TimeSpan Value
        {
            get { return (TimeSpan)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private static void ValueChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            TimeSpanTextBox txtbox = ((TimeSpanTextBox)obj); ;
            TimeSpan tspan = (TimeSpan)e.NewValue;
            // Hours are not zero-padded: 90 minutes shows as "1:30".
            txtbox.Text = tspan.ToStringHHHMM();
        }

        public TimeSpanTextBox()
        {
            DataObject.AddCopyingHandler(this, DataObjectCopyingEventHandler);
            DataObject.AddPastingHandler(this, DataObjectPastingEventHandler);
        }

        #region Eventhandling

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (!String.IsNullOrEmpty(e.Text))
                e.Handled = !InsertedTextIsValid(e.Text);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            this.SelectAll();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Empty text, or a lone "-", becomes TimeSpan.Zero.
            TimeSpan newValue;
            if (TryParse(Text, out newValue))
                Value = newValue;
            else
                Text = Value.ToStringHHHMM();
        }

        protected virtual void DataObjectCopyingEventHandler(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        protected virtual void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            String strInserted = e.DataObject.GetData(typeof(String)) as String;
            if (String.IsNullOrEmpty(strInserted) || !InsertedTextIsValid(strInserted))
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }
        #endregion

        
        /// <summary>
        /// Validates the full text as it would look after the insertion, with any selection
        /// replaced. Partial entries like "-" or "5:" pass.
        /// </summary>
        private bool InsertedTextIsValid(string insertedText)
        {
            string textToValidate;
            if (this.SelectedText.Length > 0)
            {
                textToValidate = this.Text.Substring(0, this.SelectionStart) +
                                     insertedText +
                                     this.Text.Substring(this.SelectionStart + this.SelectionLength);
            }
            else
                textToValidate = this.Text.Insert(Math.Min(this.CaretIndex, this.Text.Length), insertedText);

            TimeSpan tspan;
            return TimeSpanTextBox.TryParse(textToValidate, out tspan);
        }

        //Own TryParse for easier handling of format hh:mm; also better than .NET one (that assumes hh:mm:ss)

        private static readonly Regex formatRegex = new Regex(@"^-?\d*:?\d{0,2}$");

        /// <summary>
        /// Parses the string representation of timespan in the form of [-]hh:mm into a timespan object.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        /// <exception cref="FormatException">
        /// Thrown if the string has a wrong format.
        /// </exception>
        private static TimeSpan Parse(String s)
        {
            TimeSpan newValue;
            if (!TryParse(s, out newValue))
                throw new FormatException("String must be in the format '[-]H[:M]' where H must be the hours as integer and M are the minutes (<60).");
            return newValue;
        }
        /// <summary>
        /// Tries to parse the inserted string representing a timespan in the form of [-]hh:mm into a timespan object.
        /// </summary>
        /// <param name="s">"[-]H[:M]"</param>
        /// <param name="result">Zero if error.</param>
        /// <returns>False if parsing error.</returns>
        private static bool TryParse(string s, out TimeSpan result)
        {
            result = new TimeSpan();
            // Null or empty text parses to zero.
            if (string.IsNullOrEmpty(s))//initial
                return true;
            if (!isCorrectFormat(s))
                return false;

            bool IsNegative = false;
            if (s[0] == '-')
            {
                IsNegative = true;
                s = s.Substring(1);
                // A lone "-" is accepted as zero so typing can start with the sign.
                if (s.Length == 0)
                    return true;
            }

            string[] parts = s.Split(new char[] { ':' });
            if (parts.Length > 2)
                return false;

            int hours = 0;
            int minutes = 0;// we are interested in whole minutes only

            if (!Int32.TryParse(parts[0], out hours))
                return false;
            // Caps hours at Int32.MaxValue / 60 = 35791394, so the minute total stays within
            // Int32.
            if (hours > Int32.MaxValue / 60)
                return false;

            // "5:" counts as 5 hours and 0 minutes.
            if (parts.Length == 2 && parts[1].Length > 0)
            {
                if (!Int32.TryParse(parts[1], out minutes))
                    return false;
                if (minutes >= 60 || minutes < 0)
                    return false;
            }

            // Both components are negated, so "-1:30" is minus 90 minutes.
            if (IsNegative)
                result = new TimeSpan(-hours, -minutes, 0);
            else
                result = new TimeSpan(hours, minutes, 0);
            return true;
        }

        private static bool isCorrectFormat(string s)
        {
            return formatRegex.IsMatch(s);
        }
    }

    public static class TimeSpanExtensions
    {
        public static string ToStringHHHMM(this TimeSpan ts)
        {
            // Negative spans are formatted from their magnitude with a single leading sign. Minus
            // 90 minutes gives "-1:30".
            if (ts.Ticks < 0)
                return "-" + ToStringHHHMM(ts.Duration());

            int minutes = ts.Minutes;
            // Whole hours beyond 24 are kept, and seconds are dropped. 25 h 5 min 40 s gives
            // "25:05".
            int hours = (int)ts.TotalHours;

            return String.Format("{0}:{1:00}", hours, minutes);
        }

    }

}
