/*
 * Appends two captioned tables to a caller-owned list of WordprocessingML body elements. Each
 * table is built by appending raw table markup to a StringBuilder and then assigning it to a new
 * Table's InnerXml. The first table holds six columns and is filled from tab1; the second holds
 * eight columns and is filled from tab2. Each table has two fixed header rows: grouped headings
 * for Gesamt, Frauen and Männer, then a row of unit subheadings. After those come one body row per
 * DataRow, with column 0 as text and every other column formatted by
 * DocxBodyElements.ObjToInteger. The output order is empty paragraph, caption, empty paragraph,
 * table, and then the same again for the second table.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Modules.Makrooekonomie;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;


namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{


  public static partial class RenderGleichstellungModel
    {

#region Helper

        /// <summary>
        /// The method has no return value and only appends to elements, so the caller controls
        /// where the tables land in the document. tab1 must have at least six columns and tab2 at
        /// least eight, because cells are read by fixed index 0–5 and 0–7. A narrower table throws
        /// in the first body row after earlier elements were already added. col1capt must not be
        /// null because Trim is called on it. capt1 and capt2 go unchanged to WFAParagraph. An
        /// empty tab1 or tab2 still yields a table with just its two header rows.
        /// </summary>
        private static void RenderTabellenSteuer(List<OpenXmlElement> elements, DataTable tab1, string capt1, DataTable tab2, string capt2, string col1capt)
        {
            // This Table is filled only once, by the InnerXml assignment after the tab1 loop. The
            // cell markup below is therefore plain text until then and is not checked as it is
            // appended.
            Table t = new Table();
            // Every fragment is appended without separators, so the whitespace inside the literals
            // is the only spacing between tags. It does not affect the parsed elements.
            System.Text.StringBuilder b = new System.Text.StringBuilder();

            // The first caption is framed by an empty paragraph above and below. The second table
            // repeats this pattern, so both captions are spaced the same way.
            AddParagraphEmpty(elements);
            // capt1 is passed as given with paragraph style 83ErlText, the same style the second
            // caption uses.
            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", capt1));
            AddParagraphEmpty(elements);

            // Table properties come first inside w:tbl, ahead of the grid and the rows, as
            // WordprocessingML expects.
            b.Append("            <w:tblPr>");
            // 8580 dxa is in twentieths of a point, so 8580 / 20 = 429 pt, about 15.1 cm. It
            // equals the sum of the six gridCol widths below: 2480 + 3 × 1135 + 1419 + 1276 =
            // 8580.
            b.Append("                <w:tblW w:w=\"8580\" w:type=\"dxa\" />");
            // A fixed layout makes Word use the stated grid widths instead of resizing columns to
            // fit their content. This keeps the number columns aligned whatever the row values
            // are.
            b.Append("                <w:tblLayout w:type=\"fixed\" />");
            // The left and right cell margins of 68 dxa (3.4 pt) apply to every cell. They narrow
            // the usable text width inside each column by 136 dxa.
            b.Append("                <w:tblCellMar>");
            b.Append("                    <w:left w:w=\"68\" w:type=\"dxa\" />");
            b.Append("                    <w:right w:w=\"68\" w:type=\"dxa\" />");
            b.Append("                </w:tblCellMar>");
            // The look flags are copied unchanged into both tables. No table style is set in these
            // properties, so the cell borders given per cell below make up the whole visible
            // ruling.
            b.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            b.Append("            </w:tblPr>");
            // Six grid columns hold one text column and five value columns. The header cells with
            // gridSpan 2 below must add up to exactly these six.
            b.Append("            <w:tblGrid>");
            // The first column is the widest (2480 of 8580) because it holds the row label text
            // from row[0], or the col1capt heading in the header.
            b.Append("                <w:gridCol w:w=\"2480\" />");
            b.Append("                <w:gridCol w:w=\"1135\" />");
            b.Append("                <w:gridCol w:w=\"1135\" />");
            b.Append("                <w:gridCol w:w=\"1135\" />");
            b.Append("                <w:gridCol w:w=\"1419\" />");
            b.Append("                <w:gridCol w:w=\"1276\" />");
            b.Append("            </w:tblGrid>");
            // The first header row has four cells spanning 1 + 1 + 2 + 2 = 6 grid columns: the
            // label heading, Gesamt, then Frauen and Männer over two columns each.
            b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            b.Append("                <w:trPr>");
            // Every row in both tables, header or body, uses the same row height of 284 dxa, about
            // 14.2 pt.
            b.Append("                    <w:trHeight w:val=\"284\" />");
            b.Append("                </w:trPr>");
            // Every header cell has borders only at the bottom, 12 eighths of a point = 1.5 pt.
            // Together they draw one continuous heavy rule under the grouped headings.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 2478 is slightly under the 2480 grid column. With a fixed layout the tblGrid widths
            // decide the final layout.
            b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            // Border w:sz is in eighths of a point, so 12 gives a 1.5 pt line. Body rows use 2
            // (0.25 pt) and 4 (0.5 pt) for lighter rules.
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            // hideMark tells Word to ignore the end-of-cell mark when it computes row height. This
            // lets the 284 dxa row height hold for short cells.
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            // Paragraph and run attributes with the rsid prefix are the same on every row. They
            // are repeated as literals and do not vary with the data.
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            // The label heading uses 61aTabTextRechtsb with an explicit left justification. The
            // explicit w:jc sets the alignment of this column.
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"left\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");

            // A caption that is empty or only whitespace falls back to the default heading. Any
            // other text is used as given, including leading or trailing spaces, because only the
            // test trims.
            if (col1capt.Trim() == "")
            {
                // Default first-column heading used when col1capt holds no visible characters. The
                // second table repeats the same choice.
                b.Append("                            <w:t>Betroffene Steuern</w:t>");
            }
            else
            {
                // col1capt is spliced directly into the markup string, so it passes through
                // XMLConv first rather than being appended raw.
                b.Append("                            <w:t>" + XMLConv(col1capt) + "</w:t>");
            }
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Gesamt covers a single grid column here, so the total group has only the Anzahl
            // subheading below it, with no percentage column.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 1134 fits the second grid column of 1135.
            b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Centered group heading for the total column. It sits above row[1] in the body rows.
            b.Append("                            <w:t>Gesamt</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Frauen spans grid columns 3 and 4, which hold row[2] (Anzahl) and row[3] (%) in each
            // body row.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 2268 fits the two spanned grid columns: 1135 + 1135 = 2270.
            b.Append("                        <w:tcW w:w=\"2268\" w:type=\"dxa\" />");
            // gridSpan 2 merges this cell across two grid columns. If it were removed, the header
            // row would cover only five of the six grid columns and the headings would shift left
            // against the body.
            b.Append("                        <w:gridSpan w:val=\"2\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Frauen</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Männer spans grid columns 5 and 6, which hold row[4] (Anzahl) and row[5] (%) in each
            // body row.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 2693 fits the two last grid columns: 1419 + 1276 = 2695.
            b.Append("                        <w:tcW w:w=\"2693\" w:type=\"dxa\" />");
            b.Append("                        <w:gridSpan w:val=\"2\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Männer</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            b.Append("            </w:tr>");
            // The second header row has one cell per grid column. Its six cells are an empty label
            // cell, then Anzahl, Anzahl, %, Anzahl, %, one subheading above each of
            // row[1]..row[5].
            b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            b.Append("                <w:trPr>");
            b.Append("                    <w:trHeight w:val=\"284\" />");
            b.Append("                </w:trPr>");
            // The empty label cell keeps the first grid column occupied in this row. Without it,
            // every subheading would move one column to the left.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            // The top border repeats the 1.5 pt rule drawn under the row above. The bottom border
            // is a 0.25 pt line that separates the headings from the data.
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                    </w:tcPr>");
            // The paragraph holds no run, so the cell stays blank while still keeping the shared
            // style and row height.
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                        </w:pPr>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // This is the subheading under Gesamt. In the body it sits above the count from
            // row[1].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Count subheading for the total column.
            b.Append("                            <w:t>Anzahl</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");

            // This is the first subheading under Frauen. It sits above the count from row[2].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Anzahl</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Percentage subheading under Frauen, above row[3]. That value is printed with the
            // same ObjToInteger formatting as the counts.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>%</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // This is the first subheading under Männer. It sits above the count from row[4]. Its
            // 1418 width matches the 1419 grid column.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1418\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Anzahl</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Percentage subheading under Männer, above row[5]. It uses the last and narrowest of
            // the three wider grid columns (1276).
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1275\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>%</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // This closes the header. Everything after this point is one row per DataRow of tab1.
            b.Append("            </w:tr>");

        // Rows are written in the order DataTable.Rows returns them, with no sorting or filtering.
        // Duplicate labels therefore appear as separate rows.
        foreach (DataRow row in tab1.Rows)
            {
                // Each body row repeats the header's six-column layout with no gridSpan, so cell N
                // maps to row[N] for N from 0 to 5.
                b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                b.Append("                <w:trPr>");
                b.Append("                    <w:trHeight w:val=\"284\" />");
                b.Append("                </w:trPr>");
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                // Body cells have a 0.25 pt top rule and a 0.5 pt dashed bottom rule. Adjoining
                // rows therefore show a dashed separator between entries.
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                // dashSmallGap is the dashed line style at 4 eighths of a point, i.e. 0.5 pt.
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                            <w:jc w:val=\"left\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The row label from column 0 is converted with XMLConv, like the caption. Unlike
                // the number cells, it does not go through ObjToInteger.
                b.Append("                            <w:t>" + XMLConv(row[0]) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Number cells leave out the w:jc override. Their alignment therefore comes from
                // the 61aTabTextRechtsb style alone, not from an explicit centering.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                // This paragraph has no paragraph rsid attribute, unlike the header and label
                // paragraphs. Its only paragraph property is the style.
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Total count for the row. Whatever ObjToInteger returns for row[1] is inserted as
                // text between the w:t tags.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[1],false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");

                // Cell for the Frauen count, row[2]. The Frauen header spans this column and the
                // next.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Frauen count from column 2, formatted with the same ObjToInteger call and flag
                // as every other number cell.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[2], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Frauen percentage, row[3].
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"1134\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The Frauen percentage is formatted as an integer, like the counts, so the value
                // is shown the way ObjToInteger renders it.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[3], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Männer count, row[4]. Its width 1418 matches the header cell above.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"1418\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Männer count from column 4.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[4], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Männer percentage, row[5]. This is the last column of the
                // six-column grid.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"1275\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Männer percentage from column 5. Any columns of tab1 past index 5 are not read.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[5], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Each loop pass closes exactly one w:tr. Every row is complete on its own, which
                // keeps the markup well formed for any number of rows, including none.
                b.Append("            </w:tr>");
            }
            // Assigning InnerXml parses the assembled string into the table's child elements. A
            // malformed fragment anywhere above fails here, before the table is added to elements.
            t.InnerXml = b.ToString();

            // The first table is added only after its markup has parsed. Its caption and
            // surrounding empty paragraphs were already appended before it.
            elements.Add(t);

            // The second caption block follows the first table directly and is framed the same
            // way: an empty paragraph, the caption, another empty paragraph.
            AddParagraphEmpty(elements);
            // capt2 is rendered with the same 83ErlText style as capt1.
            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", capt2));
            AddParagraphEmpty(elements);

            // A fresh Table is needed here. The first one is already in elements, so reusing it
            // and setting InnerXml again would overwrite the first table's content.
            t = new Table();
            // A fresh builder starts the second table's markup from empty. Reusing b would carry
            // the first table's rows into this one.
            b = new System.Text.StringBuilder();
            // Table properties match the first table: total width 8580, fixed layout, and 68 dxa
            // side margins. The two tables therefore line up on the page.
            b.Append("            <w:tblPr>");
            // The width again equals the grid sum: 2479 + 851 + 851 + 852 + 993 + 851 + 852 + 851
            // = 8580.
            b.Append("                <w:tblW w:w=\"8580\" w:type=\"dxa\" />");
            b.Append("                <w:tblLayout w:type=\"fixed\" />");
            b.Append("                <w:tblCellMar>");
            b.Append("                    <w:left w:w=\"68\" w:type=\"dxa\" />");
            b.Append("                    <w:right w:w=\"68\" w:type=\"dxa\" />");
            b.Append("                </w:tblCellMar>");
            b.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            b.Append("            </w:tblPr>");
            // Eight grid columns hold the label, three pairs of Summe and € pro Kopf values, and a
            // final percentage column.
            b.Append("            <w:tblGrid>");
            // The label column is one dxa wider than in the first table (2479 vs 2480 there, 2479
            // here), so the first column is almost the same width in both tables.
            b.Append("                <w:gridCol w:w=\"2479\" />");
            // Columns 2 and 3 (851 + 851) form the Gesamt pair, holding row[1] and row[2].
            b.Append("                <w:gridCol w:w=\"851\" />");
            b.Append("                <w:gridCol w:w=\"851\" />");
            // Columns 4 and 5 (852 + 993) form the Frauen pair, holding row[3] and row[4]. The
            // wider 993 column holds the Frauen € pro Kopf value.
            b.Append("                <w:gridCol w:w=\"852\" />");
            b.Append("                <w:gridCol w:w=\"993\" />");
            // Columns 6 and 7 (851 + 852) form the Männer pair, holding row[5] and row[6]. The
            // last column (851) holds the Frauenanteil value from row[7].
            b.Append("                <w:gridCol w:w=\"851\" />");
            b.Append("                <w:gridCol w:w=\"852\" />");
            b.Append("                <w:gridCol w:w=\"851\" />");
            b.Append("            </w:tblGrid>");
            // The first header row spans 1 + 2 + 2 + 2 + 1 = 8 grid columns: the label heading,
            // Gesamt, Frauen, Männer, then Frauenanteil on its own.
            b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            b.Append("                <w:trPr>");
            b.Append("                    <w:trHeight w:val=\"284\" />");
            b.Append("                </w:trPr>");
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            // Unlike the first table, the header cells here are aligned to the bottom. A heading
            // that wraps, such as the long Frauenanteil in its narrow column, then stays flush
            // with the rule below.
            b.Append("                        <w:vAlign w:val=\"bottom\" />");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"left\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");

            // This is the same caption fallback as in the first table: blank or whitespace-only
            // col1capt gives the default heading.
            if (col1capt.Trim() == "")
            {
                b.Append("                            <w:t>Betroffene Steuern</w:t>");
            }
            else
            {
                // col1capt passes through XMLConv here too before it is spliced into the markup.
                b.Append("                            <w:t>" + XMLConv(col1capt) + "</w:t>");
            }
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Here Gesamt spans two grid columns, because the total group has both a Summe and a €
            // pro Kopf value.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 1701 fits the spanned grid columns 851 + 851 = 1702.
            b.Append("                        <w:tcW w:w=\"1701\" w:type=\"dxa\" />");
            b.Append("                        <w:gridSpan w:val=\"2\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:vAlign w:val=\"bottom\" />");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Gesamt</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Frauen covers grid columns 4 and 5, whose widths add up to 1845.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 1843 sits two dxa under the 1845 grid sum. The grid widths are the ones that apply.
            b.Append("                        <w:tcW w:w=\"1843\" w:type=\"dxa\" />");
            b.Append("                        <w:gridSpan w:val=\"2\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:vAlign w:val=\"bottom\" />");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Frauen</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Männer covers grid columns 6 and 7 (851 + 852 = 1703). Its header cell width of 1701
            // matches the Gesamt cell.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"1701\" w:type=\"dxa\" />");
            b.Append("                        <w:gridSpan w:val=\"2\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:vAlign w:val=\"bottom\" />");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Männer</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Frauenanteil is the only group heading without a span. It covers the last grid
            // column alone, and its subheading below is %.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            // 850 fits the 851 grid column. In this narrow column the heading text is likely to
            // wrap, which the bottom alignment handles.
            b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"nil\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:vAlign w:val=\"bottom\" />");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Heading for the share column, filled from row[7] in each body row.
            b.Append("                            <w:t>Frauenanteil</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            b.Append("            </w:tr>");
            // The second header row of this table has eight single cells: an empty label cell,
            // then Summe / € pro Kopf three times, then %.
            b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            b.Append("                <w:trPr>");
            b.Append("                    <w:trHeight w:val=\"284\" />");
            b.Append("                </w:trPr>");
            // This empty label cell keeps the subheadings over their value columns, as in the
            // first table.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            b.Append("                        <w:pPr>");
            // The second table's label cells use style 61TabText with no w:jc override, while the
            // first table uses 61aTabTextRechtsb with explicit left justification.
            b.Append("                            <w:pStyle w:val=\"61TabText\" />");
            b.Append("                        </w:pPr>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Summe subheading for the Gesamt pair, above row[1].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // The Summe and € pro Kopf subheadings alternate across the three groups. This row
            // must keep that order to stay aligned with row[1]..row[6] in the body.
            b.Append("                            <w:t>Summe</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // € pro Kopf subheading for the Gesamt pair, above row[2].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // The header text includes the euro sign as a literal character inside the string.
            b.Append("                            <w:t>€ pro Kopf</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Summe subheading for the Frauen pair, above row[3].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Summe</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // € pro Kopf subheading for the Frauen pair, above row[4]. Its cell width 992 matches
            // the wider 993 grid column.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>€ pro Kopf</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Summe subheading for the Männer pair, above row[5].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>Summe</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // € pro Kopf subheading for the Männer pair, above row[6].
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>€ pro Kopf</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // Percentage subheading under Frauenanteil, above row[7]. This is the last of the
            // eight header cells.
            b.Append("                <w:tc>");
            b.Append("                    <w:tcPr>");
            b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            b.Append("                        <w:tcBorders>");
            b.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:left w:val=\"nil\" />");
            b.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            b.Append("                            <w:right w:val=\"nil\" />");
            b.Append("                        </w:tcBorders>");
            b.Append("                        <w:hideMark />");
            b.Append("                    </w:tcPr>");
            b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            b.Append("                        <w:pPr>");
            b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            b.Append("                            <w:jc w:val=\"center\" />");
            b.Append("                        </w:pPr>");
            b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            b.Append("                            <w:t>%</w:t>");
            b.Append("                        </w:r>");
            b.Append("                    </w:p>");
            b.Append("                </w:tc>");
            // This closes the second table's header. The loop that follows adds one row per
            // DataRow of tab2 in Rows order.
            b.Append("            </w:tr>");


            // tab2 is read by fixed indexes 0–7. If a column sits in the wrong position, the wrong
            // value lands under a heading without any error.
            foreach (DataRow row in tab2.Rows)
            {
                b.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                b.Append("                <w:trPr>");
                b.Append("                    <w:trHeight w:val=\"284\" />");
                b.Append("                </w:trPr>");
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                // Body borders match the first table: a 0.25 pt solid line on top and a 0.5 pt
                // dashed line at the bottom of every cell.
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                // The label cell uses 61TabText, the same style as the empty header label above
                // it, so the label column keeps one style throughout this table.
                b.Append("                            <w:pStyle w:val=\"61TabText\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The row label from column 0 is converted with XMLConv. All seven remaining cells
                // are numbers formatted by ObjToInteger.
                b.Append("                            <w:t>" + XMLConv(row[0]) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the total Summe, row[1]. Its width 851 matches the grid.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Total Summe from column 1.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[1], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the total € pro Kopf, row[2].
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The per-head value is formatted as an integer in the same way as the sums, so it
                // appears as ObjToInteger renders it.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[2], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Frauen Summe, row[3].
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Frauen Summe from column 3.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[3], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Frauen € pro Kopf, row[4]. It sits in the widest value column, 992
                // to 993 dxa.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Frauen € pro Kopf from column 4.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[4], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Männer Summe, row[5].
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Männer Summe from column 5.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[5], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Männer € pro Kopf, row[6].
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Männer € pro Kopf from column 6.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[6], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // Cell for the Frauenanteil percentage, row[7]. It is the last of the eight cells
                // and matches the eight grid columns.
                b.Append("                <w:tc>");
                b.Append("                    <w:tcPr>");
                b.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                b.Append("                        <w:tcBorders>");
                b.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:left w:val=\"nil\" />");
                b.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                b.Append("                            <w:right w:val=\"nil\" />");
                b.Append("                        </w:tcBorders>");
                b.Append("                        <w:hideMark />");
                b.Append("                    </w:tcPr>");
                b.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                b.Append("                        <w:pPr>");
                b.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                b.Append("                        </w:pPr>");
                b.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Frauenanteil from column 7, formatted with ObjToInteger like every other value
                // cell. Any columns of tab2 past index 7 are not read.
                b.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(row[7], false) + "</w:t>");
                b.Append("                        </w:r>");
                b.Append("                    </w:p>");
                b.Append("                </w:tc>");
                // One closed row per DataRow keeps the second table's markup well formed for any
                // row count, including zero.
                b.Append("            </w:tr>");
            }
            // Parsing the second table happens only after the first table and both captions are
            // already in elements. A failure here leaves those earlier elements in the list.
            t.InnerXml = b.ToString();
            // The second table is the last element added. Unlike the captions, no empty paragraph
            // follows it, so any spacing after it is left to the caller.
            elements.Add(t);
        }



#endregion

    }

}
