/*
 * Builds the Word table for the Beteiligung section as a fixed-layout, eight-column grid of
 * WordprocessingML. RenderTabelleBeteiligung first writes the table properties, the column grid
 * and two header rows as literal markup into one StringBuilder. It then appends one row per
 * non-empty entry of beteiligung.Answer, filling the text cells through XMLConv and the numeric
 * cells through DocxBodyElements.ObjToInteger. The finished string becomes the InnerXml of a new
 * Table, which is returned without being attached to a document. Everything appended must stay
 * well-formed, because the markup is parsed only once, at the end.
 */
#region using

using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Views;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml;

#endregion

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    #region RenderGleichstellungModel

    public static partial class RenderGleichstellungModel
    {
        #region RenderTabelleBeteiligung

        /// <summary>
        /// Returns a detached Table holding the two fixed header rows followed by one row per
        /// non-empty answer, in the order beteiligung.Answer yields them. A null beteiligung or a
        /// null Answer collection throws a NullReferenceException at the foreach. An empty
        /// collection yields a table with only the two header rows.
        /// </summary>
        private static Table RenderTabelleBeteiligung(BeteiligungTable beteiligung)
        {
            // The Table starts empty. All of its children come from the string built below and
            // assigned through InnerXml, and no other property of this object is set.
            var table = new Table();
            // Collects only the table's child markup (tblPr, tblGrid and the w:tr elements), not a
            // w:tbl wrapper, because the Table object supplies the outer element. The leading
            // spaces in each fragment fall between elements rather than inside w:t, so they add no
            // visible text.
            var st = new System.Text.StringBuilder();
            // Table properties come first, then the grid, then the rows. WordprocessingML requires
            // this order inside w:tbl, so any new row must be appended after tblGrid.
            st.Append("            <w:tblPr>");
            // Total width is 8580 dxa (twentieths of a point), which is 429 pt. It equals the sum
            // of the eight gridCol widths below: 2479 + 851 + 851 + 710 + 851 + 852 + 710 + 1276 =
            // 8580. Changing any column means changing this total to match.
            st.Append("                <w:tblW w:w=\"8580\" w:type=\"dxa\" />");
            // Fixed layout makes Word keep the stated widths instead of resizing columns to fit
            // their content, so long institution names wrap rather than widen the first column.
            st.Append("                <w:tblLayout w:type=\"fixed\" />");
            // Sets left and right cell padding of 68 dxa (3.4 pt) for every cell; no cell below
            // overrides it.
            st.Append("                <w:tblCellMar>");
            st.Append("                    <w:left w:w=\"68\" w:type=\"dxa\" />");
            st.Append("                    <w:right w:w=\"68\" w:type=\"dxa\" />");
            st.Append("                </w:tblCellMar>");
            st.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            st.Append("            </w:tblPr>");
            // The grid defines eight columns: one wide label column, two groups of three narrow
            // columns for the current and expected figures, and a source column at the right.
            // Every row must cover exactly these eight grid columns, either with eight cells or by
            // using gridSpan.
            st.Append("            <w:tblGrid>");
            // The first grid column, 2479 dxa wide, holds the institution, body and position text.
            st.Append("                <w:gridCol w:w=\"2479\" />");
            // Columns two to four (851, 851 and 710 dxa) form the current-state group, which the
            // second cell of row one spans.
            st.Append("                <w:gridCol w:w=\"851\" />");
            st.Append("                <w:gridCol w:w=\"851\" />");
            st.Append("                <w:gridCol w:w=\"710\" />");
            // Columns five to seven (851, 852 and 710 dxa) form the expected-state group, which
            // the third cell of row one spans.
            st.Append("                <w:gridCol w:w=\"851\" />");
            st.Append("                <w:gridCol w:w=\"852\" />");
            st.Append("                <w:gridCol w:w=\"710\" />");
            // The last grid column, 1276 dxa wide, holds the source or explanation text.
            st.Append("                <w:gridCol w:w=\"1276\" />");
            st.Append("            </w:tblGrid>");
            // 1. Zeile
            st.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            // Row one is the upper header row with four cells. The two middle cells each span
            // three grid columns, so the row covers 1 + 3 + 3 + 1 = 8 grid columns.
            st.Append("                <w:trPr>");
            // Row height is 270 twentieths of a point, or 13.5 pt; every row in this table uses
            // the same value.
            st.Append("                    <w:trHeight w:val=\"270\" />");
            st.Append("                </w:trPr>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"nil\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            // A single rule of 12 eighths of a point (1.5 pt) runs under each cell of the top
            // header row. Top, left and right borders are switched off with nil, so the header has
            // only horizontal lines.
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            // Bottom vertical alignment keeps each header text directly above the rule beneath it,
            // even when headings differ in height.
            st.Append("                        <w:vAlign w:val=\"bottom\" />");
            // hideMark tells Word not to let the formatting of the end-of-cell mark raise the row
            // height when the cell is empty.
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            // Every paragraph in the table uses the style id 61aTabTextRechtsb. Font, size and
            // default alignment therefore come from the styles of the document that receives the
            // table, and an explicit jc overrides that alignment where present.
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"left\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Heading for the label column. Static header text is written straight into w:t, so
            // any edit to it must keep characters such as & and < escaped.
            st.Append("                            <w:t>Institution, Gremium und Position</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            // Cell width is 2410 dxa across three grid columns, which equals the three matching
            // cell widths in row two: 851 + 850 + 709 = 2410.
            st.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
            // gridSpan 3 merges grid columns two to four into one cell, which is why row one needs
            // only four w:tc elements.
            st.Append("                        <w:gridSpan w:val=\"3\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"nil\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:vAlign w:val=\"bottom\" />");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // Group titles are centered over their three sub-columns, unlike the label and source
            // headings, which are left-aligned.
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Aktueller Stand</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"2410\" w:type=\"dxa\" />");
            // The second spanning cell covers grid columns five to seven for the expected figures.
            // If its span changed, the source heading would no longer sit over the last grid
            // column.
            st.Append("                        <w:gridSpan w:val=\"3\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"nil\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:vAlign w:val=\"bottom\" />");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Erwarteter Stand</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            // Source heading cell over the last grid column, 1275 dxa wide; it has no span.
            st.Append("                        <w:tcW w:w=\"1275\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"nil\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:vAlign w:val=\"bottom\" />");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"left\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Quelle/ Erläuterung</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("            </w:tr>");
            // 2. Zeile
            st.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            // Row two is the sub-header row with one cell per grid column, eight in all. It
            // repeats Frauen, Männer and % Frauen once under each group title from row one.
            st.Append("                <w:trPr>");
            st.Append("                    <w:trHeight w:val=\"270\" />");
            st.Append("                </w:trPr>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            // The top border repeats the 1.5 pt rule drawn under row one. The bottom border is a
            // thin rule of 2 eighths of a point (0.25 pt), which the first data row repeats as its
            // own top border.
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                    </w:tcPr>");
            // The label cell of this row has no text but still holds an empty paragraph, because
            // WordprocessingML requires every w:tc to end with a block-level element such as w:p.
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                        </w:pPr>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            // First sub-column of the current-state group; in data rows it holds
            // AnzahlFrauenDerzeit.
            st.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Frauen</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Männer</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"709\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Share heading for the current-state group. Data rows fill this column from
            // AnteilFrauenDerzeit; nothing in this method computes it from the two counts.
            st.Append("                            <w:t>% Frauen</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // The expected-state group starts here with the same three headings. In data rows they
            // hold AnzahlFrauenErwartet, AnzahlMaennerErwartet and AnteilFrauenErwartet.
            st.Append("                            <w:t>Frauen</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>Männer</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            st.Append("                        <w:tcW w:w=\"709\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                        <w:hideMark />");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            st.Append("                            <w:t>% Frauen</w:t>");
            st.Append("                        </w:r>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("                <w:tc>");
            st.Append("                    <w:tcPr>");
            // The last cell of row two again holds only an empty paragraph under the source
            // heading, which keeps the row at eight cells so it lines up with the grid.
            st.Append("                        <w:tcW w:w=\"1275\" w:type=\"dxa\" />");
            st.Append("                        <w:tcBorders>");
            st.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:left w:val=\"nil\" />");
            st.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            st.Append("                            <w:right w:val=\"nil\" />");
            st.Append("                        </w:tcBorders>");
            st.Append("                    </w:tcPr>");
            st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            st.Append("                        <w:pPr>");
            st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            st.Append("                            <w:jc w:val=\"center\" />");
            st.Append("                        </w:pPr>");
            st.Append("                    </w:p>");
            st.Append("                </w:tc>");
            st.Append("            </w:tr>");
            // Datenzeilen
            foreach (var antwort in beteiligung.Answer)
            {
                // Entries whose IsEmpty is true produce no row, so blank answers leave no empty
                // lines in the table. The remaining rows keep the order of beteiligung.Answer, and
                // nothing else about an entry is checked here.
                if (!antwort.IsEmpty)
                {
                    // Each data row has eight cells, one per grid column, with the same widths as
                    // row two. The cells are, in order: label, the three current values, the three
                    // expected values, and the source.
                    st.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                    st.Append("                <w:trPr>");
                    // Data rows use the same 13.5 pt height as the two header rows.
                    st.Append("                    <w:trHeight w:val=\"270\" />");
                    st.Append("                </w:trPr>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"2478\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    // Data cells have a thin 0.25 pt top rule and a dashSmallGap bottom rule of 4
                    // eighths of a point (0.5 pt), so dashed lines separate consecutive rows. The
                    // last data row also ends with a dashed line.
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    // Text cells are left-aligned explicitly. The numeric cells below have no jc
                    // and take their alignment from the paragraph style.
                    st.Append("                            <w:jc w:val=\"left\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // The institution, body and position text is passed through XMLConv and placed
                    // inside w:t. Its result is inserted into the markup exactly as returned, so
                    // it must be valid XML text content; otherwise the InnerXml assignment at the
                    // end fails for the whole table.
                    st.Append("                            <w:t>"+XMLConv(antwort.InstitutionGremiumPosition)+"</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Current count of women, converted by DocxBodyElements.ObjToInteger with a
                    // second argument of false. The result is concatenated into the w:t text, so
                    // its string form is what appears in the cell.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnzahlFrauenDerzeit,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Current count of men, converted the same way as the other five numeric
                    // fields so that all figures share one formatting path.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnzahlMaennerDerzeit,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"709\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Current share of women, read directly from AnteilFrauenDerzeit. Because this
                    // method does not derive it from the two counts, a row shows whatever value
                    // the answer holds.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnteilFrauenDerzeit,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Expected count of women, the first value in the right-hand group under
                    // Erwarteter Stand.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnzahlFrauenErwartet,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Expected count of men, in the sixth grid column.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnzahlMaennerErwartet,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    st.Append("                        <w:tcW w:w=\"709\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Expected share of women, again read from the answer rather than computed
                    // from the expected counts.
                    st.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(antwort.AnteilFrauenErwartet,false) + "</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    st.Append("                <w:tc>");
                    st.Append("                    <w:tcPr>");
                    // Source cell, 1275 dxa wide, the eighth and last cell of the row.
                    st.Append("                        <w:tcW w:w=\"1275\" w:type=\"dxa\" />");
                    st.Append("                        <w:tcBorders>");
                    st.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:left w:val=\"nil\" />");
                    st.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    st.Append("                            <w:right w:val=\"nil\" />");
                    st.Append("                        </w:tcBorders>");
                    st.Append("                        <w:hideMark />");
                    st.Append("                    </w:tcPr>");
                    st.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                    st.Append("                        <w:pPr>");
                    st.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    st.Append("                            <w:jc w:val=\"left\" />");
                    st.Append("                        </w:pPr>");
                    st.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Source or explanation text goes through XMLConv like the label text, and the
                    // same rule holds: the result must be valid as text inside w:t.
                    st.Append("                            <w:t>"+XMLConv(antwort.Quelle)+"</w:t>");
                    st.Append("                        </w:r>");
                    st.Append("                    </w:p>");
                    st.Append("                </w:tc>");
                    // The row is closed inside the IsEmpty check, so every opened w:tr has its
                    // closing tag, which the single parse at the end requires.
                    st.Append("            </w:tr>");
                }
            }
            // The whole accumulated string is parsed here in one step into the tblPr, tblGrid and
            // w:tr children of the Table. If any fragment is malformed, the parse throws and the
            // method returns nothing.
            table.InnerXml = st.ToString();
            // The Table is not attached to any document; the caller places it. The style id used
            // by its paragraphs must exist in that document for the table to get its intended
            // look.
            return table;
        }

        #endregion RenderTabelleBeteiligung
    }

    #endregion RenderGleichstellungModel
}
