/*
 * Builds a borderless Word table of yearly amounts as one string of WordprocessingML markup,
 * parses that string into a Table element, and appends the element to a caller-supplied list of
 * body elements. A second method adds a header part whose content comes from
 * RenderService.Pagenumbers. In LangfristigeTabelle the four flags are the only shared state. They
 * are read in the same order for the total width, the grid, both header rows and every data row.
 * Each block must keep that order, or the cells drift out from under their captions. Nothing
 * reaches the list until the whole string has been built and parsed.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Lanvarex.Wfa.RenderDocx
{
    public static partial class DocxBodyElements
    {

        /// <summary>
        /// Appends one table of yearly amounts to body. Each true flag adds a pair of amount
        /// columns, always in the order Bund, Länder, Gemeinden, SV. auswirkungen must supply at
        /// least nine columns per row, because the indexes used below are fixed and do not depend
        /// on the flags. An empty DataTable still gives both header rows. With every flag false,
        /// only the year column is built.
        /// </summary>
        public static void LangfristigeTabelle(List<OpenXmlElement> body, DataTable auswirkungen, bool bund, bool land, bool gem, bool sv)
        {

            // Widths are in dxa, twentieths of a point. 1183 is the year column, and each level
            // adds 1838, which is its two 919 columns. With all four levels set: 1183 + 4 * 1838 =
            // 8535.
            int breite = 1183;
            // Each flag is tested on its own, so any combination is possible. For example, with
            // only bund and sv set: 1183 + 1838 + 1838 = 4859. That is the same as the sum of the
            // gridCol widths written below (1183 + 4 * 919 = 4859).
            if (bund)
                breite += 1838;
            if (land)
                breite += 1838;
            if (gem)
                breite += 1838;
            if (sv)
                breite += 1838;

            // The whole table is collected here first. If parsing fails at the end, body is left
            // unchanged, because the Add comes after the parse.
            StringBuilder sb = new StringBuilder();

            // The builder holds only the children of w:tbl (tblPr, tblGrid and the rows), because
            // the Table element created at the end supplies the outer tag.
            sb.Append("\t\t\t<w:tblPr>");
            // breite goes in as a plain decimal string. Any change to the 1183 or 919 literals
            // further down must also be made in the arithmetic above, or the declared table width
            // no longer equals the grid.
            sb.Append("              <w:tblW w:w=\"" + breite.ToString() + "\" w:type=\"dxa\" />");
            // The table itself has no borders. The only lines are the ones set per cell in the two
            // header rows.
            sb.Append("\t\t\t\t<w:tblBorders>");
            sb.Append("\t\t\t\t\t<w:top w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t<w:left w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t<w:bottom w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t<w:right w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            // insideH and insideV are the lines between rows and between columns. Setting them to
            // none at table level stops them from appearing in the data rows.
            sb.Append("\t\t\t\t\t<w:insideH w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t<w:insideV w:val=\"none\" w:sz=\"0\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t</w:tblBorders>");
            // With fixed layout the column widths come from tblGrid and the tcW values, not from
            // the cell text. The grid, the total width and the cell widths must therefore stay in
            // step whenever a width is changed.
            sb.Append("              <w:tblLayout w:type=\"fixed\" />");
            // These flags mark the first row and first column for the table style's conditional
            // formatting, and turn off vertical banding.
            sb.Append("\t\t\t\t<w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\"/>");
            // tblPr is closed before tblGrid opens, and the rows come after both. The schema fixes
            // this order for the children of w:tbl, so moving a block would give markup that Word
            // rejects.
            sb.Append("\t\t\t</w:tblPr>");
            // The grid needs one gridCol per physical column: the year column, then two per chosen
            // level in the same order as the header cells. Without this match, gridSpan and the
            // data cells would fall out of line.
            sb.Append("\t\t\t<w:tblGrid>");
            // This 1183 must match the tcW of the first cell in every row and the starting value
            // of breite.
            sb.Append("\t\t\t\t<w:gridCol w:w=\"1183\"/>");
            // The four if blocks here, in both header rows and in the data loop appear in one
            // order: bund, land, gem, sv. Reordering one of them without the others would put
            // amounts under the wrong caption.
            if (bund)
            {
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
            }
            if (land)
            {
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
            }
            if (gem)
            {
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
            }
            if (sv)
            {
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
                sb.Append("\t\t\t\t<w:gridCol w:w=\"919\"/>");
            }
            // The grid ends with 1 + 2 × (number of set flags) columns. That gives nine columns
            // with all four flags, and a single column when none is set.
            sb.Append("\t\t\t</w:tblGrid>");
            // First header row: an empty cell above the year column, then one caption per level
            // spanning its two amount columns.
            sb.Append("\t\t\t<w:tr w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidTr=\"004130AA\">");
            // This cell carries no text, but it still gets a paragraph. A table cell must contain
            // at least one paragraph for the markup to be valid.
            sb.Append("\t\t\t\t<w:tc>");
            sb.Append("\t\t\t\t\t<w:tcPr>");
            sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1183\" w:type=\"dxa\"/>");
            sb.Append("\t\t\t\t\t\t<w:tcBorders>");
            // A single bottom border of size 4 (eighths of a point) under the first header row.
            // Together with the top border on the second row, it draws the line between the two
            // header rows.
            sb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t\t</w:tcBorders>");
            sb.Append("\t\t\t\t\t</w:tcPr>");
            sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
            sb.Append("\t\t\t\t\t\t<w:pPr>");
            // 61TabText is a style id. It has to be defined in the document's styles part for the
            // paragraph formatting to apply.
            sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
            sb.Append("\t\t\t\t\t\t</w:pPr>");
            sb.Append("\t\t\t\t\t</w:p>");
            sb.Append("\t\t\t\t</w:tc>");
            // If every flag is false, this row holds only the empty corner cell, and the table has
            // just the year column.
            if (bund)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                // gridSpan 2 makes the caption cover both the Einz. and Ausz. columns of this
                // level. This is why the first row has one cell fewer per level than the grid.
                sb.Append("\t\t\t\t\t\t<w:gridSpan w:val=\"2\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                // Only the level captions are centred across their span. The Einz./Ausz. and Jahr
                // cells in the next row have no jc, so they use the paragraph style's alignment.
                sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Bund</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (land)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:gridSpan w:val=\"2\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Länder</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (gem)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:gridSpan w:val=\"2\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Gemeinden</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (sv)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:gridSpan w:val=\"2\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>SV</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            // This row has 1 + (number of set flags) cells. Through gridSpan 2 they still cover
            // the 1 + 2 × (number of set flags) grid columns.
            sb.Append("\t\t\t</w:tr>");

            // zweite Kopfzeile
            sb.Append("\t\t\t<w:tr w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidTr=\"004130AA\">");
            sb.Append("\t\t\t\t<w:tc>");
            sb.Append("\t\t\t\t\t<w:tcPr>");
            sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1183\" w:type=\"dxa\"/>");
            sb.Append("\t\t\t\t\t\t<w:tcBorders>");
            // This top border sits on the same edge as the bottom border of the cell above. Both
            // are single lines of size 4, so changing only one of them changes how the header
            // divider looks.
            sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("\t\t\t\t\t\t</w:tcBorders>");
            sb.Append("\t\t\t\t\t</w:tcPr>");
            sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
            sb.Append("\t\t\t\t\t\t<w:pPr>");
            sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
            sb.Append("\t\t\t\t\t\t</w:pPr>");
            sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
            // Second header row: "Jahr" over the year column, then the Einz./Ausz. captions per
            // level. Its cells line up one to one with the data rows.
            sb.Append("\t\t\t\t\t\t\t<w:t>Jahr</w:t>");
            sb.Append("\t\t\t\t\t\t</w:r>");
            sb.Append("\t\t\t\t\t</w:p>");
            sb.Append("\t\t\t\t</w:tc>");
            // Each level gives two cells here with no gridSpan. This row therefore matches the
            // grid column for column, just as the data rows do.
            if (bund)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                // The proofErr marks are spell-check markers only. They do not change the visible
                // text.
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Einz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Ausz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (land)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Einz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Ausz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (gem)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Einz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                // Only the Gemeinden Einz. cell closes its spellStart with a spellEnd. Like the
                // other proofErr marks, this has no effect on the printed text.
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellEnd\"/>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Ausz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            if (sv)
            {
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Einz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t\t<w:tcBorders>");
                sb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("\t\t\t\t\t\t</w:tcBorders>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:proofErr w:type=\"spellStart\"/>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                sb.Append("\t\t\t\t\t\t\t<w:t>Ausz.</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
            }
            // Both header rows are now complete. Everything after this point repeats once per
            // DataRow, and no data row carries tcBorders, so data rows have no lines.
            sb.Append("\t\t\t</w:tr>");

            // One table row per DataRow, in the row order of auswirkungen. Column 8 holds the
            // year. Columns 0 to 7 hold the pairs Bund (0,1), Länder (2,3), Gemeinden (4,5) and SV
            // (6,7). A level whose flag is false simply skips its two columns.
            foreach (DataRow r in auswirkungen.Rows)
            {

                // Each data row has exactly 1 + 2 × (number of set flags) cells. That matches the
                // grid, so no gridSpan is needed.
                sb.Append("\t\t\t<w:tr w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidTr=\"004130AA\">");
                sb.Append("\t\t\t\t<w:tc>");
                sb.Append("\t\t\t\t\t<w:tcPr>");
                // The 1183 here keeps the year cell as wide as the first gridCol and the header
                // cells above it.
                sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1183\" w:type=\"dxa\"/>");
                sb.Append("\t\t\t\t\t</w:tcPr>");
                sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                sb.Append("\t\t\t\t\t\t<w:pPr>");
                sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                sb.Append("\t\t\t\t\t\t</w:pPr>");
                sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                // r[8] is written as its ToString() text with no formatting, unlike the amounts.
                sb.Append("\t\t\t\t\t\t\t<w:t>" + r[8].ToString() + "</w:t>");
                sb.Append("\t\t\t\t\t\t</w:r>");
                sb.Append("\t\t\t\t\t</w:p>");
                sb.Append("\t\t\t\t</w:tc>");
                // Example with all flags set: the cells are the year from r[8], then r[0] to r[7]
                // in order. With only land set, the cells are the year, r[2] and r[3], and columns
                // 0, 1 and 4 to 7 are never read.
                if (bund)
                {
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    // Every amount cell is 919 wide, matching one gridCol. The pair of cells for a
                    // level therefore fills the 1838 that the level added to breite.
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    // Amounts are right aligned so the digits line up under each other, while the
                    // year stays left aligned.
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    // The first value of each pair goes under Einz. and the second under Ausz.
                    // Swapping the indexes would silently swap the two columns.
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[0],2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    // Every amount is formatted with the same second argument, 2. A change to that
                    // argument has to be made in all eight ObjToCurrency calls to keep the columns
                    // consistent.
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[1], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                }
                if (land)
                {
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    // The Länder pair is always read from indexes 2 and 3, even when bund is
                    // false. The indexes do not shift to fill the gap left by a skipped level.
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[2], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[3], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");

                }
                if (gem)
                {
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    // The Gemeinden pair is read from indexes 4 and 5, again regardless of which
                    // other flags are set.
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[4], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[5], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");

                }
                if (sv)
                {
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    // The SV pair is read from indexes 6 and 7. These are the last amount columns,
                    // so index 8 for the year sits after every amount.
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[6], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                    sb.Append("\t\t\t\t<w:tc>");
                    sb.Append("\t\t\t\t\t<w:tcPr>");
                    sb.Append("\t\t\t\t\t\t<w:tcW w:w=\"919\" w:type=\"dxa\"/>");
                    sb.Append("\t\t\t\t\t</w:tcPr>");
                    sb.Append("\t\t\t\t\t<w:p w:rsidR=\"00DB780F\" w:rsidRPr=\"00686468\" w:rsidRDefault=\"00DB780F\" w:rsidP=\"004130AA\">");
                    sb.Append("\t\t\t\t\t\t<w:pPr>");
                    sb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\"/>");
                    sb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\"/>");
                    sb.Append("\t\t\t\t\t\t</w:pPr>");
                    sb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00686468\">");
                    sb.Append("\t\t\t\t\t\t\t<w:t>" + ObjToCurrency(r[7], 2) + "</w:t>");
                    sb.Append("\t\t\t\t\t\t</w:r>");
                    sb.Append("\t\t\t\t\t</w:p>");
                    sb.Append("\t\t\t\t</w:tc>");
                }
                // The row is closed after all the chosen level blocks. The loop then adds one tr
                // for each DataRow in auswirkungen, in the table's own row order.
                sb.Append("\t\t\t</w:tr>");

            }
            // Assigning InnerXml parses the whole string at once. Any markup error in the
            // fragments only shows up here, not where the fragment was appended.
            Table t = new Table();
            // The string has no xmlns declarations of its own. It is parsed as the content of the
            // w:tbl element, where the w prefix is already bound to the WordprocessingML
            // namespace.
            t.InnerXml = sb.ToString();
            // The table is only added to body, the caller's list of body elements. Putting it into
            // the document is left to whoever consumes that list.
            body.Add(t);
        }

        /// <summary>
        /// Kopfzeile mit Seitennummerierung (rId7) in das Dokument aufnehmen
        /// </summary>
        public static void AddSeitenNummerierung(Document document)
        {
            // The part is created under the relationship id rId7 in the main document part, so
            // document must already belong to a main document part. The header shows on pages only
            // where a section's headerReference uses rId7; this method adds no such reference
            // itself.
            HeaderPart headerPart = document.MainDocumentPart.AddNewPart<HeaderPart>("rId7");
            // The header's whole content is the element returned by RenderService.Pagenumbers. It
            // becomes the root element of the new part.
            headerPart.Header = RenderService.Pagenumbers();
        }
    }
}
