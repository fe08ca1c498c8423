using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Converter
{
    /// <summary>
    /// Definiert die <see cref="HorizontalScrollBarVisibilityConverter"/> Klasse.
    /// </summary>
    public class HorizontalScrollBarVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Liefert die Sichtbarkeit der horizontalen Scrollleiste für das übergebene ViewModel
        /// </summary>
        /// <param name="value">
        /// Zu konvertierender Wert
        /// </param>
        /// <param name="targetType">
        /// Typ des Rückgabewertes
        /// </param>
        /// <param name="parameter">
        /// Zusätzliche Parameter (hier nicht verwendet)
        /// </param>
        /// <param name="culture">
        /// Format zur Konvertierung (wird nicht berücksichtigt)
        /// </param>
        /// <returns>
        /// ScrollBarVisibility.Auto oder ScrollBarVisibility.Disabled
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only these views may scroll horizontally. All other views have horizontal scrolling
            // turned off.
            if (value is Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages.Vorblatt ||
                value is ViewModels.Informationsverpflichtungen ||
                value is ViewModels.Informationsverpflichtung ||
                value is ViewModels.Gruppierung)
            {
                return ScrollBarVisibility.Auto;
            }
            return ScrollBarVisibility.Disabled;
        }

        /// <summary>
        /// Nicht unterstützt
        /// </summary>
        /// <param name="value">funktioniert nicht</param>
        /// <param name="targetType">funktioniert nicht</param>
        /// <param name="parameter">funktioniert nicht</param>
        /// <param name="culture">funktioniert nicht</param>
        /// <returns>nicht nutzbar</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only, so bindings must not write back through it.
            throw new NotSupportedException();
        }
    }
}
