/*
 * Renders a DataTable as a fixed-width Word table. It builds WordprocessingML markup as text and
 * hands it to the Open XML SDK to parse. The data rows are taken eight at a time, and each group
 * of eight becomes a pair of table rows. The first row of a pair holds column 0 of each data row,
 * centred, and the second holds column 1 passed through ObjToInteger. Table properties and the
 * eight-column grid are written once, each pair is appended after them, and the finished string
 * becomes the new table's InnerXml, with short final groups padded by single-space cells so every
 * table row has eight cells.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using C = DocumentFormat.OpenXml.Drawing.Charts;

namespace Lanvarex.Wfa.RenderDocx
{
    public static partial class DocxBodyElements
    {
        /// <summary>
        /// Needs a non-null DataTable, and whenever it has rows, at least two columns, since each
        /// data row is read by index 0 and 1. Data row k lands in group k / 8 at cell position k %
        /// 8. For example, row 10 goes to the third cell of the second pair, so its text appears in
        /// table row 3 and its value in table row 4, counting from 1. An empty DataTable yields a
        /// table with properties and grid but no rows.
        /// </summary>
        public static Table LagfristigeAuswirkungen(DataTable tab)
        {
            // The table starts empty; all of its content is set in one step from the assembled
            // markup at the end.
            Table table1 = new Table();
            // Holds the markup of the current piece: first the table header, then one pair of rows
            // per loop pass.
            string openXmlString = "";
            openXmlString = "";
            // WordprocessingML requires table properties before the grid and the grid before any
            // rows. That is why this header is built before the loop and seeds the builder.
            openXmlString += "            <w:tblPr>";
            // The total width is 8490 dxa (twentieths of a point), which is 424.5 pt. It equals
            // the sum of the eight grid columns below: two of 1062 and six of 1061.
            openXmlString += "                <w:tblW w:w=\"8490\" w:type=\"dxa\" />";
            // Only the inside horizontal border is set at table level, giving a dashed line
            // between rows. Each cell's own border settings below take precedence where they
            // differ.
            openXmlString += "                <w:tblBorders>";
            openXmlString +=
                        "                    <w:insideH w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
            openXmlString += "                </w:tblBorders>";
            // Fixed layout makes Word use the given widths instead of resizing columns to fit the
            // cell text.
            openXmlString += "                <w:tblLayout w:type=\"fixed\" />";
            // Left and right cell padding of 70 dxa (3.5 pt) applies to every cell, since no cell
            // sets its own margins.
            openXmlString += "                <w:tblCellMar>";
            openXmlString += "                    <w:left w:w=\"70\" w:type=\"dxa\" />";
            openXmlString += "                    <w:right w:w=\"70\" w:type=\"dxa\" />";
            openXmlString += "                </w:tblCellMar>";
            openXmlString +=
                        "                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />";
            openXmlString += "            </w:tblPr>";
            // There are eight grid columns, one per data row in a group; the loop emits exactly
            // eight cells per table row to match this count.
            openXmlString += "            <w:tblGrid>";
            // The first two columns are one unit wider than the other six so the widths add up
            // exactly to the 8490 total.
            openXmlString += "                <w:gridCol w:w=\"1062\" />";
            openXmlString += "                <w:gridCol w:w=\"1062\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "                <w:gridCol w:w=\"1061\" />";
            openXmlString += "            </w:tblGrid>";
            // The builder starts with the header and collects each finished row pair, so the
            // per-pass string stays limited to one pair while the whole table grows in the
            // builder.
            StringBuilder sbOpenXml = new StringBuilder(openXmlString);
            // Number of data rows; the same variable is reused below to hold the number of row
            // pairs.
            int iI = tab.Rows.Count;
            // Dividing as a double keeps the fraction; for 19 rows this gives 2.375.
            double count = (double.Parse(iI.ToString())/8);
            // Rounding up gives a partial last group its own pair: 2.375 becomes 3, 16 rows give
            // exactly 2, and 0 rows give 0, in which case the loop never runs.
            iI = int.Parse(Math.Ceiling(count).ToString());            


            // Each pass i covers data rows i*8 through i*8+7 and produces two table rows. With 19
            // data rows, pass 2 covers slots for rows 16 to 23, of which only 16, 17 and 18 exist.
            for (int i = 0; i < iI; i++)
            {
                // Reset so that each pass builds only its own pair before appending it to the
                // builder.
                openXmlString = "";
                // First row of the pair, the text row, filled from column 0. The rsid attributes
                // identify editing sessions under the WordprocessingML standard and do not affect
                // layout.
                openXmlString += "            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidTr=\"00B316C4\">";
                openXmlString += "                <w:trPr>";
                // Row height of 284 dxa, which is 14.2 pt.
                openXmlString += "                    <w:trHeight w:val=\"284\" />";
                openXmlString += "                </w:trPr>";
                // Text cell 1 of 8, for data row i*8. All eight text cells share one border
                // pattern: no top, left or right line and a dashed bottom line, so cells within a
                // group have no vertical rules between them.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1061\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                // Top, left and right are set explicitly to nil, so this cell draws no line on
                // those edges.
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                // The dashed bottom edge of the text row meets the dashed top edge set by the
                // value cells below, forming one dashed rule between text and value.
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                // Centres the content vertically within the row.
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                // Under the WordprocessingML standard, hideMark keeps an empty cell's end-of-cell
                // mark from influencing row height.
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                // One paragraph per cell. A table cell must contain at least one block-level
                // element, and this paragraph provides it even when the data has run out.
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                // The paragraph style is referenced by its id and must exist in the document's
                // style part for its formatting to take effect.
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                // Text row entries are centred horizontally. The value row below sets no jc and so
                // takes its alignment from the paragraph style alone.
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // Bounds check for slot 0 of this pass. With 19 data rows and i = 2, slot 0 is row
                // 16, which exists, so its text is written.
                if (tab.Rows.Count > (i*8))
                {
                    // Column 0 is converted with ToString and passed through XMLConv before being
                    // placed between the w:t tags. A DBNull value becomes an empty string through
                    // ToString.
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8][0].ToString()) + "</w:t>";
                }
                else
                {
                    // Past the end of the data, the cell gets single-space text so the row still
                    // has eight cells matching the grid.
                    openXmlString += "              <w:t> </w:t>";
                }
                // Closes the run, paragraph and cell. Each cell must close all three before the
                // next one opens, or the fragment is not well-formed XML.
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 2 of 8, for data row i*8+1, with the same structure as cell 1.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // True only when the data has at least i*8+2 rows. For 19 rows and i = 2 this
                // holds, covering rows 16 and 17.
                if (tab.Rows.Count > i * 8 + 1)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 1][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 3 of 8, for data row i*8+2. With 19 data rows, this is the last cell
                // filled in the final pass.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1061\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // With 19 rows and i = 2 this compares 19 > 18, which is true, so row 18 is the
                // last real entry.
                if (tab.Rows.Count > i * 8 + 2)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 2][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 4 of 8, for data row i*8+3.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // With 19 rows and i = 2, the check 19 > 19 fails, so this cell and the rest of
                // the pass get the blank placeholder.
                if (tab.Rows.Count > i * 8 + 3)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 3][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 5 of 8, for data row i*8+4. Like the four before it, it carries noWrap
                // and vertical centring.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // Each slot's check is independent. As the slot index rises from 0 to 7, the
                // condition switches from true to false at most once within a pass.
                if (tab.Rows.Count > i * 8 + 4)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 4][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cells 6 to 8 set only borders and hideMark, with no noWrap or vAlign, so
                // their content uses the standard default of top vertical alignment.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // Data row i*8+5 supplies text cell 6.
                if (tab.Rows.Count > i * 8 + 5)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 5][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 7 of 8, for data row i*8+6.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                if (tab.Rows.Count > i * 8 + 6)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 6][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Text cell 8 of 8, for data row i*8+7, the last slot of the group.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString += "                            <w:top w:val=\"nil\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString +=
                    "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"008F5EA8\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                            <w:jc w:val=\"center\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // The highest index read in a pass is i*8+7. In the final pass this can exceed the
                // row count, and these checks handle that by padding instead of reading.
                if (tab.Rows.Count > i * 8 + 7)
                {
                    openXmlString += "              <w:t>" + XMLConv(tab.Rows[i * 8 + 7][0].ToString()) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // End of the text row. The value row for the same group follows immediately, so
                // each value sits directly below its text.
                openXmlString += "            </w:tr>";
                // Second row of the pair, the value row, filled from column 1 of the same eight
                // data rows in the same order.
                openXmlString += "            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidTr=\"00B316C4\">";
                openXmlString += "                <w:trPr>";
                openXmlString += "                    <w:trHeight w:val=\"284\" />";
                openXmlString += "                </w:trPr>";
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1061\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                // Value cells use the dashed line as their top edge, matching the dashed bottom of
                // the text cells above.
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                // A solid bottom line closes each pair, separating one group of eight from the
                // next group's text row.
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                // Value cells 1 to 4 carry noWrap and vertical centring; cells 5 to 8 carry only
                // vertical centring.
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                // Unlike the text row, value paragraphs have no jc element, so their horizontal
                // alignment comes only from the paragraph style.
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // This is the same bounds check as the matching text cell, so a text and its value
                // are either both written or both blank.
                if (tab.Rows.Count > i * 8)
                {
                    // Column 1 of the data row goes through ObjToInteger with false, and the
                    // result is placed in the text element directly, without XMLConv.
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8][1], false) + "</w:t>";
                }
                else
                {
                    // Blank value placeholder for a slot past the end of the data.
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 2 of 8, below text cell 2, for data row i*8+1.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // For 19 rows and i = 2 this is 19 > 17, which is true.
                if (tab.Rows.Count > i * 8 + 1)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 1][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 3 of 8, for data row i*8+2.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1061\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                if (tab.Rows.Count > i * 8 + 2)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 2][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 4 of 8, for data row i*8+3, and the last value cell that carries
                // noWrap.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // For 19 rows and i = 2 this is 19 > 19, which is false, so slots 3 to 7 of the
                // final value row stay blank.
                if (tab.Rows.Count > i * 8 + 3)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 3][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 5 of 8, for data row i*8+4. From here on, cells set vAlign but not
                // noWrap.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:noWrap />";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                if (tab.Rows.Count > i * 8 + 4)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 4][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 6 of 8, for data row i*8+5.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                if (tab.Rows.Count > i * 8 + 5)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 5][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 7 of 8, for data row i*8+6.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                if (tab.Rows.Count > i * 8 + 6)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 6][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // Value cell 8 of 8, for data row i*8+7.
                openXmlString += "                <w:tc>";
                openXmlString += "                    <w:tcPr>";
                openXmlString += "                        <w:tcW w:w=\"1062\" w:type=\"dxa\" />";
                openXmlString += "                        <w:tcBorders>";
                openXmlString +=
                    "                            <w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:left w:val=\"nil\" />";
                openXmlString +=
                    "                            <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />";
                openXmlString += "                            <w:right w:val=\"nil\" />";
                openXmlString += "                        </w:tcBorders>";
                openXmlString += "                        <w:vAlign w:val=\"center\" />";
                openXmlString += "                        <w:hideMark />";
                openXmlString += "                    </w:tcPr>";
                openXmlString += "                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00C87774\" w:rsidRDefault=\"00B316C4\">";
                openXmlString += "                        <w:pPr>";
                openXmlString += "                            <w:pStyle w:val=\"61aTabTextRechtsb\" />";
                openXmlString += "                        </w:pPr>";
                openXmlString += "                        <w:r w:rsidRPr=\"00C87774\">";
                // Final slot of the pass. If the data ends exactly on a multiple of eight, as with
                // 16 rows and i = 1, this reads row 15 and no padding is written anywhere.
                if (tab.Rows.Count > i * 8 + 7)
                {
                    openXmlString += "              <w:t>" + ObjToInteger(tab.Rows[i * 8 + 7][1], false) + "</w:t>";
                }
                else
                {
                    openXmlString += "              <w:t> </w:t>";
                }
                openXmlString += "                        </w:r>";
                openXmlString += "                    </w:p>";
                openXmlString += "                </w:tc>";
                // End of the value row and of this group's pair.
                openXmlString += "            </w:tr>";

                // The pair is appended only once complete, so the builder holds whole rows in
                // order: the header, then pair 0, pair 1 and so on.
                sbOpenXml.Append(openXmlString);
            }
            // Setting InnerXml makes the Open XML SDK parse the concatenated markup into the
            // table's child elements, replacing whatever children it had.
            table1.InnerXml = sbOpenXml.ToString();
            // The table is returned unattached; the caller must insert it into a document body for
            // it to appear.
            return table1;
        }
    }
}
