/*
 * WPF value converter that picks horizontal scrolling from the bound object: Auto when it is a
 * Vorblatt page, and Disabled for anything else, null included.
 */
using System;
using System.Windows.Data;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.KinderJugend.Converter
{
    public class HorizontalScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Vorblatt)
            {
                return ScrollBarVisibility.Auto;
            }
            else
            {
                return ScrollBarVisibility.Disabled;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way only, so a TwoWay binding that writes back through it
            // throws here.
            throw new NotSupportedException();
        }
    }
}
