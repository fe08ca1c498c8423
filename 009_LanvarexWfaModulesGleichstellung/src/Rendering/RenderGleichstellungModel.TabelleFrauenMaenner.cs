/*
 * Builds one Word table of figures for women and men from a DataTable. It writes WordprocessingML
 * as text and parses that text into a Table element. RenderTabelleFrauenMaenner picks one of three
 * heading layouts from its anzahl and oenace arguments. It then appends table properties, a
 * seven-column grid, two heading rows and one row per DataRow, and hands the whole string to
 * Table.InnerXml before returning the table, which is not yet attached to any document. Caller
 * text and the first and last data columns pass through XMLConv, while columns 1 to 5 go through
 * DocxBodyElements.ObjToInteger. The method has no access modifier, so it is private to the
 * partial class RenderGleichstellungModel and only its other parts can call it.
 */
using System;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml.Packaging;
using System.Data;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.DataStructures;
using Microsoft.Practices.Prism.Regions;
using Lanvarex.Wfa.Infrastructure;
using DocumentFormat.OpenXml;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    /// <summary>
    /// alle modelle
    /// </summary>
    public static partial class RenderGleichstellungModel
    {


        /// <summary>
        /// Tabelle OED und Frauen/Männer
        /// </summary>
        /// <param name="oenace">text für beschäftigte nach NACE</param>
        /// <param name="anzahl">in den Tabellen sind Einkommen und Anzahl</param>
        /// <param name="tab">daten</param>
        /// <param name="bereich">betroffene gruppe</param>
        /// <param name="quelle">quelle erläuterung</param>
        /// <returns></returns>
        static Table RenderTabelleFrauenMaenner(DataTable tab, bool anzahl = true, string oenace = "", string bereich = "", string quelle = "Quelle/Erläuterung")
        {
            // The table starts empty and receives all of its content, including tblPr and tblGrid,
            // in one assignment to InnerXml at the end. Nothing is added to it through the object
            // model before then.
            Table table = new Table();
            // neu selects the heading layout for both heading rows. It is 0 for euro and percent
            // figures, 1 for counts and percentages, and 2 for the layout with Beschäftigte gesamt
            // and Durchschnittseinkommen. Every later switch and if on neu depends on it holding
            // only these three values.
            int neu = 0;
            if (anzahl)
            {
                neu = 1;
            }
            // This check runs after the anzahl check, so a non-empty oenace overrides anzahl.
            // Examples: anzahl=false with oenace="" gives 0, anzahl=true with oenace="" gives 1,
            // and any non-empty oenace gives 2 whatever anzahl is. A call that passes only tab
            // gets the defaults and lands in mode 1.
            if (oenace != "")
            {
                neu = 2; //nur bei beschäftigte nach NACE Abschn.
            }

            // The order of Append calls is the document order of the markup. Properties and grid
            // come first, then the two heading rows, then the data rows, because the schema
            // expects tblPr and tblGrid before any w:tr.
            StringBuilder sb = new StringBuilder();

            sb.Append("            <w:tblPr>");
            // dxa means twentieths of a point, so 8580 is 429 pt. With the fixed layout, Word
            // takes column widths from the grid and the cell widths and does not resize columns to
            // fit their content.
            sb.Append("                <w:tblW w:w=\"8580\" w:type=\"dxa\" />");
            sb.Append("                <w:tblLayout w:type=\"fixed\" />");
            // Left and right cell padding of 68 dxa is 3.4 pt per side. These margins apply to
            // every cell because no cell overrides tcMar.
            sb.Append("                <w:tblCellMar>");
            sb.Append("                    <w:left w:w=\"68\" w:type=\"dxa\" />");
            sb.Append("                    <w:right w:w=\"68\" w:type=\"dxa\" />");
            sb.Append("                </w:tblCellMar>");
            // The explicit attributes turn on special formatting for the first row and the first
            // column and switch off vertical banding for whatever table style applies. No tblStyle
            // is set here, so these flags only matter if a style is attached elsewhere.
            sb.Append("                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
            sb.Append("            </w:tblPr>");
            // The grid defines seven columns: 2000 dxa for the labels, five of 1000 dxa for the
            // figures and 2128 dxa for the last text column, which adds up to 8128 dxa. Every row
            // below must cover exactly these seven grid columns, either with one cell each or with
            // gridSpan.
            sb.Append("            <w:tblGrid>");
            sb.Append("                <w:gridCol w:w=\"2000\" />");
            sb.Append("                <w:gridCol w:w=\"1000\" />");
            sb.Append("                <w:gridCol w:w=\"1000\" />");
            sb.Append("                <w:gridCol w:w=\"1000\" />");
            sb.Append("                <w:gridCol w:w=\"1000\" />");
            sb.Append("                <w:gridCol w:w=\"1000\" />");
            sb.Append("                <w:gridCol w:w=\"2128\" />");
            sb.Append("            </w:tblGrid>");

            // This is the first heading row. trHeight 270 is 13.5 pt and, with no hRule given,
            // acts as a minimum height, so longer heading text can still make the row taller.
            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"270\" />");
            sb.Append("                </w:trPr>");
            // The first cell of the heading row holds the caption for the label column. Its text
            // depends on the mode and on the bereich argument.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            // Border sizes are in eighths of a point, so sz 12 gives a 1.5 pt rule. Top, left and
            // right are nil, so this row shows only a strong rule beneath the headings. The second
            // heading row repeats the same rule as its top border.
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"bottom\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // In mode 2 the oenace text itself becomes the caption. It is not trimmed, unlike
            // bereich in the other branch.
            if (neu == 2)
            {
                sb.Append("                            <w:t>" + XMLConv(oenace) + "</w:t>");
            }
            else
            {
                // bereich is trimmed before the test, so an empty or whitespace-only value falls
                // back to the fixed caption "Betroffene Gruppe". Example: "  Gruppe A " is shown
                // as "Gruppe A". A null bereich throws a NullReferenceException at Trim.
                if (bereich.Trim() == "")
                {
                    sb.Append("                            <w:t>Betroffene Gruppe</w:t>");
                }
                else
                {
                    sb.Append("                            <w:t>" + XMLConv(bereich.Trim()) + "</w:t>");
                }
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // The second heading cell covers one grid column in modes 0 and 1. In mode 2 it covers
            // two, so that it sits over the Frauen and Männer count columns of the second row.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            if (neu == 2)
            {
                // gridSpan is what keeps the row at seven grid columns. tcW stays at 1000 even
                // when the cell spans two columns.
                sb.Append("                        <w:gridSpan w:val=\"2\" />");
            }
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"bottom\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            // Style ids such as 61aTabTextRechtsb are referenced by name only. This method does
            // not create them in any styles part, and the jc element here overrides whatever
            // alignment the style sets.
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");

            // Modes 0 and 1 share the same first heading row and differ only in the units of the
            // second row.
            if (!(neu == 2))
            {
                sb.Append("                            <w:t>Gesamt</w:t>");
            }
            else
            {
                sb.Append("                            <w:t>Beschäftigte gesamt</w:t>");
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            // The spans add up to seven grid columns in both layouts. In modes 0 and 1 the row is
            // 1 + 1 + 2 + 2 + 1 = 7 (label, Gesamt, Frauen, Männer, source). In mode 2 it is 1 + 2
            // + 3 + 1 = 7 (label, Beschäftigte gesamt, Durchschnittseinkommen, source).
            if (!(neu == 2))
            {
                sb.Append("                        <w:gridSpan w:val=\"2\" />");
            }
            else
            {
                sb.Append("                        <w:gridSpan w:val=\"3\" />");
            }
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"bottom\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Outside mode 2 this cell heads the two Frauen columns, figure and percent. In mode 2
            // it heads the three average-income columns.
            if (!(neu == 2))
            {
                sb.Append("                            <w:t>Frauen</w:t>");
            }
            else
            {
                sb.Append("                            <w:t>Durchschnittseinkommen</w:t>");
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // The Männer heading is written only outside mode 2. In mode 2 the span of three on
            // the previous cell already uses the grid columns this cell would take, and adding it
            // would push the row past seven columns.
            if (!(neu == 2))
            {
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:gridSpan w:val=\"2\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"nil\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"bottom\" />");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                sb.Append("                            <w:jc w:val=\"center\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                sb.Append("                            <w:t>Männer</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
            }
            // The last heading cell carries the quelle text above the seventh column. By default
            // it shows "Quelle/Erläuterung".
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"nil\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:vAlign w:val=\"bottom\" />");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // This heading is left-justified, unlike the centred group headings. That matches the
            // data column below it, whose paragraphs set no justification.
            sb.Append("                            <w:jc w:val=\"left\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // quelle is escaped through XMLConv like the other caller texts.
            sb.Append("                            <w:t>" + XMLConv(quelle) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("            </w:tr>");

            // The second heading row gives each of the five figure columns its own unit or
            // sub-heading. It has seven cells with no spans, one per grid column.
            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"270\" />");
            sb.Append("                </w:trPr>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            // The top rule repeats the 1.5 pt line of the row above. The bottom rule of sz 2 is a
            // thin 0.25 pt line that separates the headings from the data rows.
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            // The cell holds an empty paragraph because a table cell must contain at least one
            // block-level element. Removing it would make the markup invalid even though the cell
            // shows no text.
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Because neu can only be 0, 1 or 2, each switch in this row appends exactly one w:t.
            // The same mode decides the text for all five figure columns. In modes 0 and 1 this
            // column is the total, in € or as a count. In mode 2 it is the count for women.
            switch (neu)
            {
                case 0: sb.Append("                            <w:t>€</w:t>"); break; //nur Verdienste NSA
                case 1: sb.Append("                            <w:t>Anzahl</w:t>"); break;//Anzahl im Zusammhang mit Gesamt Frauen/Männer
                case 2: sb.Append("                            <w:t>Frauen</w:t>"); break; //beschäftigte nach NACE Abschn.
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // This is the first column under Frauen in modes 0 and 1, in the same unit as the
            // total. In mode 2 it is the count for men under Beschäftigte gesamt.
            switch (neu)
            {
                case 0: sb.Append("                            <w:t>€</w:t>"); break;
                case 1: sb.Append("                            <w:t>Anzahl</w:t>"); break;
                case 2: sb.Append("                            <w:t>Männer</w:t>"); break;
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // Modes 0 and 1 give the second Frauen column a percent heading. In mode 2 this is the
            // first average-income column, for women.
            switch (neu)
            {
                case 0: sb.Append("                            <w:t>%</w:t>"); break;
                case 1: sb.Append("                            <w:t>%</w:t>"); break;
                case 2: sb.Append("                            <w:t>Frauen</w:t>"); break;
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // This is the first column under Männer in modes 0 and 1, in € or as a count. In mode
            // 2 it is the average income for men.
            switch (neu)
            {
                case 0: sb.Append("                            <w:t>€</w:t>"); break; //nur Verdienste NSA
                case 1: sb.Append("                            <w:t>Anzahl</w:t>"); break; //Anzahl im Zusammhang mit Gesamt Frauen/Männer
                case 2: sb.Append("                            <w:t>Männer</w:t>"); break; //beschäftigte nach NACE Abschn.
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                        <w:hideMark />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                            <w:jc w:val=\"center\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // In modes 0 and 1 the last figure column is the men's percentage. In mode 2 it is
            // headed "Relation *)" under Durchschnittseinkommen. The asterisk text is fixed and is
            // not tied to any footnote built here.
            switch (neu)
            {
                case 0: sb.Append("                            <w:t>%</w:t>"); break; //nur Verdienste NSA
                case 1: sb.Append("                            <w:t>%</w:t>"); break; //Anzahl im Zusammhang mit Gesamt Frauen/Männer
                case 2: sb.Append("                            <w:t>Relation *)</w:t>"); break; //beschäftigte nach NACE Abschn.
            }
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            // The seventh cell stays empty but still carries the 1.5 pt top and 0.25 pt bottom
            // borders, so the rules run across the full table width.
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
            sb.Append("                        <w:tcBorders>");
            sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:left w:val=\"nil\" />");
            sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("                            <w:right w:val=\"nil\" />");
            sb.Append("                        </w:tcBorders>");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            sb.Append("                        <w:pPr>");
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("            </w:tr>");
            // Each DataRow becomes one table row, in the order of tab.Rows. With no rows, only the
            // two heading rows are produced. A null tab throws a NullReferenceException here. Each
            // row is read by index 0 to 6, so the DataTable needs at least seven columns, or the
            // DataRow indexer throws IndexOutOfRangeException. Column names are never consulted.
            foreach (DataRow ds in tab.Rows)
            {
                sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                sb.Append("                <w:trPr>");
                sb.Append("                    <w:trHeight w:val=\"270\" />");
                sb.Append("                </w:trPr>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"2000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                // Data cells have a thin 0.25 pt solid top and a 0.5 pt dashed bottom border (sz
                // 4). Between two data rows, the dashed bottom of one meets the solid top of the
                // next.
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 0 is the row label and is passed to XMLConv as a raw object from the
                // DataRow. Unlike the heading arguments, it is not trimmed.
                sb.Append("                            <w:t>" + XMLConv(ds[0]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                // The five figure cells are right-justified, so the digits line up under one
                // another, while their headings above are centred.
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Columns 1 to 5 all use the same DocxBodyElements.ObjToInteger call with false.
                // The mode therefore changes only the headings and never how a value is formatted:
                // € amounts, counts and percentages are all formatted the same way. The result
                // goes straight into w:t without passing through XMLConv.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(ds[1],false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 2 sits under the first Frauen column in modes 0 and 1, and under Männer
                // of Beschäftigte gesamt in mode 2.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(ds[2],false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 3 sits under the % column for women in modes 0 and 1, and under the
                // women's average income in mode 2.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(ds[3],false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 4 sits under the first Männer column in modes 0 and 1, and under the
                // men's average income in mode 2.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(ds[4],false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"1000\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\" w:rsidP=\"00FC6B5A\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                            <w:jc w:val=\"right\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 5 sits under the % column for men in modes 0 and 1, and under "Relation
                // *)" in mode 2.
                sb.Append("                            <w:t>" + DocxBodyElements.ObjToInteger(ds[5],false) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                // The last data cell repeats the tcW of 2126 used in both heading rows, so all
                // rows in the seventh column share that width.
                sb.Append("                        <w:tcW w:w=\"2126\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:left w:val=\"nil\" />");
                sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                            <w:right w:val=\"nil\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:hideMark />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // Column 6 is a text column under the quelle heading. Like column 0, it passes
                // through XMLConv rather than the number formatting, and its paragraph sets no
                // justification.
                sb.Append("                            <w:t>" + XMLConv(ds[6]) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
                sb.Append("            </w:tr>");
            }

            // All appended markup is parsed here in one step into the table's children. The
            // fragment's w: prefixed elements become the tblPr, tblGrid and row elements of the
            // returned table, so a malformed append anywhere above only shows up at this point.
            table.InnerXml = sb.ToString();

            // The table returned has no parent yet. The caller decides where it goes in the
            // document body.
            return table;
        }

    }
}
