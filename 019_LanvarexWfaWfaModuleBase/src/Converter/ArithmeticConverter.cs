using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Base of the converters that calculate a view size from a bound value.
    /// </summary>
    public abstract class ArithmeticConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
