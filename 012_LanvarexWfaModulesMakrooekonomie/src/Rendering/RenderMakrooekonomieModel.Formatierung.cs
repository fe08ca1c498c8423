/*
 * Formatting helpers for the DOCX rendering. They escape text for XML, format numbers with group
 * separators and one or two decimals, and return the top-border XML for a table row.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using System;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
{
    public static partial class RenderMakrooekonomieModel
    {

        private static string XMLConv(object obj)
        {
            // A null value gives an empty string; any other value is converted with ToString,
            // trimmed and passed to DocxBodyElements.XMLConv.
            if (obj == null) return "";
            return DocxBodyElements.XMLConv(obj.ToString().Trim());

        }

        private static string ConvertToValueWithTwoKommas(object value)
        {
            // double.Parse uses the current culture and throws on text that is not numeric; in an
            // en-US culture, 1234.567 becomes "1,234.57".
            double tmpDbl = double.Parse(value.ToString());
            return String.Format("{0:#,##0.00}", tmpDbl);

        }

        private static string ConvertToValueWithOneKomma(object value)
        {
            double tmpDbl = double.Parse(value.ToString());
            return String.Format("{0:#,##0.0}", tmpDbl);

        }

        private static string GetBorderTopLine(bool firstLine)
        {
            // The first row gets a solid border of size 12 (in eighths of a point, so 1.5 pt);
            // every other row gets a thinner dashed border of size 4.
            if(firstLine) return @"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />";
            else return @"                            <w:top w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto"" />";
            

        }
    }
}
