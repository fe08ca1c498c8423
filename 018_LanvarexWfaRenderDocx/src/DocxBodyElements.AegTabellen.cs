/*
 * Reshapes caller-supplied DataTables and turns them into Word tables through SimpleTable. The
 * reshaping removes columns, collapses runs of spaces, prefixes selected values and reformats
 * numeric columns with TabRowToCurrency and Valorisierung. Each table gets its own fixed arrays of
 * column widths and header labels. Two methods build WordprocessingML markup as text instead: one
 * returns a single row fragment and the other a complete two-row table. Every table-returning
 * method stores its result in the shared static TextTable before returning it, so that field holds
 * whichever table was built last. The DataTables are changed in place, and column indices after a
 * removal refer to the shifted layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using word = DocumentFormat.OpenXml.Wordprocessing;
using om = DocumentFormat.OpenXml;


namespace Lanvarex.Wfa.RenderDocx
{
    public static partial class DocxBodyElements
    {
        /// <summary>
        /// Parses the value's ToString with double.Parse under the current culture, so non-numeric
        /// text throws and a null input throws on ToString. The "n" format adds group separators
        /// and the culture's default decimals. When the text contains a comma, the last three
        /// characters are cut off, which assumes a comma decimal separator with two decimals. In a
        /// German culture, 1234.5 becomes "1.234,50" and then "1.234", or "1.235" with runden.
        /// </summary>
        public static string ObjToIntegerNoZeroes(object input, bool runden = false)
        {
            if (input.ToString() != "")
            {
                double wert = double.Parse(input.ToString());
                // AwayFromZero makes 2.5 round to 3, where Math.Round's default would give 2.
                if (runden)
                    wert = Math.Round(wert, 0, MidpointRounding.AwayFromZero);
                string text = string.Format("{0:n}", wert);
                // Cutting three characters removes the decimal comma and two digits. This only
                // yields a whole number when the culture really formats that way.
                if (text.Contains(","))
                    text = text.Substring(0, text.Length - 3);
                // A zero value comes back as "", so the cell stays blank instead of showing 0.
                return text == "0" ? "" : text;
            }
            else
            {
                return "";
            }
        }
        
        #region Tabellen

        /// <summary>
        /// Chooses one of two column layouts, formats the numeric columns and renders the table.
        /// The pos and bez arrays are paired by index, one entry per column of the chosen layout.
        /// Headers keep their leading ² or ° markers unchanged when passed to SimpleTable.
        /// </summary>
        public static word.Table Sachaufwand(DataTable aufwand, bool unter100 = false)
        {
            int[] pos;
            string[] bez;

            if (unter100)
            {
                // Index 4 is removed before index 3 so the second removal still hits the original
                // fourth column. In the other order, removing 3 first would shift the original
                // index 4 down to 3.
                aufwand.Columns.Remove(aufwand.Columns[4]);
                aufwand.Columns.Remove(aufwand.Columns[3]);

                pos = new int[] { 736, 3480, 1316, 2552 };
                bez = new string[] { "Jahr", "Bezeichnung", "²Körperschaft", "°Gesamt (in €)" };
                // After both removals, index 3 holds the column that was at index 5. It is the
                // only column formatted here, with the true flag and argument 2.
                TabRowToCurrency(aufwand, new int[] { 3 }, true, 2);
            }
            else
            {
                pos = new int[] { 635, 2650, 1275, 851, 1843, 1405 };
                bez = new string[] { "Jahr", "Bezeichnung", "²Körperschaft", "°Menge", "°Preis je Einheit (€)", "°Gesamt (in €)" };
                // In the six-column layout, index 3 is formatted with the false flag and indices 4
                // and 5 with the true flag. Transferaufwand, Ertrag and PersonalaufwandTaetigkeit1
                // use the same split.
                TabRowToCurrency(aufwand, new int[] { 3 }, false, 2);
                TabRowToCurrency(aufwand, new int[] { 4, 5 }, true, 2);
            }

            // Valorisierung runs on column 1 after the numeric formatting. The two
            // PersonalaufwandTaetigkeit methods call it before formatting instead.
            Valorisierung(aufwand, 1, true);
            // SimpleTable receives null as its fourth argument and the "61TabText" paragraph style
            // that every table in this file uses. The result also overwrites the static TextTable.
            TextTable = SimpleTable(pos, bez, aufwand, null, "61TabText");
            return TextTable;
        }

        /// <summary>
        /// Follows the same six-column path as Sachaufwand's full branch. Only the widths and
        /// labels differ, and columns 4 and 5 are formatted before column 3.
        /// </summary>
        public static word.Table Transferaufwand(DataTable aufwand)
        {
            int[] pos = new int[] { 635, 2800, 1275, 851, 1843, 1275 };
            string[] bez = new string[] { "Jahr", "Bezeichnung", "²Körperschaft", "°Anzahl", "°Aufwand", "°Ges. (in €)" };
            TabRowToCurrency(aufwand, new int[] { 4, 5 }, true, 2);
            TabRowToCurrency(aufwand, new int[] { 3 }, false, 2);

            Valorisierung(aufwand, 1, true);
            TextTable = SimpleTable(pos, bez, aufwand, null, "61TabText");
            return TextTable;
        }

        /// <summary>
        /// Uses the same six-column path again with narrower columns. Indices 3 and 4–5 are
        /// formatted the same way as in Sachaufwand.
        /// </summary>
        public static word.Table Ertrag(DataTable aufwand)
        {
            int[] pos = new int[] { 635, 2800, 1134, 1134, 1276, 1701 };
            string[] bez = new string[] { "Jahr", "Bezeichnung", "²Körpersch.", "°Menge", "°Ertrag", "°Gesamt €" };
            TabRowToCurrency(aufwand, new int[] { 3 }, false, 2);
            TabRowToCurrency(aufwand, new int[] { 4, 5 }, true, 2);

            Valorisierung(aufwand, 1, true);
            TextTable = SimpleTable(pos, bez, aufwand, null, "61TabText");
            return TextTable;
        }

        /// <summary>
        /// Valorisierung is applied to column 1 before any numeric formatting, unlike Sachaufwand,
        /// Transferaufwand and Ertrag.
        /// </summary>
        public static word.Table PersonalaufwandTaetigkeit1(DataTable taetigkeit)
        {
            Valorisierung(taetigkeit, 1, false);
            int[] pos = new int[] { 635, 3166, 1134, 1134, 1275, 1560 };
            string[] bez = new string[] { "Jahr", "Maßnahme/Leistung", "²Körpersch.", "°Anzahl MA", "°Aufwand MA", "°Personalaufw." };
            TabRowToCurrency(taetigkeit, new int[] { 3 }, false, 2);
            TabRowToCurrency(taetigkeit, new int[] { 4, 5 }, true, 2);
            TextTable = SimpleTable(pos, bez, taetigkeit, null, "61TabText");
            return TextTable;
        }

        /// <summary>
        /// With unter100 it drops column 1 for a five-column layout; otherwise it keeps six
        /// columns.
        /// </summary>
        public static word.Table PersonalaufwandTaetigkeit2(DataTable taetigkeit, bool unter100 = false)
        {
            int[] pos;
            string[] bez;
            // Collapses runs of spaces in column 3 with three passes of non-overlapping
            // replacement. Five spaces become two after the first pass and one after the last.
            // Seven spaces become four, then two, then one.
            foreach (DataRow row in taetigkeit.Rows)
                row[3] = row[3].ToString().Replace("    ", " ").Replace("   ", " ").Replace("  ", " ");

            if (unter100)
            {
                // Removing index 1 shifts every later column down by one. The Valorisierung call
                // on index 1 therefore targets the original column 2, and formatting on 3 and 4
                // hits the original columns 4 and 5.
                taetigkeit.Columns.Remove(taetigkeit.Columns[1]);
                Valorisierung(taetigkeit, 1, false);

                pos = new int[] { 736, 2280, 2416, 1072, 1480 };
                bez = new string[] { "Jahr", "²Körperschaft", "Verw.gr.", "°VBÄ", "°Personalaufw." };
                TabRowToCurrency(taetigkeit, new int[] { 3, 4 }, true, 2);
            }
            else
            {
                Valorisierung(taetigkeit, 1, false);

                // In the six-column layout no column is removed, so indices 4 and 5 are the same
                // columns that index 3 and 4 reach after the removal above.
                pos = new int[] { 635, 3700, 1290, 1276, 567, 1417 };
                bez = new string[] { "Jahr", "Maßnahme/Leistung", "²Körperschaft", "Verw.gr.", "°VBÄ", "°Personal- aufwand" };
                TabRowToCurrency(taetigkeit, new int[] { 4, 5 }, true, 2);
            }
            TextTable = SimpleTable(pos, bez, taetigkeit, null, "61TabText");
            return TextTable;
        }

        /// <summary>
        /// Returns either a table or a single text element, depending on the values in column 3.
        /// The out flag tells the caller which one it got.
        /// </summary>
        public static om.OpenXmlElement PersonalaufwandAufwendung(DataTable pbsa, out bool alles35prozent, bool unter100 = false)
        {
            // eine Überprüfung der Tabelle Personalaufwendung zeigt, dass eine Abweichung besteht, insofern benötigt man eine ganz neue Tabelle
            bool ander = false;
            // Checks column 3 of every row, skipping null and DBNull cells. Any other value goes
            // through double.Parse, so text that is not numeric throws. One value other than 35 is
            // enough: rows with 35, 35 and 40 set the flag. An empty table leaves it false.
            foreach (DataRow row in pbsa.Rows)
            {
                if (row[3] != null && row[3] != DBNull.Value)
                    if (double.Parse(row[3].ToString()) != 35)
                        ander = true;
            }
            if (ander)
            {
                int[] pos;
                string[] bez;
                if (unter100)
                {
                    // Once index 1 is removed, the checked column sits at index 2. It gets the
                    // false flag, while indices 1 and 3 get true.
                    pbsa.Columns.Remove(pbsa.Columns[1]);
                    pos = new int[] { 680, 3520, 1216, 2576 };
                    bez = new string[] { "Jahr", "°Personalaufwand", "°Overhead %", "°Arbeitsplatzbez. betr. Sachaufw." };
                    TabRowToCurrency(pbsa, new int[] { 1, 3 }, true, 2);
                    TabRowToCurrency(pbsa, new int[] { 2 }, false, 2);
                    Valorisierung(pbsa, 1, true);
                }
                else
                {
                    pos = new int[] { 993, 3200, 1276, 1134, 2404 };
                    bez = new string[] { "Jahr", "Leistung", "°Personalaufwand", "°Overhead %", "°Arbeitsplatzbez. betr. Sachaufw." };
                    // In the full layout, indices 2, 3 and 4 are all formatted with the true flag,
                    // split over two calls.
                    TabRowToCurrency(pbsa, new int[] { 2, 4 }, true, 2);
                    TabRowToCurrency(pbsa, new int[] { 3 }, true, 2);
                    Valorisierung(pbsa, 1, true);
                }

                TextTable = SimpleTable(pos, bez, pbsa, null, "61TabText");
                // The out parameter is assigned on both branches, as C# requires before returning.
                alles35prozent = false;
                return TextTable;
            }
            else
            {
                // In this branch no table is built and TextTable keeps whatever an earlier call
                // stored. The caller receives the fixed sentence wrapped by ErlText.
                alles35prozent = true;
                return ErlText("Der Arbeitsplatzbezogene betriebliche Sachaufwand wurde mit 35% berechnet.");
            }
        }

        /// <summary>
        /// Builds an eight-column table. It first cleans column 4 and tags column 3 row by row.
        /// </summary>
        public static word.Table PersonalaufwandLeistung(DataTable leistung)
        {
            StringBuilder sb = new StringBuilder();

            foreach (DataRow row in leistung.Rows)
            {
                // Collapses runs of spaces in column 4 with the same three-pass replacement as
                // PersonalaufwandTaetigkeit2.
                row[4] = row[4].ToString().Replace("    ", " ").Replace("   ", " ").Replace("  ", " ");
                // Only a cell that exactly equals this word gets the ² prefix, the same marker the
                // header labels carry. Text with extra spaces or other letter case stays
                // unchanged.
                if (row[3].ToString() == "Sozialversicherungsträger")
                    row[3] = "²Sozialversicherungsträger";
            }

            Valorisierung(leistung, 1, false);
            int[] pos = new int[] { 635, 1800, 1554, 1128, 1134, 702, 620, 1075 };
            string[] bez = new string[] { "Jahr", "Maßnahme / Leistung", "Tätigkeitsschr.", "²Körpersch.", "Verwgr.", "°Fallz.", "Zeit", "°Personal- aufw." };
            // Column 7 is formatted with the true flag and column 5 with false. Valorisierung has
            // already run on column 1 above.
            TabRowToCurrency(leistung, new int[] { 7 }, true, 2);
            TabRowToCurrency(leistung, new int[] { 5 }, false, 2);

            TextTable = SimpleTable(pos, bez, leistung, null, "61TabText");
            return TextTable;
        }
        #endregion

        #region Tabelle Erläuterung
        /// <summary>
        /// Returns the markup of one table row as a string, or "" when erlaeuterung is empty or
        /// only whitespace. A null erlaeuterung throws on Trim. An empty bezeichnung still produces
        /// a row.
        /// </summary>
        public static string ErlTabDetail(string bezeichnung, string erlaeuterung)
        {
            if (erlaeuterung.Trim() == "")
                return "";
            else
            {
                StringBuilder sb = new StringBuilder();
                // The rsid attributes are revision identifiers carried in the markup. The row's
                // layout does not depend on them.
                sb.Append(@"            <w:tr w:rsidR=""00C95768"" w:rsidRPr=""00EB614A"" w:rsidTr=""00C95768"">");
                sb.Append(@"                <w:trPr>");
                sb.Append(@"                    <w:trHeight w:val=""284"" />");
                sb.Append(@"                </w:trPr>");
                // The first cell holds a styled paragraph with no run, so it renders empty at 3302
                // dxa width.
                sb.Append(@"                <w:tc>");
                sb.Append(@"                    <w:tcPr>");
                sb.Append(@"                        <w:tcW w:w=""3302"" w:type=""dxa"" />");
                sb.Append(@"                        <w:noWrap />");
                sb.Append(@"                        <w:vAlign w:val=""center"" />");
                sb.Append(@"                        <w:hideMark />");
                sb.Append(@"                    </w:tcPr>");
                sb.Append(@"                    <w:p w:rsidR=""00C95768"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00C95768"" w:rsidP=""00DA06F3"">");
                sb.Append(@"                        <w:pPr>");
                sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
                sb.Append(@"                        </w:pPr>");
                sb.Append(@"                    </w:p>");
                sb.Append(@"                </w:tc>");
                sb.Append(@"                <w:tc>");
                sb.Append(@"                    <w:tcPr>");
                sb.Append(@"                        <w:tcW w:w=""1843"" w:type=""dxa"" />");
                sb.Append(@"                        <w:noWrap />");
                sb.Append(@"                        <w:vAlign w:val=""center"" />");
                sb.Append(@"                    </w:tcPr>");
                sb.Append(@"                    <w:p w:rsidR=""00C95768"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00C95768"" w:rsidP=""00DA06F3"">");
                sb.Append(@"                        <w:pPr>");
                sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
                sb.Append(@"                        </w:pPr>");
                sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
                // Both text values pass through XMLConv before they are placed between w:t tags.
                // The surrounding markup is fixed text.
                sb.Append(@"                            <w:t>" + XMLConv(bezeichnung) + "</w:t>");
                sb.Append(@"                        </w:r>");
                sb.Append(@"                    </w:p>");
                sb.Append(@"                </w:tc>");
                sb.Append(@"                <w:tc>");
                sb.Append(@"                    <w:tcPr>");
                sb.Append(@"                        <w:tcW w:w=""3410"" w:type=""dxa"" />");
                // gridSpan 3 makes the explanation cell cover three grid columns, so this row
                // occupies five grid columns in total (1 + 1 + 3).
                sb.Append(@"                        <w:gridSpan w:val=""3"" />");
                sb.Append(@"                        <w:vAlign w:val=""center"" />");
                sb.Append(@"                    </w:tcPr>");
                sb.Append(@"                    <w:p w:rsidR=""00C95768"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00C95768"" w:rsidP=""00C95768"">");
                sb.Append(@"                        <w:pPr>");
                sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
                sb.Append(@"                        </w:pPr>");
                sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
                sb.Append(@"                            <w:t>" + XMLConv(erlaeuterung) + "</w:t>");
                sb.Append(@"                        </w:r>");
                sb.Append(@"                    </w:p>");
                sb.Append(@"                </w:tc>");
                sb.Append(@"            </w:tr>");
                // The fragment declares no namespace, so the w prefix must be resolvable wherever
                // the string is inserted.
                return sb.ToString();
            }
        }

        #endregion

        #region Investition
        /// <summary>
        /// Appends the first table to liste every time. The spacer paragraph and second table
        /// follow only if rows remain in tab2 after filtering.
        /// </summary>
        public static void Investition(List<om.OpenXmlElement> liste, DataTable tab1, DataTable tab2)
        {
            int[] pos = new int[] { 1216, 2208, 1297, 595, 854, 1320, 1275 };
            string[] bez = new string[] { "Ansch.dat.", "Bezeichnung", "²Körperschaft", "°ND", "°Menge", "°Kaufpreis €", "°Gesamt €" };
            // Column 4 of tab1 is formatted with the false flag and columns 6 and 5 with true.
            TabRowToCurrency(tab1, new int[] { 4 }, false, 2);
            TabRowToCurrency(tab1, new int[] { 6, 5 }, true, 2);
            // The first table is added before tab2 is touched. It stays in liste even if parsing
            // below throws.
            liste.Add(SimpleTable(pos, bez, tab1, null, "61TabText"));

            // pos and bez are reused for the six-column layout of tab2.
            pos = new int[] { 1216, 2708, 1297, 854, 1320, 1275 };
            bez = new string[] { "Verk.dat.", "Bezeichnung", "²Körperschaft", "°Menge", "°Verkaufspreis €", "°Gesamt €" };
            TabRowToCurrency(tab2, new int[] { 3 }, false, 2);
            TabRowToCurrency(tab2, new int[] { 4, 5 }, true, 2);

            // Rows of the two tables are paired by index, so tab1 must have at least as many rows
            // as tab2. Column 0 of both is read with DateTime.Parse under the current culture. A
            // tab2 row whose date is earlier than its paired tab1 row is deleted. The loop runs
            // backwards so a row removed at once does not shift indices still to be visited.
            for (int a = tab2.Rows.Count - 1; a >= 0; a--)
                if (DateTime.Parse(tab2.Rows[a][0].ToString()) < DateTime.Parse(tab1.Rows[a][0].ToString()))
                    tab2.Rows[a].Delete();
            // Delete takes a newly added row out of the collection at once. A row that was already
            // accepted is only marked deleted and is still counted here.
            if (tab2.Rows.Count > 0)
            {
                // A spacer paragraph with style "09Abstand" is inserted between the two tables.
                liste.Add(WFAParagraphClearance("09Abstand"));
                liste.Add(SimpleTable(pos, bez, tab2, null, "61TabText"));
            }
        }

        #endregion

        #region Sonstiges
        /// <summary>
        /// Builds a fixed two-row, three-column table from markup: a label row followed by one row
        /// holding bezeichnung, beschreibung and koerperschaft.
        /// </summary>
        public static word.Table Sonstige(string bezeichnung, string beschreibung, string koerperschaft, string erlaeuterung)
        {
            StringBuilder sb = new StringBuilder();
            // Table width is 8535 dxa (twentieths of a point, about 5.93 inches). Fixed layout
            // keeps the grid widths regardless of cell content. Left and right cell margins are
            // zero.
            sb.Append(@"            <w:tblPr>");
            sb.Append(@"                <w:tblW w:w=""8535"" w:type=""dxa"" />");
            sb.Append(@"                <w:tblLayout w:type=""fixed"" />");
            sb.Append(@"                <w:tblCellMar>");
            sb.Append(@"                    <w:left w:w=""0"" w:type=""dxa"" />");
            sb.Append(@"                    <w:right w:w=""0"" w:type=""dxa"" />");
            sb.Append(@"                </w:tblCellMar>");
            sb.Append(@"                <w:tblLook w:val=""04A0"" w:firstRow=""1"" w:lastRow=""0"" w:firstColumn=""1"" w:lastColumn=""0"" w:noHBand=""0"" w:noVBand=""1"" />");
            sb.Append(@"            </w:tblPr>");
            // The grid widths 3300 + 3685 + 1550 add up to 8535, the table width set above.
            sb.Append(@"            <w:tblGrid>");
            sb.Append(@"                <w:gridCol w:w=""3300"" />");
            sb.Append(@"                <w:gridCol w:w=""3685"" />");
            sb.Append(@"                <w:gridCol w:w=""1550"" />");
            sb.Append(@"            </w:tblGrid>");
            sb.Append(@"            <w:tr w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidTr=""00217C49"">");
            sb.Append(@"                <w:trPr>");
            sb.Append(@"                    <w:trHeight w:val=""284"" />");
            sb.Append(@"                </w:trPr>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            // Header cells get a single bottom border of size 12, which is 1.5 pt since border
            // sizes count eighths of a point. The data cells draw the same line as their top
            // border.
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            // noWrap is set on the first two columns only, so only the third column's text can
            // wrap.
            sb.Append(@"                        <w:noWrap />");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                        <w:hideMark />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00DA06F3"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            // The header labels are fixed German texts; only the data row takes the parameters.
            sb.Append(@"                            <w:t>Bezeichnung</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:noWrap />");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00217C49"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            sb.Append(@"                            <w:t>Beschreibung</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""nil"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            sb.Append(@"                            <w:bottom w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00DA06F3"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            sb.Append(@"                            <w:t>Körperschaft</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"            </w:tr>");
            sb.Append(@"            <w:tr w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidTr=""00217C49"">");
            sb.Append(@"                <w:trPr>");
            sb.Append(@"                    <w:trHeight w:val=""284"" />");
            sb.Append(@"                </w:trPr>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            sb.Append(@"                            <w:bottom w:val=""nil"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:noWrap />");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                        <w:hideMark />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00DA06F3"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            // Values pass through XMLConv before being spliced between the w:t tags, as in
            // ErlTabDetail.
            sb.Append(@"                            <w:t>" + XMLConv(bezeichnung) + "</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            sb.Append(@"                            <w:bottom w:val=""nil"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:noWrap />");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00217C49"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            sb.Append(@"                            <w:t>" + XMLConv(beschreibung) + "</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"                <w:tc>");
            sb.Append(@"                    <w:tcPr>");
            sb.Append(@"                        <w:tcBorders>");
            sb.Append(@"                            <w:top w:val=""single"" w:sz=""12"" w:space=""0"" w:color=""auto"" />");
            sb.Append(@"                            <w:left w:val=""nil"" />");
            sb.Append(@"                            <w:bottom w:val=""nil"" />");
            sb.Append(@"                            <w:right w:val=""nil"" />");
            sb.Append(@"                        </w:tcBorders>");
            sb.Append(@"                        <w:vAlign w:val=""center"" />");
            sb.Append(@"                    </w:tcPr>");
            sb.Append(@"                    <w:p w:rsidR=""00714DAF"" w:rsidRPr=""00EB614A"" w:rsidRDefault=""00714DAF"" w:rsidP=""00DA06F3"">");
            sb.Append(@"                        <w:pPr>");
            sb.Append(@"                            <w:pStyle w:val=""61TabText"" />");
            sb.Append(@"                        </w:pPr>");
            sb.Append(@"                        <w:r w:rsidRPr=""00EB614A"">");
            sb.Append(@"                            <w:t>" + XMLConv(koerperschaft) + "</w:t>");
            sb.Append(@"                        </w:r>");
            sb.Append(@"                    </w:p>");
            sb.Append(@"                </w:tc>");
            sb.Append(@"            </w:tr>");
            // A new Table is created on every call and filled by setting InnerXml. It replaces the
            // shared TextTable and is also returned.
            TextTable = new word.Table();
            TextTable.InnerXml = sb.ToString();
            return TextTable;
        }
        #endregion

    }
}
