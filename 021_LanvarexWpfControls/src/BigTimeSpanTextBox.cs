/*
 * Edits a signed count of minutes shown as hours and minutes, for example "-02:05".
 * BigTimeSpanTextBox keeps a BigTimeSpan Value dependency property, and setting it rewrites Text
 * through BigTimeSpan.ToString. Before any typed or pasted text is accepted, it is spliced into
 * the current text and checked with BigTimeSpan.TryParse. On losing focus the text is parsed into
 * Value and then rewritten from Value, so partial entries such as "3:" come back in full form.
 * BigTimeSpan stores only totalMinutes, and its hours, minutes, text form and equality are all
 * derived from that one field.
 */
using System;
using System.Linq;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Controls;

namespace Lanvarex.Wpf.Controls
{
    public class BigTimeSpanTextBox : TextBox
    {

        #region DependencyProperties

        /// <summary>
        /// Registered without a default value, so Value starts as default(BigTimeSpan), which is
        /// zero minutes.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
                                                         typeof(BigTimeSpan),
                                                         typeof(BigTimeSpanTextBox), new FrameworkPropertyMetadata(ValueChangedCallBack));

        public BigTimeSpan Value
        {
            get { return (BigTimeSpan)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private static void ValueChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            BigTimeSpanTextBox txtbox = ((BigTimeSpanTextBox)obj); ;
            BigTimeSpan tspan = (BigTimeSpan)e.NewValue;
            // Whatever Text held is overwritten, including text the user is still typing.
            txtbox.Text = tspan.ToString();
        }

        #endregion

        public BigTimeSpanTextBox()
        {
            // Hooks the DataObject attached copy and paste events, so clipboard and drag
            // operations are routed through the handlers below.
            DataObject.AddCopyingHandler(this, DataObjectCopyingEventHandler);
            DataObject.AddPastingHandler(this, DataObjectPastingEventHandler);
        }

        #region Eventhandling

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            // Empty compositions are let through; any other input is refused when the resulting
            // whole text would no longer parse.
            if (!String.IsNullOrEmpty(e.Text))
                e.Handled = !InsertedTextIsValid(e.Text);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // With all text selected, the next keystroke takes the selection branch of
            // InsertedTextIsValid and replaces the whole value.
            this.SelectAll();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Empty text, or a lone "-", becomes a zero value. Text is then always rewritten from Value.
            BigTimeSpan tspan;
            if (BigTimeSpan.TryParse(Text, out tspan))
                Value = tspan;
            // Needed even when parsing succeeded, because the change callback does not run if
            // Value is unchanged; for example, with Value already 180 minutes, typed "3:" parses
            // to 180 and only this line turns it into "03:00".
            Text = Value.ToString();
        }

