/*
 * One-way binding converter that picks a horizontal scrollbar mode from the bound value. Only
 * Vorblatt pages can scroll sideways.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Converter
{
    public class HorizontalScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value fails the type test and falls through to Disabled, like any other page
            // type.
            if (value is Vorblatt)
                return ScrollBarVisibility.Auto;
            return ScrollBarVisibility.Disabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so bindings must stay one-way.
            throw new NotSupportedException();
        }
    }
}
