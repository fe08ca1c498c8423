/*
 * Builds a one-line display title from up to three values of a WPF MultiBinding: the first value
 * is the name, the second a text reduced to its first line and cut to a maximum length with "...",
 * and the optional third sets that length. A null first value, or zero or more than three values,
 * yields the placeholder "<unbekanntes Objekt>", and an empty or null second value yields the name
 * alone. ConvertBack throws, so the binding must be one-way.
 */
using System;
using System.Windows.Data;

namespace Lanvarex.Wfa.Modules.Basis.Converter {
    public class TitleConverter : IMultiValueConverter {

        #region IMultiValueConverter Members

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            int firstNewLineIndex = -1;
            switch (values.Length) {
                case 0:
                    return "<unbekanntes Objekt>";
                case 1:
                    return values[0] == null ? "<unbekanntes Objekt>" : values[0].ToString();
                case 2:
                    if (values[0] == null)
                        return "<unbekanntes Objekt>";
                    //if second is null or emtpy, only return first parameter
                    if (values[1] == null || values[1].ToString() == "")
                        return values[0].ToString();

                    //bug-fix! Some String have a trailing newLineOperator, althoug there is no other lines.
                    string secValue = values[1].ToString().Trim();
                    // Trim has already removed trailing line breaks, so a break found here
                    // separates real lines and only the first one is kept, e.g. "Ersatz", CR LF,
                    // "Detail" becomes "Ersatz".
                    firstNewLineIndex = secValue.IndexOf(Environment.NewLine);
                    if (firstNewLineIndex > -1)
                        secValue = secValue.Substring(0, firstNewLineIndex);
                    // A second search for a bare LF catches text with Unix line endings, which the
                    // Environment.NewLine search misses where that is CR LF.
                    firstNewLineIndex = secValue.IndexOf("\n");
                    if (firstNewLineIndex > -1)
                        secValue = secValue.Substring(0, firstNewLineIndex);

                    //return combination
                    return values[0].ToString() + ": " + secValue.Substring(0, Math.Min(30, secValue.Length)) + (secValue.Length > 30 ? "..." : "");
                // Works like the two-value case, except that the cut length comes from the third
                // value instead of the fixed 30. Example: a 35-character text with length 30 gives
                // its first 30 characters plus "...", while length 40 keeps all 35 characters
                // without an ellipsis.
                case 3:
                    if (values[0] == null)
                        return "<unbekanntes Objekt>";
                    //if second is null or emtpy, only return first parameter
                    if (values[1] == null || values[1].ToString() == "")
                        return values[0].ToString();

                    //third parameter is used as max length for text version
                    int textLength;
                    // A null or non-numeric length falls back to the name alone, dropping the
                    // text.
                    if (values[2] == null || !Int32.TryParse(values[2].ToString(), out textLength))
                        return values[0].ToString();

                    //bug-fix! Some String have a trailing newLineOperator, althoug there is no other lines.
                    string secValue2 = values[1].ToString().Trim();
                    firstNewLineIndex = secValue2.IndexOf(Environment.NewLine);
                    if (firstNewLineIndex > -1)
                        secValue2 = secValue2.Substring(0, firstNewLineIndex);
                    firstNewLineIndex = secValue2.IndexOf("\n");
                    if (firstNewLineIndex > -1)
                        secValue2 = secValue2.Substring(0, firstNewLineIndex);

                    //return combination
                    return values[0].ToString() + ": " + secValue2.Substring(0, Math.Min(textLength, secValue2.Length)) + (secValue2.Length > textLength ? "..." : "");

                default:
                    return "<unbekanntes Objekt>";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        #endregion
    }
}
