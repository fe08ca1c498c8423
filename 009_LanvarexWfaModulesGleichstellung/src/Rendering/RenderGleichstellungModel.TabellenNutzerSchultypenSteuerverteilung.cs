/*
 * Builds Word table content for a questionnaire report from answer models: a table of user figures
 * split by women and men, a pair of school-type tables, and a fixed-layout tax-distribution table.
 * The two DataTable-based methods copy each detail entry into typed columns by position, drop
 * entries that carry neither text nor counts, return without adding anything when no row remains,
 * and append the rendered tables to the caller's element list in order. The school-type method
 * fills two tables of identical schema in lockstep, one from the Neuanfaenge fields and one from
 * the Abschluesse fields. The tax method writes WordprocessingML markup into a StringBuilder and
 * returns the resulting Table instead of adding it to a list.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    public static partial class RenderGleichstellungModel
    {
        /// <summary>
        /// Collects the non-empty entries of nutzer.Answer.Details into a seven-column DataTable
        /// and, if at least one survives, appends one rendered table to elements; otherwise
        /// elements is left unchanged.
        /// </summary>
        private static void RenderTabelleNutzer(List<OpenXmlElement> elements, NutzerTable nutzer)
        {
            // The rows below are filled by index, so the order of these Columns.Add calls fixes
            // the meaning of row[0] to row[6]; inserting or reordering a column shifts every later
            // index.
            var tableData = new DataTable();
            tableData.Columns.Add("Bezeichnung", typeof (string));
            tableData.Columns.Add("Gesamt", typeof (long));
            tableData.Columns.Add("FrauenAnzahl", typeof (long));
            tableData.Columns.Add("FrauenProzent", typeof (long));
            tableData.Columns.Add("MaennerAnzahl", typeof (long));
            tableData.Columns.Add("MaennerProzent", typeof (long));
            tableData.Columns.Add("Quelle", typeof (string));

            // Each detail yields at most one row, and the rows keep the order of Details.
            for (var i = 0; i < nutzer.Answer.Details.Count; i++)
            {
                // An entry is skipped only when all four checks hold: StringCheck is false for
                // Bereich and for Quelle and both head counts are zero. For example, an entry with
                // FrauenAnzahl 3 and no text is kept. GesamtAnzahl and the two shares play no part
                // in this test, so an entry with only a total is dropped.
                if (!StringCheck(nutzer.Answer.Details[i].Bereich) &&
                    nutzer.Answer.Details[i].FrauenAnzahl == 0 &&
                    nutzer.Answer.Details[i].MaennerAnzahl == 0 &&
                    !StringCheck(nutzer.Answer.Details[i].Quelle))
                    continue;

                // NewRow takes the table's schema but the row is not part of the table until
                // Rows.Add below.
                var row = tableData.NewRow();
                row[0] = nutzer.Answer.Details[i].Bereich;
                // The total, the counts and the shares are copied as given; nothing here computes
                // or checks them against each other.
                row[1] = nutzer.Answer.Details[i].GesamtAnzahl;
                row[2] = nutzer.Answer.Details[i].FrauenAnzahl;
                row[3] = nutzer.Answer.Details[i].FrauenAnteil;
                row[4] = nutzer.Answer.Details[i].MaennerAnzahl;
                row[5] = nutzer.Answer.Details[i].MaennerAnteil;
                row[6] = nutzer.Answer.Details[i].Quelle;
                tableData.Rows.Add(row);
            }

            // With no kept entries no table is rendered at all, so the caller gets neither an
            // empty table nor a header without body.
            if (tableData.Rows.Count == 0)
            {
                return;
            }
            
            // Tabelle zu dem Frage hinzufügen
            elements.Add(RenderTabelleFrauenMaenner(tableData, true, string.Empty, nutzer.Bereich, nutzer.Quelle));
        }

        /// <summary>
        /// Builds two parallel tables from schultypen.Answer.Details, the first from the
        /// Neuanfaenge fields and the second from the Abschluesse fields, and appends them to
        /// elements as table, spacing paragraph, table. Nothing is appended when every entry is
        /// skipped.
        /// </summary>
        private static void RenderTabelleSchultypen(List<OpenXmlElement> elements, SchultypenTable schultypen)
        {
            // Five columns filled by index: text, qualification text, one count and two shares.
            // The column names are only labels; the count column receives either the Neuanfaenge
            // or the Abschluesse count depending on the table.
            var tableData = new DataTable();
            tableData.Columns.Add("Bezeichnung", typeof (string));
            tableData.Columns.Add("Abschluss", typeof (string));
            tableData.Columns.Add("Anzahl", typeof (long));
            tableData.Columns.Add("FrauenProzent", typeof (long));
            tableData.Columns.Add("MaennerProzent", typeof (long));

            // DataTable.Clone copies the column schema without rows, so tableData2 has the same
            // five columns and starts empty.
            var tableData2 = tableData.Clone();

            // Each kept entry adds exactly one row to each table, so both tables always end with
            // the same row count and the same row order.
            for (var i = 0; i < schultypen.Answer.Details.Count; i++)
            {
                // An entry is skipped only when StringCheck is false for Bezeichnung and for
                // Abschluss and both AbschluesseAnzahl and NeuanfaengeAnzahl are zero; an entry
                // with any one of these set goes into both tables, even if its figures for one of
                // the tables are all zero.
                if (!StringCheck(schultypen.Answer.Details[i].Bezeichnung) &&
                    !StringCheck(schultypen.Answer.Details[i].Abschluss) &&
                    schultypen.Answer.Details[i].AbschluesseAnzahl == 0 &&
                    schultypen.Answer.Details[i].NeuanfaengeAnzahl == 0)
                    continue;

                // First table row: the Neuanfaenge count and its women and men shares.
                var row = tableData.NewRow();
                row[0] = schultypen.Answer.Details[i].Bezeichnung;
                row[1] = schultypen.Answer.Details[i].Abschluss;
                row[2] = schultypen.Answer.Details[i].NeuanfaengeAnzahl;
                row[3] = schultypen.Answer.Details[i].NeuanfaengeFrauenAnteil;
                row[4] = schultypen.Answer.Details[i].NeuanfaengeMaennerAnteil;
                tableData.Rows.Add(row);

                // The row variable is reused for the second table; the first row was already
                // added, so reassigning it does not affect tableData.
                row = tableData2.NewRow();
                row[0] = schultypen.Answer.Details[i].Bezeichnung;
                row[1] = schultypen.Answer.Details[i].Abschluss;
                row[2] = schultypen.Answer.Details[i].AbschluesseAnzahl;
                row[3] = schultypen.Answer.Details[i].AbschluesseFrauenAnteil;
                row[4] = schultypen.Answer.Details[i].AbschluesseMaennerAnteil;
                tableData2.Rows.Add(row);
            }

            // Checking only tableData is enough because tableData2 always has the same number of
            // rows.
            if (tableData.Rows.Count == 0)
            {
                return;
            }

            // Tabelle zu dem Frage hinzufügen
            elements.Add(RenderTabelleSchule(tableData, true));
            // A spacing paragraph sits between the two tables, and the order of the three Add
            // calls fixes their order in the document.
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            // The second table is rendered with false where the first used true; the difference in
            // output lies in RenderTabelleSchule.
            elements.Add(RenderTabelleSchule(tableData2, false));
        }

        /// <summary>
        /// Produces a seven-column table with a label column followed by three columns for
        /// Answer[0] and three for Answer[1], under the headings Derzeit and Erwartet.
        /// steuern.Answer must have at least two entries or the indexing below fails; any further
        /// entries are ignored.
        /// </summary>
        private static Table RenderTabelleSteuerverteilungDerzeitErwartet(SteuerVerteilungTable steuern)
        {
            // The table's content is assembled as one markup string and parsed in a single step at
            // the end, not built from SDK objects.
            var table = new Table();
            var text = new StringBuilder();
            // Table properties: a fixed layout at 8641 dxa (twentieths of a point) with 68 dxa
            // left and right cell margins, so the width does not adapt to the text.
            text.Append(
                @"<w:tbl><w:tblPr><w:tblW w:w=""8641"" w:type=""dxa""/><w:tblLayout w:type=""fixed""/><w:tblCellMar><w:left w:w=""68"" w:type=""dxa""/><w:right w:w=""68"" w:type=""dxa""/></w:tblCellMar><w:tblLook w:val=""01E0"" w:firstRow=""1"" w:lastRow=""1"" w:firstColumn=""1"" w:lastColumn=""1"" w:noHBand=""0"" w:noVBand=""0""/></w:tblPr>");
            // The seven grid columns sum to 8641, matching the table width: 2385 for the label
            // column and three pairs of about 1043 for the value columns.
            text.Append(
                @"<w:tblGrid><w:gridCol w:w=""2385""/><w:gridCol w:w=""1043""/><w:gridCol w:w=""1043""/><w:gridCol w:w=""1042""/><w:gridCol w:w=""1043""/><w:gridCol w:w=""1042""/><w:gridCol w:w=""1043""/></w:tblGrid>");

            // Erste Kopfreihe
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            // Every row in this table uses the same trHeight of 270.
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            // The label column's header cell carries only an empty paragraph; its width of 2376
            // recurs in the first cell of every later row.
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            // Border sizes are in eighths of a point, so sz 12 gives a 1.5 pt line under the first
            // header row.
            text.Append(@"<w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            // gridSpan 3 makes this heading cover the three value columns that hold Answer[0];
            // 3118 is close to the sum 1039 + 1040 + 1039 of the cells beneath it.
            text.Append(@"<w:tcW w:w=""3118"" w:type=""dxa""/>");
            text.Append(@"<w:gridSpan w:val=""3""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00945FAE"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Derzeit</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            // The second heading spans the other three value columns, which are filled from
            // Answer[1].
            text.Append(@"<w:tcW w:w=""3119"" w:type=""dxa""/>");
            text.Append(@"<w:gridSpan w:val=""3""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00945FAE"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Erwartet</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"</w:tr>");

            // Zweite Kopfreihe
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            // The second header row labels each of the six value cells; its order of Anzahl, Summe
            // and euro sign is repeated under both headings and matches the order of the value
            // columns in the data rows.
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            // The thick 1.5 pt top border repeats the line under the first header row, and a thin
            // 0.25 pt line (sz 2) closes the header block.
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            // Value cells alternate between 1039 and 1040 wide; the data rows pass the same widths
            // in the same order, so the columns line up with these header cells.
            text.Append(@"<w:tcW w:w=""1039"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Anzahl</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""1040"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Summe</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""1039"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""003D04DD"" w:rsidP=""003D04DD"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            // The third column under each heading is headed by the euro sign and is filled from
            // the Schnitt fields.
            text.Append(@"<w:t>€</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""1040"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Anzahl</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""1039"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Summe</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""1040"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""0053278A"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>€</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            text.Append(@"</w:tr>");

            // Gesamt
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            // Data rows have the same layout: a label cell in the 61TabText style, then six value
            // cells written by AddTabelleSteuerverteilungValueColumn with the width of the header
            // cell above.
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            // The Gesamt and Frauen label cells start with a thin solid top line and end with a
            // 0.5 pt small-gap dashed line; the later rows use dashed lines on both sides.
            text.Append(@"<w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");

            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61TabText""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Gesamt</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            // The first three values come from Answer[0] in the order Anzahl, Summe, Schnitt,
            // matching the headings under Derzeit.
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].GesamtAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[0].GesamtSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].GesamtSchnitt));
            // The last three values come from Answer[1] in the same order, under Erwartet.
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].GesamtAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[1].GesamtSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].GesamtSchnitt));
            text.Append(@"</w:tr>");

            // Frauen
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""single"" w:sz=""2"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""006D3C49"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61TabText""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Frauen</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            // Same column order as the Gesamt row, using the Frauen fields of both answers.
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].FrauenAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[0].FrauenSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].FrauenSchnitt));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].FrauenAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[1].FrauenSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].FrauenSchnitt));
            text.Append(@"</w:tr>");

            // Männer
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            // From this row on the label cell has dashed borders above and below.
            text.Append(@"<w:top w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00265345"">");
            text.Append(@"<w:pPr>");
            text.Append(@"<w:pStyle w:val=""61TabText""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Männer</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            // Same column order as the Gesamt row, using the Männer fields of both answers.
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].MaennerAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[0].MaennerSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].MaennerSchnitt));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].MaennerAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[1].MaennerSumme));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].MaennerSchnitt));
            text.Append(@"</w:tr>");

            // Anteil
            text.Append(@"<w:tr w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidTr=""00BB5D8F"">");
            text.Append(@"<w:trPr>");
            text.Append(@"<w:trHeight w:val=""270""/>");
            text.Append(@"</w:trPr>");
            text.Append(@"<w:tc>");
            text.Append(@"<w:tcPr>");
            text.Append(@"<w:tcW w:w=""2376"" w:type=""dxa""/>");
            text.Append(@"<w:tcBorders>");
            text.Append(@"<w:top w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"<w:bottom w:val=""dashSmallGap"" w:sz=""4"" w:space=""0"" w:color=""auto""/>");
            text.Append(@"</w:tcBorders>");
            text.Append(@"</w:tcPr>");
            text.Append(@"<w:p w:rsidR=""00265345"" w:rsidRPr=""009C57A4"" w:rsidRDefault=""00265345"" w:rsidP=""00945FAE"">");
            text.Append(@"<w:pPr>");
            // The share row's label uses the 61aTabTextRechtsb style of the header cells instead
            // of the 61TabText style of the other data rows.
            text.Append(@"<w:pStyle w:val=""61aTabTextRechtsb""/>");
            text.Append(@"</w:pPr>");
            text.Append(@"<w:r w:rsidRPr=""009C57A4"">");
            text.Append(@"<w:t>Frauenanteil %</w:t>");
            text.Append(@"</w:r>");
            text.Append(@"</w:p>");
            text.Append(@"</w:tc>");
            // Only the Anzahl columns are filled in this row, from FrauenAnteilAnzahl of each
            // answer.
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", steuern.Answer[0].FrauenAnteilAnzahl));
            // The Summe and euro columns get an empty string, so the row still has seven cells and
            // stays aligned with the grid.
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", string.Empty));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", string.Empty));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", steuern.Answer[1].FrauenAnteilAnzahl));
            text.Append(AddTabelleSteuerverteilungValueColumn("1039", string.Empty));
            text.Append(AddTabelleSteuerverteilungValueColumn("1040", string.Empty));
            text.Append(@"</w:tr>");

            // The string now holds two header rows and four data rows.
            text.Append(@"</w:tbl>");

            // Assigning InnerXml makes the SDK parse the assembled string as the table's children,
            // so a malformed fragment surfaces here rather than where it was appended.
            table.InnerXml = text.ToString();
            return table;
        }
    }
}
