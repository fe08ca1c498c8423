/*
 * Builds a Word table that shows, for each non-empty row of an income-distribution answer table,
 * the figures for women, for men and for their difference, each as a current and an expected
 * value. All markup is appended as text to one StringBuilder in a fixed order: table properties,
 * an eight-column grid, two header rows, then one body row per non-empty answer. The finished
 * string is parsed into a new Table through InnerXml, and that Table is returned. Each row's
 * DisplayName feeds the first two columns, and the six numeric fields of the same answer fill the
 * remaining six columns.
 */
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Lanvarex.Wfa.Infrastructure;
using System.Diagnostics.Contracts;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    public static partial class RenderGleichstellungModel
    {
        /// <summary>
        /// Reads only einkommenverteilung.Answer, its Count and each item's IsEmpty, DisplayName
        /// and six income fields. A null argument or a null Answer list throws a
        /// NullReferenceException at the loop header, after the header markup has been built. If
        /// Answer is empty, or every entry is empty, the result still holds both header rows and no
        /// body rows.
        /// </summary>
        private static Table RenderTabelleEinkommenverteilung(EinkommenVerteilungTable einkommenverteilung)
        {
            // Collects the table's inner markup as one string, so the structure only has to be
            // well-formed once it is complete. The string becomes the children of t at the end;
            // nothing is parsed along the way.
            var sb = new StringBuilder();
            // The Table is created empty here and is not touched again until its InnerXml is set
            // from the builder. The tblPr, tblGrid and tr elements in the string become its
            // children.
            Table t = new Table();
            // Table-level properties come first because WordprocessingML expects tblPr, then
            // tblGrid, then the rows, inside a table.
            sb.Append(@"            <w:tblPr>");
            // Sets the total width to 8580 dxa, meaning twentieths of a point, so 429 pt. The
            // eight gridCol widths below add up to exactly this value:
            // 1202+1561+991+992+992+993+924+925 = 8580.
            sb.Append(@"                <w:tblW w:w=""8580"" w:type=""dxa""/>");
            // A fixed layout makes Word take the column widths from tblGrid and tcW instead of
            // resizing columns to fit their content. Long text therefore wraps inside a cell
            // rather than widening it.
            sb.Append(@"                <w:tblLayout w:type=""fixed""/>");
            // Sets the left and right cell padding for the whole table. Each side is 68 dxa, which
            // is 3.4 pt, and this space comes out of each cell's width.
            sb.Append(@"                <w:tblCellMar>");
            sb.Append(@"                    <w:left w:w=""68"" w:type=""dxa""/>");
            sb.Append(@"                    <w:right w:w=""68"" w:type=""dxa""/>");
            sb.Append(@"                </w:tblCellMar>");
            // tblLook only selects which conditional parts of a table style apply. No tblStyle is
            // set here, so the borders and paragraph styles written on each cell decide how the
            // table looks.
            sb.Append(@"                <w:tblLook w:val=""01E0"" w:firstRow=""1"" w:lastRow=""1"" w:firstColumn=""1"" w:lastColumn=""1"" w:noHBand=""0"" w:noVBand=""0""/>");
            sb.Append(@"            </w:tblPr>");
            // Defines eight grid columns. The header cells merge them in pairs, and each body row
            // fills them one cell per column. Any change to a width here must be matched in the
            // tcW of every cell that sits on that column, and in tblW.
            sb.Append(@"            <w:tblGrid>");
            // The first two columns, 1202 and 1561, together give the 2763 used by the first
            // header cell, which spans both. In the body rows they hold the answer's DisplayName
            // and its OenaceBereich text.
            sb.Append(@"                <w:gridCol w:w=""1202""/>");
            sb.Append(@"                <w:gridCol w:w=""1561""/>");
            sb.Append(@"                <w:gridCol w:w=""991""/>");
            sb.Append(@"                <w:gridCol w:w=""992""/>");
            sb.Append(@"                <w:gridCol w:w=""992""/>");
            sb.Append(@"                <w:gridCol w:w=""993""/>");
            sb.Append(@"                <w:gridCol w:w=""924""/>");
            sb.Append(@"                <w:gridCol w:w=""925""/>");
            sb.Append(@"            </w:tblGrid>");
            // First header row. Four cells each span two grid columns, giving the group captions
            // for the sector, the women's average, the men's average and the relation. The rsid
            // attributes are WordprocessingML revision identifiers and do not affect layout.
            sb.Append(@"            <w:tr w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidTr=""00002234"">");
            sb.Append(@"                <w:trPr>");
            // trHeight 270 is in twentieths of a point, so 13.5 pt. With no hRule attribute it
            // acts as a minimum, so wrapped text can still make the row taller.
            sb.Append(@"                    <w:trHeight w:val=""270""/>");
            sb.Append(@"                </w:trPr>");
            // Caption cell for the sector columns. It is left-aligned, while the other three
            // captions are centred.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            // 2763 is the sum of grid columns 1 and 2 (1202 + 1561). It has to agree with gridSpan
            // 2 on the next line, or Word reconciles the grid and the cell widths itself.
            sb.Append(@"                        <w:tcW w:w=""2763"" w:type=""dxa""/>");
            // Merges two grid columns into this one cell. Every cell in this row spans two
            // columns, so the row covers all eight grid columns, 4 × 2.
            sb.Append(@"                        <w:gridSpan w:val=""2""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            // A single bottom rule of size 12, in eighths of a point, gives a 1.5 pt line under
            // the first header row. Top, left and right are nil, so the header shows only
            // horizontal rules.
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            // Bottom alignment keeps the captions of this row on a common baseline above the heavy
            // rule, even when one caption wraps to two lines.
            sb.Append(@"                        <w:vAlign w:val=""bottom""/>");
            // hideMark tells Word to ignore the end-of-cell mark when it works out the row height
            // for an empty cell. It has no effect here because each cell of this row holds text.
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            // The pStyle value is a style ID looked up in the document's styles part. The font,
            // size and default alignment therefore come from there, not from this method.
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            // An explicit jc overrides the style's own alignment for this one paragraph. Here it
            // makes the sector caption sit at the left.
            sb.Append(@"                            <w:jc w:val=""left""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // Header captions are fixed literals with no runtime values. Their non-ASCII letters
            // go into the XML string as they are, so they rely on the string being parsed as
            // Unicode text, which InnerXml does.
            sb.Append(@"                            <w:t>Auswirkungen Wirtschaftsbereich/ÖNACE</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Caption for the women's pair of columns. It spans grid columns 3 and 4, so its width
            // is 991 + 992 = 1983.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""1983"" w:type=""dxa""/>");
            sb.Append(@"                        <w:gridSpan w:val=""2""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:vAlign w:val=""bottom""/>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            // Centred, so the caption sits above both of the current/expected sub-columns it
            // covers.
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            sb.Append(@"                            <w:t>Durchschnitt Frauen</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Caption for the men's pair, over grid columns 5 and 6.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            // 992 + 993 = 1985, the combined width of grid columns 5 and 6.
            sb.Append(@"                        <w:tcW w:w=""1985"" w:type=""dxa""/>");
            sb.Append(@"                        <w:gridSpan w:val=""2""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:vAlign w:val=""bottom""/>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            sb.Append(@"                            <w:t>Durchschnitt Männer</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Caption for the last pair, over grid columns 7 and 8. In the body these columns hold
            // the EinkommenDifferenz values.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            // 924 + 925 = 1849, the combined width of grid columns 7 and 8. Adding the four header
            // widths gives 2763 + 1983 + 1985 + 1849 = 8580, the table width.
            sb.Append(@"                        <w:tcW w:w=""1849"" w:type=""dxa""/>");
            sb.Append(@"                        <w:gridSpan w:val=""2""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:vAlign w:val=""bottom""/>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // The caption text includes the characters "*)" as they stand. This method adds no
            // matching note below the table.
            sb.Append(@"                            <w:t>Relation*)</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"            </w:tr>");
            // Second header row. It leaves the sector columns blank and labels each of the six
            // numeric columns as current or expected. Its cells use the same grid as the body
            // rows, so each label sits directly above its value column.
            sb.Append(@"            <w:tr w:rsidR=""00023E3E"" w:rsidRPr=""00030A04"" w:rsidTr=""00002234"">");
            sb.Append(@"                <w:trPr>");
            sb.Append(@"                    <w:trHeight w:val=""270""/>");
            sb.Append(@"                </w:trPr>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""2763"" w:type=""dxa""/>");
            sb.Append(@"                        <w:gridSpan w:val=""2""/>");
            sb.Append(@"                        <w:tcBorders>");
            // The 1.5 pt top rule repeats the first row's bottom rule. Where adjacent cell borders
            // conflict, Word resolves them by its own rules, so both rows show a heavy line
            // between them.
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            // A thin bottom rule of size 2, which is 0.25 pt, separates the header from the first
            // body row. The body cells use the same thin rule as their top border.
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                    </w:tcPr>");
            // The paragraph has no run, so this merged cell over the sector columns shows nothing.
            // A w:tc must still hold at least one paragraph to be valid WordprocessingML.
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""left""/>");
            sb.Append(@"                        </w:pPr>");
            // This cell has no hideMark. Its empty paragraph's end mark therefore takes part in
            // the row-height calculation like any other line of text.
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // From here on each cell covers one grid column, so tcW matches that gridCol exactly
            // and no gridSpan is needed.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            // 991 matches grid column 3, the women's current value column in the body rows.
            sb.Append(@"                        <w:tcW w:w=""991"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // Label for the current value. The labels alternate between derzeit and erwartet under
            // each of the three groups, in the same order as the body row fills its cells.
            sb.Append(@"                            <w:t>derzeit</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Column 4, the women's expected value.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""992"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // Label for the expected value. The body row fills this column from
            // EinkommenFrauenErwartet.
            sb.Append(@"                            <w:t>erwartet</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Column 5, the men's current value. It uses the same width, 992, as column 4.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""992"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            // Current label for the men's group.
            sb.Append(@"                            <w:t>derzeit</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Column 6, 993 wide, the men's expected value.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""993"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            sb.Append(@"                            <w:t>erwartet</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Column 7, 924 wide, the current difference value under the relation caption.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""924"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            sb.Append(@"                            <w:t>derzeit</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // Column 8, 925 wide, the last column. Its right border is nil like every other
            // cell's, so the table has no outer vertical lines.
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcW w:w=""925"" w:type=""dxa""/>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:left w:val=""nil""/>");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            sb.Append(@"                            <w:right w:val=""nil""/>");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:hideMark/>");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
            sb.Append(@"                            <w:jc w:val=""center""/>");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
            sb.Append(@"                            <w:t>erwartet</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            // The end of the fixed header. Everything appended after this comes from the answer
            // data.
            sb.Append(@"            </w:tr>");

            // Walks the answers by index in list order. The document rows therefore appear in the
            // same order as the entries in Answer.
            for (int i = 0; i < einkommenverteilung.Answer.Count; i++)
            {
                // Entries whose IsEmpty is true produce no row at all and leave no blank line. For
                // example, with three answers where only the second is empty, the table gets two
                // body rows, from entries 0 and 2.
                if (!einkommenverteilung.Answer[i].IsEmpty)
                {
                    // One body row per non-empty answer, using the same height and the same
                    // eight-column layout as the header.
                    sb.Append(@"            <w:tr w:rsidR=""00023E3E"" w:rsidRPr=""00030A04"" w:rsidTr=""00002234"">");
                    sb.Append(@"                <w:trPr>");
                    sb.Append(@"                    <w:trHeight w:val=""270""/>");
                    sb.Append(@"                </w:trPr>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""1202"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    // Body cells draw a thin top rule and a dashed bottom rule. Consecutive data
                    // rows are therefore separated by these lines, while there are no vertical
                    // lines.
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    // dashSmallGap at size 4 is a 0.5 pt dashed line. It applies to every body
                    // row, including the last one, so the table ends with a dashed line rather
                    // than a solid one.
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    // The first body cell uses a different paragraph style and no jc, so its
                    // alignment comes entirely from that style.
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    // The 61TabText style ID is used only in this first body column. The header
                    // rows and the other body cells all use 61aTabTextRechtsb.
                    sb.Append(@"                            <w:pStyle w:val=""61TabText""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // The answer's DisplayName passes through XMLConv before it is placed between
                    // the w:t tags. Whatever XMLConv returns has to be valid XML text, or the
                    // whole table fails to parse at InnerXml.
                    sb.Append(@"                            <w:t>" + XMLConv(einkommenverteilung.Answer[i].DisplayName) + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    // Second column, grid column 2. It shows a value derived from the same
                    // DisplayName as column 1.
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    // 1561 matches grid column 2. Together with 1202 it fills the span that the
                    // first header caption covers.
                    sb.Append(@"                        <w:tcW w:w=""1561"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"" w:rsidP=""00FC6B5A"">");
                    sb.Append(@"                        <w:pPr>");
                    // Same style as the numeric cells, but jc left overrides the style's alignment
                    // so the text sits at the left like the sector caption above it.
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                            <w:jc w:val=""left""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // OenaceBereich receives the raw DisplayName, not the XMLConv result, and its
                    // return value goes into w:t as it is. Its output therefore has to be valid
                    // XML text on its own.
                    sb.Append(@"                            <w:t>" + OenaceBereich(einkommenverteilung.Answer[i].DisplayName) + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    // Columns 3 to 8 carry the numbers. None of their paragraphs sets jc, so they
                    // align according to the 61aTabTextRechtsb style.
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""991"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // The current women's figure is passed through DocxBodyElements.ObjToInteger
                    // with false, and the result is converted to text by string concatenation. The
                    // current men's and current difference columns are formatted the same way.
                    sb.Append(@"                            <w:t>" + DocxBodyElements.ObjToInteger(einkommenverteilung.Answer[i].EinkommenFrauenDerzeit, false) + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""992"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // The expected value is concatenated directly, so it appears in its default
                    // string form. In C#, a null operand in string concatenation becomes an empty
                    // string, so a null value leaves the cell blank instead of throwing.
                    sb.Append(@"                            <w:t>" + einkommenverteilung.Answer[i].EinkommenFrauenErwartet + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""992"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // Same formatting path as the women's current value, applied to
                    // EinkommenMaennerDerzeit.
                    sb.Append(@"                            <w:t>" + DocxBodyElements.ObjToInteger(einkommenverteilung.Answer[i].EinkommenMaennerDerzeit, false) + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""993"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // Direct concatenation again, so the men's expected value keeps its default
                    // string form, and a null gives an empty cell.
                    sb.Append(@"                            <w:t>" + einkommenverteilung.Answer[i].EinkommenMaennerErwartet + "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""924"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // The current difference goes through ObjToInteger like the other current
                    // values. The expression continues on the next line to close the w:t element.
                    sb.Append(@"                            <w:t>" + DocxBodyElements.ObjToInteger(einkommenverteilung.Answer[i].EinkommenDifferenzDerzeit, false) +
                "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    sb.Append(@"                <w:tc>");
                    sb.Append(@"                    <w:tcPr>");
                    sb.Append(@"                        <w:tcW w:w=""925"" w:type=""dxa""/>");
                    sb.Append(@"                        <w:tcBorders>");
                    sb.Append(@"                            <w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:left w:val=""nil""/>");
                    sb.Append(@"                            <w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
                    sb.Append(@"                            <w:right w:val=""nil""/>");
                    sb.Append(@"                        </w:tcBorders>");
                    sb.Append(@"                        <w:hideMark/>");
                    sb.Append(@"                    </w:tcPr>");
                    sb.Append(@"                    <w:p w:rsidR=""00B316C4"" w:rsidRPr=""00030A04"" w:rsidRDefault=""00B316C4"">");
                    sb.Append(@"                        <w:pPr>");
                    sb.Append(@"                            <w:pStyle w:val=""61aTabTextRechtsb""/>");
                    sb.Append(@"                        </w:pPr>");
                    sb.Append(@"                        <w:r w:rsidRPr=""00030A04"">");
                    // The expected difference is concatenated unformatted, like the other expected
                    // values. The closing tag continues on the next line.
                    sb.Append(@"                            <w:t>" + einkommenverteilung.Answer[i].EinkommenDifferenzErwartet +
                "</w:t>");
                    sb.Append(@"                        </w:r>");
                    sb.Append(@"                    </w:p>");
                    sb.Append(@"                </w:tc>");
                    // Closing the row here, inside the IsEmpty check, keeps each opened w:tr
                    // paired with its end tag. Skipped answers add nothing to the builder.
                    sb.Append(@"            </w:tr>");
                }
            }
            // Assigning InnerXml parses the whole string into child elements of t in one step.
            // Indentation inside each literal lies between elements, outside any w:t, so no cell
            // text picks it up. The string must be well-formed: any markup that fails to parse
            // stops the method at this line instead of producing a partial table.
            t.InnerXml = sb.ToString();
            // The Table is returned with no parent. The caller decides where in the document body
            // it is inserted.
            return t;
        }
    }
}
