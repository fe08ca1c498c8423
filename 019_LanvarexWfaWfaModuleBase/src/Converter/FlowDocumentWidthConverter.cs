/*
 * Value converter that narrows a bound width by 10 for a flow document and widens it back by 10.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Reduziere um 10 (= Scrollbar(15) - Inset(10))
    /// </summary>
    public class FlowDocumentWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double originalValue = (double)value;
            // The result is clamped at zero: 400 becomes 390, while 6 becomes 0. Any value that is
            // not a boxed double makes the cast throw.
            double result = Math.Max(originalValue - 10, 0);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scaledValue = (double)value;
            // Adds 10 without a clamp, so a converted 0 returns as 10.
            return scaledValue + 10;
        }
    }
}
