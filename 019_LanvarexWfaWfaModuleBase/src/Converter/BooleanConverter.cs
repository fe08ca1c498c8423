/*
 * Generic WPF value converter between bool and two values of T, given in the constructor and
 * changeable later through the properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Maps true to TrueValue and everything else to FalseValue; back, only TrueValue gives true.
    /// </summary>
    public class BooleanConverter<T> : IValueConverter
    {
        public BooleanConverter(T trueValue, T falseValue)
        {
            TrueValue = trueValue;
            FalseValue = falseValue;
        }

        public T TrueValue { get; set; }

        public T FalseValue { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value counts as false: with BooleanConverter<Visibility>(Visible,
            // Collapsed), null gives Collapsed.
            return value is bool && (bool)value ? TrueValue : FalseValue;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses T's default equality comparer, and null never passes the type test, so null
            // gives false.
            return value is T && EqualityComparer<T>.Default.Equals((T)value, TrueValue);
        }
    }
}
