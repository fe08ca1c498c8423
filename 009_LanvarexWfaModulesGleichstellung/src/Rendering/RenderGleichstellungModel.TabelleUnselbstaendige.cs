/*
 * Builds a Word table from an UnselbstaendigeTable by writing WordprocessingML markup as text into
 * one StringBuilder and parsing it into a DocumentFormat.OpenXml Table in a single step at the
 * end. The markup is appended in a fixed order: table properties, an eight-column grid, two header
 * rows, then one data row for each answer that passes a filter. Header cells use gridSpan, and
 * their spans add up to the eight grid columns. Each data row fills the same eight columns with
 * one cell apiece, so headers and values stay aligned column by column.
 */
using System;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.RenderDocx;
using TableProperties = DocumentFormat.OpenXml.Wordprocessing.TableProperties;
using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using TableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;
using BreakValues = DocumentFormat.OpenXml.Wordprocessing.BreakValues;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    public static partial class RenderGleichstellungModel
    {
      /// <summary>
      /// Returns a Table whose children come entirely from the markup assembled below; nothing is
      /// added through the object model. A null argument or a null Answer collection throws a
      /// NullReferenceException when the loop reads it, after the header markup has already been
      /// built. An empty Answer collection yields a table with only the two header rows.
      /// </summary>
      private static DocumentFormat.OpenXml.Wordprocessing.Table RenderTabelleUnselbstaendige(UnselbstaendigeTable unselbstaendige)
        {
            // Collects every child element of the table as one string. The append order is the
            // element order in the result, so tblPr and tblGrid must stay ahead of the first w:tr,
            // as WordprocessingML expects for a table's children.
            StringBuilder stringBuilder = new StringBuilder();
            // Created empty and filled only by the InnerXml assignment at the end, so it has no
            // properties or rows of its own until then.
            DocumentFormat.OpenXml.Wordprocessing.Table table = new DocumentFormat.OpenXml.Wordprocessing.Table();

            // The leading spaces in each fragment only indent the markup. They fall between tags
            // and never inside a w:t element, so they never reach the visible cell text.
            stringBuilder.Append("            <w:tblPr>");
            // Total width is in dxa, twentieths of a point: 8580 dxa is 429 pt. It equals the sum
            // of the eight gridCol widths below (1202 + 1419 + 851 + 852 + 851 + 852 + 993 + 1560
            // = 8580), so changing one side means adjusting the other.
            stringBuilder.Append("                <w:tblW w:w=\"8580\" w:type=\"dxa\" />");
            // Fixed layout keeps the declared grid widths rather than letting Word resize columns
            // to fit their content. This keeps the merged header cells lined up over the single
            // data columns.
            stringBuilder.Append("                <w:tblLayout w:type=\"fixed\" />");
            // Default left and right padding for every cell is 68 dxa, which is 3.4 pt. Top and
            // bottom padding are not set here.
            stringBuilder.Append("                <w:tblCellMar>");
            stringBuilder.Append("                    <w:left w:w=\"68\" w:type=\"dxa\" />");
            stringBuilder.Append("                    <w:right w:w=\"68\" w:type=\"dxa\" />");
            stringBuilder.Append("                </w:tblCellMar>");
            // These look flags only affect formatting that comes from a table style. This tblPr
            // names no tblStyle, so the borders and alignment seen in the result come from the
            // per-cell and per-paragraph settings below.
            stringBuilder.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            stringBuilder.Append("            </w:tblPr>");
            // Defines the eight columns that every row is measured against. Header cells combine
            // them with gridSpan, and data cells use them one to one in the same order.
            stringBuilder.Append("            <w:tblGrid>");
            // Column 1 holds the answer's DisplayName and column 2 the value derived from it. Both
            // sit under the first header cell, which spans these two columns.
            stringBuilder.Append("                <w:gridCol w:w=\"1202\" />");
            stringBuilder.Append("                <w:gridCol w:w=\"1419\" />");
            // Columns 3 to 5 carry the Gesamt, Frauen and Männer counts under the three-column
            // header for created jobs.
            stringBuilder.Append("                <w:gridCol w:w=\"851\" />");
            stringBuilder.Append("                <w:gridCol w:w=\"852\" />");
            stringBuilder.Append("                <w:gridCol w:w=\"851\" />");
            // Columns 6 and 7 hold the current and expected share of women, under the two-column
            // percentage header.
            stringBuilder.Append("                <w:gridCol w:w=\"852\" />");
            stringBuilder.Append("                <w:gridCol w:w=\"993\" />");
            // Column 8 is the widest grid column and takes the free-text Quelle of each answer.
            stringBuilder.Append("                <w:gridCol w:w=\"1560\" />");
            stringBuilder.Append("            </w:tblGrid>");
            // First header row: four cells with gridSpan values 2 + 3 + 2 + 1 that cover all eight
            // grid columns. Any new header cell or span change has to keep that total at eight, or
            // the row no longer matches the grid.
            stringBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            stringBuilder.Append("                <w:trPr>");
            // The row height of 270 dxa is 13.5 pt. Every row of this table, header or data, uses
            // the same value.
            stringBuilder.Append("                    <w:trHeight w:val=\"270\" />");
            stringBuilder.Append("                </w:trPr>");
            // First header cell, spanning the two text columns that each data row fills with
            // DisplayName and its derived value.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            // 2620 dxa for a cell covering grid columns 1 and 2, whose gridCol widths are 1202 and
            // 1419.
            stringBuilder.Append("                        <w:tcW w:w=\"2620\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:gridSpan w:val=\"2\" />");
            // Only the bottom edge is drawn in this row, and nil removes any line on the other
            // three sides. Border sz is in eighths of a point, so sz 12 gives a 1.5 pt rule under
            // the top header titles.
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"nil\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            // Content sits at the bottom of the cell, so titles of different heights line up on
            // the 1.5 pt rule beneath them.
            stringBuilder.Append("                        <w:vAlign w:val=\"bottom\" />");
            // hideMark lets Word ignore the end-of-cell mark when working out the row height, so
            // the mark alone does not make the row taller than its content.
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            // The paragraph style is referenced by its id only. The document that receives this
            // table must define a style with that id for the intended formatting to apply.
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // An explicit jc overrides whatever alignment the referenced style sets. The text
            // headers over columns 1–2 and column 8 are left-aligned, and the titles over the
            // numeric groups are centred.
            stringBuilder.Append("                            <w:jc w:val=\"left\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Header text is a literal inserted without XMLConv. Any new header containing < or &
            // would have to be escaped by hand, or the parse at the InnerXml assignment fails.
            stringBuilder.Append("                            <w:t>Auswirkungen Wirtschaftsbereich/ÖNACE</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Second cell of the first header row: the title over the three count columns.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            // 2551 dxa for a cell spanning three grid columns, the Gesamt/Frauen/Männer group in
            // the second header row.
            stringBuilder.Append("                        <w:tcW w:w=\"2551\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:gridSpan w:val=\"3\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"nil\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:vAlign w:val=\"bottom\" />");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            stringBuilder.Append("                            <w:t>Geschaffene Arbeitsplätze (VBÄ)</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Third cell of the first header row: the title over the two percentage columns.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            // Spans grid columns 6 and 7, which the second header row splits into derzeit and
            // erwartet.
            stringBuilder.Append("                        <w:tcW w:w=\"1843\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:gridSpan w:val=\"2\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"nil\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:vAlign w:val=\"bottom\" />");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            stringBuilder.Append("                            <w:t>Frauenanteil an Beschäftigten in %</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Last cell of the first header row. It has no gridSpan, so it covers only column 8.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"1559\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"nil\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:vAlign w:val=\"bottom\" />");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"left\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            stringBuilder.Append("                            <w:t>Quelle/Erläuterung</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            stringBuilder.Append("            </w:tr>");
            // Second header row holds the sub-titles. The first two columns stay merged, each
            // numeric column gets its own cell, and column 8 gets an empty cell, so the spans
            // again total eight (2 + 1 + 1 + 1 + 1 + 1 + 1).
            stringBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            stringBuilder.Append("                <w:trPr>");
            stringBuilder.Append("                    <w:trHeight w:val=\"270\" />");
            stringBuilder.Append("                </w:trPr>");
            // Empty merged cell under the first title. It keeps the row aligned with the grid and
            // carries the same border lines as its neighbours.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"2620\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:gridSpan w:val=\"2\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            // This row repeats the 1.5 pt rule as its top border. Its bottom border is a thin 0.25
            // pt line (sz 2) that separates the headers from the data rows.
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                    </w:tcPr>");
            // Empty paragraph: a table cell must end with a paragraph, so cells without text still
            // carry one, styled like the others.
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Sub-title cells for columns 3 to 5 follow. Their widths of 850, 851 and 850 track
            // grid columns 3 to 5 in order.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Gesamt labels the total count written into column 3 of each data row.
            stringBuilder.Append("                            <w:t>Gesamt</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Frauen labels the women count in column 4.
            stringBuilder.Append("                            <w:t>Frauen</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Männer labels the men count in column 5.
            stringBuilder.Append("                            <w:t>Männer</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Sub-title cells for columns 6 and 7 sit under the percentage header from the first
            // row.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // derzeit labels the current share of women, column 6 of each data row.
            stringBuilder.Append("                            <w:t>derzeit</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                        <w:hideMark />");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                            <w:jc w:val=\"center\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // erwartet labels the expected share of women, column 7 of each data row.
            stringBuilder.Append("                            <w:t>erwartet</w:t>");
            stringBuilder.Append("                        </w:r>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            // Empty cell under Quelle/Erläuterung. It completes the row and carries the same
            // borders, so the rules run unbroken across the full table width.
            stringBuilder.Append("                <w:tc>");
            stringBuilder.Append("                    <w:tcPr>");
            stringBuilder.Append("                        <w:tcW w:w=\"1559\" w:type=\"dxa\" />");
            stringBuilder.Append("                        <w:tcBorders>");
            stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:left w:val=\"nil\" />");
            stringBuilder.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            stringBuilder.Append("                            <w:right w:val=\"nil\" />");
            stringBuilder.Append("                        </w:tcBorders>");
            stringBuilder.Append("                    </w:tcPr>");
            stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            stringBuilder.Append("                        <w:pPr>");
            stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            stringBuilder.Append("                        </w:pPr>");
            stringBuilder.Append("                    </w:p>");
            stringBuilder.Append("                </w:tc>");
            stringBuilder.Append("            </w:tr>");

            //Rows
            foreach (UnselbstaendigeAnswer answere in unselbstaendige.Answer)
            {
                // A row is written when DisplayName is non-null, or when BereichJahr or Quelle has
                // non-whitespace text. DisplayName is only checked against null, so an empty
                // DisplayName still qualifies, while BereichJahr and Quelle are trimmed first.
                // Example: DisplayName null, BereichJahr "  " and Quelle null is skipped;
                // DisplayName null with Quelle "x" produces a row. The five numeric fields are not
                // consulted, so numbers alone do not produce a row. BereichJahr itself is not
                // written into any cell.
                if (answere.DisplayName != null || (answere.BereichJahr != null && answere.BereichJahr.Trim() != "") || (answere.Quelle != null && answere.Quelle.Trim() != ""))
                {
                    // Data rows appear in the enumeration order of Answer. A skipped answer leaves
                    // no gap or empty row.
                    stringBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                    stringBuilder.Append("                <w:trPr>");
                    stringBuilder.Append("                    <w:trHeight w:val=\"270\" />");
                    stringBuilder.Append("                </w:trPr>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // Data cells have no gridSpan, so each of the eight cells takes exactly one
                    // grid column. Their widths equal the gridCol values or sit one dxa below
                    // them.
                    stringBuilder.Append("                        <w:tcW w:w=\"1202\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    // Each data row has a thin 0.25 pt top line and a dashed 0.5 pt bottom line
                    // (dashSmallGap, sz 4), so consecutive answers are separated by dashed rules.
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    // The first data column uses the 61TabText style with no jc override. Every
                    // other cell in the table uses 61aTabTextRechtsb.
                    stringBuilder.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Any text inserted here becomes part of the markup parsed at the end, so a <
                    // or & reaching this point unescaped would make that parse fail. DisplayName
                    // is routed through XMLConv before insertion.
                    stringBuilder.Append("                            <w:t>" + XMLConv(answere.DisplayName) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // 1418 dxa, grid column 2, the second of the two columns under the first
                    // header.
                    stringBuilder.Append("                        <w:tcW w:w=\"1418\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                            <w:jc w:val=\"left\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Column 2 is derived from the same DisplayName through OenaceBereich, and
                    // XMLConv is applied to that derived result rather than to its input.
                    stringBuilder.Append("                            <w:t>" + XMLConv(OenaceBereich(answere.DisplayName)) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // Numeric cells start here. They keep the style's alignment, with no jc
                    // override, unlike the text columns on either side.
                    stringBuilder.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Counts go through DocxBodyElements.ObjToInteger with false as the second
                    // argument and are concatenated without XMLConv. The same call formats all
                    // five numeric columns, so a change to it affects every one of them.
                    stringBuilder.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(answere.GesamtAnzahl, false) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // 851 dxa, grid column 4, the women count under the Frauen sub-title.
                    stringBuilder.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    stringBuilder.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(answere.FrauenAnzahl, false) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // 850 dxa, grid column 5, the men count under the Männer sub-title.
                    stringBuilder.Append("                        <w:tcW w:w=\"850\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    stringBuilder.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(answere.MaennerAnzahl, false) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // Columns 6 and 7 hold the shares of women. They use the same ObjToInteger
                    // call as the counts, so whatever that call does with fractional values
                    // applies to the percentages too.
                    stringBuilder.Append("                        <w:tcW w:w=\"851\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    stringBuilder.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(answere.FrauenAnteilBeschDerzeit, false) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // 992 dxa, grid column 7, the expected share under erwartet.
                    stringBuilder.Append("                        <w:tcW w:w=\"992\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    stringBuilder.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(answere.FrauenAnteilBeschErwartet, false) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    stringBuilder.Append("                <w:tc>");
                    stringBuilder.Append("                    <w:tcPr>");
                    // The last cell is left-aligned like the Quelle/Erläuterung header above it,
                    // since it holds free text.
                    stringBuilder.Append("                        <w:tcW w:w=\"1559\" w:type=\"dxa\" />");
                    stringBuilder.Append("                        <w:tcBorders>");
                    stringBuilder.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:left w:val=\"nil\" />");
                    stringBuilder.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                    stringBuilder.Append("                            <w:right w:val=\"nil\" />");
                    stringBuilder.Append("                        </w:tcBorders>");
                    stringBuilder.Append("                        <w:hideMark />");
                    stringBuilder.Append("                    </w:tcPr>");
                    stringBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                    stringBuilder.Append("                        <w:pPr>");
                    stringBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    stringBuilder.Append("                            <w:jc w:val=\"left\" />");
                    stringBuilder.Append("                        </w:pPr>");
                    stringBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                    // Quelle goes through XMLConv like DisplayName. It is written as given, not
                    // trimmed, even though the row filter above tested its trimmed form.
                    stringBuilder.Append("                            <w:t>" + XMLConv(answere.Quelle) + "</w:t>");
                    stringBuilder.Append("                        </w:r>");
                    stringBuilder.Append("                    </w:p>");
                    stringBuilder.Append("                </w:tc>");
                    // The row is closed inside the if, so each w:tr opened is also closed, and a
                    // skipped answer emits neither tag.
                    stringBuilder.Append("            </w:tr>");
                }
            }

            // The whole string is parsed into the table's child elements in this one assignment.
            // Malformed markup anywhere, including unescaped characters in inserted values, throws
            // here rather than while appending.
            table.InnerXml = stringBuilder.ToString();

            // The returned table has no parent yet and belongs to no document until it is added to
            // one.
            return table;
        }
    }
}
