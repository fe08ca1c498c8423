using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Converter
{
    /// <summary>
    /// Decides whether a ComboBox item can be selected: strings that start with four spaces stay
    /// enabled, other strings are greyed out, and values that are not strings are always enabled.
    /// </summary>
    public class AnschaffungstypAvailabilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter
        
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">Der im Binding übergebene Wert.</param><param name="targetType">Der Typ für den Rückgabewert.</param><param name="parameter">Parameter als String, falls benötigt.</param><param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string && !value.ToString().StartsWith("    "))
            {
                return false;
            }
            
            // returns a bool for "IsEnabled" for ComboBoxItems
            // false = the item will be greyed out
            return true;
        }
        
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
