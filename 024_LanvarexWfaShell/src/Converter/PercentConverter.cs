/*
 * Shows a fractional number as a whole-number percent string, for one-way bindings only. For
 * example, 0.256 becomes 25.6, is rounded to 26 and is shown as "26 %".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.Shell.Converter
{
    [ValueConversion(typeof(decimal), typeof(string))]
    public class PercentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal number;
            number = 0;
            
            // A null value or unparseable text leaves number at 0, giving "0 %". Parsing uses the
            // current culture, not the culture argument, and Math.Round rounds halves to even, so
            // 0.125 gives "12 %".
            if (value != null)
                if (Decimal.TryParse(value.ToString(), out number))
                    number = Math.Round(number * 100, 0);
            
            return number.ToString() + " %";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }        
    }
}
