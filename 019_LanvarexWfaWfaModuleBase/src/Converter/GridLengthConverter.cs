/*
 * Value converter between a double and a pixel GridLength, for binding grid row or column sizes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Convert a double to a GridLength with System.Windows.GridLengthUnitType.Pixel.
    /// </summary>
    public class GridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double originalValue = (double)value;
            // The single-argument GridLength constructor uses the Pixel unit, so 120.0 becomes 120
            // pixels; a negative or NaN value makes the constructor throw ArgumentException.
            GridLength result = new GridLength(originalValue);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns only the numeric part whatever the unit type, so a 2* star length converts
            // back to 2.
            return ((GridLength)value).Value;
        }
    }
}
