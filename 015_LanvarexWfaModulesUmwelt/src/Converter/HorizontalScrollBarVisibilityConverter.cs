/*
 * Picks horizontal scrolling for a bound page: a Vorblatt gets automatic horizontal scrollbars,
 * and every other value, including null, gets them disabled.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;

namespace Lanvarex.Wfa.Modules.Umwelt.Converter
{
    public class HorizontalScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Vorblatt)
            {
                return ScrollBarVisibility.Auto;
            }
            return ScrollBarVisibility.Disabled;
        }

        /// <summary>
        /// Converting back is not supported, so the converter only works in one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
