/*
 * Builds a borderless three-column WordprocessingML table from a DataTable by writing the table
 * markup as one string and parsing it into an Open XML Table element. A fixed header row carries
 * the three caller-supplied captions. One data row follows per DataRow, reading the row's first
 * three columns by position. Nothing is shared between calls: each call fills its own
 * StringBuilder and returns a new Table, which the caller still has to place in a document.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Data;
using System.Linq;
using System.Text;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
{
    public static partial class RenderMakrooekonomieModel
    {
        /// <summary>
        /// Expects each row of tab to hold at least three columns: column 0 is a label, column 1 a
        /// number and column 2 text. A null tab throws as soon as the loop reads tab.Rows. A row
        /// with fewer than three columns throws IndexOutOfRangeException from the DataRow indexer,
        /// and any further columns are ignored. With no rows the result holds only the header row.
        /// </summary>
        public static Table RenderTableFlexibleThreeColumn(DataTable tab, string headerColumn1, string headerColumn2, string headerColumn3)
        {
            // Collects only the inner markup of the table; the enclosing w:tbl element comes from
            // the Table object created at the end.
            StringBuilder tableXml = new StringBuilder();

            #region static part
            // Table properties and the grid are written before any row, as the WordprocessingML
            // schema orders a table's children. All outer and inside table borders are switched
            // off here, so every line that appears is drawn by the per-cell borders below.
            tableXml.Append(@"            <w:tblPr>");
            tableXml.Append(@"                <w:tblW w:w=""0"" w:type=""auto"" />");
            tableXml.Append(@"                <w:tblBorders>");
            tableXml.Append(@"                    <w:top w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                    <w:left w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                    <w:bottom w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                    <w:right w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                    <w:insideH w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                    <w:insideV w:val=""none"" w:sz=""0"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                </w:tblBorders>");
            // Fixed layout makes Word use the grid widths below instead of resizing columns to fit
            // content, while the table width itself is left automatic with zero.
            tableXml.Append(@"                <w:tblLayout w:type=""fixed"" />");
            tableXml.Append(@"                <w:tblLook w:val=""04A0"" w:firstRow=""1"" w:lastRow=""0"" w:firstColumn=""1"" w:lastColumn=""0"" w:noHBand=""0"" w:noVBand=""1"" />");
            tableXml.Append(@"            </w:tblPr>");
            // Column widths are in twentieths of a point: 3369 + 2126 + 3118 = 8613, about six
            // inches (8613 / 1440 ≈ 5.98). Each cell's tcW repeats the width of its grid column,
            // so changing a column means editing the gridCol here and the matching tcW both in the
            // header and in the row loop.
            tableXml.Append(@"            <w:tblGrid>");
            tableXml.Append(@"                <w:gridCol w:w=""3369"" />");
            tableXml.Append(@"                <w:gridCol w:w=""2126"" />");
            tableXml.Append(@"                <w:gridCol w:w=""3118"" />");
            tableXml.Append(@"            </w:tblGrid>");
            // Header row, written once. Each header cell has no top, left or right border and a
            // single bottom border of 1.5 points, since sz counts eighths of a point (12 / 8 =
            // 1.5).
            tableXml.Append(@"            <w:tr w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidTr=""00B316C4"">");
            tableXml.Append(@"                <w:tc>");
            tableXml.Append(@"                    <w:tcPr>");
            tableXml.Append(@"                        <w:tcW w:w=""3369"" w:type=""dxa"" />");
            tableXml.Append(@"                        <w:tcBorders>");
            tableXml.Append(@"                            <w:top w:val=""nil"" />");
            tableXml.Append(@"                            <w:left w:val=""nil"" />");
            tableXml.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                            <w:right w:val=""nil"" />");
            tableXml.Append(@"                        </w:tcBorders>");
            // Bottom alignment keeps captions of different heights on a common line, and hideMark
            // lets Word ignore the cell's end mark when it sizes the row height.
            tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
            tableXml.Append(@"                        <w:hideMark />");
            tableXml.Append(@"                    </w:tcPr>");
            tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            tableXml.Append(@"                        <w:pPr>");
            // Every paragraph in the table uses the style 61aTabTextRechtsb, and an explicit jc
            // overrides that style's alignment where one is present.
            tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
            tableXml.Append(@"                            <w:jc w:val=""left"" />");
            tableXml.Append(@"                        </w:pPr>");
            tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // The header captions are concatenated into the markup as given, without the XMLConv
            // call used for the data cells.
            tableXml.Append(@"                            <w:t>" + headerColumn1 + "</w:t>");
            tableXml.Append(@"                        </w:r>");
            tableXml.Append(@"                    </w:p>");
            tableXml.Append(@"                </w:tc>");
            tableXml.Append(@"                <w:tc>");
            tableXml.Append(@"                    <w:tcPr>");
            tableXml.Append(@"                        <w:tcW w:w=""2126"" w:type=""dxa"" />");
            tableXml.Append(@"                        <w:tcBorders>");
            tableXml.Append(@"                            <w:top w:val=""nil"" />");
            tableXml.Append(@"                            <w:left w:val=""nil"" />");
            tableXml.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                            <w:right w:val=""nil"" />");
            tableXml.Append(@"                        </w:tcBorders>");
            tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
            tableXml.Append(@"                        <w:hideMark />");
            tableXml.Append(@"                    </w:tcPr>");
            tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            tableXml.Append(@"                        <w:pPr>");
            tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
            // Only the middle caption is centered; the first and third captions are left aligned,
            // matching the alignment of their data cells.
            tableXml.Append(@"                            <w:jc w:val=""center"" />");
            tableXml.Append(@"                        </w:pPr>");
            tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            tableXml.Append(@"                            <w:t>" + headerColumn2 + "</w:t>");
            tableXml.Append(@"                        </w:r>");
            tableXml.Append(@"                    </w:p>");
            tableXml.Append(@"                </w:tc>");
            tableXml.Append(@"                <w:tc>");
            tableXml.Append(@"                    <w:tcPr>");
            tableXml.Append(@"                        <w:tcW w:w=""3118"" w:type=""dxa"" />");
            tableXml.Append(@"                        <w:tcBorders>");
            tableXml.Append(@"                            <w:top w:val=""nil"" />");
            tableXml.Append(@"                            <w:left w:val=""nil"" />");
            tableXml.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            tableXml.Append(@"                            <w:right w:val=""nil"" />");
            tableXml.Append(@"                        </w:tcBorders>");
            tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
            tableXml.Append(@"                        <w:hideMark />");
            tableXml.Append(@"                    </w:tcPr>");
            tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            tableXml.Append(@"                        <w:pPr>");
            tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
            tableXml.Append(@"                            <w:jc w:val=""left"" />");
            tableXml.Append(@"                        </w:pPr>");
            tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            tableXml.Append(@"                            <w:t>" + headerColumn3 + "</w:t>");
            tableXml.Append(@"                        </w:r>");
            tableXml.Append(@"                    </w:p>");
            tableXml.Append(@"                </w:tc>");
            tableXml.Append(@"            </w:tr>");
            #endregion

            #region exposure dependend dynamical part
            // One table row per DataRow, in the order of tab.Rows.
            foreach (DataRow rw in tab.Rows)
            {
                //Label items
                tableXml.Append(@"            <w:tr w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidTr=""00B316C4"">");
                // Each data cell declares a 1.5-point single top border and a 0.25-point dashed
                // bottom border (sz 2 / 8). Where one row's dashed bottom meets the next row's
                // single top, both borders are specified for the same edge, and Word's border
                // conflict rules decide which one is drawn.
                tableXml.Append(@"                <w:tc>");
                tableXml.Append(@"                    <w:tcPr>");
                tableXml.Append(@"                        <w:tcW w:w=""3369"" w:type=""dxa"" />");
                tableXml.Append(@"                        <w:tcBorders>");
                tableXml.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:left w:val=""nil"" />");
                tableXml.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""2"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:right w:val=""nil"" />");
                tableXml.Append(@"                        </w:tcBorders>");
                tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
                tableXml.Append(@"                        <w:hideMark />");
                tableXml.Append(@"                    </w:tcPr>");
                tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
                tableXml.Append(@"                        <w:pPr>");
                tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
                tableXml.Append(@"                            <w:jc w:val=""left"" />");
                tableXml.Append(@"                        </w:pPr>");
                tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                // Column 0 passes through XMLConv before it is placed inside w:t, and the result
                // is inserted as literal text of the markup string.
                tableXml.Append(@"                            <w:t>" + XMLConv(rw[0]) + "</w:t>");
                tableXml.Append(@"                        </w:r>");
                tableXml.Append(@"                    </w:p>");
                tableXml.Append(@"                </w:tc>");
                tableXml.Append(@"                <w:tc>");
                tableXml.Append(@"                    <w:tcPr>");
                tableXml.Append(@"                        <w:tcW w:w=""2126"" w:type=""dxa"" />");
                tableXml.Append(@"                        <w:tcBorders>");
                tableXml.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:left w:val=""nil"" />");
                tableXml.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""2"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:right w:val=""nil"" />");
                tableXml.Append(@"                        </w:tcBorders>");
                tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
                tableXml.Append(@"                        <w:hideMark />");
                tableXml.Append(@"                    </w:tcPr>");
                // Unlike the other two cells, this paragraph sets no jc, so the number's alignment
                // comes from the 61aTabTextRechtsb style alone, while its header caption above is
                // centered.
                tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                tableXml.Append(@"                        <w:pPr>");
                tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
                tableXml.Append(@"                        </w:pPr>");
                tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                // Column 1 is passed to ObjToInteger with true, and the returned value is
                // concatenated through its string form.
                tableXml.Append(@"                            <w:t>" + ObjToInteger(rw[1], true) + "</w:t>");
                tableXml.Append(@"                        </w:r>");
                tableXml.Append(@"                    </w:p>");
                tableXml.Append(@"                </w:tc>");
                tableXml.Append(@"                <w:tc>");
                tableXml.Append(@"                    <w:tcPr>");
                tableXml.Append(@"                        <w:tcW w:w=""3118"" w:type=""dxa"" />");
                tableXml.Append(@"                        <w:tcBorders>");
                tableXml.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:left w:val=""nil"" />");
                tableXml.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""2"" w:space=""0"" w:color=""auto"" />");
                tableXml.Append(@"                            <w:right w:val=""nil"" />");
                tableXml.Append(@"                        </w:tcBorders>");
                tableXml.Append(@"                        <w:vAlign w:val=""bottom"" />");
                tableXml.Append(@"                        <w:hideMark />");
                tableXml.Append(@"                    </w:tcPr>");
                tableXml.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
                tableXml.Append(@"                        <w:pPr>");
                tableXml.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb"" />");
                tableXml.Append(@"                            <w:jc w:val=""left"" />");
                tableXml.Append(@"                        </w:pPr>");
                tableXml.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                // Column 2 takes the same XMLConv path as column 0 and is left aligned like its
                // header.
                tableXml.Append(@"                            <w:t>" + XMLConv(rw[2]) + "</w:t>");
                tableXml.Append(@"                        </w:r>");
                tableXml.Append(@"                    </w:p>");
                tableXml.Append(@"                </w:tc>");
                tableXml.Append(@"            </w:tr>");
            }
            #endregion

            // Setting InnerXml parses the collected string into the child elements of the new
            // Table.
            Table reportTable = new Table();
            reportTable.InnerXml = tableXml.ToString();

            // The returned table is not yet attached anywhere; the caller owns it and decides
            // where in the document body it goes.
            return reportTable;
        }
    }
}
