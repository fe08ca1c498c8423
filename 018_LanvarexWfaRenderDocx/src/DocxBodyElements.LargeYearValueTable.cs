/*
 * Builds WordprocessingML fragments for a year-by-value table, plus styled text paragraphs,
 * section-break paragraphs and number-to-text helpers. The table is built in two phases that share
 * static state (tmpTab, tausend, imAnhang, tabheader, tabdescription, anderejahre,
 * LargeValueFirstRow). First, LargeYearValueTableHeader with generate false creates a DataTable
 * whose first row holds the years. LargeYearValueTableRow and YearValueTableEmptyRow with generate
 * false then append data rows and return empty strings. LargeYearValueTableFooter pads or totals
 * the columns, cuts them into blocks of five, renders each block as its own Table by calling the
 * header and row methods again with generate true, and finally clears the shared state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;

namespace Lanvarex.Wfa.RenderDocx
{
    /// <summary>
    /// Hilfsklasse um AstaTabellen zu erzeugen, Paragraphen, und Vorspannblöcke mit unterschiedlichen Abständen
    /// </summary>
    public static partial class DocxBodyElements
    {
        /// <summary>
        /// Either records a zero-filled marker row in the pending table or returns the XML of a
        /// table row with a description cell and empty value cells. A table is pending only between
        /// LargeYearValueTableHeader(generate false) and LargeYearValueTableFooter.
        /// </summary>
        public static string YearValueTableEmptyRow(string Description, int colcount, bool generate = false)
        {
            StringBuilder sb = new StringBuilder();
            int cols = colcount;
            // Falls generate nicht angegeben ist soll IMMER in die temporäre Tabelle geschrieben werden
            if ((generate == false) && (tmpTab != null))
            {
                cols = 5;
                // The description goes into column 0 and the marker "emptybold" into column 1, the
                // same two slots LargeYearValueTableRow fills. colcount zeros follow from index 2,
                // so colcount must not exceed the number of value columns the header created, or
                // the DataRow indexer throws.
                DataRow dr = tmpTab.NewRow();
                dr[0] = Description;
                dr[1] = "emptybold";
                for (int i = 0; i < colcount; i++)
                {
                    dr[i + 2] = 0;
                }
                tmpTab.Rows.Add(dr);
                // The empty string tells the caller the row was collected rather than rendered.
                return "";
            }
            else
            {
                // Rendering branch, also taken when generate is false but no table is pending.
                // Cell widths are fixed here at 2535 and 1200 twips instead of coming from a width
                // array.
                sb.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"284\"/>");
                sb.Append("        </w:trPr>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"61TabText\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("              <w:t>" + XMLConv(Description) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                // With a dashed bottom border, one empty cell is written per colcount, each
                // holding a single space.
                for (int i = 0; i < cols; i++)
                {
                    sb.Append("        <w:tc>");
                    sb.Append("          <w:tcPr>");
                    sb.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
                    sb.Append("            <w:tcBorders>");
                    sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                    sb.Append("            </w:tcBorders>");
                    sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                    sb.Append("            <w:noWrap/>");
                    sb.Append("          </w:tcPr>");
                    sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                    sb.Append("            <w:pPr>");
                    sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                    sb.Append("              <w:rPr>");
                    sb.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                    sb.Append("              </w:rPr>");
                    sb.Append("            </w:pPr>");
                    sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                    sb.Append("              <w:rPr>");
                    sb.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                    sb.Append("              </w:rPr>");
                    sb.Append("              <w:t> </w:t>");
                    sb.Append("            </w:r>");
                    sb.Append("          </w:p>");
                    sb.Append("        </w:tc>");
                }
                sb.Append("      </w:tr>");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Eine Zeile im Text als Aufzählung mit Tabs, falls dort ein Minus am Anfang steht
        /// </summary>
        /// <param name="Text"></param>
        /// <returns>Die Zeile als OpenXML-Paragaph</returns>
        public static Paragraph ErlTextAufzaehlung(string Text, bool makeParagraphs)
        {
            StringBuilder sb = new StringBuilder();
            //Leere Absätze bleiben leer
            if (Text.Trim() != "")
            {
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"85ErlAufzaehlg\"/>");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"85ErlAufzaehlg\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sb.Append("                <w:rPr>");
                sb.Append("                  <w:rStyle w:val=\"85ErlAufzaehlg\"/>");
                sb.Append("                </w:rPr>");
                sb.Append("                <w:t xml:space=\"preserve\">-</w:t>");
                sb.Append("            </w:r>");
                sb.Append("            <w:r w:rsidR=\"001F51D1\">");
                sb.Append("                <w:tab />");
                sb.Append("            </w:r>");
                sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"85ErlAufzaehlg\"/>");
                sb.Append("              </w:rPr>");
                // makeParagraphs selects which converter, XMLConv or XMLConvNoParagraphs, escapes
                // the trimmed text before it goes into w:t.
                if (makeParagraphs) sb.Append("              <w:t xml:space=\"preserve\">" + XMLConv(Text.Trim()) + "</w:t>");
                else sb.Append("              <w:t xml:space=\"preserve\">" + XMLConvNoParagraphs(Text.Trim()) + "</w:t>");
                sb.Append("            </w:r>");
                // The string holds only pPr and runs, with no enclosing w:p, because InnerXml
                // replaces the content of the Paragraph object that already forms that element.
                Paragraph newpara = new Paragraph();
                newpara.InnerXml = sb.ToString();
                return newpara;
            }
            else return WFAParagraphClearance("09Abstand");
        }

        /// <summary>
        /// Eine einzelne Zeile im Text erzeugen
        /// </summary>
        /// <param name="Text"></param>
        /// <returns>Die Zeile al OpenXML-Paragraph</returns>
        public static Paragraph ErlText(string Text)
        {
            // Same pattern as ErlTextAufzaehlung but without dash and tab, in style 83ErlText.
            // Blank text gives the 09Abstand spacer, and null throws at Trim.
            StringBuilder sb = new StringBuilder();
            //Leere Absätze bleiben leer
            if (Text.Trim() != "")
            {
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"83ErlText\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"83ErlText\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("              <w:t>" + XMLConv(Text.Trim()) + "</w:t>");
                sb.Append("            </w:r>");
                Paragraph newpara = new Paragraph();
                newpara.InnerXml = sb.ToString();
                return newpara;
            }
            else return WFAParagraphClearance("09Abstand");
        }



        /// <summary>
        /// Header einer Tabelle mit Jahreszahlen in horizontalem Layout im Hochformat
        /// </summary>
        /// <param name="Years">Array mit den Jahreszahlen, -1 = GESAMT, wobei die Reihenfole beibehalten wird</param>
        /// <param name="yearColwidths">Array mit den Spaltenbreiten, an erster Stelle die Breite der Benennung</param>
        /// <param name="header"></param>
        /// <returns></returns>
        public static string LargeYearValueTableHeader(int[] Years, int[] yearColwidths, string header = "", bool generate = false, bool headerrechtsb = true, bool runden = false, bool ImAnhang = false)
        {
            // Works in two modes. With generate false it starts a new pending table and returns
            // "". With generate true it returns tblPr, tblGrid and the header row as XML, with no
            // w:tbl wrapper, for the footer to put into Table.InnerXml.
            StringBuilder sb;
            int years = Years.Count();
            // Only the first two entries of yearColwidths are read: index 0 is the label column
            // width and index 1 is the width of every year column. An array shorter than two
            // throws.
            int firstcols = yearColwidths[0];
            int colWidth = yearColwidths[1];

            sb = new StringBuilder();
            // Collection mode saves the formatting options into static fields because the footer
            // later renders the table without receiving them again.
            if (generate == false)
            {
                tausend = runden;
                imAnhang = ImAnhang;
                tabheader = header;
                tabdescription = "";
                // Any previously pending table is discarded. The layout is column 0 "type", column
                // 1 "description", then one double column per year. The footer relies on value
                // columns starting at index 2.
                tmpTab = new DataTable();
                tmpTab.Columns.Add("type", typeof(string));
                tmpTab.Columns.Add("description", typeof(string));
                for (int i = 0; i < Years.Count(); i++)
                {
                    tmpTab.Columns.Add("Value" + i.ToString(), typeof(double));
                }
                // The years become row 0, stored as doubles from index 2. Data rows therefore
                // start at index 1, which is why the footer skips row 0 for data and reads the
                // years from it.
                DataRow dr = tmpTab.NewRow();
                dr[0] = "header";
                dr[1] = "bold";
                for (int i = 0; i < Years.Count(); i++)
                {
                    dr[i + 2] = Years[i];
                }
                tmpTab.Rows.Add(dr);
                // Thousand mode is also switched on when the header contains "TSD."
                // (case-insensitive) together with "€", even if runden is false. tausend switches
                // row values to integer formatting and rounds totals to whole numbers.
                if (header.ToUpper().Contains("TSD."))
                {
                    if (header.Contains("€"))
                    {
                        tausend = true;
                    }
                }
                // The value 32767 marks an "other years" column. The footer clears anderejahre
                // again.
                foreach (int ah in Years)
                {
                    if (ah == 32767) anderejahre = true;
                }
                return "";
            }
            else
            {
                sb.Append("            <w:tblPr>");
                // Example: widths {2535, 1200} and five years give 2535 + 5 × 1200 = 8535 twips,
                // matching the fixed layout and the grid columns below.
                int width = firstcols + (years * colWidth);
                sb.Append("                <w:tblW w:w=\"" + width.ToString() + "\" w:type=\"dxa\" />");
                sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                sb.Append("                <w:tblCellMar>");
                sb.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
                sb.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
                sb.Append("                </w:tblCellMar>");
                sb.Append("                <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\" />");
                sb.Append("            </w:tblPr>");
                sb.Append("            <w:tblGrid>");
                sb.Append("                <w:gridCol w:w=\"" + firstcols.ToString() + "\" />");
                for (int i = 0; i < years; i++)
                {
                    sb.Append("                <w:gridCol w:w=\"" + colWidth.ToString() + "\" />");
                }
                sb.Append("            </w:tblGrid>");

                //Header
                sb.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"284\"/>");
                sb.Append("        </w:trPr>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"" + firstcols.ToString() + "\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"bottom\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                sb.Append("            <w:pPr>");
                // headerrechtsb chooses between the right-aligned style 61aTabTextRechtsb and the
                // plain 61TabText for the label cell. The same choice is repeated for paragraph,
                // paragraph run and text run.
                if (headerrechtsb)
                {
                    sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                }
                else
                {
                    sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                }
                sb.Append("              <w:rPr>");
                if (headerrechtsb)
                {
                    sb.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                }
                else
                {
                    sb.Append("                <w:rStyle w:val=\"61TabText\"/>");
                }
                sb.Append("              </w:rPr>");
                sb.Append("            </w:pPr>");
                // The label comes from the static tabheader, not from the header parameter. The
                // footer passes "" but still shows the label saved during collection, so every
                // block it renders repeats that label.
                if (tabheader != "")
                {
                    sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                    sb.Append("              <w:rPr>");
                    if (headerrechtsb)
                    {
                        sb.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                    }
                    else
                    {
                        sb.Append("                <w:rStyle w:val=\"61TabText\"/>");
                    }
                    sb.Append("              </w:rPr>");
                    sb.Append("              <w:t>" + XMLConv(tabheader) + "</w:t>");
                    sb.Append("            </w:r>");
                }
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                for (int i = 0; i < years; i++)
                {
                    sb.Append("        <w:tc>");
                    sb.Append("          <w:tcPr>");
                    sb.Append("            <w:tcW w:w=\"" + colWidth.ToString() + "\" w:type=\"dxa\"/>");
                    sb.Append("            <w:tcBorders>");
                    sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                    sb.Append("            </w:tcBorders>");
                    sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                    sb.Append("            <w:noWrap/>");
                    sb.Append("            <w:vAlign w:val=\"center\"/>");
                    sb.Append("          </w:tcPr>");
                    sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                    sb.Append("            <w:pPr>");
                    // imAnhang, saved during collection, switches the year cells from
                    // right-aligned to centered style.
                    if (imAnhang == false)
                    {
                        sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                    }
                    else
                    {
                        sb.Append("              <w:pStyle w:val=\"61bTabTextZentriert\"/>");
                    }

                    sb.Append("              <w:rPr>");
                    if (imAnhang == false)
                    {
                        sb.Append("              <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                    }
                    else
                    {
                        sb.Append("              <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                    }
                    sb.Append("              </w:rPr>");
                    sb.Append("            </w:pPr>");
                    sb.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                    sb.Append("              <w:rPr>");
                    if (imAnhang == false)
                    {
                        sb.Append("              <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                    }
                    else
                    {
                        sb.Append("              <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                    }
                    sb.Append("              </w:rPr>");

                    // Any negative year prints "Gesamt" (the footer uses -1 for its total column),
                    // 32767 prints "Andere Jahre", and every other value prints as a number.
                    if (Years[i] < 0) sb.Append("              <w:t>Gesamt</w:t>");
                    else if (Years[i] == 32767) sb.Append("              <w:t>Andere Jahre</w:t>");
                    else sb.Append("              <w:t>" + Years[i].ToString() + "</w:t>");
                    sb.Append("            </w:r>");
                    sb.Append("          </w:p>");
                    sb.Append("        </w:tc>");
                }
                sb.Append("      </w:tr>");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Either appends the values to the pending table or returns one row of XML. The row has a
        /// description cell of width yearColWidths[0] and one cell of width yearColWidths[1] per
        /// value.
        /// </summary>
        public static string LargeYearValueTableRow(string Description, double[] TableValues, int[] yearColWidths, bool generate = false,
            bool vbae = false, bool unten = true)
        {
            StringBuilder sb;
            int years = TableValues.Count();
            bool hasValues = false;
            double num;
            int firstcols = yearColWidths[0];
            int colWidth = yearColWidths[1];

            // hasValues becomes true as soon as any value differs from zero.
            foreach (double d in TableValues)
            {
                if (d != 0.0)
                {
                    hasValues = true;
                }
            }
            // With generate false, an all-zero row is dropped before it reaches the pending table,
            // so the footer never sees it. With generate true it still renders, and its cells come
            // out blank where ObjToCurrency suppresses zero.
            if (hasValues == false)
            {
                if (generate == false) return "";
            }
            sb = new StringBuilder();
            if ((generate == false) && (tmpTab != null))
            {
                // Column 0 gets the description and column 1 the marker "single". TableValues must
                // have no more entries than the header created value columns.
                DataRow dr = tmpTab.NewRow();
                dr[0] = Description;
                dr[1] = "single";
                for (int i = 0; i < TableValues.Count(); i++)
                {
                    dr[i + 2] = TableValues[i];
                }
                tmpTab.Rows.Add(dr);
                return "";
            }
            else
            {
                // Rendering branch, also used when generate is false but nothing is pending.
                sb.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"284\"/>");
                sb.Append("        </w:trPr>");
                //Benennung
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"" + firstcols.ToString() + "\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                // Border sizes are in eighths of a point. The first row after a header gets a 1.5
                // pt solid top line, a row described exactly "GESAMTSUMME" (case-sensitive) a 1 pt
                // solid line, and every other row a 0.5 pt dashed line.
                if (LargeValueFirstRow)
                {
                    sb.Append("              <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                }
                else
                {
                    if (Description == "GESAMTSUMME")
                    {
                        sb.Append("              <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\"/>");
                    }
                    else
                    {
                        sb.Append("              <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                    }
                }
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"00CF3168\">");
                sb.Append("              <w:t>" + XMLConv(Description) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                for (int i = 0; i < years; i++)
                {
                    sb.Append("        <w:tc>");
                    sb.Append("          <w:tcPr>");
                    sb.Append("            <w:tcW w:w=\"" + colWidth.ToString() + "\" w:type=\"dxa\"/>");
                    sb.Append("            <w:tcBorders>");
                    if (LargeValueFirstRow)
                    {
                        sb.Append("              <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                    }
                    else
                    {
                        if (Description == "GESAMTSUMME")
                        {
                            sb.Append("              <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\"/>");
                        }
                        else
                        {
                            sb.Append("              <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                        }
                    }
                    sb.Append("            </w:tcBorders>");
                    sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                    sb.Append("            <w:noWrap/>");
                    sb.Append("          </w:tcPr>");
                    sb.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                    sb.Append("            <w:pPr>");
                    sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                    sb.Append("            </w:pPr>");
                    sb.Append("            <w:r w:rsidRPr=\"00CF3168\">");
                    // Formatting: normally two decimals via ObjToCurrency. In thousand mode,
                    // ObjToIntegerNoZeroes is used instead. With vbae, the value is first rounded
                    // to two decimals away from zero.
                    if (vbae == false)
                    {
                        if (tausend == false)
                        {
                            sb.Append("              <w:t>" + ObjToCurrency(TableValues[i]) + "</w:t>");
                        }
                        else
                        {
                            sb.Append("              <w:t>" + ObjToIntegerNoZeroes(TableValues[i], false) + "</w:t>");
                        }
                    }
                    else
                    {
                        // Example: 0.125 × 100 = 12.5, which rounds away from zero to 13, then 13
                        // / 100 = 0.13 before formatting.
                        num = Math.Round((TableValues[i] * 100), MidpointRounding.AwayFromZero) / 100;
                        string s = ObjToCurrency(num);
                        sb.Append("              <w:t>" + s + "</w:t>");
                    }
                    sb.Append("            </w:r>");
                    sb.Append("          </w:p>");
                    sb.Append("        </w:tc>");
                }
                // Clearing the flag after the first rendered row means only that row gets the
                // heavy top line. The footer sets it to true again before each block's header.
                LargeValueFirstRow = false;
                sb.Append("      </w:tr>");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Sorgt dafür dass die Tabelle vollständig gefüllt wird, nach unten muss sie dann mit LargeYearValues
        /// abgeschlossen werden
        /// </summary>
        /// <param name="DataRows"></param>
        public static List<OpenXmlElement> LargeYearValueTableFooter(int[] yearColWidths, bool headerrechtsb = true, bool gesamt = false, bool vbae = false, bool auffuellen = true)
        {
            // Turns the pending table into a list of Table elements of at most five value columns
            // each, with 09Abstand spacer paragraphs between them. It then clears the pending
            // state. It expects LargeYearValueTableHeader(generate false) to have run first, since
            // tmpTab is dereferenced without a null check.
            StringBuilder sb;
            int loopcols;
            bool hasData = false;
            bool checker = false;
            List<OpenXmlElement> arr = new List<OpenXmlElement>();
            // Seven columns are the two marker columns plus five values, that is, one full block.
            // With gesamt the target is six, so the total column added later brings the count to
            // seven.
            int maxcols = 7;

            if (gesamt == true)
            {
                maxcols = 6;
            }
            anderejahre = false;

            // Padding applies only when there are fewer columns than the target, tabdescription is
            // blank and auffuellen is set. Example: years {2020, 2021, 2022} without gesamt give 5
            // columns, so two columns are added with header years 2023 and 2024 and zeros in every
            // data row.
            if ((tmpTab.Columns.Count < maxcols) && (tabdescription.Trim() == "") && (auffuellen == true))
            {
                for (int i = tmpTab.Columns.Count; i < maxcols; i++)
                {
                    // The name is built from the current count minus one. For example, with five
                    // columns the new column is "Value4" at index 5. Names stay unique, although
                    // they do not match the value index.
                    tmpTab.Columns.Add("Value" + (tmpTab.Columns.Count - 1).ToString(), typeof(double));
                    foreach (DataRow dr in tmpTab.Rows)
                    {
                        dr[i] = 0;
                    }
                    // Each padded header year is the previous header value plus one, read back by
                    // parsing the stored double's text.
                    tmpTab.Rows[0][i] = int.Parse(tmpTab.Rows[0][i - 1].ToString()) + 1;
                }
            }
            //Derzeit können alle an die Methode übergebenen Jahre + Eine negative Gesamt-Zahl importiert werden
            if (gesamt == true)
            {
                // The total column is added after any padding. Its header value -1 makes
                // LargeYearValueTableHeader print "Gesamt".
                tmpTab.Columns.Add("Value" + (tmpTab.Columns.Count - 1).ToString(), typeof(double));
                tmpTab.Rows[0][tmpTab.Columns.Count - 1] = -1;
                bool firstrun = true;
                foreach (DataRow dr in tmpTab.Rows)
                {
                    if (firstrun == true)
                    {
                        firstrun = false;
                    }
                    else
                    {
                        //Gesamt-Summe bilden
                        double total = 0;
                        // Each row sums indices 2 to Count-2, which leaves out the new total
                        // column itself. Each addend is rounded before adding: to whole numbers in
                        // thousand mode, otherwise to two decimals.
                        for (int i = 2; i < tmpTab.Columns.Count - 1; i++)
                        {
                            if (vbae == false)
                            {
                                total += tausend ? Math.Round(double.Parse(dr[i].ToString()), MidpointRounding.AwayFromZero) : Math.Round(double.Parse(dr[i].ToString()), 2, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                // With vbae, values are summed in tenths. For example, 1.26 and
                                // 2.34 become 12.6 → 13 and 23.4 → 23, which add to 36 and are
                                // stored as 3.6.
                                total += Math.Round(double.Parse(dr[i].ToString()) * 10, MidpointRounding.AwayFromZero);
                            }
                        }
                        if (vbae == false)
                        {
                            dr[tmpTab.Columns.Count - 1] = total;
                        }
                        else
                        {
                            dr[tmpTab.Columns.Count - 1] = (total / 10);
                        }
                    }
                }
            }
            // A table holding only the header row renders nothing and goes straight to the reset
            // in the else branch.
            if (tmpTab.Rows.Count > 1)
            {
                for (int i = 1; i < tmpTab.Rows.Count; i++)
                {
                    // Any data row counts as data unless its column 1 holds "bold+null". The
                    // markers written here are "single" and "emptybold", so any collected row
                    // counts.
                    if (tmpTab.Rows[i][1].ToString() != "bold+null") hasData = true;
                }
                // This return happens before the static state is cleared further down.
                if (hasData == false) return arr;
                // This is the number of full five-column blocks. For example, 5 value columns give
                // 1 block, and 12 give 2 blocks with 2 columns left for the remainder block below.
                loopcols = (tmpTab.Columns.Count - 2) / 5;
                sb = new StringBuilder();
                for (int l = 0; l < loopcols; l++)
                {
                    // checker records whether the block's first header cell holds a string. In
                    // that case header cells go into cols2 and row values are parsed from text
                    // instead of being cast.
                    if (tmpTab.Rows[0][l * 5 + 2].GetType() == typeof(string))
                    {
                        checker = true;
                    }
                    else checker = false;

                    int[] cols = new int[5];
                    string[] cols2 = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        if (checker == true)
                        {
                            cols2[i] = tmpTab.Rows[0][i + l * 5 + 2].ToString();
                        }
                        else
                        {
                            cols[i] = int.Parse(tmpTab.Rows[0][i + l * 5 + 2].ToString());
                        }
                    }
                    // The flag is set before the header so that the first data row of each block
                    // gets the heavy top border. generate true keeps the header call from starting
                    // a new pending table.
                    LargeValueFirstRow = true;
                    sb.Append(LargeYearValueTableHeader(cols, yearColWidths, "", true, headerrechtsb));
                    for (int i = 1; i < tmpTab.Rows.Count; i++)
                    {
                        double[] values = new double[5];
                        for (int j = 0; j < 5; j++)
                        {
                            if (checker == true)
                            {
                                values[j] = double.Parse(tmpTab.Rows[i][j + l * 5 + 2].ToString());
                            }
                            else
                            {
                                values[j] = (double)tmpTab.Rows[i][j + l * 5 + 2];
                            }
                        }
                        // Rows are rendered with generate true. This way zero rows still appear,
                        // and nothing is appended to tmpTab while its rows are being read.
                        sb.Append(LargeYearValueTableRow(tmpTab.Rows[i][0].ToString(), values, yearColWidths, true, vbae));
                    }
                    // The built string of tblPr, grid and rows becomes the content of a new Table.
                    Table addable = new Table();
                    addable.InnerXml = sb.ToString();
                    arr.Add(addable);
                    sb = new StringBuilder();
                    // A spacer paragraph goes between full blocks but not after the last one. The
                    // remainder block adds its own spacer.
                    if (l < loopcols - 1)
                    {
                        Paragraph p = new Paragraph();
                        sb.Append("	      <w:pPr>");
                        sb.Append("	        <w:pStyle w:val=\"09Abstand\"/>");
                        sb.Append("	        <w:rPr>");
                        sb.Append("	          <w:rStyle w:val=\"993Fett\"/>");
                        sb.Append("	        </w:rPr>");
                        sb.Append("	      </w:pPr>");
                        p.InnerXml = sb.ToString();
                        sb = new StringBuilder();
                        arr.Add(p);
                    }
                }
                // Leftover value columns form a narrower final table. Its spacer is added even
                // when no full block came before it, for example with three value columns and
                // auffuellen false.
                if ((loopcols * 5) < (tmpTab.Columns.Count - 2))
                {
                    Paragraph p = new Paragraph();
                    sb.Append("	      <w:pPr>");
                    sb.Append("	        <w:pStyle w:val=\"09Abstand\"/>");
                    sb.Append("	        <w:rPr>");
                    sb.Append("	          <w:rStyle w:val=\"993Fett\"/>");
                    sb.Append("	        </w:rPr>");
                    sb.Append("	      </w:pPr>");
                    p.InnerXml = sb.ToString();
                    sb = new StringBuilder();
                    arr.Add(p);
                    int[] cols = new int[tmpTab.Columns.Count - 2 - (loopcols * 5)];
                    for (int i = 0; i < (tmpTab.Columns.Count - 2 - (loopcols * 5)); i++)
                    {
                        cols[i] = int.Parse(tmpTab.Rows[0][i + loopcols * 5 + 2].ToString());
                    }
                    LargeValueFirstRow = true;
                    sb.Append(LargeYearValueTableHeader(cols, yearColWidths, "", true, headerrechtsb));
                    for (int i = 1; i < tmpTab.Rows.Count; i++)
                    {
                        double[] values = new double[tmpTab.Columns.Count - 2 - (loopcols * 5)];
                        for (int j = 0; j < (tmpTab.Columns.Count - 2 - (loopcols * 5)); j++)
                        {
                            // Unlike the checker path of full blocks, values here are cast
                            // directly to double.
                            values[j] = (double)tmpTab.Rows[i][j + loopcols * 5 + 2];
                        }
                        sb.Append(LargeYearValueTableRow(tmpTab.Rows[i][0].ToString(), values, yearColWidths, true, vbae));
                    }
                    Table addable = new Table();
                    addable.InnerXml = sb.ToString();
                    sb = new StringBuilder();
                    arr.Add(addable);
                }
                // The reset lets the next table start clean. imAnhang, anderejahre and
                // LargeValueFirstRow are not touched here.
                tmpTab = null;
                tausend = false;
                tabheader = "";
                tabdescription = "";
                return arr;
            }
            else
            {
                tmpTab = null;
                tausend = false;
                tabheader = "";
                tabdescription = "";
                return arr;
            }
        }



        /// <summary>
        /// Einen Paragraphen erzeugen, welcher den fortlaufenden Abschnitt im Hochformat-Layout abschließt
        /// Das Ende zeigt das Ende vom Vorspann-Layout an und geht mit den Erläuterungen weiter
        /// Er muss vor einem Querformat-Abschnitt stehen, links löst das Probleme im Layput (alle Spaltenwerte erscheinen in einer Zeile)
        /// Der Paragraph ist aber trotz des Umbruches leer und kostet somit nicht viel Platz
        /// </summary>
        /// <returns></returns>
        public static Paragraph ParaHochformat()
        {
            // Returns an empty paragraph whose pPr holds a sectPr. In WordprocessingML, such a
            // paragraph ends a section and describes the content before it, so this closes a
            // portrait section of 11906 × 16838 twips in style 09Abstand.
            StringBuilder sb = new StringBuilder();
            sb.Append("      <w:pPr ");
            sb.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
            sb.Append("        <w:pStyle w:val=\"09Abstand\"/>");
            sb.Append("        <w:sectPr>");
            sb.Append("          <w:pgSz w:w=\"11906\" w:h=\"16838\" w:code=\"9\"/>");
            sb.Append("          <w:cols w:space=\"708\"/>");
            sb.Append("          <w:docGrid w:linePitch=\"360\"/>");
            sb.Append("        </w:sectPr>");
            sb.Append("      </w:pPr>");
            Paragraph p = new Paragraph();
            p.InnerXml = sb.ToString();
            sb.Clear();
            return p;
        }



        /// <summary>
        /// Einen Paragraphen erzeugen, welcher den fortlaufenden Abschnitt im Querformat-Layout abschließt
        /// Alternierende Nutzung des Layouts mit einem Abschnitt, in welchem kein besonderes Layout benötigt wird
        /// ist somit möglich
        /// </summary>
        /// <returns></returns>
        public static Paragraph ParaQuerformat()
        {
            // Same as ParaHochformat, but width and height are swapped and orient is set to
            // landscape. Content since the previous section break therefore becomes a landscape
            // section.
            StringBuilder sb = new StringBuilder();
            sb.Append("      <w:pPr ");
            sb.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
            sb.Append("        <w:pStyle w:val=\"09Abstand\"/>");
            sb.Append("        <w:sectPr>");
            sb.Append("          <w:pgSz w:w=\"16838\" w:h=\"11906\" w:orient=\"landscape\" w:code=\"9\"/>");
            sb.Append("          <w:cols w:space=\"708\"/>");
            sb.Append("          <w:docGrid w:linePitch=\"360\"/>");
            sb.Append("        </w:sectPr>");
            sb.Append("      </w:pPr>");
            Paragraph p = new Paragraph();
            p.InnerXml = sb.ToString();
            sb.Clear();
            return p;
        }

        /// <summary>
        /// PlatzterHalter um an einer Eingbabe-Tabelle ein XMLConv an jeden String zu hängen
        /// </summary>
        /// <param name="table"></param>
        private static void XMLConfDataTable(DataTable table)
        {
            // Rewrites every cell of each string-typed column in place with XMLConv of its text. A
            // DBNull cell becomes XMLConv of an empty string, and other columns are left
            // unchanged.
            foreach (DataColumn column in table.Columns)
            {
                if (column.DataType == typeof(string))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        row[column.Ordinal] = XMLConv(row[column.Ordinal].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Parses the input's text as a double in the current culture and formats it with group
        /// separators and nachkommaStellen decimals. With comma decimals and point grouping, 1234.5
        /// gives "1.234,50". Empty text, including DBNull, returns "". A null input throws at
        /// ToString.
        /// </summary>
        public static string ObjToCurrency(object input, int nachkommaStellen = 2)
        {
            string output = "";

            double num;
            if (input.ToString() != "")
            {
                num = double.Parse(input.ToString());
                output += string.Format("{0:n" + nachkommaStellen.ToString() + "}", num);
                // Only the exact text "0,00" is suppressed to "". Zero formatted with any other
                // precision, such as "0,000", is returned as is.
                if (output == "0,00") { return ""; } else { return output; }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Overwrites, in every row, each column listed in cols with formatted text: ObjToCurrency
        /// output with nachkomma, otherwise ObjToInteger output. The cells receive strings.
        /// </summary>
        public static void TabRowToCurrency(DataTable tab, int[] cols, bool nachkomma = true, int nachkommaStellen = 2)
        {
            for (int i = 0; i < cols.Count(); i++)
            {
                foreach (DataRow dr in tab.Rows)
                {
                    if (nachkomma)
                    {
                        dr[cols[i]] = DocxBodyElements.ObjToCurrency(dr[cols[i]], nachkommaStellen);
                    }
                    else
                    {
                        dr[cols[i]] = DocxBodyElements.ObjToInteger(dr[cols[i]]);
                    }
                }
            }
        }

        /// <summary>
        /// Never throws for null, empty or unparseable input, returning 0 in each of these cases.
        /// Otherwise returns the value parsed in the current culture.
        /// </summary>
        public static double ObjToDouble(object input)
        {
            double test;
            if (input == null)
            {
                return 0;
            }
            else if (input.ToString() == "")
            {
                return 0;
            }
            else if (double.TryParse(input.ToString(), out test) == false)
            {
                return 0;
            }
            else return test;
        }

        /// <summary>
        /// Parses the text, optionally rounds it to a whole number away from zero, formats it with
        /// the default "n" pattern, then cuts the last three characters when the result contains a
        /// comma. Empty text returns "".
        /// </summary>
        public static string ObjToInteger(object input, bool runden = false)
        {
            if (input.ToString() != "")
            {
                string output; double num = double.Parse(input.ToString());
                if (runden) num = Math.Round(num, 0, MidpointRounding.AwayFromZero);
                output = string.Format("{0:n}", num);
                // Example: 1234.56 formats as "1.234,56", which becomes "1.234", cut off rather
                // than rounded. With runden, the value becomes 1235, which formats as "1.235,00"
                // and becomes "1.235". Zero gives "0,00", which becomes "0".
                if (output.Contains(",")) output = output.Substring(0, output.Length - 3);
                return output;
            }
            else
            {
                return "";
            }
        }
    }
}
