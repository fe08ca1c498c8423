/*
 * Multi-value converter that builds a one-line title of the form "label: content" from a label and
 * optional text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Converter
{
    /// <summary>
    /// Converter zur Erzeugung einer Prüfungsmax-Titelzeile
    /// </summary>
    public class TitleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Member

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With no values, more than two values, or a null first value, it returns a fixed
            // placeholder text instead of a title.
            if (values.Length == 0 || values.Length > 2 || values[0] == null)
                return "<unbekanntes Objekt>";
            // Without a usable second value, the title is just the label.
            if ((values.Length == 1) || (values[1] == null))
                return values[0].ToString();
            var content = values[1].ToString();
            content = content.Trim();
            // Cutting at '\r' first and then at '\n' keeps only the first line, whatever the line
            // ending style.
            int idx = content.IndexOf('\r');
            if (idx > -1)
                content = content.Substring(0, idx); //Nur bis zum ersten Zeilenumbruch übernehmen
            idx = content.IndexOf('\n');
            if (idx > -1)
                content = content.Substring(0, idx); //Nur bis zum ersten Zeilenumbruch übernehmen
            // A 45-character first line becomes its first 30 characters plus "..."; for example,
            // values {"Frage 3", "  Hallo\r\nWelt"} give "Frage 3: Hallo".
            if (content.Length > 30) //Kürzen auf 30 Zeichen
                content = content.Substring(0, 30) + "...";
            return values[0] + ": " + content;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
