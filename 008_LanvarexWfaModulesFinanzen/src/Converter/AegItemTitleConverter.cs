using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Converter
{
    /// <summary>
    /// Converter für die Ermittlung der Überschrift eines AegItems
    /// </summary>
    public class AegItemTitleConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter
        
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding
        /// engine calls this method when it propagates the values from source bindings
        /// to the binding target.
        /// </summary>
        /// <param name="values">
        /// The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value 
        /// <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.
        /// </param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/>
        /// indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, 
        /// or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer 
        /// the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int indexOfEnter;
            string firstLineOfDescription;

            // The title is built from up to three bound values: name, number and description. A
            // null first value, or more than three values, gives the placeholder text.
            switch (values.Length)
            {
                case 0:
                    return "<unbekanntes Objekt>";

                case 1:
                    if (values[0] != null)
                    {
                        return values[0].ToString();
                    }
                    return "<unbekanntes Objekt>";

                case 2:
                    if (values[0] != null)
                    {
                        if (values[1] != null)
                        {
                            return values[0] + " " + values[1];
                        }
                        return values[0].ToString();
                    }
                    return "<unbekanntes Objekt>";

                case 3:
                    if (values[0] != null)
                    {
                        if (values[1] != null)
                        {
                            if (values[2] != null)
                            {
                                // Only the first line of the description is used.
                                // Environment.NewLine is cut first, then a lone "\n", so both
                                // Windows and Unix line ends end the line.
                                firstLineOfDescription = values[2].ToString();
                                indexOfEnter = firstLineOfDescription.IndexOf(Environment.NewLine);
                                if (indexOfEnter > -1)
                                {
                                    firstLineOfDescription = firstLineOfDescription.Substring(0, indexOfEnter);
                                }

                                indexOfEnter = firstLineOfDescription.IndexOf("\n");
                                if (indexOfEnter > -1)
                                {
                                    firstLineOfDescription = firstLineOfDescription.Substring(0, indexOfEnter);
                                }

                                // The description is cut to at most 30 characters, e.g. "A" + "1"
                                // + a 50-character line gives "A 1: " followed by its first 30
                                // characters.
                                return values[0] + " " + values[1] + ": " + firstLineOfDescription.Substring(0, Math.Min(30, firstLineOfDescription.Length));
                            }
                            return values[0] + " " + values[1];
                        }

                        return values[0].ToString();
                    }
                    return "<unbekanntes Objekt>";

                default:
                    return "<unbekanntes Objekt>";
            }
        }
        
        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
