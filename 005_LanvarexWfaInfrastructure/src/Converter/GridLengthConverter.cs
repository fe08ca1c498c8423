/*
 * Maps a double to a pixel GridLength for WPF binding and back, returning only the numeric Value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lanvarex.Wfa.Infrastructure.Converter
{
    public class GridLengthConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws on null or on any boxed type other than double, such as int.
            double gridRowHeight = (double)value;
            var returnValue = new GridLength(gridRowHeight);
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gridRowHeight = (GridLength) value;
            // Star units are dropped, so 2* returns 2.0.
            return gridRowHeight.Value;
        }
    }
}
