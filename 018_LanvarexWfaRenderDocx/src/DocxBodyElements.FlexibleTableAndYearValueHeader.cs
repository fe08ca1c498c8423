/*
 * Builds WordprocessingML table markup by appending XML text to a StringBuilder, and either
 * returns it as a parsed OpenXml Table (the three-column table) or as a string (the year-value
 * headers). The year-value header methods work in two phases that share static state. A call with
 * generate false records the header text, a column caption, the tausend flag and a one-row
 * DataTable in tmpTab, then returns an empty string. A later call with generate true emits table
 * properties, grid and a header row from that stored state, so the phases must run in that order.
 * GetQuestion separately reads a trimmed, non-blank answer from a questionnaire element.
 */
namespace Lanvarex.Wfa.RenderDocx
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Text;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Wordprocessing;

    /// <summary>
    /// The doc x body elements.
    /// </summary>
    public static partial class DocxBodyElements
    {
        /// <summary>
        /// The render table flexible three column.
        /// </summary>
        /// <param name="tab">
        /// The tab.
        /// </param>
        /// <param name="headerColumn1">
        /// The header column 1.
        /// </param>
        /// <param name="headerColumn2">
        /// The header column 2.
        /// </param>
        /// <param name="headerColumn3">
        /// The header column 3.
        /// </param>
        /// <returns>
        /// The <see cref="Table"/>.
        /// </returns>
        public static Table RenderTableFlexibleThreeColumn(DataTable tab, string headerColumn1, string headerColumn2, string headerColumn3)
        {
            // The markup has no w:tbl wrapper because it becomes the InnerXml of the Table created
            // at the end, so it must hold only table children (tblPr, tblGrid, tr) in that order.
            StringBuilder sbxml = new StringBuilder();
            // Width 0 with type auto leaves the table width to the grid columns declared below.
            sbxml.Append("            <w:tblPr>");
            sbxml.Append("                <w:tblW w:w=\"0\" w:type=\"auto\" />");
            // All table-level borders are switched off, so the only visible lines are the per-cell
            // borders set in each row.
            sbxml.Append("                <w:tblBorders>");
            sbxml.Append("                    <w:top w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                    <w:left w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                    <w:bottom w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                    <w:right w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                    <w:insideH w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                    <w:insideV w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                </w:tblBorders>");
            // Fixed layout makes Word keep the grid widths instead of resizing columns to fit
            // their text.
            sbxml.Append("                <w:tblLayout w:type=\"fixed\" />");
            // These tblLook flags say which conditional parts of a table style apply (first row
            // and first column on, vertical banding off).
            sbxml.Append("                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
            sbxml.Append("            </w:tblPr>");
            sbxml.Append("            <w:tblGrid>");
            // Column widths are in twentieths of a point: 3369 + 2126 + 3118 = 8613 twips, about
            // six inches in all. Each cell's tcW below repeats the width of its grid column.
            sbxml.Append("                <w:gridCol w:w=\"3369\" />");
            sbxml.Append("                <w:gridCol w:w=\"2126\" />");
            sbxml.Append("                <w:gridCol w:w=\"3118\" />");
            sbxml.Append("            </w:tblGrid>");
            // Header row, one cell per caption. The w:rsid* attributes are fixed revision
            // identifiers and have no effect on layout.
            sbxml.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            sbxml.Append("                <w:tc>");
            sbxml.Append("                    <w:tcPr>");
            sbxml.Append("                        <w:tcW w:w=\"3369\" w:type=\"dxa\" />");
            sbxml.Append("                        <w:tcBorders>");
            sbxml.Append("                            <w:top w:val=\"nil\" />");
            sbxml.Append("                            <w:left w:val=\"nil\" />");
            // Header cells draw only a bottom border; sz is in eighths of a point, so 12 gives a
            // 1.5 pt rule under the captions.
            sbxml.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                            <w:right w:val=\"nil\" />");
            sbxml.Append("                        </w:tcBorders>");
            sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
            // hideMark tells Word to ignore the end-of-cell mark when sizing the row, so an empty
            // caption does not add height.
            sbxml.Append("                        <w:hideMark />");
            sbxml.Append("                    </w:tcPr>");
            sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sbxml.Append("                        <w:pPr>");
            sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sbxml.Append("                            <w:jc w:val=\"left\" />");
            sbxml.Append("                        </w:pPr>");
            sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // headerColumn1 becomes the single run of the first header cell's paragraph.
            sbxml.Append("                            <w:t>" + headerColumn1 + "</w:t>");
            sbxml.Append("                        </w:r>");
            sbxml.Append("                    </w:p>");
            sbxml.Append("                </w:tc>");
            sbxml.Append("                <w:tc>");
            sbxml.Append("                    <w:tcPr>");
            sbxml.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
            sbxml.Append("                        <w:tcBorders>");
            sbxml.Append("                            <w:top w:val=\"nil\" />");
            sbxml.Append("                            <w:left w:val=\"nil\" />");
            sbxml.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                            <w:right w:val=\"nil\" />");
            sbxml.Append("                        </w:tcBorders>");
            sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
            sbxml.Append("                        <w:hideMark />");
            sbxml.Append("                    </w:tcPr>");
            sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sbxml.Append("                        <w:pPr>");
            sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // Only the middle caption is centred; the first and third are left-aligned.
            sbxml.Append("                            <w:jc w:val=\"center\" />");
            sbxml.Append("                        </w:pPr>");
            sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            sbxml.Append("                            <w:t>" + headerColumn2 + "</w:t>");
            sbxml.Append("                        </w:r>");
            sbxml.Append("                    </w:p>");
            sbxml.Append("                </w:tc>");
            sbxml.Append("                <w:tc>");
            sbxml.Append("                    <w:tcPr>");
            sbxml.Append("                        <w:tcW w:w=\"3118\" w:type=\"dxa\" />");
            sbxml.Append("                        <w:tcBorders>");
            sbxml.Append("                            <w:top w:val=\"nil\" />");
            sbxml.Append("                            <w:left w:val=\"nil\" />");
            sbxml.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sbxml.Append("                            <w:right w:val=\"nil\" />");
            sbxml.Append("                        </w:tcBorders>");
            sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
            sbxml.Append("                        <w:hideMark />");
            sbxml.Append("                    </w:tcPr>");
            sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sbxml.Append("                        <w:pPr>");
            sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sbxml.Append("                            <w:jc w:val=\"left\" />");
            sbxml.Append("                        </w:pPr>");
            sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            sbxml.Append("                            <w:t>" + headerColumn3 + "</w:t>");
            sbxml.Append("                        </w:r>");
            sbxml.Append("                    </w:p>");
            sbxml.Append("                </w:tc>");
            sbxml.Append("            </w:tr>");


            ////Data
            foreach (DataRow row in tab.Rows)
            {
                // One table row per DataRow, in the order of tab.Rows. A null tab throws
                // NullReferenceException here, and an empty tab still yields properties, grid and
                // the header row. Data cells draw a 1.5 pt single top border and a dashed bottom
                // border of size 2 (a quarter point).
                sbxml.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sbxml.Append("                <w:tc>");
                sbxml.Append("                    <w:tcPr>");
                sbxml.Append("                        <w:tcW w:w=\"3369\" w:type=\"dxa\" />");
                sbxml.Append("                        <w:tcBorders>");
                sbxml.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:left w:val=\"nil\" />");
                sbxml.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:right w:val=\"nil\" />");
                sbxml.Append("                        </w:tcBorders>");
                sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
                sbxml.Append("                        <w:hideMark />");
                sbxml.Append("                    </w:tcPr>");
                sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sbxml.Append("                        <w:pPr>");
                sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sbxml.Append("                            <w:jc w:val=\"left\" />");
                sbxml.Append("                        </w:pPr>");
                sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The cells are read by position, so tab needs at least three columns; fewer
                // throws IndexOutOfRangeException. A DBNull cell turns into an empty string
                // through ToString.
                sbxml.Append("                            <w:t>" + DocxBodyElements.XMLConv(row[0].ToString()) + "</w:t>");
                sbxml.Append("                        </w:r>");
                sbxml.Append("                    </w:p>");
                sbxml.Append("                </w:tc>");
                sbxml.Append("                <w:tc>");
                sbxml.Append("                    <w:tcPr>");
                sbxml.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
                sbxml.Append("                        <w:tcBorders>");
                sbxml.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:left w:val=\"nil\" />");
                sbxml.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:right w:val=\"nil\" />");
                sbxml.Append("                        </w:tcBorders>");
                sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
                sbxml.Append("                        <w:hideMark />");
                sbxml.Append("                    </w:tcPr>");
                // The middle data paragraph has no jc element, so its alignment comes from the
                // 61aTabTextRechtsb paragraph style alone. The header cell above it is explicitly
                // centred.
                sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sbxml.Append("                        <w:pPr>");
                sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sbxml.Append("                        </w:pPr>");
                sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The second column is not passed through XMLConv. Its text is whatever
                // ObjToInteger returns for the cell's string form with false as the second
                // argument.
                sbxml.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[1].ToString(), false) + "</w:t>");
                sbxml.Append("                        </w:r>");
                sbxml.Append("                    </w:p>");
                sbxml.Append("                </w:tc>");
                sbxml.Append("                <w:tc>");
                sbxml.Append("                    <w:tcPr>");
                sbxml.Append("                        <w:tcW w:w=\"3118\" w:type=\"dxa\" />");
                sbxml.Append("                        <w:tcBorders>");
                sbxml.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:left w:val=\"nil\" />");
                sbxml.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sbxml.Append("                            <w:right w:val=\"nil\" />");
                sbxml.Append("                        </w:tcBorders>");
                sbxml.Append("                        <w:vAlign w:val=\"bottom\" />");
                sbxml.Append("                        <w:hideMark />");
                sbxml.Append("                    </w:tcPr>");
                sbxml.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sbxml.Append("                        <w:pPr>");
                sbxml.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sbxml.Append("                            <w:jc w:val=\"left\" />");
                sbxml.Append("                        </w:pPr>");
                sbxml.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The third column uses XMLConv like the first.
                sbxml.Append("                            <w:t>" + DocxBodyElements.XMLConv(row[2].ToString()) + "</w:t>");
                sbxml.Append("                        </w:r>");
                sbxml.Append("                    </w:p>");
                sbxml.Append("                </w:tc>");
                sbxml.Append("            </w:tr>");
            }

            // Assigning InnerXml makes the SDK parse the accumulated fragment into child elements
            // of the new Table, so the fragment must be well-formed XML at this point.
            DocumentFormat.OpenXml.Wordprocessing.Table ntab = new DocumentFormat.OpenXml.Wordprocessing.Table();
            ntab.InnerXml = sbxml.ToString();
            return ntab;
        }

        /// <summary>
        /// The get question.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool GetQuestion(Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement element, string id, out string text)
        {
            // The out parameter is set first so each false return leaves text as an empty string.
            text = "";

            // A missing element counts as unanswered and returns false without throwing.
            if (element == null)
            {
                return false;
            }

            // The lookup is delegated to the element; a null result means no question with this
            // id, which also returns false.
            IQuestion question = element.GetQuestion(id);
            if (question == null)
            {
                return false;
            }

            if (question.Value == null)
            {
                return false;
            }

            // A whitespace-only value counts as no answer. For example "   " returns false with
            // text still "".
            if (question.Value.Trim() == string.Empty)
            {
                return false;
            }

            // The stored value is trimmed before being handed out: "  42 " yields text "42" and
            // true.
            text = question.Value.Trim();
            return true;
        }

        /// <summary>
        /// The year value table header.
        /// </summary>
        /// <param name="Years">
        /// The years.
        /// </param>
        /// <param name="header">
        /// The header.
        /// </param>
        /// <param name="generate">
        /// The generate.
        /// </param>
        /// <param name="headerrechtsb">
        /// The headerrechtsb.
        /// </param>
        /// <param name="runden">
        /// The runden.
        /// </param>
        /// <param name="ohnenachkomma">
        /// The ohnenachkomma.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string YearValueTableHeader(int[] Years, string header = "", bool generate = false, bool headerrechtsb = true, bool runden = false, bool ohnenachkomma = false)
        {
            // Years.Count() is the LINQ extension on the array. A null Years throws
            // ArgumentNullException before either phase runs.
            int iCountYears = Years.Count();
            StringBuilder sbxml;

            sbxml = new StringBuilder();

            ////Generieie header-tabelle aus datatable
            if (!generate)
            {
                // Preparation phase. tausend starts from runden and may be forced to true by the
                // header or ohnenachkomma checks below.
                tausend = runden;
                // The header text is kept in tabheader, and the generate phase reads it from there
                // instead of from its own header argument.
                tabheader = header;
                // tabdescription is cleared because the multi-year header has no column caption;
                // only the single-column variant fills it.
                tabdescription = string.Empty;
                // tmpTab is replaced on every preparation call. Its columns are type, description,
                // then Value0 to Value{n-1} of type double, one per year. For Years {2021, 2022,
                // -1} that gives Value0, Value1 and Value2.
                tmpTab = new DataTable();
                tmpTab.Columns.Add("type", typeof(string));
                tmpTab.Columns.Add("description", typeof(string));
                for (int i = 0; i < Years.Count(); i++)
                {
                    tmpTab.Columns.Add("Value" + i.ToString(), typeof(double));
                }

                // The only row has type "header" and description "bold". Each year is stored as a
                // double in the Value column with the same index, offset by the two leading
                // columns.
                DataRow rd0 = tmpTab.NewRow();
                rd0[0] = "header";
                rd0[1] = "bold";
                for (int i = 0; i < Years.Count(); i++)
                {
                    rd0[i + 2] = (double)Years[i];
                }

                tmpTab.Rows.Add(rd0);

                // The test is case-insensitive only for the "TSD." part, and the € sign must also
                // appear. For example "Werte in Tsd. €" uppercases to "WERTE IN TSD. €", so
                // tausend becomes true, while "Tsd. Stück" leaves tausend equal to runden.
                if (header.ToUpper().Contains("TSD."))
                {
                    if (header.Contains("€"))
                    {
                        tausend = true;
                    }
                }

                // tausend therefore ends true if runden is set, if the header names thousands of
                // euros, or if ohnenachkomma is set.
                if (ohnenachkomma)
                {
                    tausend = true;
                }

                // anderejahre becomes true when any entry equals 32767, the same value the
                // generate phase labels "Andere Jahre". This method only ever sets it to true,
                // never back to false.
                foreach (int a in Years)
                {
                    if (a == 32767)
                    {
                        anderejahre = true;
                    }
                }

                // The preparation phase emits no markup; callers get an empty string.
                return string.Empty;
            }

            ////Ab hier nur noch generieren
            sbxml.Append("        <w:tbl>");
            // Generate phase. The returned string opens a w:tbl with its properties, grid and one
            // header row but has no closing </w:tbl>, so more rows and the closing tag must be
            // appended before it is well-formed XML.
            sbxml.Append("            <w:tblPr>");

            ////Spaltenbreite festlegen
            int setWidth = 3220 + (iCountYears * 1083);

            // Table width is the label column plus one column per year: setWidth = 3220 + n *
            // 1083. For three years that is 3220 + 3249 = 6469 twips.
            sbxml.Append("                <w:tblW w:w=\"" + setWidth.ToString() + "\" w:type=\"dxa\" />");
            sbxml.Append("                <w:tblLayout w:type=\"fixed\" />");
            // Cell margins of 70 twips on the left and right apply to every cell in the table.
            sbxml.Append("                <w:tblCellMar>");
            sbxml.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
            sbxml.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
            sbxml.Append("                </w:tblCellMar>");
            // tblLook 0000 with all flags 0 turns off every conditional table-style part, so the
            // header's look comes only from the direct cell formatting below.
            sbxml.Append("                <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sbxml.Append("            </w:tblPr>");
            sbxml.Append("            <w:tblGrid>");
            // The grid has the 3220-twip label column followed by one 1083-twip column per year,
            // which adds up to setWidth.
            sbxml.Append("                <w:gridCol w:w=\"3220\" />");
            for (int mw = 0; mw < iCountYears; mw++)
            {
                sbxml.Append("                <w:gridCol w:w=\"1083\" />");
            }

            sbxml.Append("            </w:tblGrid>");
            // The header row is 284 twips high.
            sbxml.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
            sbxml.Append("        <w:trPr>");
            sbxml.Append("          <w:trHeight w:val=\"284\"/>");
            sbxml.Append("        </w:trPr>");
            sbxml.Append("        <w:tc>");
            sbxml.Append("          <w:tcPr>");
            // The label cell draws only a 1.5 pt bottom border, does not wrap, and aligns its text
            // to the bottom.
            sbxml.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
            sbxml.Append("            <w:tcBorders>");
            sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sbxml.Append("            </w:tcBorders>");
            sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sbxml.Append("            <w:noWrap/>");
            sbxml.Append("            <w:vAlign w:val=\"bottom\"/>");
            sbxml.Append("          </w:tcPr>");
            sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
            sbxml.Append("            <w:pPr>");
            // headerrechtsb picks 61aTabTextRechtsb when true and 61TabText otherwise. The same
            // choice is repeated for the paragraph mark's run style and for the text run below, so
            // all three stay consistent.
            if (headerrechtsb)
            {
                sbxml.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
            }
            else
            {
                sbxml.Append("              <w:pStyle w:val=\"61TabText\"/>");
            }

            sbxml.Append("              <w:rPr>");
            if (headerrechtsb)
            {
                sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
            }
            else
            {
                sbxml.Append("                <w:rStyle w:val=\"61TabText\"/>");
            }

            sbxml.Append("              </w:rPr>");
            sbxml.Append("            </w:pPr>");

            // The text comes from tabheader, which the preparation call stored. If it is empty the
            // paragraph has no run, leaving an empty label cell that still draws its bottom
            // border.
            if (tabheader != string.Empty)
            {
                sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sbxml.Append("              <w:rPr>");
                if (headerrechtsb)
                {
                    sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                }
                else
                {
                    sbxml.Append("                <w:rStyle w:val=\"61TabText\"/>");
                }

                sbxml.Append("              </w:rPr>");
                sbxml.Append("              <w:t>" + DocxBodyElements.XMLConv(tabheader) + "</w:t>");
                sbxml.Append("            </w:r>");
            }

            sbxml.Append("          </w:p>");
            sbxml.Append("        </w:tc>");

            // One header cell per entry of Years, in array order, matching the grid columns added
            // above.
            for (int i = 0; i < iCountYears; i++)
            {
                sbxml.Append("        <w:tc>");
                sbxml.Append("          <w:tcPr>");
                sbxml.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
                sbxml.Append("            <w:tcBorders>");
                sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sbxml.Append("            </w:tcBorders>");
                sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sbxml.Append("            <w:noWrap/>");
                sbxml.Append("            <w:vAlign w:val=\"center\"/>");
                sbxml.Append("          </w:tcPr>");
                sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                sbxml.Append("            <w:pPr>");
                // Year labels use the 61bTabTextZentriert paragraph and run styles, and their
                // cells are centred vertically.
                sbxml.Append("              <w:pStyle w:val=\"61bTabTextZentriert\"/>");
                sbxml.Append("              <w:rPr>");
                sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                sbxml.Append("              </w:rPr>");
                sbxml.Append("            </w:pPr>");
                sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sbxml.Append("              <w:rPr>");
                sbxml.Append("                <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                sbxml.Append("              </w:rPr>");
                // Any negative entry, such as -1, is shown as "Gesamt". It is checked first, so
                // 32767 can never fall into this branch.
                if (Years[i] < 0)
                {
                    sbxml.Append("              <w:t>Gesamt</w:t>");
                }
                else
                {
                    // 32767 is shown as "Andere Jahre" instead of as a number.
                    if (Years[i] == 32767)
                    {
                        sbxml.Append("              <w:t>Andere Jahre</w:t>");
                    }
                    else
                    {
                        // Any other value is written as its integer text, for example 2023 as
                        // "2023".
                        sbxml.Append("              <w:t>" + Years[i].ToString() + "</w:t>");
                    }
                }

                sbxml.Append("            </w:r>");
                sbxml.Append("          </w:p>");
                sbxml.Append("        </w:tc>");
            }

            // Only the header row is closed here; the table element stays open.
            sbxml.Append("      </w:tr>");

            return sbxml.ToString();
        }

        /// <summary>
        /// The year value table header.
        /// </summary>
        /// <param name="Years">
        /// The years.
        /// </param>
        /// <param name="header">
        /// The header.
        /// </param>
        /// <param name="generate">
        /// The generate.
        /// </param>
        /// <param name="headerrechtsb">
        /// The headerrechtsb.
        /// </param>
        /// <param name="runden">
        /// The runden.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string YearValueTableHeader(string[] Years, string header = "", bool generate = false, bool headerrechtsb = true, bool runden = false)
        {
            // Same two-phase contract as the int[] overload, but the labels are free text and no
            // value is treated specially.
            int iCountYears = Years.Count();
            StringBuilder sbxml;

            sbxml = new StringBuilder();

            ////Generieie header-tabelle aus datatable
            if (!generate)
            {
                // Here tausend depends only on runden; there is no header check and no
                // ohnenachkomma parameter, and anderejahre is not touched.
                tausend = runden;
                tabheader = header;
                // As in the int[] overload, tabdescription is cleared and tabheader holds the
                // header for the generate phase.
                tabdescription = string.Empty;
                tmpTab = new DataTable();
                tmpTab.Columns.Add("type", typeof(string));
                tmpTab.Columns.Add("description", typeof(string));
                for (int i = 0; i < Years.Count(); i++)
                {
                    // The Value columns are typed string so the labels can be stored exactly as
                    // given.
                    tmpTab.Columns.Add("Value" + i.ToString(), typeof(string));
                }

                DataRow rd0 = tmpTab.NewRow();
                rd0[0] = "header";
                rd0[1] = "bold";
                for (int i = 0; i < Years.Count(); i++)
                {
                    // Each label goes into its Value column offset by the two leading columns, in
                    // the same row layout as the int[] overload.
                    rd0[i + 2] = (string)Years[i];
                }

                tmpTab.Rows.Add(rd0);
                // Preparation ends without markup, as in the other overloads.
                return string.Empty;
            }

            ////Ab hier nur noch generieren
            sbxml.Append("        <w:tbl>");
            // Generate phase. Like the int[] overload, the string opens w:tbl and leaves it
            // unclosed after the header row.
            sbxml.Append("            <w:tblPr>");

            ////Spaltenbreite festlegen
            int setWidth = 3220 + (iCountYears * 1083);

            // Same width rule: 3220 + n * 1083 twips, so two labels give 5386.
            sbxml.Append("                <w:tblW w:w=\"" + setWidth.ToString() + "\" w:type=\"dxa\" />");
            sbxml.Append("                <w:tblLayout w:type=\"fixed\" />");
            sbxml.Append("                <w:tblCellMar>");
            sbxml.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
            sbxml.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
            sbxml.Append("                </w:tblCellMar>");
            sbxml.Append("                <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sbxml.Append("            </w:tblPr>");
            sbxml.Append("            <w:tblGrid>");
            sbxml.Append("                <w:gridCol w:w=\"3220\" />");
            // One 1083-twip grid column per label after the 3220-twip label column.
            for (int mw = 0; mw < iCountYears; mw++)
            {
                sbxml.Append("                <w:gridCol w:w=\"1083\" />");
            }

            sbxml.Append("            </w:tblGrid>");
            sbxml.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
            sbxml.Append("        <w:trPr>");
            sbxml.Append("          <w:trHeight w:val=\"284\"/>");
            sbxml.Append("        </w:trPr>");
            sbxml.Append("        <w:tc>");
            sbxml.Append("          <w:tcPr>");
            sbxml.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
            sbxml.Append("            <w:tcBorders>");
            sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sbxml.Append("            </w:tcBorders>");
            sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sbxml.Append("            <w:noWrap/>");
            sbxml.Append("            <w:vAlign w:val=\"bottom\"/>");
            sbxml.Append("          </w:tcPr>");
            sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
            sbxml.Append("            <w:pPr>");
            // Unlike the int[] overload, the alternative to 61aTabTextRechtsb here is
            // 61bTabTextZentriert, used for the paragraph style, the paragraph mark's run style
            // and the text run alike.
            if (headerrechtsb)
            {
                sbxml.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
            }
            else
            {
                sbxml.Append("              <w:pStyle w:val=\"61bTabTextZentriert\"/>");
            }

            sbxml.Append("              <w:rPr>");
            if (headerrechtsb)
            {
                sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
            }
            else
            {
                sbxml.Append("                <w:rStyle w:val=\"61bTabTextZentriert\"/>");
            }

            sbxml.Append("              </w:rPr>");
            sbxml.Append("            </w:pPr>");

            // The label cell text again comes from tabheader as stored by the preparation call,
            // and an empty value leaves the paragraph without a run.
            if (tabheader != string.Empty)
            {
                sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sbxml.Append("              <w:rPr>");
                if (headerrechtsb)
                {
                    sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                }
                else
                {
                    sbxml.Append("                <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                }

                sbxml.Append("              </w:rPr>");
                sbxml.Append("              <w:t>" + DocxBodyElements.XMLConv(tabheader) + "</w:t>");
                sbxml.Append("            </w:r>");
            }

            sbxml.Append("          </w:p>");
            sbxml.Append("        </w:tc>");

            // One centred cell per label, in array order.
            for (int i = 0; i < iCountYears; i++)
            {
                sbxml.Append("        <w:tc>");
                sbxml.Append("          <w:tcPr>");
                sbxml.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
                sbxml.Append("            <w:tcBorders>");
                sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sbxml.Append("            </w:tcBorders>");
                sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sbxml.Append("            <w:noWrap/>");
                sbxml.Append("            <w:vAlign w:val=\"center\"/>");
                sbxml.Append("          </w:tcPr>");
                sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
                sbxml.Append("            <w:pPr>");
                sbxml.Append("              <w:pStyle w:val=\"61bTabTextZentriert\"/>");
                sbxml.Append("              <w:rPr>");
                sbxml.Append("                <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                sbxml.Append("              </w:rPr>");
                sbxml.Append("            </w:pPr>");
                sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sbxml.Append("              <w:rPr>");
                sbxml.Append("                <w:rStyle w:val=\"61bTabTextZentriert\"/>");
                sbxml.Append("              </w:rPr>");
                // Each label passes through XMLConv as given, with no mapping for negative or
                // other special values, so any total or other-years label must already be in the
                // text.
                sbxml.Append("              <w:t>" + DocxBodyElements.XMLConv(Years[i].ToString()) + "</w:t>");
                sbxml.Append("            </w:r>");
                sbxml.Append("          </w:p>");
                sbxml.Append("        </w:tc>");
            }

            // Only the header row is closed; w:tbl stays open for the caller to finish.
            sbxml.Append("      </w:tr>");

            return sbxml.ToString();
        }

        /// <summary>
        /// The year value table header single.
        /// </summary>
        /// <param name="colcaption">
        /// The colcaption.
        /// </param>
        /// <param name="header">
        /// The header.
        /// </param>
        /// <param name="generate">
        /// The generate.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string YearValueTableHeaderSingle(string colcaption, string header = "", bool generate = false)
        {
            // Single-value variant of the same two-phase contract, with one value column and one
            // caption.
            StringBuilder sbxml = new StringBuilder();

            ////Generieie header-tabelle aus datatable
            if (!generate)
            {
                // tausend is reset to false here instead of being taken from a parameter; only the
                // header check below can turn it on.
                tausend = false;
                tabheader = header;
                // colcaption is stored in tabdescription, and the generate phase reads the caption
                // from there, ignoring its own colcaption argument.
                tabdescription = colcaption;
                tmpTab = new DataTable();
                tmpTab.Columns.Add("type", typeof(string));
                tmpTab.Columns.Add("description", typeof(string));
                // The one value column is named Value1, whereas the multi-year overloads start
                // their numbering at Value0.
                tmpTab.Columns.Add("Value1", typeof(double));
                DataRow rd0 = tmpTab.NewRow();
                // The row type "headersingle" tells this one-value layout apart from the "header"
                // rows of the multi-year overloads; its value is 0.
                rd0[0] = "headersingle";
                rd0[1] = "bold";
                rd0[2] = 0;
                tmpTab.Rows.Add(rd0);

                // Same thousands-of-euros test as the int[] overload: "TSD." in any case plus a €
                // sign sets tausend.
                if (header.ToUpper().Contains("TSD."))
                {
                    if (header.Contains("€"))
                    {
                        tausend = true;
                    }
                }

                // Preparation returns no markup.
                return string.Empty;
            }

            ////Ab hier nur noch generieren
            sbxml.Append("      <w:tbl>");
            // Generate phase with a fixed 4383-twip table. Like the other headers it opens w:tbl
            // and leaves it unclosed after one row.
            sbxml.Append("      <w:tblPr>");
            sbxml.Append("        <w:tblW w:w=\"4383\" w:type=\"dxa\"/>");
            sbxml.Append("        <w:tblLayout w:type=\"fixed\"/>");
            sbxml.Append("        <w:tblCellMar>");
            sbxml.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
            sbxml.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
            sbxml.Append("        </w:tblCellMar>");
            sbxml.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
            sbxml.Append("      </w:tblPr>");
            sbxml.Append("      <w:tblGrid>");
            // Two grid columns: the 3220-twip label column and one 1083-twip value column.
            sbxml.Append("        <w:gridCol w:w=\"3220\"/>");
            sbxml.Append("        <w:gridCol w:w=\"1083\"/>");
            sbxml.Append("      </w:tblGrid>");
            sbxml.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
            sbxml.Append("        <w:trPr>");
            sbxml.Append("          <w:trHeight w:val=\"284\"/>");
            sbxml.Append("        </w:trPr>");
            sbxml.Append("        <w:tc>");
            sbxml.Append("          <w:tcPr>");
            sbxml.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
            sbxml.Append("            <w:tcBorders>");
            sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sbxml.Append("            </w:tcBorders>");
            sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sbxml.Append("            <w:noWrap/>");
            sbxml.Append("            <w:vAlign w:val=\"bottom\"/>");
            sbxml.Append("          </w:tcPr>");
            sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
            sbxml.Append("            <w:pPr>");
            // Both cells use 61aTabTextRechtsb throughout; this variant has no style switch.
            sbxml.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
            sbxml.Append("              <w:rPr>");
            sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
            sbxml.Append("              </w:rPr>");
            sbxml.Append("            </w:pPr>");
            // The header text comes from tabheader; if it is empty, the label cell keeps an empty
            // paragraph with its bottom border.
            if (tabheader != string.Empty)
            {
                sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
                sbxml.Append("              <w:rPr>");
                sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
                sbxml.Append("              </w:rPr>");
                sbxml.Append("              <w:t>" + DocxBodyElements.XMLConv(tabheader) + "</w:t>");
                sbxml.Append("            </w:r>");
            }

            sbxml.Append("          </w:p>");
            sbxml.Append("        </w:tc>");
            // The second cell holds the column caption, centred vertically with the same 1.5 pt
            // bottom rule.
            sbxml.Append("        <w:tc>");
            sbxml.Append("          <w:tcPr>");
            sbxml.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
            sbxml.Append("            <w:tcBorders>");
            sbxml.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sbxml.Append("            </w:tcBorders>");
            sbxml.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sbxml.Append("            <w:noWrap/>");
            sbxml.Append("            <w:vAlign w:val=\"center\"/>");
            sbxml.Append("          </w:tcPr>");
            sbxml.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
            sbxml.Append("            <w:pPr>");
            sbxml.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
            sbxml.Append("              <w:rPr>");
            sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
            sbxml.Append("              </w:rPr>");
            sbxml.Append("            </w:pPr>");
            sbxml.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
            sbxml.Append("              <w:rPr>");
            sbxml.Append("                <w:rStyle w:val=\"61aTabTextRechtsb\"/>");
            sbxml.Append("              </w:rPr>");
            // The caption is tabdescription from the preparation call, so an empty colcaption
            // gives an empty run here.
            sbxml.Append("              <w:t>" + DocxBodyElements.XMLConv(tabdescription) + "</w:t>");
            sbxml.Append("            </w:r>");
            sbxml.Append("          </w:p>");
            sbxml.Append("        </w:tc>");
            sbxml.Append("      </w:tr>");
            // The string ends after the closing w:tr of the only row.
            return sbxml.ToString();
        }
    }
}