        protected virtual void DataObjectCopyingEventHandler(object sender, DataObjectCopyingEventArgs e)
        {
            // Only drag-and-drop copies are cancelled; keyboard and menu copies proceed.
            if (e.IsDragDrop)
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        protected virtual void DataObjectPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Data with no string form yields null here and is rejected by the check below.
            String strInserted = e.DataObject.GetData(typeof(String)) as String;
            if (String.IsNullOrEmpty(strInserted) || !InsertedTextIsValid(strInserted))
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }
        #endregion

        
        private bool InsertedTextIsValid(string insertedText)
        {
            string textToValidate;
            if (this.SelectedText.Length > 0)
            {
                // Example: Text "12:45" with "45" selected and "30" pasted gives "12:30", which is
                // then parsed.
                textToValidate = this.Text.Substring(0, this.SelectionStart) +
                                     insertedText +
                                     this.Text.Substring(this.SelectionStart + this.SelectionLength);
            }
            else
                textToValidate = this.Text.Insert(Math.Min(this.CaretIndex, this.Text.Length), insertedText);

            BigTimeSpan tspan;
            return BigTimeSpan.TryParse(textToValidate, out tspan);
        }

    }

    /// <summary>
    /// A value type; default(BigTimeSpan) is zero minutes.
    /// </summary>
    public struct BigTimeSpan
    {
        /// <summary>
        /// Allows an optional leading minus, digits, at most one colon and at most two digits after
        /// it; "12:345" and "1:2:3" fail here.
        /// </summary>
        private static Regex formatRegex = new Regex(@"^-?\d*:?\d{0,2}$");

        /// <summary>
        /// Total value in minutes
        /// </summary>
        public long TotalMinutes { get { return totalMinutes; } set {totalMinutes = value;} }
        private long totalMinutes;

        public int Minutes 
        { 
            // C# remainder keeps the sign of the dividend, so -125 total minutes gives -5.
            get {return (int)( totalMinutes % 60);}
            set {
                if (value >= 60 || value <= -60)
                    throw new OverflowException("Minutes must be between -59 and +59.");
                // Integer division truncates toward zero and so keeps the hours; for example, 125
                // with Minutes set to 10 gives 120 + 10 = 130.
                totalMinutes = (totalMinutes / 60) * 60 + value;
            }
        }

        public long Hours 
        { 
            // Truncates toward zero: -125 minutes gives -2 hours, not -3.
            get {return (long)(TotalMinutes / 60);}
            set{
                // Keeps the current minute part; 125 minutes with Hours set to 3 gives 5 + 180 =
                // 185.
                totalMinutes = Minutes + (value * 60);
            }
        }

        /// <summary>
        /// More exact value in hours as double.
        /// </summary>
        public double TotalHours
        {
            get { return TotalMinutes / 60.0; }
            // The cast drops fractional minutes toward zero: 1.51 hours gives 90.6, stored as 90.
            set { totalMinutes = (long)(value * 60); }
        }


        public BigTimeSpan(long totalMinutes)
        {
            this.totalMinutes = totalMinutes;
        }

        public BigTimeSpan(long hours, int minutes)
        {
            // Both parts are meant to share a sign; TryParse negates both for negative input.
            this.totalMinutes = hours * 60 + minutes;
        }

        public override string ToString()
        {
            String sign = String.Empty;
            long mins = totalMinutes;
            if (mins < 0)
            {
                mins = -mins;
                sign = "-";
            }

            long m = (mins % 60);
            long h = (long)(mins / 60);
            // Works on the magnitude and prefixes the sign, padding each part to two digits; -125
            // gives "-02:05" and 6000 gives "100:00".
            return String.Format("{0}{1:00}:{2:00}", sign, h, m);
        }

        public static BigTimeSpan Parse(String s)
        {
            BigTimeSpan newValue;
            if (!TryParse(s, out newValue))
                throw new FormatException("String must be in the format '[-]H[:M]' where H must be the hours as integer and M are the minutes (<60).");
            return newValue;
        }
        public static bool TryParse(string s, out BigTimeSpan result)
        {
            // result stays zero on every failing path.
            result = new BigTimeSpan();
            if (string.IsNullOrEmpty(s))//initial
                return true;
            if (!isCorrectFormat(s))
                return false;

            bool IsNegative = false;
            if (s[0] == '-')
            {
                IsNegative = true;
                s = s.Substring(1);
                // A lone "-" counts as zero so that typing can begin with the sign.
                if (s.Length == 0)
                    return true;
            }

            string[] parts = s.Split(new char[] { ':' });
            if (parts.Length > 2)
                return false;

            int hours = 0;
            int minutes = 0;

            // An empty hour part, as in ":30", fails here, as do digit strings too large for
            // Int32.
            if (!Int32.TryParse(parts[0], out hours))
                return false;

            // A trailing colon with no minutes, as in "5:", means 300 minutes.
            if (parts.Length == 2 && parts[1].Length > 0)
            {
                if (!Int32.TryParse(parts[1], out minutes))
                    return false;
                if (minutes >= 60 || minutes < 0)
                    return false;
            }

            if (IsNegative)
                result = new BigTimeSpan(-hours, -minutes);
            else
                result = new BigTimeSpan(hours, minutes);
            return true;
        }

        private static bool isCorrectFormat(string s)
        {
            return formatRegex.IsMatch(s);
        }

        public static bool operator ==(BigTimeSpan a, BigTimeSpan b)
        {
            // Equality, Equals and GetHashCode all compare only totalMinutes, so they stay
            // consistent.
            return (a.TotalMinutes == b.TotalMinutes);
        }

        public static bool operator !=(BigTimeSpan a, BigTimeSpan b)
        {
            return (a.TotalMinutes != b.TotalMinutes);

        }

        public override bool Equals(object obj)
        {
            return obj is BigTimeSpan && Equals((BigTimeSpan)obj);
        }

        public bool Equals(BigTimeSpan b)
        {
            return (totalMinutes == b.totalMinutes);
        }

        public override int GetHashCode()
        {
            return totalMinutes.GetHashCode();
        }
    }

}
