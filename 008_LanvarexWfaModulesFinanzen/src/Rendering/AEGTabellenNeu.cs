/*
 * Builds Word tables for financial overview documents by appending WordprocessingML markup to a
 * StringBuilder and loading each result into a DocumentFormat.OpenXml Table through InnerXml. The
 * three year-based builders take caption columns plus a DataTable that holds the caption values
 * first and then the year values. Outside total mode they pad the year list to at least five
 * consecutive years and split the years into pages of five, one table per page. Investitionen
 * lists purchase and sale records of InvestData items, and Langfristige turns thirty DataTable
 * rows into three ten-column tables per public body. Every builder returns tables at even array
 * indices with a spacing paragraph from DocxBodyElements.WFAParagraphClearance between them, and
 * the static flag investitionengesamt is the only state shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;

namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    /// <summary>
    /// Holds only static members, and each builder creates its own StringBuilder and result array.
    /// Calls therefore share nothing except the investitionengesamt flag, which a caller sets
    /// before AEGTabelle and which AEGTabelle reads and then clears.
    /// </summary>
    class AEGTabellenNeu
    {
        /// <summary>
        /// When true, AEGTabelle gives the header of caption column 1 the 61aTabTextRechtsb style.
        /// On every page it also turns the first data row that is not a SUMME row into a total row,
        /// with the first two caption cells merged under a fixed investment label. AEGTabelle sets
        /// the flag back to false only when it runs to its end; its early return for a table
        /// without rows leaves the flag as it was. No other method here reads the flag.
        /// </summary>
        public static bool investitionengesamt;

        /// <summary>
        /// Renders datatab as one or more tables, each with the caption columns followed by at most
        /// five year columns. A caption starting with "°" gives its data cells the
        /// 61aTabTextRechtsb style, and "°°" also selects currency format with two decimals.
        /// colwidth holds relative caption widths, scaled to 6138 twips. gruppierung is the number
        /// of leading columns whose repeated values are blanked, soztrsp is the one-based column
        /// for the hyphenated long word, and gesamt swaps the years for one total column.
        /// jahremitnachkomma and prozent change the year-cell format. captions and colwidth are
        /// changed in place.
        /// </summary>
        public static OpenXmlElement[] AEGTabelle(string[] captions, string[] jahre, int[] colwidth, int gruppierung, DataTable datatab, int soztrsp = 2, bool gesamt = false, bool jahremitnachkomma = false, bool prozent = false)
        {
            // Works on a copy, so the year columns added below and any values written later never
            // reach the caller's DataTable.
            DataTable datentab = datatab.Copy();
            // Width in twips of each year grid column, and the per-year term in the table width;
            // the caption columns share a fixed 6138 twips instead.
            int jahrcolwidth = 1500;

            // Outside total mode a table shows at least five consecutive years starting at
            // jahre[0]. More than five years are kept as given and split into pages further down.
            if (gesamt == false)
            {
                if (jahre.Count() < 5 )
                {
                    // jahre[0] must be an integer year: Int32.Parse throws a FormatException on
                    // other text, and an empty jahre array throws here before any markup is built.
                    int startjahr = Int32.Parse(jahre[0]);
                    // Adds one empty string column per missing year, named after that year.
                    // Example: jahre {"2020","2021","2022"} gives a loop from 2023 to 2024, so
                    // columns "2023" and "2024" are added. A column with one of these names
                    // already in the table makes Columns.Add throw.
                    for (int i = startjahr + jahre.Count(); i < startjahr + 5; i++)
                    {
                        // Existing rows get DBNull in a new column, and DBNull prints as an empty
                        // string, so the padded years show as empty cells in plain rows.
                        datentab.Columns.Add(i.ToString(), typeof(System.String));
                    }
                    // Rebuilds the years as consecutive numbers from the start year, so a gap in
                    // the given list is not kept: {"2020","2022"} becomes 2020 to 2024, and the
                    // data columns are read by position, not by year.
                    jahre = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        jahre[i] = (startjahr + i).ToString();
                    }
                }
            }
            else
            {
                // Total mode uses one column headed Gesamtberechnung. That heading fails the
                // integer test in the header row and so gets 61TabText rather than
                // 61bTabTextZentriert.
                jahre = new string[1];
                jahre[0] = "Gesamtberechnung";
            }

            // A table without rows yields an empty array. This return comes before the caption
            // markers are stripped and the widths are scaled, so neither input array is changed in
            // that case, and investitionengesamt is not cleared.
            if (datentab.Rows.Count == 0)
            {
                return (new OpenXmlElement[0]);
            }

            // jahre.Count() / 5 is already integer division, so Math.Floor changes nothing. The
            // check further down rounds the page count up. Example: 7 years give 1 here and 2
            // pages in the end.
            int seitenanzahl = (int)Math.Floor((decimal)(jahre.Count() / 5));

            // Per caption column: the paragraph style for data cells, the value last shown for
            // grouping on the current page, and whether numbers use currency format.
            string[] captionstyles = new string[captions.Count()];
            string[] groupcaptions = new string[captions.Count()];
            bool[] cursonderf = new bool[captions.Count()];

            // First pass: a leading "°" is removed and that column's data cells get
            // 61aTabTextRechtsb; all others get 61TabText. The array element itself is rewritten,
            // so the caller sees the stripped text afterwards.
            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    captionstyles[i] = "61aTabTextRechtsb";
                }
                else
                {
                    captionstyles[i] = "61TabText";
                }
            }

            // The second pass tests text that was already stripped once, so only a caption that
            // began with two "°" signs gets currency format. Example: "°°Betrag" becomes "°Betrag"
            // in the first pass and "Betrag" here with cursonderf true, while "°Anzahl" ends as
            // "Anzahl" with integer format.
            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    cursonderf[i] = true;
                }
                else
                {
                    cursonderf[i] = false;
                }
            }

            // Rounds the page count up when years are left over after the full pages of five.
            // Example: 7 years give 1 full page, and 5 < 7 raises it to 2. Total mode has one
            // entry, 0 pages, and 0 < 1 raises it to 1.
            if (5 * seitenanzahl < jahre.Length)
            {
                seitenanzahl++;
            }

            // Tables go to even indices and spacing paragraphs to the odd indices between them, so
            // n pages need 2n − 1 slots and there is no trailing spacing paragraph.
            OpenXmlElement[] elemente = new OpenXmlElement[2 * seitenanzahl - 1];
            int gesamtcolwidth = 0;

            // Sums the relative caption widths. An empty or all-zero array leaves 0, and the
            // division below then gives infinity, which the decimal conversion rejects with an
            // OverflowException.
            for (int i = 0; i < colwidth.Length; i++)
            {
                gesamtcolwidth = gesamtcolwidth + colwidth[i];
            }

            // Scales the caption widths so they add up to about 6138 twips. Each width is
            // truncated, so the sum can fall a few twips short. Example: {2000, 1000} gives factor
            // 2.046 and widths 4092 and 2046, sum 6138. The caller's array is overwritten with the
            // scaled values.
            decimal faktor = (decimal)(6138d / gesamtcolwidth);
            for (int i = 0; i < colwidth.Length; i++)
            {
                colwidth[i] = (int)(colwidth[i] * faktor);
            }

            // Builds one table per page of up to five years. Every page repeats the caption
            // columns, its own header row and all data rows, with only the year columns changing.
            for (int z = 0; z < seitenanzahl; z++)
            {
                // toprow keeps the dashed top rule off the next plain row. It starts true so the
                // first row under the header has none, and the SUMME and total rows set it again.
                Boolean toprow = true;
                // Each page takes a fresh copy of the shared flag, so every page gets its own
                // merged total row and the special header style, and clearing the copy below does
                // not affect the other pages.
                Boolean nornds = investitionengesamt;
                // Indices into jahre for this page. Example: page 1 of 7 years covers 5 to 9, and
                // the next line cuts the end to 6.
                int lowerindex = 5 * z;
                int higherindex = 5 * z + 4;

                if (higherindex > jahre.Count() - 1) higherindex = jahre.Count() - 1;

                // Clears the remembered group values, so the first data row of every page shows
                // its group captions in full instead of starting with blanks carried over from the
                // previous page.
                for (int i = 0; i < captions.Length; i++)
                {
                    groupcaptions[i] = "";
                }

                StringBuilder sb = new StringBuilder();

                // Table properties: fixed layout keeps the given column widths instead of letting
                // Word fit the columns to their content.
                sb.Append("            <w:tblPr>");
                if (!gesamt)
                {
                    // Table width is the caption block plus one 1500-twip column per year on this
                    // page. Example: a page with 5 years gives 6138 + 5 × 1500 = 13638; a last
                    // page with 2 years gives 9138.
                    sb.Append("                <w:tblW w:w=\"" + (6138 + (higherindex - lowerindex + 1) * jahrcolwidth).ToString() + "\" w:type=\"dxa\" />");
                }
                else
                {
                    // Total mode uses a fixed width of 9514 twips whatever the caption widths are.
                    sb.Append("                <w:tblW w:w=\"9514\" w:type=\"dxa\" />");
                }
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
                sb.Append("            </w:tblPr>");
                // Grid: the scaled caption widths first, then one column per year on this page, in
                // the same order as the cells of every row.
                sb.Append("            <w:tblGrid>");

                for (int i = 0; i < colwidth.Length; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + colwidth[i].ToString() + "\" />");
                }

                for (int i = lowerindex; i <= higherindex; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + jahrcolwidth.ToString() + "\" />");
                }

                sb.Append("            </w:tblGrid>");

                // Header row with a row height of 300 twips and a thick bottom rule under every
                // cell. The rsid attributes here and below are fixed revision identifiers and
                // carry no table data.
                sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                // One header cell per caption, with the width taken from the scaled colwidth entry
                // of the same index; captions and colwidth must therefore have equal length.
                for (int j = 0; j < captions.Length; j++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");

                    // With the investment flag set, the header of caption column 1 takes
                    // 61aTabTextRechtsb whatever its marker was. Every other header cell uses
                    // 61TabText, so the "°" markers affect data cells only.
                    if (nornds && j == 1)
                    {
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    }
                    else
                    {
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    }

                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(captions[j]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                // Year header cells: in total mode each cell states 1926 twips, otherwise the
                // 1500-twip year width.
                for (int i = lowerindex; i <= higherindex; i++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    if (gesamt == false)
                    {
                        sb.Append("                        <w:tcW w:w=\"" + jahrcolwidth.ToString() + "\" w:type=\"dxa\" />");
                    }
                    else
                    {
                        sb.Append("                        <w:tcW w:w=\"1926\" w:type=\"dxa\" />");
                    }
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");

                    int x;

                    // A heading that parses as an integer, such as a year, gets
                    // 61bTabTextZentriert; any other heading, such as Gesamtberechnung, gets
                    // 61TabText.
                    if (int.TryParse(jahre[i], out x))
                    {
                        sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                    }
                    else
                    {
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    }

                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(jahre[i]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                sb.Append("            </w:tr>");

                // From here the indices address DataTable columns, which hold the caption values
                // first and one column per year after them. Example: with 2 captions, page 1 years
                // 5 to 9 become columns 7 to 11.
                lowerindex = lowerindex + captions.Length;
                higherindex = higherindex + captions.Length;

                // Each row is drawn as one of three kinds, decided by its first column: a SUMME
                // row, a total row, or a plain data row.
                for (int i = 0; i < datentab.Rows.Count; i++)
                {
                    // Exact, case-sensitive match on the first column's text. A SUMME row sets
                    // toprow again, so the plain row after it starts without a dashed top rule.
                    if (datentab.Rows[i][0].ToString() == "SUMME")
                    {
                        toprow = true;

                        // SUMME rows get thin single rules above and below every cell. The first
                        // caption cell prints SUMME and the other caption cells stay empty,
                        // whatever the row holds in those columns.
                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            if (j == 0)
                            {
                                sb.Append("                            <w:t>SUMME</w:t>");
                            }
                            else
                            {
                                sb.Append("                            <w:t></w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        // Year cells of a SUMME row, with the same thin rules and
                        // 61aTabTextRechtsb for every value.
                        for (int j = lowerindex; j <= higherindex; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            if (gesamt == false)
                            {
                                sb.Append("                        <w:tcW w:w=\"" + jahrcolwidth.ToString() + "\" w:type=\"dxa\" />");
                            }
                            else
                            {
                                sb.Append("                        <w:tcW w:w=\"1926\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r>");

                            double x1;

                            // double.TryParse reads the text in the current culture, so which
                            // strings count as numbers, and how decimal and group separators are
                            // read, depends on the thread's culture.
                            if (double.TryParse(datentab.Rows[i][j].ToString(), out x1))
                            {
                                // The zero test is on the parsed value, so any text that parses to
                                // zero prints as an empty cell, not only the text "0".
                                if (x1 == 0)
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                                else
                                {
                                    // A non-zero number is handed to ObjToInteger with the
                                    // original cell value, not the parsed double.
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }
                            else
                            {
                                // Text that is not a number is kept as text and passed through
                                // XMLConv, so labels in year columns of a SUMME row still print.
                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");
                    }
                    else if (datentab.Rows[i][0].ToString() == "GESAMTSUMME" | nornds)
                    {
                        // Entered for a GESAMTSUMME row and, while this page's nornds copy is
                        // still true, for the first non-SUMME row of the page, whatever that row
                        // holds. The single | evaluates both sides but selects the same rows as ||
                        // would. The row is drawn as a total, with a thick rule above and a dashed
                        // rule below every cell.
                        toprow = true;

                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                            // Ordinary total row: every caption cell is drawn, the first with the
                            // row's own first-column text and the rest empty.
                            if (nornds == false)
                            {
                                sb.Append("                <w:tc>");
                                sb.Append("                    <w:tcPr>");
                                sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                                sb.Append("                        <w:tcBorders>");
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                        </w:tcBorders>");
                                sb.Append("                    </w:tcPr>");
                                sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                                sb.Append("                        <w:pPr>");
                                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                                sb.Append("                        </w:pPr>");
                                sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                                if (j == 0)
                                {
                                    // A row reaches this cell only through the GESAMTSUMME match,
                                    // because a row entered through nornds takes the merged branch
                                    // at column 0. The label is therefore always GESAMTSUMME.
                                    sb.Append("                            <w:t>" + datentab.Rows[i][0].ToString() + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }

                                sb.Append("                        </w:r>");
                                sb.Append("                    </w:p>");
                                sb.Append("                </w:tc>");
                            }
                            else
                            {
                                // Clears this page's flag at the first caption cell, so only one
                                // row per page becomes the merged total. The j++ below skips
                                // caption column 1 because this cell covers two grid columns.
                                // Example: with 3 captions the row gets the merged cell and then
                                // one empty cell for column 2.
                                nornds = false;

                                sb.Append("                <w:tc>");
                                sb.Append("                    <w:tcPr>");
                                sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                                // gridSpan 2 makes this cell occupy caption grid columns 0 and 1,
                                // which keeps the row's cell count in line with the grid after
                                // column 1 is skipped.
                                sb.Append("                        <w:gridSpan w:val=\"2\" />");
                                sb.Append("                        <w:tcBorders>");
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                        </w:tcBorders>");
                                sb.Append("                    </w:tcPr>");
                                sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                                sb.Append("                        <w:pPr>");
                                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                                sb.Append("                        </w:pPr>");
                                sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                                if (j == 0)
                                {
                                    // The merged cell carries a fixed label instead of the row's
                                    // own caption values, while the year values of the same row
                                    // follow unchanged in the loop below.
                                    sb.Append("                            <w:t>Nettofinanzierung aus Investitionen GESAMT</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }

                                sb.Append("                        </w:r>");
                                sb.Append("                    </w:p>");
                                sb.Append("                </w:tc>");

                                j++;
                            }

                        }

                        // Year cells of a total row follow the SUMME rules: any value that parses
                        // to zero is blank, other numbers go to ObjToInteger, and non-numeric text
                        // goes through XMLConv. The rules are a thick top and a dashed bottom.
                        for (int j = lowerindex; j <= higherindex; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            if (gesamt == false)
                            {
                                sb.Append("                        <w:tcW w:w=\"" + jahrcolwidth.ToString() + "\" w:type=\"dxa\" />");
                            }
                            else
                            {
                                sb.Append("                        <w:tcW w:w=\"1926\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            double x1;

                            if (double.TryParse(datentab.Rows[i][j].ToString(), out x1))
                            {
                                if (x1 == 0)
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }
                            else
                            {
                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");
                    }
                    else
                    {
                        // Plain data row. Only the last row of the whole table gets a dashed
                        // bottom rule, which closes the table below its final line.
                        bool toplastrow = false;

                        if (i == datentab.Rows.Count - 1)
                        {
                            toplastrow = true;
                        }

                        // Every row uses the same row height of 300 twips as the header, so all
                        // row kinds line up.
                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");

                            // Plain rows after the first plain row of a block get a dashed top
                            // rule. Together these form dashed separators between data lines, with
                            // none directly under the header, a SUMME row or a total row.
                            if (toprow == false)
                            {
                                sb.Append("                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");

                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            // Data cells use the style chosen from the caption's "°" marker,
                            // unlike the header cells.
                            sb.Append("                            <w:pStyle w:val=\"" + captionstyles[j] + "\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // Grouping: in the first gruppierung columns, a value equal to the one
                            // last shown in that column on this page prints as an empty cell.
                            if (j < gruppierung)
                            {
                                // Compares with the value last shown on this page. SUMME and total
                                // rows do not update groupcaptions, so a group that continues
                                // after them stays blank.
                                if (datentab.Rows[i][j].ToString() == groupcaptions[j])
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                                else
                                {
                                    // A new value is remembered and all columns to its right are
                                    // forgotten, so nested groups show again under a new parent.
                                    // Example with gruppierung 2: rows (Bund, A), (Bund, B),
                                    // (Land, A) print Bund and A, then blank and B, then Land and
                                    // A.
                                    groupcaptions[j] = datentab.Rows[i][j].ToString();

                                    for (int con = j + 1; con < groupcaptions.Count(); con++)
                                    {
                                        groupcaptions[con] = "";
                                    }

                                    // A column styled 61TabText prints its value as text. A column
                                    // marked with "°" is formatted as a number even inside the
                                    // grouping range, so a repeated number is still blanked.
                                    if (captionstyles[j] == "61TabText")
                                    {
                                        // soztrsp is one-based, so the default 2 means caption
                                        // column 1 gets the soft-hyphen treatment; all other text
                                        // columns print their value as one run.
                                        if (j == (soztrsp - 1))
                                        {
                                            if (datentab.Rows[i][j].ToString() == "Sozialversicherungsträger")
                                            {
                                                // Splits the long word into three runs joined by
                                                // soft hyphens, so Word may break it inside a narrow
                                                // column. The inserted markup closes the run opened
                                                // above and leaves the last run open for the closing
                                                // tag appended after this branch.
                                                sb.Append("	<w:t>Sozial</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>versicherungs</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>träger</w:t>");
                                            }
                                            else if (datentab.Rows[i][j].ToString() == "Davon Sozialversicherungsträger") {
                                                // Same three-run split for the variant starting with
                                                // Davon. Any other value in this column is written
                                                // as a single run through XMLConv.
                                                sb.Append("	<w:t>Davon Sozial</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>versicherungs</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>träger</w:t>");
                                            }
                                            else
                                            {
                                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                            }

                                           
                                        }
                                        else
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                        }   
                                    }
                                    else
                                    {
                                        // Columns marked with "°°" use ObjToCurrency with two
                                        // decimals; columns marked with a single "°" use
                                        // ObjToInteger.
                                        if (cursonderf[j]) {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                        }
                                        else {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Columns beyond the grouping range print every value, with the
                                // same style-driven choice between text, currency and integer, and
                                // no soft-hyphen split.
                                if (captionstyles[j] == "61TabText")
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                }
                                else
                                {
                                    if (cursonderf[j])
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                    }
                                    else {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                    }
                                }
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        // Year cells of a plain row. The bound higherindex + 1 gives the same
                        // inclusive range as the loops of the other row kinds.
                        for (int j = lowerindex; j < higherindex + 1; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            // In total mode each cell states 1926 twips, otherwise the 1500-twip
                            // year width.
                            if (gesamt == false) {
                                sb.Append("                        <w:tcW w:w=\"" + jahrcolwidth.ToString() + "\" w:type=\"dxa\" />");
                            } else {
                                sb.Append("                        <w:tcW w:w=\"1926\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            // The year cells repeat the dashed top and bottom rules of the caption
                            // cells, so each separator runs across the full row.
                            if (toprow == false)
                            {
                                sb.Append("                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // & binds tighter than |, so a cell is blank when it holds "0" in a
                            // table without prozent, or when it is empty in any table. Example:
                            // with prozent true, "0" is formatted as a percentage and "" stays
                            // blank. Only the exact trimmed text "0" counts as zero here; "0.00"
                            // goes on to the formatter.
                            if (datentab.Rows[i][j].ToString().Trim() == "0" & prozent == false | datentab.Rows[i][j].ToString().Trim() == "")
                            {
                                sb.Append("                            <w:t></w:t>");
                            }
                            else
                            {
                                // jahremitnachkomma selects two-decimal currency format, and
                                // prozent adds " %" to it. Without jahremitnachkomma, ObjToInteger
                                // is used and prozent only changes the zero rule above.
                                if (jahremitnachkomma)
                                {
                                    if (prozent)
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + " %</w:t>");
                                    }
                                    else
                                    {
                                        double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 2, MidpointRounding.AwayFromZero);
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                    }
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");

                        // Any plain row clears toprow, so the next plain row draws its dashed top
                        // rule.
                        toprow = false;
                    }
                }

                // The page's markup (properties, grid and rows) becomes the Table's children in
                // one InnerXml assignment. Every fragment appended above therefore has to combine
                // into well-formed markup.
                elemente[2 * z] = new Table();

                elemente[2 * z].InnerXml = sb.ToString();

                // Spacing paragraphs go only between tables, never after the last page, which
                // matches the 2n − 1 slots of the result array.
                if (z < seitenanzahl - 1)
                {
                    // Clearance einfügen.

                    elemente[2 * z + 1] = DocxBodyElements.WFAParagraphClearance("09Abstand");
                }
            }

            // Clears the shared flag, so the next call renders without the merged total row unless
            // the caller sets it again.
            investitionengesamt = false;

            return (elemente);
        }

        /// <summary>
        /// Renders a purchase table for all items and, when at least one item has a sale date, a
        /// spacing paragraph and a sale table that lists only the sold items. Both tables use fixed
        /// widths that add up to 13437 twips. The result has three elements when a sale exists and
        /// one otherwise. An empty list gives a header-only purchase table.
        /// </summary>
        public static OpenXmlElement[] Investitionen(List<InvestData> datenliste)
        {
            OpenXmlElement[] elemente;
            bool invest = false;

            // A sale date counts only when its year is above 1000, which excludes a default date
            // value, whose year is 1. One such item is enough to add the sale table.
            foreach (InvestData item in datenliste)
            {
                if (item.Verkaufsdatum.Year > 1000) invest = true;
            }

            // The array size fixes the layout: table, spacing and table when sold items exist,
            // otherwise just the purchase table.
            if (invest)
            {
                elemente = new OpenXmlElement[3];
            }
            else
            {
                elemente = new OpenXmlElement[1];
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("            <w:tblPr>");
            // Eight fixed columns: 1062 + 2879 + 1841 + 1701 + 992 + 993 + 2126 + 1843 = 13437
            // twips, the table width. Each cell's tcW repeats its grid width.
            sb.Append("                <w:tblW w:w=\"13437\" w:type=\"dxa\" />");
            sb.Append("                <w:tblLayout w:type=\"fixed\" />");
            sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sb.Append("            </w:tblPr>");

            sb.Append("            <w:tblGrid>");
            sb.Append("                <w:gridCol w:w=\"1062\" />");
            sb.Append("                <w:gridCol w:w=\"2879\" />");
            sb.Append("                <w:gridCol w:w=\"1841\" />");
            sb.Append("                <w:gridCol w:w=\"1701\" />");
            sb.Append("                <w:gridCol w:w=\"992\" />");
            sb.Append("                <w:gridCol w:w=\"993\" />");
            sb.Append("                <w:gridCol w:w=\"2126\" />");
            sb.Append("                <w:gridCol w:w=\"1843\" />");
            sb.Append("            </w:tblGrid>");

            // Header row with a thick bottom rule. The four text columns use 61TabText; useful
            // life, quantity and the two amounts use 61bTabTextZentriert.
            sb.Append("            <w:tr w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"002662E9\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"300\" />");
            sb.Append("                </w:trPr>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Ansch.dat.</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2879\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Bezeichnung</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1841\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Anlagentyp</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1701\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Körperschaft</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>ND</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"993\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Menge</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Anschaffungskosten €</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");

            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1843\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
            sb.Append("                            <w:t>Gesamt €</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("            </w:tr>");

            // One row per item, in list order, sold or not. Every cell has a thick top rule and a
            // dashed bottom rule, so each record is boxed off from the next.
            foreach (InvestData item in datenliste)
            {

                sb.Append("            <w:tr w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"002662E9\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                // The purchase date cell adds explicit right justification on top of 61TabText, so
                // the date lines up at the right edge although the text columns keep their style.
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                // ToShortDateString uses the current culture, so the date format follows the
                // thread's culture settings.
                sb.Append("                            <w:t>" + item.Anschaffungsdatum.ToShortDateString() + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2879\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                // Free-text fields pass through XMLConv, while dates and formatted numbers are
                // appended directly.
                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(item.Bezeichnung) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1841\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(item.Anschaffungstyp) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1701\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                // "Sozialversicherungsträger" wird wegen des Zeilenumbruchs als "SV" ausgegeben
                if (item.Koerperschaft == "Sozialversicherungsträger")
                {
                    sb.Append("                            <w:t>SV</w:t>");
                } else
                {
                    // Only the exact full name is shortened to SV. Any other value, including a
                    // variant spelling of the long name, is printed in full through XMLConv.
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(item.Koerperschaft) + "</w:t>");
                }
                
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
               
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                // Useful life and purchase quantity go through ObjToInteger with false as the
                // second argument, while the year tables of this class pass true.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(item.Nutzungsdauer, false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"993\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(item.KaufMenge, false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                // Unit price and total purchase cost are both formatted by ObjToCurrency with two
                // decimals and use 61aTabTextRechtsb.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(item.Kaufpreis, 2) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1843\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(item.AnschaffungGesamt, 2) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("            </w:tr>");
            }

            // The purchase table is built from the markup before sb.Clear, so the builder can be
            // reused for the sale table without losing it.
            Table tab = new Table();
            tab.InnerXml = sb.ToString();

            sb.Clear();

            // Investitionen (IV)
            elemente[0] = tab;

            // The sale table is built only when the scan above found a dated sale, which is also
            // the case where elemente has three slots.
            if (invest)
            {
                sb.Append("            <w:tblPr>");
                // Six columns: 1073 + 2866 + 2410 + 1559 + 2410 + 3119 = 13437 twips, the same
                // total as the purchase table, so both tables have the same width.
                sb.Append("                <w:tblW w:w=\"13437\" w:type=\"dxa\" />");
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
                sb.Append("            </w:tblPr>");

                sb.Append("            <w:tblGrid>");
                sb.Append("                <w:gridCol w:w=\"1073\" />");
                sb.Append("                <w:gridCol w:w=\"2866\" />");
                sb.Append("                <w:gridCol w:w=\"2410\" />");
                sb.Append("                <w:gridCol w:w=\"1559\" />");
                sb.Append("                <w:gridCol w:w=\"2410\" />");
                sb.Append("                <w:gridCol w:w=\"3119\" />");
                sb.Append("            </w:tblGrid>");

                // Sale header row with a thick bottom rule. The three text columns use 61TabText;
                // quantity, sale price and total use 61bTabTextZentriert.
                sb.Append("            <w:tr w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"002662E9\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1073\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Verk.dat.</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2866\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Bezeichnung</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Körperschaft</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1559\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Menge</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                sb.Append("                        </w:pPr>");
                // The sale price heading is split into two runs inside proofErr markers, which
                // only mark a spell-check range. The visible text is the two runs joined.
                sb.Append("                        <w:proofErr w:type=\"spellStart\" />");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Verkaufspr</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                        <w:proofErr w:type=\"spellEnd\" />");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>. €</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"3119\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                sb.Append("                            <w:t>Gesamt €</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("            </w:tr>");

                // Second pass over the list, keeping only items whose sale year is above 1000.
                // This is the same test that decided whether this table exists, so the table has
                // at least one data row.
                foreach (InvestData item in datenliste)
                {
                    if (item.Verkaufsdatum.Year > 1000)
                    {
                        sb.Append("            <w:tr w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"002662E9\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1073\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        // Sale date in the current culture's short date format.
                        sb.Append("                            <w:t>" + item.Verkaufsdatum.ToShortDateString() + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"2866\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(item.Bezeichnung) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        // The long body name is shortened to SV by exact match, as in the purchase
                        // table.
                        if (item.Koerperschaft == "Sozialversicherungsträger")
                        {
                            sb.Append("                            <w:t>SV</w:t>");
                        }
                        else
                        {
                            sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(item.Koerperschaft) + "</w:t>");
                        }
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1559\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        // Sold quantity goes through ObjToInteger(false); sale price and total
                        // sale amount go through ObjToCurrency with two decimals.
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(item.VerkaufMenge, false) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(item.Verkaufspreis, 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"3119\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"007C7F9E\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"007C7F9E\" w:rsidP=\"002662E9\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(item.VerkaufGesamt, 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");

                        sb.Append("            </w:tr>");
                    }  
                }

                // Reuses the local tab variable for the sale table. elemente[0] still refers to
                // the purchase Table created earlier.
                tab = new Table();
                tab.InnerXml = sb.ToString();

                sb.Clear();

                // The spacing paragraph goes to index 1, between the two tables.
                elemente[1] = DocxBodyElements.WFAParagraphClearance("09Abstand");
                elemente[2] = tab;
            }

            return elemente;
        }

        /// <summary>
        /// Renders three tables from the first thirty rows of auswirkungen, transposed so that each
        /// DataTable row becomes one table column: table k shows rows 10k to 10k + 9. Column 8 of
        /// each row holds the heading and must parse as an integer. Columns 0 to 7 hold pairs of
        /// Einzahlungen and Auszahlungen for Bund, Länder, Gemeinden and social insurance, and the
        /// four flags choose which pairs appear. The result always has five elements: table,
        /// spacing, table, spacing, table.
        /// </summary>
        public static OpenXmlElement[] Langfristige(DataTable auswirkungen, bool bund, bool land, bool gem, bool sv)
        {
            // Fixed size, because exactly three tables are always built. With fewer than thirty
            // rows, a row access below throws an IndexOutOfRangeException.
            OpenXmlElement[] elemente = new OpenXmlElement[5];
            StringBuilder sb = new StringBuilder();

            // k selects the block of ten rows. The same builder is emptied after each table and
            // reused for the next.
            for (int k = 0; k < 3; k++)
            {
                sb.Append("            <w:tblPr>");
                // All table borders are switched off, so only the cell borders set below are
                // drawn.
                sb.Append("                <w:tblW w:w=\"13575\" w:type=\"dxa\" />");
                sb.Append("                <w:tblBorders>");
                sb.Append("                    <w:top w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                    <w:left w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                    <w:bottom w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                    <w:right w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                    <w:insideH w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                    <w:insideV w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                </w:tblBorders>");
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                // Layout is fixed, so the grid widths below hold regardless of content.
                sb.Append("                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
                sb.Append("            </w:tblPr>");

                sb.Append("            <w:tblGrid>");
                // Grid: 1934 twips for the body name, 1431 for the Einzahlungen or Auszahlungen
                // label, and ten columns of 1021; 1934 + 1431 + 10 × 1021 = 13575, the table
                // width.
                sb.Append("                <w:gridCol w:w=\"1934\" />");
                sb.Append("                <w:gridCol w:w=\"1431\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("                <w:gridCol w:w=\"1021\" />");
                sb.Append("            </w:tblGrid>");

                // Header row: two empty label cells and ten headings, all with a thick bottom
                // rule.
                sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"154\" />");
                sb.Append("                </w:trPr>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                sb.Append("                        <w:pPr>");
                // The empty paragraph keeps the cell valid, since a table cell must contain at
                // least one paragraph.
                sb.Append("                            <w:pStyle w:val=\"83ErlText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"83ErlText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");

                // Ten heading cells, one for each of rows 10k to 10k + 9.
                for (int i = 0; i < 10; i++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    // Column 8 is parsed with Int32.Parse and printed again, which drops leading
                    // zeros and surrounding whitespace and throws on text such as "2020.5".
                    // Example: k = 1, i = 3 reads row 13.
                    sb.Append("                            <w:t>" + Int32.Parse(auswirkungen.Rows[i + (10 * k)][8].ToString()).ToString() + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                sb.Append("            </w:tr>");

                // Each selected body adds two rows: Einzahlungen with no borders, then
                // Auszahlungen with a hairline bottom rule that closes the pair. With all four
                // flags false, each table holds only its header row.
                if (bund)
                {
                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    // Einzahlungen rows are 234 twips high and Auszahlungen rows 140, so each pair
                    // reads as one block.
                    sb.Append("                    <w:trHeight w:val=\"234\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    // The body name appears only on the Einzahlungen row; the Auszahlungen row
                    // leaves that cell empty.
                    sb.Append("                            <w:t>Bund</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Einzahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        // Bund Einzahlungen come from column 0 and Auszahlungen from column 1,
                        // both through ObjToCurrency with two decimals. Row index i + 10k
                        // transposes the data. Example: k = 2, i = 0 reads row 20.
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][0], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");

                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"140\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    // sz 2 is the thinnest rule in these tables (border sizes are in eighths of a
                    // point), against 12 under the header.
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Auszahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][1], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");
                }

                // Länder use columns 2 and 3, with the same two-row layout as Bund.
                if (land)
                {
                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"234\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Länder</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Einzahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][2], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");

                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"140\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Auszahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][3], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");
                }

                // Gemeinden use columns 4 and 5, with the same two-row layout.
                if (gem)
                {
                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"234\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Gemeinden</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Einzahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][4], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");

                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"140\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Auszahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][5], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");
                }

                // Social insurance uses columns 6 and 7. Its label is written as two words with a
                // hyphen, so it can wrap at the space inside the 1934-twip column.
                if (sv)
                {
                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"234\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Sozial- versicherungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Einzahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][6], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");

                    sb.Append("            <w:tr w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidTr=\"00620B46\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"140\" />");
                    sb.Append("                </w:trPr>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1938\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1431\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                    sb.Append("                            <w:t>Auszahlungen</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1021\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"006D043D\" w:rsidRPr=\"00E51D9C\" w:rsidRDefault=\"006D043D\" w:rsidP=\"00620B46\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00E51D9C\">");
                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(auswirkungen.Rows[i + 10 * k][7], 2) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    sb.Append("            </w:tr>");


                }

                // Each block's markup becomes its own Table, and the builder is then emptied for
                // the next block.
                Table tab = new Table();
                tab.InnerXml = sb.ToString();

                sb.Clear();

                elemente[2 * k] = tab;

                // Spacing after the first two tables only, filling indices 1 and 3.
                if (k < 2)
                {
                    elemente[2 * k + 1] = DocxBodyElements.WFAParagraphClearance("09Abstand");
                }
            }

            return elemente;
        }


        /// <summary>
        /// Same layout and caption rules as AEGTabelle, but the year column width comes from
        /// yearColWidth and the caption block takes what is left of 13650 twips. Unlike AEGTabelle
        /// it neither reads nor clears investitionengesamt, it recognises a second total label, and
        /// it prints a zero in SUMME and total rows as 0. Empty year cells in plain rows reach the
        /// formatters as zero. captions and colwidth are changed in place.
        /// </summary>
        public static OpenXmlElement[] AEGTabelleBreitereJahresspalten(string[] captions, string[] jahre, int[] colwidth, int yearColWidth, int gruppierung, DataTable datatab, int soztrsp = 2, bool gesamt = false, bool jahremitnachkomma = false, bool prozent = false)
        {
            // Works on a copy, so added columns and the zeros written into empty cells never reach
            // the caller's table.
            DataTable datentab = datatab.Copy();
            // jahrcolwidth here holds the caption block width: 13650 minus five year columns.
            // Example: yearColWidth 1800 gives 13650 − 9000 = 4650, and a full page is 4650 + 5 ×
            // 1800 = 13650 twips wide. yearColWidth must stay below 2730 for the caption block to
            // have positive width.
            int jahrcolwidth = 13650 - 5 * yearColWidth;

            // Padding to five consecutive years from jahre[0] works as in AEGTabelle, with new
            // empty string columns named after each missing year.
            if (gesamt == false)
            {
                if (jahre.Count() < 5)
                {
                    int startjahr = Int32.Parse(jahre[0]);
                    for (int i = startjahr + jahre.Count(); i < startjahr + 5; i++)
                    {
                        datentab.Columns.Add(i.ToString(), typeof(System.String));
                    }
                    jahre = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        jahre[i] = (startjahr + i).ToString();
                    }
                }
            }
            else
            {
                jahre = new string[1];
                jahre[0] = "Gesamtberechnung";
            }

            // No rows give an empty array, before any input array is modified.
            if (datentab.Rows.Count == 0)
            {
                return (new OpenXmlElement[0]);
            }

            // The page count is rounded up in two steps, exactly as in AEGTabelle: 7 years give 2
            // pages, total mode 1 page.
            int seitenanzahl = (int)Math.Floor((decimal)(jahre.Count() / 5));

            string[] captionstyles = new string[captions.Count()];
            string[] groupcaptions = new string[captions.Count()];
            bool[] cursonderf = new bool[captions.Count()];

            // Same two-pass marker rule as AEGTabelle: "°" selects 61aTabTextRechtsb for data
            // cells, and "°°" also selects currency with two decimals.
            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    captionstyles[i] = "61aTabTextRechtsb";
                }
                else
                {
                    captionstyles[i] = "61TabText";
                }
            }

            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    cursonderf[i] = true;
                }
                else
                {
                    cursonderf[i] = false;
                }
            }

            if (5 * seitenanzahl < jahre.Length)
            {
                seitenanzahl++;
            }

            // Tables go to even indices and spacing paragraphs between them.
            OpenXmlElement[] elemente = new OpenXmlElement[2 * seitenanzahl - 1];
            int gesamtcolwidth = 0;

            for (int i = 0; i < colwidth.Length; i++)
            {
                gesamtcolwidth = gesamtcolwidth + colwidth[i];
            }

            // Scales the caption widths to the caption block width. Example: {3, 1} with 4650
            // gives factor 1162.5 and widths 3487 and 1162. Widths that add up to zero make the
            // decimal division throw a DivideByZeroException.
            decimal faktor = (decimal)jahrcolwidth / gesamtcolwidth;
            for (int i = 0; i < colwidth.Length; i++)
            {
                colwidth[i] = (int)(colwidth[i] * faktor);
            }

            // One table per page of at most five years, each repeating captions and all rows.
            for (int z = 0; z < seitenanzahl; z++)
            {
                // toprow starts true so the first plain row has no dashed top rule; there is no
                // per-page flag copy in this variant.
                Boolean toprow = true;
                int lowerindex = 5 * z;
                int higherindex = 5 * z + 4;

                if (higherindex > jahre.Count() - 1) higherindex = jahre.Count() - 1;

                // Clears the group memory, so every page starts by showing its group captions in
                // full.
                for (int i = 0; i < captions.Length; i++)
                {
                    groupcaptions[i] = "";
                }

                StringBuilder sb = new StringBuilder();

                sb.Append("            <w:tblPr>");
                if (!gesamt)
                {
                    // Table width is the caption block plus this page's year columns; total mode
                    // uses a fixed 7500 twips.
                    sb.Append("                <w:tblW w:w=\"" + (jahrcolwidth + (higherindex - lowerindex + 1) * yearColWidth).ToString() + "\" w:type=\"dxa\" />");
                }
                else
                {
                    sb.Append("                <w:tblW w:w=\"7500\" w:type=\"dxa\" />");
                }
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
                sb.Append("            </w:tblPr>");
                sb.Append("            <w:tblGrid>");

                for (int i = 0; i < colwidth.Length; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + colwidth[i].ToString() + "\" />");
                }

                // Grid year columns all use yearColWidth, one per year on this page.
                for (int i = lowerindex; i <= higherindex; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + yearColWidth.ToString() + "\" />");
                }

                sb.Append("            </w:tblGrid>");

                sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                for (int j = 0; j < captions.Length; j++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");

                    // Header captions always use 61TabText here, since this variant has no
                    // investment flag.
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");

                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(captions[j]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                for (int i = lowerindex; i <= higherindex; i++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    if (gesamt == false)
                    {
                        // Year cells state yearColWidth, or 1500 twips in total mode.
                        sb.Append("                        <w:tcW w:w=\"" + yearColWidth.ToString() + "\" w:type=\"dxa\" />");
                    }
                    else
                    {
                        sb.Append("                        <w:tcW w:w=\"1500\" w:type=\"dxa\" />");
                    }
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");

                    int x;

                    // Integer headings get 61bTabTextZentriert; others, such as Gesamtberechnung,
                    // get 61TabText.
                    if (int.TryParse(jahre[i], out x))
                    {
                        sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                    }
                    else
                    {
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    }

                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(jahre[i]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                sb.Append("            </w:tr>");

                // Shifts to DataTable column indices: caption values first, then one column per
                // year.
                lowerindex = lowerindex + captions.Length;
                higherindex = higherindex + captions.Length;

                for (int i = 0; i < datentab.Rows.Count; i++)
                {

                    // SUMME rows are drawn as in AEGTabelle, with thin rules above and below and
                    // SUMME in the first cell, except that a numeric zero prints as 0 instead of
                    // an empty cell.
                    if (datentab.Rows[i][0].ToString() == "SUMME")
                    {
                        toprow = true;

                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            if (j == 0)
                            {
                                sb.Append("                            <w:t>SUMME</w:t>");
                            }
                            else
                            {
                                sb.Append("                            <w:t></w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        for (int j = lowerindex; j <= higherindex; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            if (gesamt == false)
                            {
                                sb.Append("                        <w:tcW w:w=\"" + yearColWidth.ToString() + "\" w:type=\"dxa\" />");
                            }
                            else
                            {
                                sb.Append("                        <w:tcW w:w=\"1500\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r>");

                            double x1;

                            // Numbers are parsed in the current culture; non-numeric text is kept
                            // and passed through XMLConv.
                            if (double.TryParse(datentab.Rows[i][j].ToString(), out x1))
                            {
                                if (x1 == 0)
                                {
                                    sb.Append("                            <w:t>0</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }
                            else
                            {
                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");
                    }
                    else if (datentab.Rows[i][0].ToString() == "GESAMTSUMME" || datentab.Rows[i][0].ToString() == "GESAMTSUMME INVESTITIONEN - GESAMTBERECHNUNG")
                    {
                        // Total rows match GESAMTSUMME or the longer investment total label
                        // exactly. Every caption cell gets a thick top and dashed bottom rule, and
                        // the first shows the matched text.
                        toprow = true;

                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                                sb.Append("                <w:tc>");
                                sb.Append("                    <w:tcPr>");
                                sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                                sb.Append("                        <w:tcBorders>");
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                                sb.Append("                        </w:tcBorders>");
                                sb.Append("                    </w:tcPr>");
                                sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                                sb.Append("                        <w:pPr>");
                                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                                sb.Append("                        </w:pPr>");
                                sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                                if (j == 0)
                                {
                                    // The label is appended without XMLConv; both labels that can
                                    // reach this cell are fixed texts that contain no markup
                                    // characters.
                                    sb.Append("                            <w:t>" + datentab.Rows[i][0].ToString() + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }

                                sb.Append("                        </w:r>");
                                sb.Append("                    </w:p>");
                                sb.Append("                </w:tc>");

                            }


                        // Year cells of a total row: zero prints as 0, other numbers go to
                        // ObjToInteger, and other text goes through XMLConv.
                        for (int j = lowerindex; j <= higherindex; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            if (gesamt == false)
                            {
                                sb.Append("                        <w:tcW w:w=\"" + yearColWidth.ToString() + "\" w:type=\"dxa\" />");
                            }
                            else
                            {
                                sb.Append("                        <w:tcW w:w=\"1500\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            double x1;

                            if (double.TryParse(datentab.Rows[i][j].ToString(), out x1))
                            {
                                if (x1 == 0)
                                {
                                    sb.Append("                            <w:t>0</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }
                            else
                            {
                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");
                    }
                    else
                    {
                        // Plain rows follow AEGTabelle: a dashed top rule after the first plain
                        // row of a block, and a dashed bottom rule on the last row of the table.
                        bool toplastrow = false;

                        if (i == datentab.Rows.Count - 1)
                        {
                            toplastrow = true;
                        }

                        sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"300\" />");
                        sb.Append("                </w:trPr>");

                        for (int j = 0; j < captions.Count(); j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            if (toprow == false)
                            {
                                sb.Append("                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");

                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"" + captionstyles[j] + "\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // Grouping and the soft-hyphen split of the two long names work as in
                            // AEGTabelle, including forgetting deeper columns when a parent value
                            // changes.
                            if (j < gruppierung)
                            {
                                if (datentab.Rows[i][j].ToString() == groupcaptions[j])
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                                else
                                {
                                    groupcaptions[j] = datentab.Rows[i][j].ToString();

                                    for (int con = j + 1; con < groupcaptions.Count(); con++)
                                    {
                                        groupcaptions[con] = "";
                                    }

                                    if (captionstyles[j] == "61TabText")
                                    {
                                        if (j == (soztrsp - 1))
                                        {
                                            if (datentab.Rows[i][j].ToString() == "Sozialversicherungsträger")
                                            {
                                                sb.Append("	<w:t>Sozial</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>versicherungs</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>träger</w:t>");
                                            }
                                            else if (datentab.Rows[i][j].ToString() == "Davon Sozialversicherungsträger")
                                            {
                                                sb.Append("	<w:t>Davon Sozial</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>versicherungs</w:t>");
                                                sb.Append("</w:r>");
                                                sb.Append("<w:r>");
                                                sb.Append("	<w:softHyphen/>");
                                                sb.Append("	<w:t>träger</w:t>");
                                            }
                                            else
                                            {
                                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                            }


                                        }
                                        else
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                        }
                                    }
                                    else
                                    {
                                        if (cursonderf[j])
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                        }
                                        else
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (captionstyles[j] == "61TabText")
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                }
                                else
                                {
                                    if (cursonderf[j])
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                    }
                                }
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        // Year cells of a plain row, using yearColWidth or 1500 twips in total
                        // mode.
                        for (int j = lowerindex; j < higherindex + 1; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            if (gesamt == false)
                            {
                                sb.Append("                        <w:tcW w:w=\"" + yearColWidth.ToString() + "\" w:type=\"dxa\" />");
                            }
                            else
                            {
                                sb.Append("                        <w:tcW w:w=\"1500\" w:type=\"dxa\" />");
                            }
                            sb.Append("                        <w:tcBorders>");
                            if (toprow == false)
                            {
                                sb.Append("                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                            // An empty or whitespace cell, including DBNull, is overwritten in the
                            // working copy with zero. A stored string becomes the text "0", any
                            // other value the number 0, so the formatters below receive a
                            // number-like value.
                            if (datentab.Rows[i][j].ToString().Trim() == "")
                            {
                                if (datentab.Rows[i][j].GetType() == typeof(String))
                                {
                                    datentab.Rows[i][j] = "0";
                                }
                                else
                                {
                                    datentab.Rows[i][j] = 0;
                                }

                            }

                            // Zeros are not blanked in this variant. jahremitnachkomma selects
                            // ObjToCurrency with two decimals, plus " %" when prozent is set;
                            // otherwise ObjToInteger is used.
                            if (jahremitnachkomma)
                            {
                                if (prozent)
                                {
                                    // The percent sign is added only when the formatted text is
                                    // non-empty, so a value that ObjToCurrency turns into nothing
                                    // stays an empty cell rather than a lone %.
                                    string value = DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2);

                                    if (value != "")
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + " %</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t></w:t>");
                                    }
                                }
                                else
                                {
                                    double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 2, MidpointRounding.AwayFromZero);
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                }
                            }
                            else
                            {
                                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }

                        sb.Append("            </w:tr>");

                        // Marks that the next plain row needs its dashed top rule.
                        toprow = false;
                    }

                }

                // The page's markup becomes the Table's children; spacing paragraphs go between
                // pages only.
                elemente[2 * z] = new Table();

                elemente[2 * z].InnerXml = sb.ToString();


                if (z < seitenanzahl - 1)
                {
                    // Clearance einfügen.

                    elemente[2 * z + 1] = DocxBodyElements.WFAParagraphClearance("09Abstand");
                }

            }

            // Returns without touching investitionengesamt, so a flag set for AEGTabelle is still
            // pending after this call.
            return (elemente);
        }

        /// <summary>
        /// Renders tables with two header rows and up to two sub-columns per year: the first header
        /// row carries the years, the second the captions and the sub-captions from
        /// jahresubcaptions. A single sub-caption gives one column per year. Sub-caption markers
        /// choose style and decimals, and caption markers work as in AEGTabelle. There is no SUMME
        /// or total handling; a thin top rule marks each new group instead. The caption block takes
        /// what is left of 13437 twips after five year groups. captions, jahresubcaptions and
        /// colwidth are changed in place.
        /// </summary>
        public static OpenXmlElement[] AEGTabelle2015(string[] captions, string[] jahre, string[] jahresubcaptions, int[] colwidth, int[] yearColWidths, DataTable datatab, int soztrsp = 2, bool jahremitnachkomma = false, bool prozent = false, int gruppierung = 1)
        {
            // Works on a copy, so added columns and zeros written into blank cells stay local.
            DataTable datentab = datatab.Copy();

            // One year's width, the sum of its sub-column widths. Single mode uses it as the width
            // of the one column per year.
            int yearcolwodth = ((yearColWidths.Sum()));
            // The caption block gets what is left of 13437 after five year groups. Example:
            // yearColWidths {900, 900} give 1800 per year and 13437 − 9000 = 4437 for the
            // captions.
            int firstColwidth = 13437 - 5 * (yearcolwodth); 

            // Set when only one sub-caption is given. Every year then has one grid column and one
            // data column instead of two.
            bool Single = false;

            // Pads to five consecutive years from jahre[0] like the other builders, but without a
            // total mode. Only one column per missing year is added here; the check below supplies
            // the rest.
            if (jahre.Count() < 5)
            {
                int startjahr = Int32.Parse(jahre[0]);
                for (int i = startjahr + jahre.Count(); i < startjahr + 5; i++)
                {
                    datentab.Columns.Add(i.ToString(), typeof(System.String));
                }
                jahre = new string[5];
                for (int i = 0; i < 5; i++)
                {
                    jahre[i] = (startjahr + i).ToString();
                }
            }

            // Makes sure the copy has two columns per year after the captions, adding missing ones
            // as string columns named by their index. Example: 2 captions and 5 years need 12
            // columns, so a table with 9 gets columns "9", "10" and "11".
            if (datentab.Columns.Count < 2 * jahre.Count() + captions.Count())
            {
                for (int i = datentab.Columns.Count; i < 2 * jahre.Count() + captions.Count(); i++)
                {
                    datentab.Columns.Add(i.ToString(), typeof(System.String));
                }
            }

            // No rows give an empty array, returned before the caption and sub-caption arrays are
            // modified.
            if (datentab.Rows.Count == 0)
            {
                return new OpenXmlElement[0];
            }

            // Rounded up to whole pages of five years by the check further down.
            int seitenanzahl = (int)Math.Floor((decimal)(jahre.Count() / 5));

            string[] captionstyles = new string[captions.Count()];
            // Two slots each for sub-column styles and decimal counts, so jahresubcaptions may
            // hold at most two entries; a third makes the loops below throw an
            // IndexOutOfRangeException.
            string[] jahrstyles = new string[2];
            string[] groupcaptions = new string[captions.Count()];
            bool[] cursonderf = new bool[captions.Count()];
            int[] art = new int[2];

            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    captionstyles[i] = "61aTabTextRechtsb";
                }
                else
                {
                    captionstyles[i] = "61TabText";
                }
            }

            // First pass: a leading "°" is removed and that sub-column's cells use
            // 61aTabTextRechtsb; without it they use 61TabText.
            for (int i = 0; i < jahresubcaptions.Count(); i++)
            {
                if (jahresubcaptions[i].StartsWith("°"))
                {
                    jahresubcaptions[i] = jahresubcaptions[i].Substring(1);
                    jahrstyles[i] = "61aTabTextRechtsb";
                }
                else
                {
                    jahrstyles[i] = "61TabText";
                }
            }

            // The second pass works on text that was already stripped, so the decimals depend on
            // what follows the first "°". Example: "°°Euro" gives 61aTabTextRechtsb and two
            // decimals, "°²Stellen" 61aTabTextRechtsb and one decimal, "²Stellen" 61TabText and
            // one decimal, and "°Anzahl" 61aTabTextRechtsb and whole numbers.
            for (int i = 0; i < jahresubcaptions.Count(); i++)
            {
                if (jahresubcaptions[i].StartsWith("°"))
                {
                    jahresubcaptions[i] = jahresubcaptions[i].Substring(1);
                    //0 - ohne Nachkommastellen
                    //1 - eine Nachkommastelle
                    //2 - zwei Nachkommastellen
                    art[i] = 2;
                }
                else if (jahresubcaptions[i].StartsWith("²"))
                {
                    jahresubcaptions[i] = jahresubcaptions[i].Substring(1);
                    art[i] = 1;
                }
                else
                {
                    art[i] = 0;
                }
            }

            // The sub-captions are converted once and reused for every year. jahresubcaptions
            // needs at least one entry, or this line throws.
            string p = DocxBodyElements.XMLConv(jahresubcaptions[0]);
            string q = "";

            if (jahresubcaptions.Count() > 1)
            {
                q = DocxBodyElements.XMLConv(jahresubcaptions[1]);
            }
            else
            {
                Single = true;
            }

            // Caption markers follow the same two-pass rule as the other builders: "°" for the
            // style, "°°" also for currency format.
            for (int i = 0; i < captions.Count(); i++)
            {
                if (captions[i].StartsWith("°"))
                {
                    captions[i] = captions[i].Substring(1);
                    cursonderf[i] = true;
                }
                else
                {
                    cursonderf[i] = false;
                }
            }

            // Rounds up when years remain after full pages. Example: 7 years give 2 pages.
            if (5 * seitenanzahl < jahre.Length)
            {
                seitenanzahl++;
            }

            // Tables go to even indices with spacing paragraphs between them.
            OpenXmlElement[] elemente = new OpenXmlElement[2 * seitenanzahl - 1];
            int gesamtcolwidth = 0;

            for (int i = 0; i < colwidth.Length; i++)
            {
                gesamtcolwidth = gesamtcolwidth + colwidth[i];
            }

            decimal faktor = 0;

            // Scales the caption widths to the caption block; widths that add up to zero make the
            // decimal division throw a DivideByZeroException.
            faktor = (decimal)firstColwidth / gesamtcolwidth;

            for (int i = 0; i < colwidth.Length; i++)
            {
                colwidth[i] = (int)(colwidth[i] * faktor);
            }

            for (int z = 0; z < seitenanzahl; z++)
            {//pro Seite einmal; pro Jahr zwei Spalten
                // Indices count sub-columns, two per year, so a page spans ten of them. Example: 7
                // years give 14 sub-columns; page 0 covers 0 to 9, page 1 covers 10 to 13, which
                // are years 5 and 6.
                int lowerindex = 10 * z;
                int higherindex = 10 * z + 9;
                if (higherindex > jahre.Count() * 2 - 1) higherindex = jahre.Count() * 2 - 1;

                // Clears the group memory per page, so each page starts with full group captions.
                for (int i = 0; i < captions.Length; i++)
                {
                    groupcaptions[i] = "";
                }


                StringBuilder sb = new StringBuilder();


                sb.Append("            <w:tblPr>");
                // (higherindex − lowerindex + 1) / 2 is the number of years on the page. Example:
                // page 1 above has 4 sub-columns, so 2 years, and with the earlier widths the
                // table is 4437 + 2 × 1800 = 8037 twips wide.
                sb.Append("                <w:tblW w:w=\"" + (firstColwidth + ((higherindex - lowerindex + 1) / 2) * yearcolwodth).ToString() + "\" w:type=\"dxa\" />");
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
                // Narrow cell margins of 10 twips, with 30 at the end side, leave more of each
                // narrow sub-column for its number.
                sb.Append("                <w:tblCellMar>");
                sb.Append("                    <w:top w:w=\"10\" w:type=\"dxa\"/>");
                sb.Append("                    <w:start w:w=\"10\" w:type=\"dxa\"/>");
                sb.Append("                    <w:bottom w:w=\"10\" w:type=\"dxa\"/>");
                sb.Append("                    <w:end w:w=\"30\" w:type=\"dxa\"/>");
                sb.Append("                </w:tblCellMar>");
                sb.Append("            </w:tblPr>");
                sb.Append("            <w:tblGrid>");
                for (int i = 0; i < colwidth.Length; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + colwidth[i].ToString() + "\" />");
                }

                // Stepping by two visits each year once: single mode adds one grid column of the
                // full year width, otherwise one column per sub-column width.
                for (int i = lowerindex; i <= higherindex; i += 2)
                {
                    if (Single == true)
                    {
                        sb.Append("                <w:gridCol w:w=\"" + yearcolwodth.ToString() + "\" />");
                    }
                    else
                    {
                        sb.Append("                <w:gridCol w:w=\"" + yearColWidths[0].ToString() + "\" />");
                        sb.Append("                <w:gridCol w:w=\"" + yearColWidths[1].ToString() + "\" />");
                    }


                }
                sb.Append("            </w:tblGrid>");

                // Kopfzeile mit den Jahren
                sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                // Caption cells in the year row are empty and have no border; the captions
                // themselves appear in the second header row.
                for (int j = 0; j < captions.Length; j++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");

                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");

                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t></w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }


                // lowerindex / 2 to higherindex / 2 turns sub-column indices back into year
                // indices. Example: sub-columns 10 to 13 give years 5 and 6.
                for (int i = lowerindex / 2; i <= higherindex / 2; i++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"" + yearcolwodth.ToString() + "\" w:type=\"dxa\" />");
                    if (Single == false)
                    {
                        // In two-column mode each year heading spans both of its grid columns
                        // through gridSpan.
                        sb.Append("                        <w:gridSpan w:val=\"2\" />");
                    }
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(jahre[i]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");

                }

                sb.Append("            </w:tr>");

                // Kopfzeile mit den Spaltenüberschriften
                sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"300\" />");
                sb.Append("                </w:trPr>");

                for (int j = 0; j < captions.Length; j++)
                {
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(captions[j]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                }

                // Second header row: captions with a thick bottom rule, then per year the
                // sub-captions p and q, or only p in single mode.
                for (int i = lowerindex / 2; i <= higherindex / 2; i++)
                {
                    if (Single == true)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"" + yearcolwodth.ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                        <w:vAlign w:val=\"center\" />");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                        sb.Append("                            <w:t>" + p + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }
                    else
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"" + yearColWidths[0].ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                        <w:vAlign w:val=\"center\" />");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                        sb.Append("                            <w:t>" + p + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"" + yearColWidths[1].ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                        <w:vAlign w:val=\"center\" />");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61bTabTextZentriert\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");
                        sb.Append("                            <w:t>" + q + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }
                }

                sb.Append("            </w:tr>");

                // Shifts sub-column indices to DataTable columns: caption values first, then two
                // columns per year. Example: 2 captions, page 0 covers columns 2 to 11.
                lowerindex = lowerindex + captions.Length;
                higherindex = higherindex + captions.Length;

                // Every row is a plain data row; a SUMME label is not drawn specially in this
                // variant.
                for (int i = 0; i < datentab.Rows.Count; i++)
                {
                    bool toplastrow = false;
                    bool firstrow = false;
                    // The first data row never draws a top rule, leaving the header's thick rule
                    // alone above it; the last row gets a dashed bottom rule.
                    if (i == 0)
                    {
                        firstrow = true;
                    }
                    if (i == datentab.Rows.Count - 1)
                    {
                        toplastrow = true;
                    }

                    sb.Append("            <w:tr w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidTr=\"006F184A\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"300\" />");
                    sb.Append("                </w:trPr>");

                    // framenecessary decides the thin top rule for this row's cells. It is set at
                    // column 0 and cleared by any grouping column whose value repeats the last
                    // shown value or is blank. It is never set again within the row, so once
                    // cleared, the remaining caption cells and all year cells stay without the
                    // rule.
                    bool framenecessary = false;
                    for (int j = 0; j < captions.Count(); j++)
                    {
                        if (j == 0)
                        {
                            framenecessary = true;
                        }
                        // The test runs before the cell is written and before groupcaptions is
                        // updated, so it compares with the value shown for an earlier row. Example
                        // with gruppierung 1: rows Bund, Bund, Land get a top rule only above
                        // Land, because the first row never has one.
                        if (j < gruppierung)
                        {
                            if (datentab.Rows[i][j].ToString() == groupcaptions[j])
                            {
                                framenecessary = false;
                            }

                            if (datentab.Rows[i][j].ToString().Trim() == "")
                            {
                                framenecessary = false;
                            }

                        }

                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"" + colwidth[j].ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        // A top rule only for rows that open a new group and are not the first
                        // data row.
                        if (framenecessary == true && firstrow == false)
                        {
                            sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        }
                        if (toplastrow == true)
                        {
                            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        }
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"" + captionstyles[j] + "\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");


                        // Grouping blanks repeated values as in the other builders, and a new
                        // value forgets the deeper columns so nested groups show again.
                        if (j < gruppierung)
                        {
                            if (datentab.Rows[i][j].ToString() == groupcaptions[j])
                            {
                                sb.Append("                            <w:t></w:t>");
                            }
                            else
                            {
                                groupcaptions[j] = datentab.Rows[i][j].ToString();

                                for (int con = j + 1; con < groupcaptions.Count(); con++)
                                {
                                    groupcaptions[con] = "";
                                }


                                    if (captionstyles[j] == "61TabText")
                                    {
                                        // In the column named by soztrsp (one-based), two long
                                        // names are abbreviated by exact match:
                                        // "Sozialversicherungsträger" becomes SV and "Gemeinden"
                                        // becomes "Gemd."; other values print in full through
                                        // XMLConv.
                                        if (j == (soztrsp - 1))
                                        {//Sozialversicherungsträger
                                            if (datentab.Rows[i][j].ToString() == "Sozialversicherungsträger")
                                            {
                                                sb.Append("	<w:t>SV</w:t>");
                                            }
                                            else if (datentab.Rows[i][j].ToString() == "Gemeinden")
                                            {
                                                sb.Append("	<w:t>Gemd.</w:t>");
                                            }
                                            else
                                            {
                                                sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                            }


                                        }
                                        else
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                        }
                                   }
                                    else
                                    {
                                        // Caption columns marked "°°" use ObjToCurrency with two
                                        // decimals; columns marked with a single "°" use
                                        // ObjToInteger.
                                        if (cursonderf[j])
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                        }
                                        else
                                        {
                                            sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                        }
                                    }




                           }
                        }
                        else
                        {
                            // Columns outside the grouping range apply the same abbreviations, so
                            // they take effect in the soztrsp column whether or not it is grouped.
                            if (captionstyles[j] == "61TabText")
                            {
                                if (j == (soztrsp - 1))
                                {//Sozialversicherungsträger
                                    if (datentab.Rows[i][j].ToString() == "Sozialversicherungsträger")
                                    {
                                        sb.Append("	<w:t>SV</w:t>");
                                    }
                                    else if (datentab.Rows[i][j].ToString() == "Gemeinden")
                                    {
                                        sb.Append("	<w:t>Gemd.</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                    }


                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.XMLConv(datentab.Rows[i][j].ToString()) + "</w:t>");
                                }

                            }
                            else
                            {
                                if (cursonderf[j])
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }
                        }



                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }

                    // Single mode: the data table holds one column per year after the captions, so
                    // the sub-column indices are halved. Example: 2 captions, page 1: lowerindex
                    // 12 and higherindex 15 give columns 7 and 8, years 5 and 6.
                    if (Single == true)
                    {//nur eine Spalte pro Jahr
                        int startpos = ((lowerindex - captions.Length) / 2) + captions.Length;
                        int endpos = ((higherindex - captions.Length) / 2) + captions.Length;

                        for (int j = startpos; j < endpos + 1; j++)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + (yearcolwodth / 2).ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            if (framenecessary == true && firstrow == false)
                            {
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            // Single-mode cells take the first sub-column's style and decimal
                            // count.
                            sb.Append("                            <w:pStyle w:val=\"" + jahrstyles[0] + "\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // Blank cells, including DBNull, become zero in the working copy, so
                            // Double.Parse below does not fail on empty text.
                            if (datentab.Rows[i][j].ToString().Trim() == "")
                            {
                                if (datentab.Rows[i][j].GetType() == typeof(String))
                                {
                                    datentab.Rows[i][j] = "0";
                                }
                                else
                                {
                                    datentab.Rows[i][j] = 0;
                                }

                            }
                            // Two decimals: percent tables print every value with " %", zero
                            // included. Otherwise the value is rounded to two places first and a
                            // result of zero prints blank. Example: 0.004 rounds to 0 and stays
                            // empty; 0.006 gives 0.01 and is printed through ObjToCurrency.
                            if (art[0] == 2)
                            {
                                if (prozent)
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + " %</w:t>");
                                }
                                else
                                {
                                    // Double.Parse reads the text in the current culture. The
                                    // rounded value only decides between blank and printed; the
                                    // printed text comes from ObjToCurrency.
                                    double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 2, MidpointRounding.AwayFromZero);



                                    if (val != 0)
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t></w:t>");
                                    }
                                }
                            }
                            else if (art[0] == 1)
                            {//Eine Nachkommastelle

                                // One decimal: the value is rounded away from zero and printed
                                // with the n1 format, which uses the current culture's separators.
                                // Example: 2.25 becomes 2.3, while 0.04 becomes 0 and prints
                                // blank.
                                double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 1, MidpointRounding.AwayFromZero);

                                if (val != 0)
                                {
                                    sb.Append("                            <w:t>" + String.Format("{0:n1}", val) + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                            }
                            else
                            {
                                // Whole numbers: a table named PersonalaufwandVbae gets
                                // two-decimal currency instead. The name is read from datatab, and
                                // the copy carries the same name.
                                if (datatab.TableName == "PersonalaufwandVbae")
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                }
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                        }
                    }
                    else
                    {
                        // Two-column mode: j steps over the first sub-column of each year, and j +
                        // 1 is the second. Example: with 2 captions, year 6 reads columns 14 and
                        // 15.
                        for (int j = lowerindex; j < higherindex + 1; j += 2)
                        {
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"" + yearColWidths[0].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            if (framenecessary == true && firstrow == false)
                            {
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            // The first sub-column uses jahrstyles[0] and the decimals in art[0].
                            sb.Append("                            <w:pStyle w:val=\"" + jahrstyles[0] + "\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // Blanks become zero here as in single mode, so the parsing below
                            // always gets text.
                            if (datentab.Rows[i][j].ToString().Trim() == "")
                            {
                                if (datentab.Rows[i][j].GetType() == typeof(String))
                                {
                                    datentab.Rows[i][j] = "0";
                                }
                                else
                                {
                                    datentab.Rows[i][j] = 0;
                                }

                            }
                            // Two-decimal rules as in single mode: percent tables print everything
                            // with " %", others blank a value that rounds to zero.
                            if (art[0] == 2)
                            {
                                if (prozent)
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + " %</w:t>");
                                }
                                else
                                {
                                    double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 2, MidpointRounding.AwayFromZero);



                                    if (val != 0)
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t></w:t>");
                                    }
                                }
                            }
                            else if (art[0] == 1)
                            {//Eine Nachkommastelle

                                // One decimal, rounded away from zero, with blank for a value that
                                // rounds to zero.
                                double val = Math.Round(Double.Parse(datentab.Rows[i][j].ToString()), 1, MidpointRounding.AwayFromZero);

                                if (val != 0)
                                {
                                    sb.Append("                            <w:t>" + String.Format("{0:n1}", val) + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                            }
                            else
                            {
                                // Whole numbers in the first sub-column: a table named Gesamtsumme
                                // Personalaufwand gets two-decimal currency. Otherwise a value
                                // printing as "0", including a blank just turned into zero, stays
                                // empty, and any other value goes to ObjToInteger.
                                if (datatab.TableName == "Gesamtsumme Personalaufwand")
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j], 2) + "</w:t>");
                                }
                                else
                                {
                                    if(datentab.Rows[i][j].ToString()=="0")
                                    {
                                        sb.Append("                            <w:t></w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(datentab.Rows[i][j], true) + "</w:t>");
                                    }
                                    
                                }

                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            // Second sub-column: yearColWidths[1], jahrstyles[1] and art[1], all
                            // of which must exist in two-column mode.
                            sb.Append("                        <w:tcW w:w=\"" + yearColWidths[1].ToString() + "\" w:type=\"dxa\" />");
                            sb.Append("                        <w:tcBorders>");
                            if (framenecessary == true && firstrow == false)
                            {
                                sb.Append("                            <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }
                            if (toplastrow == true)
                            {
                                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                            }

                            sb.Append("                        </w:tcBorders>");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00BF2141\" w:rsidRPr=\"008D42EB\" w:rsidRDefault=\"00BF2141\" w:rsidP=\"006F184A\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"" + jahrstyles[1] + "\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"008D42EB\">");

                            // Blanks in the second sub-column, at j + 1, become zero the same way.
                            if (datentab.Rows[i][j + 1].ToString().Trim() == "")
                            {
                                if (datentab.Rows[i][j + 1].GetType() == typeof(String))
                                {
                                    datentab.Rows[i][j + 1] = "0";
                                }
                                else
                                {
                                    datentab.Rows[i][j + 1] = 0;
                                }

                            }
                            // The same two-decimal and one-decimal rules as the first sub-column,
                            // applied with art[1].
                            if (art[1] == 2)
                            {
                                if (prozent)
                                {
                                    sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j + 1], 2) + " %</w:t>");
                                }
                                else
                                {
                                    double val = Math.Round(Double.Parse(datentab.Rows[i][j + 1].ToString()), 2, MidpointRounding.AwayFromZero);


                                    if (val != 0)
                                    {
                                        sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j + 1], 2) + "</w:t>");
                                    }
                                    else
                                    {
                                        sb.Append("                            <w:t></w:t>");
                                    }
                                }
                            }
                            else if (art[1] == 1)
                            {//Eine Nachkommastelle

                                double val = Math.Round(Double.Parse(datentab.Rows[i][j + 1].ToString()), 1, MidpointRounding.AwayFromZero);

                                if (val != 0)
                                {
                                    sb.Append("                            <w:t>" + String.Format("{0:n1}", val) + "</w:t>");
                                }
                                else
                                {
                                    sb.Append("                            <w:t></w:t>");
                                }
                            }
                            else
                            {
                                // With no decimal marker the second sub-column still uses
                                // ObjToCurrency with two decimals, while the first uses
                                // ObjToInteger.
                                sb.Append("                            <w:t>" + DocxBodyElements.ObjToCurrency(datentab.Rows[i][j + 1], 2) + "</w:t>");
                            }

                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");

                        }
                    }



                    sb.Append("            </w:tr>");
                }


                // Each page becomes a Table, with spacing paragraphs only between pages.
                elemente[2 * z] = new Table();

                elemente[2 * z].InnerXml = sb.ToString();

                if (z < seitenanzahl - 1)
                {
                    // Clearance einfügen.

                    elemente[2 * z + 1] = DocxBodyElements.WFAParagraphClearance("09Abstand");
                }

            }

            return (elemente);
        }

    }
}
