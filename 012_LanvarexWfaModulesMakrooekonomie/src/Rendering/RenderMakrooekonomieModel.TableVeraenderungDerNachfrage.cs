/*
 * Turns a DataTable of demand changes into a Word table. The method appends WordprocessingML for a
 * header row, up to four groups of data rows and a total row to one StringBuilder, then parses the
 * whole string into a Table in a single step. Rows are pulled out of tab by their bereich value
 * with DataTable.Select, one group after another. Each group's first row gets the group label and
 * a top border, while any later rows get a blank first cell. A local flag carries state from group
 * to group: it records whether any group row has been written yet, so later groups can ask
 * GetBorderTopLine for the right top border. The totals do not depend on the groups at all. They
 * come from summing every parseable cell of every row in tab, column by column, into a detached
 * row.
 */
using System;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Data;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
{
    public static partial class RenderMakrooekonomieModel
    {

        /// <summary>
        /// Builds the demand-change table as one WordprocessingML string and parses it into a
        /// Table. tab needs a column named bereich and at least seven columns. Column 0 is printed
        /// as the group label of the investment groups, column 1 as the row label, and columns 2 to
        /// 6 as the values for Jahr to Jahr+4. Groups are always written in the same order: private
        /// investments, public investments, Konsum, Exporte, regardless of the row order in tab. A
        /// group with no matching row is left out. The header and total rows are always written, so
        /// an empty tab yields just those two rows with a zero total in every year.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Table RenderTableVeraenderungDerNachfrage(System.Data.DataTable tab, int Jahr)
        {

            // All markup goes into this one string and is parsed once at the end. Rows appear in
            // the table in the order their Append calls run.
            StringBuilder sb = new StringBuilder();

            // Reused for each group: every Select replaces it, and the continuation check after a
            // group reads the array returned by that group's Select.
            DataRow[] dr = null;
            // True until the first group row has been written; it only ever changes from true to
            // false. The groups after private investments pass it to GetBorderTopLine, which
            // thereby learns whether its row is the first data row under the header.
            bool isFirestRow = true;

            //Header
            sb.Append("            <w:tblPr>");
            // 8640 dxa is 432 pt, six inches of total table width.
            sb.Append("                <w:tblW w:w=\"8640\" w:type=\"dxa\" />");
            // Fixed layout takes widths from the grid and the tcW values instead of fitting them
            // to the content. A long label therefore wraps inside its 800 or 1200 dxa column
            // rather than widening it.
            sb.Append("                <w:tblLayout w:type=\"fixed\" />");
            // These margins are table-wide defaults for the left and right sides only. Top and
            // bottom cell margins are not set, so they fall back to the document's defaults. No
            // cell below sets its own tcMar, so changing these two values shifts the text in every
            // cell, labels and numbers alike. It also changes how much room is left for text in
            // the narrow 800 dxa label column.
            sb.Append("                <w:tblCellMar>");
            // Left and right cell margins of 70 dxa are 3.5 pt each, which leaves 1148 dxa of text
            // width in each 1288 year column.
            sb.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
            sb.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
            sb.Append("                </w:tblCellMar>");
            // firstRow and firstColumn only change formatting through a table style. This tblPr
            // names none, so these flags have no visible effect unless a style is added.
            sb.Append("                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
            // tblPr names no tblStyle and no tblBorders, so every visible line in this table comes
            // from the tcBorders of individual cells. A cell without tcBorders, such as the blank
            // first cell of a continuation row, draws nothing of its own. An edge between two
            // cells shows a line only if one of the neighbouring cells asks for one.
            sb.Append("            </w:tblPr>");
            // The grid has a fixed seven columns and does not depend on tab. Columns of tab beyond
            // index 6 add no grid column and are never printed. A tab with fewer columns still
            // gets this full grid, and the shortfall only shows up later, when a value cell or the
            // total row reads a missing column.
            sb.Append("            <w:tblGrid>");
            // Grid widths are in dxa, twentieths of a point. The two label columns are 800 and
            // 1200 (40 pt and 60 pt), followed by five year columns of 1288 each (64.4 pt). Every
            // row must cover exactly these seven columns, where a cell with gridSpan 2 counts as
            // two. Adding or removing a year means changing the grid, the header row, every row
            // type and the total row together.
            sb.Append("                <w:gridCol w:w=\"800\" />");
            // Second grid column, where the row labels from column 1 of tab appear on the
            // investment and Konsum rows. The label cells placed over this column carry no noWrap,
            // so a long row label wraps within the 1200 dxa instead of widening the column.
            sb.Append("                <w:gridCol w:w=\"1200\" />");
            // First year column: the header shows Jahr here, data rows show column 2 of their row,
            // and the total row shows gesDr[2].
            sb.Append("                <w:gridCol w:w=\"1288\" />");
            sb.Append("                <w:gridCol w:w=\"1288\" />");
            sb.Append("                <w:gridCol w:w=\"1288\" />");
            sb.Append("                <w:gridCol w:w=\"1288\" />");
            // Last year column: the header shows Jahr+4, data rows show column 6, and the total
            // row shows gesDr[6]. With Jahr 2020 this column is headed 2024.
            sb.Append("                <w:gridCol w:w=\"1288\" />");
            sb.Append("            </w:tblGrid>");

            // Header row: a unit caption spanning the two label columns, then one cell per year.
            // The rsid attributes here and below only tag editing sessions and do not affect
            // layout.
            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            // trPr sets only the height and has no tblHeader flag. If the table breaks across
            // pages, this header row is not repeated at the top of the next page.
            sb.Append("                <w:trPr>");
            // 284 twips is 14.2 pt. Every row of this table uses the same value.
            sb.Append("                    <w:trHeight w:val=\"284\" />");
            sb.Append("                </w:trPr>");
            // The caption text is a fixed literal written straight into w:t without XMLConv. It
            // contains no character that needs escaping in XML, so the parse at the end accepts it
            // as it stands.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
            // Spans the two label columns; tcW 2000 is 800 plus 1200. Without the span the header
            // row would have six cells for seven grid columns, and the year captions would no
            // longer sit above their value columns.
            sb.Append("                        <w:gridSpan w:val=\"2\" />");
            // The header cells all repeat the same four border sides, and there is no table-level
            // border setting. To change the weight of the header rule, the bottom entry has to be
            // edited in all six header cells together, or the rule will break up under some of
            // them.
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            // Border sz is in eighths of a point, so 12 gives the 1.5 pt rule under the header.
            // Top, left and right are nil, so this line is the only one the header cells draw.
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            // Keeps the caption and the year numbers on one line inside their fixed-width cells.
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            // With hideMark, the end-of-cell mark of an otherwise empty cell is left out when Word
            // works out the row height.
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            // The style IDs 61aTabTextRechtsb, 61TabText and 993Fett must exist in the styles part
            // of the document that receives the table. The markup only refers to them by ID.
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                        </w:pPr>");
            // The run carries no rPr, so the caption's character formatting comes only from the
            // paragraph style and the document defaults. Only the runs of the total row add a run
            // style of their own.
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            sb.Append("                            <w:t>in Mio. Euro</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // Five year cells follow, each one grid column wide and without gridSpan. Their tcPr
            // matches the caption cell's except for the width. Keeping their border entries
            // identical is what makes the header rule run as one continuous line across the row.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // Direct justification overrides whatever alignment the paragraph style sets. The
            // years are therefore centred, while the values below keep the style's own alignment.
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Jahr is the first year shown. The header cell for Jahr+k sits above column k+2 of
            // each data row. With Jahr 2020, for example, the 2022 caption stands over column 4.
            sb.Append("                            <w:t>" + Jahr.ToString() + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Jahr + 1 is added as an int before ToString is called. With Jahr 2020 the cell shows
            // 2021. The parentheses matter: without them, string concatenation would run left to
            // right and write "20201".
            sb.Append("                            <w:t>" + (Jahr + 1).ToString() + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Without a format string, ToString on an int writes plain digits with no group
            // separator. A year such as 2022 therefore prints as 2022 whatever the current culture
            // is.
            sb.Append("                            <w:t>" + (Jahr + 2).ToString() + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            sb.Append("                            <w:t>" + (Jahr + 3).ToString() + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // The last year is Jahr+4, which matches column 6, the highest index read from tab.
            sb.Append("                            <w:t>" + (Jahr + 4).ToString() + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // The header ends with six cells over seven grid columns, the first spanning two.
            // Group rows follow at once with no spacer row, so the 1.5 pt rule drawn here lies
            // directly on the top edge of whichever group row comes first.
            sb.Append("            </w:tr>");


            // Select returns only current, non-deleted rows whose bereich equals this literal.
            // Unless tab.CaseSensitive is set, the comparison ignores case. Any other spelling of
            // the text drops the whole group from the table while its rows still count in the
            // total.
            dr = tab.Select("bereich='Investitionen privat'");
            // The first matching row opens the group: it alone prints column 0 and carries the top
            // border.
            if (dr.Count() > 0)
            {
                // Within a group, Select returns the matches in primary key order, or in the order
                // they were added when tab has no primary key. That order, not any column value,
                // decides which match becomes dr[0] and receives the group label, and in which
                // order the continuation rows appear.
                sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"284\" />");
                sb.Append("                </w:trPr>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // The group label cell is exactly one grid column, 800 dxa, without gridSpan, so
                // on this row the row label gets its own 1200 dxa cell. The Exporte and total rows
                // differ here: their label cells span both label columns.
                sb.Append("                        <w:tcW w:w=\"800\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");

                // The flag is cleared before this row's cells are written. This group's top
                // borders are written literally below, not through GetBorderTopLine, so the
                // private investments row always gets the 1.5 pt top line. Every later group then
                // sees false.
                isFirestRow = false;
                // 1.5 pt top line on the same edge as the header's 1.5 pt bottom rule, so the
                // header is separated by one line of that weight.
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                // Bottom is nil here, so the edge below this row gets a line only if the row
                // beneath asks for one at its top. Continuation rows have no borders at all. When
                // the next group starts right away, its first row supplies its top border through
                // GetBorderTopLine.
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                // Label cells use 61TabText and value cells use 61aTabTextRechtsb. The style is
                // chosen cell by cell rather than per column, so a new cell needs its paragraph
                // style set explicitly. Without one, it takes the document's default paragraph
                // style.
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 0 appears only on a group's first row; continuation rows leave this cell
                // empty. Values from tab go through XMLConv before landing inside w:t, while fixed
                // labels are written directly. Whatever is appended here must already be valid XML
                // character data, or the parse at the end fails.
                sb.Append("                            <w:t>" + XMLConv(dr[0][0]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // The row-label cell leaves out noWrap, which the group label and every value cell
                // on this row carry. It is therefore the one cell of the row whose text can run
                // onto a second line.
                sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 1 is the row's own label. Unlike column 0, it is printed on every row of
                // the group.
                sb.Append("                            <w:t>" + XMLConv(dr[0][1]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                // The five value cells below are identical apart from the column index read from
                // dr[0]. The index rises from 2 to 6, in step with the year captions in the
                // header.
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Columns 2 to 6 fill the five year cells from left to right, each passed through
                // ConvertToValueWithOneKomma. The total row uses the same call on its sums, so
                // data values and totals are formatted alike.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][2]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Index 3 is the Jahr+1 value: with Jahr 2020 it stands under the 2021 caption.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][3]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Index 4 is the Jahr+2 value, the middle of the five years.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][4]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Index 5 is the Jahr+3 value.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][5]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Index 6 is the highest column any data row reads. If tab has only six columns,
                // this access throws before the parse at the end is reached, and no table is
                // returned.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][6]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                // The surrounding if runs only once, so a group never gets more than one label
                // row, however many matches Select returns. Further matches are handled only by
                // the continuation loop that follows.
                sb.Append("            </w:tr>");

            }

            // Reads the same array as the first-row block above. With one match or none it does
            // nothing.
            if (dr.Count() > 1)
            {
                // Starts at 1 because dr[0] was already written above, with the group label and
                // top border.
                for (int i = 1; i < dr.Count(); i++)
                {
                    // Continuation rows of the investment groups carry no tcBorders, so they draw
                    // no lines of their own. Only Konsum continuation rows get a rule.
                    sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                    // Continuation rows use the same 284 twip height as every other row. Besides
                    // the blank first cell, they also leave out all borders.
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"284\" />");
                    sb.Append("                </w:trPr>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    // Left blank so the group label appears only once, on the group's first row.
                    sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");

                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // A table cell must end in a paragraph, so even the blank cell keeps a w:p
                    // with an empty run.
                    sb.Append("                            <w:t></w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    // The row-label cell of a continuation row has the same 1200 dxa width as on
                    // the first row but no tcBorders. No line therefore separates one row label
                    // from the next within the group.
                    sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // On continuation rows only column 1 supplies text; column 0 of these rows is
                    // never read.
                    sb.Append("                            <w:t>" + XMLConv(dr[i][1]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    // Value cells on continuation rows keep noWrap, vertical centring and hideMark
                    // but drop tcBorders. dr[i] supplies the five values of the i-th match,
                    // columns 2 to 6 in order.
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // With three private matches, i takes the values 1 and 2. dr[1] and dr[2] then
                    // fill the second and third rows of the group, in the order Select returned
                    // them.
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][2]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][3]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][4]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][5]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][6]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    // Each iteration appends one complete row. A group with n matches therefore
                    // yields one first row and n − 1 continuation rows, all carrying that group's
                    // values.
                    sb.Append("            </w:tr>");
                }
            }

            // Replaces the private investments array, which the continuation loop above has
            // already finished with.
            dr = tab.Select("bereich='Investitionen öffentlich'");
            // Same layout as the private group's first row, except that each cell's top border
            // comes from GetBorderTopLine, depending on whether a group row was written before.
            if (dr.Count() > 0)
            {
                // isFirestRow is false here whenever the private group wrote its first row,
                // because the flag was cleared inside that block. Only an empty private group
                // leaves it true at this point.
                sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"284\" />");
                sb.Append("                </w:trPr>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"800\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                // isFirestRow is still true here only when no private investments row was written.
                // GetBorderTopLine therefore learns whether this row sits directly under the
                // header. All seven cells of the row must receive the same value, so the flag may
                // only change after the row is closed.
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The public group, like the private one, takes its label from column 0 of its
                // first match, passed through XMLConv. Konsum and Exporte use fixed literals
                // instead, so for the two investment groups the label text depends on the data.
                sb.Append("                            <w:t>" + XMLConv(dr[0][0]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                // The string from GetBorderTopLine is appended where the private rows write a
                // literal top element, ahead of left inside tcBorders. Whatever it returns has to
                // be well-formed markup that fits there, or the parse at the end fails.
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + XMLConv(dr[0][1]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][2]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][3]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][4]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][5]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][6]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                // Once this row has closed, the flag is cleared in the next step, so every later
                // group is told that a row already stands above it.
                sb.Append("            </w:tr>");

                // Cleared after the closing tag, so every cell above saw the same value. From here
                // on Konsum and Exporte are told that a row already stands above them. When both
                // investment groups are missing, Konsum is the first group to receive true.
                isFirestRow = false;
            }

            // Still reads the public investments array, whether or not its first row was written.
            if (dr.Count() > 1)
            {
                // With two public matches the loop body runs once, for dr[1]. With one match it is
                // never reached, because the if above already excludes that case.
                for (int i = 1; i < dr.Count(); i++)
                {
                    sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"284\" />");
                    sb.Append("                </w:trPr>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    // This first cell carries only a width and stays empty, with no borders of its
                    // own.
                    sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
                    // Unlike the matching cell in the private continuation rows, this tcPr has
                    // neither vAlign nor hideMark. The two loops are otherwise built alike, so a
                    // change made to one usually has to be made to the other as well.
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t></w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + XMLConv(dr[i][1]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // ConvertToValueWithOneKomma receives the raw cell object from dr[i][2], not a
                    // parsed number. Whatever type column 2 holds, including DBNull, is passed to
                    // it unchanged.
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][2]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][3]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][4]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][5]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][6]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    // A public continuation row ends here. Like the private ones it draws no
                    // border of its own, so the edge beneath the last of them is left to the first
                    // row of the next group, if one follows.
                    sb.Append("            </w:tr>");
                }
            }

            // Konsum: a first row whose top border comes from GetBorderTopLine, then continuation
            // rows that each have a dashed rule beneath them.
            dr = tab.Select("bereich='Konsum'");
            // When Select finds no Konsum row, this block and the dashed continuation rows are
            // both skipped, and the flag passes unchanged to Exporte.
            if (dr.Count() > 0)
            {
                sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"284\" />");
                sb.Append("                </w:trPr>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // The Konsum label cell has no noWrap, unlike the label cells of both investment
                // groups.
                sb.Append("                        <w:tcW w:w=\"800\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                // If neither investment group wrote a row, isFirestRow is still true here, and
                // this Konsum row is the first one under the header.
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // The group label is fixed text here; column 0 of the Konsum rows is never
                // printed.
                sb.Append("                            <w:t>Konsum</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 1 still comes from the row, so the first Konsum row shows its own row
                // label next to the fixed group label.
                sb.Append("                            <w:t>" + XMLConv(dr[0][1]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Konsum values fill the same five year columns as the investment values, read
                // from columns 2 to 6 of dr[0].
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][2]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][3]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][4]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][5]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][6]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                // Every cell of the Konsum first row has a nil bottom, so the edge below is
                // decided by the row that follows.
                sb.Append("            </w:tr>");

                // From here on, Exporte is told that a row stands above it.
                isFirestRow = false;
            }

            // dr still holds the Konsum array, because no Select has run since the Konsum query.
            // This check and the loop below therefore read Konsum rows only.
            if (dr.Count() > 1)
            {
                // Every continuation row gets the dashed bottom, the last one included. That last
                // line lies on the edge it shares with the Exporte row, whose top comes from
                // GetBorderTopLine, or with the total row's 1 pt top line when there is no Exporte
                // row.
                for (int i = 1; i < dr.Count(); i++)
                {
                    sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"284\" />");
                    sb.Append("                </w:trPr>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");

                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t></w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1200\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    // Top is nil here, and the Konsum first row has a nil bottom, so no line
                    // separates the first Konsum row from the first continuation row. Between two
                    // continuation rows, the dashed bottom of the upper row draws the edge.
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    // dashSmallGap at sz 4 draws a 0.5 pt dashed line under each Konsum
                    // continuation row. The line runs from the second cell onward; the blank first
                    // cell has none.
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Column 1 is the only text taken from a Konsum continuation row. Its cell is
                    // the first on the row to carry the dashed bottom line.
                    sb.Append("                            <w:t>" + XMLConv(dr[i][1]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][2]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][3]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][4]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][5]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                    sb.Append("                        <w:tcBorders>");
                    sb.Append("                            <w:top w:val=\"nil\" />");
                    sb.Append("                            <w:left w:val=\"nil\" />");
                    sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    sb.Append("                            <w:right w:val=\"nil\" />");
                    sb.Append("                        </w:tcBorders>");
                    sb.Append("                        <w:noWrap />");
                    sb.Append("                        <w:vAlign w:val=\"center\" />");
                    sb.Append("                        <w:hideMark />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[i][6]) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    // A Konsum continuation row closes here. With three Konsum matches, two dashed
                    // rules are drawn, one under each of the last two rows.
                    sb.Append("            </w:tr>");
                }
            }

            // Exporte has no continuation loop. Only dr[0] is printed, even when Select finds more
            // matching rows, while the total below still adds every one of them.
            dr = tab.Select("bereich='Exporte'");
            // With no Exporte row, no cell carries the 1 pt bottom rule, and the total row's own 1
            // pt top line still marks the edge above the totals.
            if (dr.Count() > 0)
            {
                sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"284\" />");
                sb.Append("                </w:trPr>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // The Exporte label cell is 2000 dxa wide. The only other cells that span both
                // label columns are the header caption and the total label, and they use the same
                // width.
                sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
                // The label spans both label columns, so column 1 of the Exporte row is never
                // shown. With one spanned cell and five value cells, the row still covers all
                // seven grid columns.
                sb.Append("                        <w:gridSpan w:val=\"2\" />");
                sb.Append("                        <w:tcBorders>");
                // If Exporte is the only group found, isFirestRow is still true here, and this row
                // is treated as the first row under the header.
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"nil\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Fixed label; neither column 0 nor column 1 of the Exporte row is printed.
                sb.Append("                            <w:t>Exporte</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // These value cells combine the top border from GetBorderTopLine with a 1 pt
                // bottom rule. They are the only group cells whose bottom border is neither nil
                // nor dashed.
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                // sz 8 gives a 1 pt rule under the Exporte values. It shares its edge with the 1
                // pt top line of the total row. The spanned label cell has no bottom line.
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // dr[0] is the only Exporte row shown. Its columns 2 to 6 sit under the same years
                // as those of the other groups.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][2]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][3]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][4]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][5]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append(GetBorderTopLine(isFirestRow));
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:noWrap />");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 6 of the single Exporte row fills the Jahr+4 column.
                sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(dr[0][6]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                // When an Exporte row exists, it is the last group row written. Its 1 pt bottom
                // closes the data block right above the total row.
                sb.Append("            </w:tr>");
            }
            
            //Gesamt
            DataRow gesDr = tab.NewRow();

            //hole Summen

            for (int i = 2; i < tab.Columns.Count; i++)
            {
                // The enclosing loop starts at column 2 because columns 0 and 1 hold label text.
                // It runs to the last column of tab, so columns beyond index 6 are summed as well,
                // though only indexes 2 to 6 are printed.
                double s = 0.0;
                // This walks every row of tab, not just the four filtered groups. Rows whose
                // bereich matches none of the filters, and Exporte rows after the first, are never
                // printed but still count in the total. Unlike Select, tab.Rows also holds rows in
                // the Deleted state until AcceptChanges. Reading a column of such a row throws, so
                // tab must have no pending deletions when it reaches this method.
                foreach (DataRow r in tab.Rows)
                {
                    if (r[i] != null)
                    {
                         
                        // val is declared afresh for each cell. TryParse also sets it to 0 when
                        // parsing fails, so a failed cell never carries an earlier cell's value
                        // into the sum.
                        double val = 0.0;
                        // A DBNull cell turns into an empty string, the parse fails and val stays
                        // 0, so missing values count as zero instead of stopping the sum. Any
                        // other text that does not parse also counts as zero, without notice.
                        // Parsing uses the current culture, which matches what ToString produced
                        // for a numeric column. For a text column written in another culture the
                        // result can shift: under a German culture "1.5" reads as 15, because the
                        // dot is a group separator there.
                        double.TryParse(r[i].ToString(), out val);

                        // Worked example for one year column: private rows 10.0 and 2.5, public
                        // 4.0, Konsum 3.0 and Exporte 1.0 give s = 20.5. That sum becomes the
                        // total printed under that year.
                        s += val;
                    }
                }

                // gesDr comes from tab.NewRow, so it has tab's columns but is never added to
                // tab.Rows. The sum loop does not see it and tab is left unchanged. The column at
                // index i must accept a double. Columns 0 and 1 of gesDr are never filled or read.
                // If tab has fewer than seven columns, the total row throws when it reads
                // gesDr[6].
                gesDr[i] = s;
            }

            // The total row is always written, even when no group matched. In that case every year
            // shows the formatted value of 0.
            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"284\" />");
            sb.Append("                </w:trPr>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            // The total label cell spans both label columns. The total row therefore has six cells
            // over seven grid columns, the same shape as the header and Exporte rows.
            sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
            sb.Append("                        <w:gridSpan w:val=\"2\" />");
            sb.Append("                        <w:tcBorders>");
            // Opens the total row with a 1 pt line, the same weight as the Exporte bottom rule,
            // and closes the table with a 0.5 pt dashed line under it.
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            // The total label uses the same 61TabText paragraph style as the group labels. Any
            // difference in look comes from the 993Fett run style alone.
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:rPr>");
            // An rStyle inside pPr formats only the paragraph mark. The style on the visible text
            // comes from the rStyle inside the run, so this one alone would leave the label text
            // unstyled. The same pairing repeats in every cell of the total row.
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            // The runs of the total row are the only runs in the table with an rPr. Every other
            // run takes its look from the paragraph style and the document defaults.
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            // This run-level style is the one that formats the label text; the rStyle in pPr above
            // covers only the paragraph mark.
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            // The label is fixed text; no column of tab contributes to it.
            sb.Append("                            <w:t>Gesamtinduzierte Nachfrage</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // Each total value cell repeats the label cell's 1 pt top line and dashed bottom line,
            // so both lines run unbroken across the whole row.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            // The totals keep 61aTabTextRechtsb, so they align with the values above them. 993Fett
            // on the run is the only thing that sets them apart.
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            // gesDr[2] is the sum of column 2 over all rows of tab, the total for Jahr. gesDr[3]
            // to gesDr[6] follow for Jahr+1 to Jahr+4.
            sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(gesDr[2]) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            // gesDr[3] is the sum of column 3 over every row of tab. For example, a Konsum row
            // holding 5.0 and another row whose cell is DBNull contribute 5.0 + 0 = 5.0.
            sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(gesDr[3]) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(gesDr[4]) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(gesDr[5]) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1288\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"8\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:noWrap />");
            sb.Append("                        <w:vAlign w:val=\"center\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00FC6B5A\">");
            sb.Append("                            <w:rPr>");
            sb.Append("                                <w:rStyle w:val=\"993Fett\" />");
            sb.Append("                            </w:rPr>");
            // gesDr[6] is set by the sum loop only when tab has at least seven columns. It is read
            // here whether or not any group row was printed. When tab has no rows at all, it holds
            // 0.
            sb.Append("                            <w:t>" + ConvertToValueWithOneKomma(gesDr[6]) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // After this row the markup is complete: tblPr, tblGrid, the header, the group rows
            // and the total, in that order. Nothing else is appended before the string is parsed.
            sb.Append("            </w:tr>");



            //xml in table umwandeln
            DocumentFormat.OpenXml.Wordprocessing.Table ret = new DocumentFormat.OpenXml.Wordprocessing.Table();
            // The markup carries no namespace declaration of its own. The Open XML SDK parses
            // InnerXml inside a wrapper that declares the Table element's own prefix and
            // namespace, which is why every tag here uses the w: prefix. The whole string must be
            // well-formed WordprocessingML. A stray & or < in an appended value, or an unbalanced
            // tag from any earlier Append, shows up at this assignment rather than where it was
            // written. The children must also stay in schema order: tblPr first, then tblGrid,
            // then the rows.
            ret.InnerXml = sb.ToString();

            // The table is returned unattached; the caller decides where it goes in the document.
            return ret;
        }
    }
}
