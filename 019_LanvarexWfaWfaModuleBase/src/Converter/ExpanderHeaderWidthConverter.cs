/*
 * Value converter that narrows a bound width by 32 for an expander header and widens it back by
 * 32.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Reduziere um 32 (= Scrollbar(15) - Inset(10) - Border(7) - BodyPadding(7))
    /// </summary>
    public class ExpanderHeaderWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double originalValue = (double)value;
            // Math.Max keeps the result non-negative: 300 becomes 268, while 20 becomes 0. The
            // value must be a boxed double, or the cast throws InvalidCastException.
            var result = Math.Max(originalValue - 32, 0);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scaledValue = (double)value;
            // There is no clamp here, so a converted 0 comes back as 32 rather than the original
            // smaller width.
            return scaledValue + 32;
        }
    }
}
