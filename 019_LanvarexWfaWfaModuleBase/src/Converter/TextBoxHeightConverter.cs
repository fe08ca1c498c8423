using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Berechne die Höhe einer TextBox auf Basis der gegeben Anzahl der sichtbaren Zeilen.
    /// </summary>
    /// <remarks>
    /// Als Berechnungsgrundlage dienen folgende Werte bezogen auf die Standard-Fonthöhe von x[1em] = y [pt]:
    ///     Line-height: x
    ///     Margin Top: -
    ///     Margin Bottom: 4/5 x
    /// Eine TextBox hat eine Höhe von 1 * Line-height + Margin-Top + Margin-Bottom (genaue Berechnung im Code).
    /// Der Font hat bezogen auf x eine Höhe von 1.16.
    /// In den WFA Controls sind als Standard-Font Segoe UI in der Größe 10 pt definiert. 
    /// D.h. jede Zeile einer TextBox hat eine Höhe von 13.333 pt.
    /// Da die Bindung asynchron erfolgt, findet die Bindung nach den Layout ::MeasureOverride-Aufrufen statt.
    /// Ohne die Hinzunahme der Margins, wird der ::MeasureOverride-Aufruf 2-mal gemacht und es entsteht bei jedem Aufruf ein Delta.
    /// Die Berechnung dieses Deltas und die Berücksichtigung der Margin führen dazu, dass die Höhe bereits beim ersten ::MeasureOverride
    /// korrekt ist. Somit wird die doppelte Erstellung des visuelen Baumes vermindert.
    /// </remarks>
    public class TextBoxHeightConverter : ArithmeticConverter, IValueConverter
    {
        #region IValueConverter Member

        /// <summary>
        /// Example: 3 lines give 3*19 = 57. Non-int values, and values of 1 or less, give 23.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int) || (int)value <= 1)
                return 23;   //TextBox-Höhe, wenn keine Angabe bzgl. der Zeilenanzahl vorhanden ist.

            // 8 lines give 135 instead of 8*19 = 152. Only 8 is treated this way.
            if ((int)value == 8) //Spezialfall: 8 Zeilen
                return 135;

            // Grows without a cap, so a very large line count gives a very tall TextBox.
            var result = (int)value * 19; //19(Zeilenhöhe (abgerundet))*Anzahl der Zeilen
            return result;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
