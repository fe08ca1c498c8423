/*
 * Picks the horizontal scroll bar visibility for a bound page object. It returns Auto for a
 * Vorblatt, or for a Mikrosimulation page whose Model is the module's Mikrosimulation model, and
 * Disabled for everything else, including null.
 */
using Lanvarex.Wfa.Modules.Soziales.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lanvarex.Wfa.Modules.Soziales.Converter
{
    public class HorizontalScrollBarVisibilityConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is Mikrosimulation)
            {
                // The "as" cast gives null when Model is null or of another type, so such a page
                // falls through to Disabled.
                var m = (value as Mikrosimulation).Model as Models.Mikrosimulation;
                if (m != null)
                {
                    return ScrollBarVisibility.Auto;
                }
            }

            if (value is Vorblatt)
            {
                return ScrollBarVisibility.Auto;
            }

            return ScrollBarVisibility.Disabled;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so this converter only works in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
