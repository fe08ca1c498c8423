/*
 * Turns a FinanzenModel and its questionnaire elements into OpenXML body elements for the
 * financial part of a result document. It renders Ergebnishaushalt and Finanzierungshaushalt
 * tables per level with their explanations, long-term effects, and a Finanzierungshaushalt of up
 * to five years summed over all levels. Each renderer appends to a List<OpenXmlElement> it is
 * given, so the caller's call order is the document order. Tables go through DocxBodyElements as a
 * header call, row calls and a footer call, and only the footer's returned XML string becomes a
 * new Table's InnerXml. Small helpers look up question values, read DataTable rows, test arrays
 * for zeros, format durations and dump tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Reflection;
using System.Text;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Models = Lanvarex.Wfa.Modules.Finanzen.Models;
using System.Windows;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;
using Lanvarex.Wfa.DataStructures;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;

namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    public static class RenderFinanzenHelper
    {
        /// <summary>
        /// Public, static and writable by any caller. GliederungNachKoerperschaft and
        /// KummulierterTeil each declare a local array also named jahre, which hides this field
        /// inside those methods.
        /// </summary>
        public static Jahr[] jahre;
        /// <summary>
        /// Reports whether a numeric array holds only zeros: {0, 0, 3.5} gives false and {0, 0}
        /// gives true. The runtime type must match double[], decimal[], long[] or int[] exactly.
        /// Each branch scans its whole array without stopping at the first non-zero value. A null
        /// argument throws at GetType.
        /// </summary>
        public static bool AllesNull(object dat)
        {
            // Starting at true means that an empty array, or any object none of the four branches
            // match, is reported as all zero.
            bool bIstNull=true;
            if (dat.GetType() == typeof(double[]))
            {
                double[] ddat = (double[])dat;
                foreach (double d in ddat)
                {
                    if (d != 0) bIstNull = false;
                }
            }
            if (dat.GetType() == typeof(decimal[]))
            {
                decimal[] ddat = (decimal[])dat;
                foreach (decimal d in ddat)
                {
                    if (d != decimal.Zero) bIstNull = false;
                }
            }
            if (dat.GetType() == typeof(Int64[]))
            {
                Int64[] ddat = (Int64[])dat;
                foreach (Int64 d in ddat)
                {
                    if (d != 0) bIstNull = false;
                }
            }
            if (dat.GetType() == typeof(int[]))
            {
                int[] ddat = (int[])dat;
                foreach (int i in ddat)
                {
                    if (i != 0) bIstNull = false;
                }
            }
            return bIstNull;
        }

        /// <summary>
        /// Returns the string form of a direct child's Value, found by ID.
        /// GliederungNachKoerperschaft uses it to read the explanation text of an Ergebnishaushalt
        /// or Finanzierungshaushalt page.
        /// </summary>
        public static string GetQuestionValue(string ID, IParentElement page)
    {
            IElement frage=null;
            // Only direct children are scanned, null entries are skipped, and the loop doesn't
            // stop on a hit, so with duplicate IDs the last one wins.
            foreach (IElement elem in page.Children)
            {
                if (elem != null)
                {
                    if (elem.ID == ID)
                    {
                        frage = elem;
                    }
                }
            }
            // A missing question and a null Value both give an empty string, so callers can't tell
            // them apart. The renderers below treat "" as "no explanation to print".
            if (frage!=null)
            {
                if (frage.Value==null)
                {
                    return "";
                }
                else
                {
                    return frage.Value.ToString();
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the last direct child that is a parent element with the given ID, or null if
        /// there is none.
        /// </summary>
        public static IParentElement GetChildPage(string ID, IParentElement page)
        {
            IParentElement gParent = null;
            foreach (IElement elem in page.Children)
            {
                // Nested pages are not searched. A child with the right ID that isn't a parent
                // element is passed over, and the loop keeps going, so duplicates resolve to the
                // last one.
                if (elem is IParentElement && elem.ID == ID)
                {
                    gParent = (IParentElement)elem;
                }
            }
            return gParent;
        }

        // Erzeugt eine Ergebnisreihe aus einer Datatable mit einer bestimmten Anzahl von Werten. 
        public static double[] GetResults(DataTable sourceTable, int sourceCol, int dauer, bool vbae = false)
        {
            // sourceCol is used as an index into Rows, so it selects a row. Columns 1 to dauer of
            // that row fill result slots 0 to dauer-1, and column 0 is skipped. For dauer = 3 the
            // result is {row[1], row[2], row[3]}. The table needs at least dauer+1 columns, or the
            // indexer throws.
            double[]listResults = new double[dauer];

            double d;
            for (int i = 1; i <= dauer; i++)
            {
                // Reset on each pass, so a null cell, which skips TryParse, yields 0 and not the
                // previous column's value.
                d=0;
                // A DBNull cell passes this check. Its ToString is empty, the parse fails, and
                // TryParse then sets d to 0, as it does for any text that isn't a number in the
                // current culture.
                if (sourceTable.Rows[sourceCol][i]!=null)
                {
                    double.TryParse(sourceTable.Rows[sourceCol][i].ToString(), out d);
                }

                listResults[i - 1] = d;
            }
            
            return listResults;
        }

        /// <summary>
        /// Reverse lookup from an answer to its question: returns the ID of the first question
        /// whose value equals value after both are upper-cased and trimmed, so " bund" matches
        /// "Bund". Returns "" when nothing matches, and the search stops at the first hit.
        /// </summary>
        public static string GetIDFromText(ParentElement parent, string value)
        {
            string ID = "";
            foreach (IQuestion elem in parent.GetAllQuestions())
            {
                if (value.ToUpper().Trim() == elem.Value.ToString().ToUpper().Trim())
                {
                    ID = elem.ID;
                    break;
                }
            }
            return ID;
        }

        /// <summary>
        /// Debug dump of a DataTable, TaggedDataTable or DataRow[] to a text file. It writes each
        /// column caption on its own line, then a blank line, then every row with one cell per line
        /// and a blank line after each row. A null argument throws inside the try and is swallowed,
        /// so the method never throws to its caller.
        /// </summary>
        public static void DumpDataTable(object obj)
        {
            try
            {
                DataTable dataTable;
                DataRow[] dataRows;
                // The false argument means overwrite, so each call replaces the previous dump at
                // this path.
                StreamWriter sw = new StreamWriter("d:\\Tmp\\dump.txt", false);
                if (obj.GetType() == typeof(DataTable))
                {
                    dataTable = (DataTable)obj;
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        sw.WriteLine(col.Caption);
                    }
                    sw.WriteLine();
                    foreach (DataRow row in dataTable.Rows)
                    {
                        for (int i = 0; i < dataTable.Columns.Count; i++)
                        {
                            sw.WriteLine(row[i].ToString());
                        }
                        sw.WriteLine();
                    }
                }
                else if (obj.GetType() == typeof(TaggedDataTable))
                {
                    // Types are matched exactly, so TaggedDataTable needs its own check to avoid
                    // reaching the DataRow[] cast. It is then written exactly like a plain
                    // DataTable.
                    dataTable = (DataTable)obj;
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        sw.WriteLine(col.Caption);
                    }
                    sw.WriteLine();
                    foreach (DataRow row in dataTable.Rows)
                    {
                        for (int i = 0; i < dataTable.Columns.Count; i++)
                        {
                            sw.WriteLine(row[i].ToString());
                        }
                        sw.WriteLine();
                    }
                }
                else
                {
                    // Anything not matched above is cast to DataRow[]. Any other type throws here,
                    // and the empty catch ends the call quietly.
                    dataRows = (DataRow[])obj;

                    if (dataRows.Length > 0)
                    {
                        // Captions come from the first row's table, so every row in the array is
                        // read with that table's column count.
                        foreach (DataColumn col in dataRows[0].Table.Columns)
                        {
                            sw.WriteLine(col.Caption);
                        }
                        sw.WriteLine();

                        foreach (DataRow row in dataRows)
                        {
                            for (int i = 0; i < dataRows[0].Table.Columns.Count; i++)
                            {
                                sw.WriteLine(row[i].ToString());
                            }
                            sw.WriteLine();
                        }
                    }
                    else
                    {
                        // An empty array still produces a file, holding only this marker line.
                        sw.WriteLine("Keine Zeilen");
                    }
                }
                // Closing flushes the buffered lines to the file.
                sw.Close();

            }
            catch { }
        }

        /// <summary>
        /// Console debug aid that prints each column of the row as "Caption = value", one line per
        /// column, in column order.
        /// </summary>
        public static void DebugTableRow(DataRow row)
        {
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                Console.WriteLine(row.Table.Columns[i].Caption + " = " + row[i].ToString());
            }
            
          
        }

        

        /// <summary>
        /// Appends explanation paragraphs from BedeckungErlaeuterungen to list for one level and
        /// one section. A question qualifies when its parent's ID ends with query, its parent's
        /// Koerperschaft field equals koerperschaft, its ID contains "Erlaeuterung" in any casing,
        /// it is enabled, and its value is not blank. An optional flag property on the parent can
        /// hide it. With a heading, the items are preceded by a spacing paragraph and an
        /// "Erläuterung" line.
        /// </summary>
        public static void Erlaeuterungen(FinanzenModel finanzModel, string koerperschaft, string query, List<OpenXmlElement> list, bool ueberschrift)
        {

            // Items are gathered here first so the optional heading can go in front of them. When
            // nothing qualifies, nothing at all, not even spacing, reaches list.
            List<OpenXmlElement> liste = new List<OpenXmlElement>();

            // A query beginning with "Bedeckung" adds nothing at all.
            if (query.StartsWith("Bedeckung")) return;

            foreach (IQuestion elem in finanzModel.BedeckungErlaeuterungen.GetAllQuestions())
            {
                if (elem != null)
                {
                    if (elem.Parent.ID != null && elem.Parent.ID.ToString() != "")
                    {
                        // The suffix match is case-sensitive: query "Projekt" accepts a parent ID
                        // "LaenderProjekt" but not "LaenderPROJEKT".
                        if (elem.Parent.ID.ToString().EndsWith(query))
                        {
                            // Nur Erlaeuterung für unseren wollen
                            FieldInfo fi = elem.Parent.GetType().GetField("Koerperschaft");
                            // Reflection looks for a public field named Koerperschaft on the
                            // parent's runtime type. Only parents that have one are filtered by
                            // level, and the field's value is compared with koerperschaft as a
                            // string.
                            if (fi != null)
                            {
                                if (fi.GetValue(elem.Parent).ToString() == koerperschaft)
                                {
                                    // The ID test ignores case, so both "...Erlaeuterung" and
                                    // "...ERLAEUTERUNG" qualify.
                                    if (elem.ID.ToUpper().Contains("ERLAEUTERUNG"))
                                    {
                                        // Achtung am Beginn mit Query für jedes meiner Jahre nach einer zugeordneten Property suchen!

                                        bool doCollect = true;
                                        // Only IDs that begin with the query, in any casing, get
                                        // the flag check. Other IDs are collected whenever they
                                        // are enabled and not blank.
                                        if (elem.ID.ToUpper().StartsWith(query.ToUpper()))
                                        {
                                            // Paragraphen check
                                            string currentYear = elem.ID.Substring(query.Length);
                                            // In the rest of the ID after the query,
                                            // "Erlaeuterung" is replaced by "Exists" to name a
                                            // flag property. With query "Projekt" and ID
                                            // "ProjektErlaeuterung2", the rest "Erlaeuterung2"
                                            // becomes "Exists2". The lookup then tries
                                            // "ErlaeuterungExists2" first and "Exists2" second.
                                            // The Replace is case-sensitive, unlike the StartsWith
                                            // test above.
                                            currentYear = currentYear.Replace("Erlaeuterung", "Exists");
                                            PropertyInfo pi = elem.Parent.GetType().GetProperty("Erlaeuterung" + currentYear);
                                            if (pi==null)
                                            {
                                                pi = elem.Parent.GetType().GetProperty(currentYear);
                                            }
                                            if (pi!=null)
                                            {
                                                // The flag is compared as text, so only a value
                                                // whose string form is "false" in any casing hides
                                                // the item. If no property is found, doCollect stays
                                                // true.
                                                string pParagraph1_4 = (pi.GetValue(elem.Parent, null)).ToString();
                                                if (pParagraph1_4.ToUpper() == "FALSE")
                                                {
                                                    doCollect = false;
                                                }
                                            }
                                        }
                                        // The single & evaluates both sides, which for bools gives
                                        // the same result as &&. The left side already ensures
                                        // elem.Value is not null before the Trim below.
                                        if ((elem.IsEnabled && elem.Value != null) & doCollect)
                                        {
                                            if (elem.Value.Trim() != "")
                                            {
                                                // Each collected item gets its own spacing paragraph
                                                // in front of it.
                                                liste.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                                // Sonderlocke fuer die Ueberschrift
                                                if (elem.Query.Contains("Ihre Erläuterungen werden im WFA-Ergebnisdokument dargestellt."))
                                                {
                                                    // Setting the parameter carries over for the rest of
                                                    // the loop. Items collected before this marker
                                                    // question keep their "Query: " prefix. The marker
                                                    // question and every later item lose it, and the
                                                    // "Erläuterung" heading is added at the end. The
                                                    // caller's argument is not changed, since the bool
                                                    // is passed by value.
                                                    ueberschrift = true;
                                                }
                                                if (!ueberschrift)
                                                {
                                                    liste.Add(DocxBodyElements.ErlText(elem.Query + ": " + elem.Value.Trim()));
                                                }
                                                else
                                                {
                                                    liste.Add(DocxBodyElements.ErlText(elem.Value.Trim()));
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Parents without a Koerperschaft field are used only when
                                // koerperschaft is empty. They skip the flag check and the prefix
                                // and add just the trimmed value.
                                if (koerperschaft == "")
                                {
                                    if (elem.ID.ToUpper().Contains("ERLAEUTERUNG"))
                                    {
                                        if (elem.IsEnabled && elem.Value != null)
                                        {
                                            if (elem.Value.Trim() != "")
                                            {
                                                liste.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                                liste.Add(DocxBodyElements.ErlText(elem.Value.Trim()));
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // The heading is written only when something was collected, so ueberschrift = true
            // still gives no heading for an empty result.
            if (liste.Count() != 0)
            {
                if (ueberschrift)
                {
                    list.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    list.Add(DocxBodyElements.ErlText("Erläuterung"));
                }
                foreach (OpenXmlElement art in liste)
                {
                    list.Add(art);
                }
            }
        }

        /// <summary>
        /// Appends the whole section for one level. It writes a level heading, then the
        /// Ergebnishaushalt table and its explanation, then the Finanzierungshaushalt table and its
        /// explanation, then the level's free-text explanation table. koerperschaft is matched
        /// against the four German level names. Labels and layout follow from the two flags set in
        /// the first switch.
        /// </summary>
        public static void GliederungNachKoerperschaft(List<OpenXmlElement> b, string koerperschaft, FinanzenModel finanzModel)
        {
            string query = "";
            string qu2 = "";

            StringBuilder sb = new StringBuilder();
            // Set for Länder and Gemeinden, but read only in the avoidColspan branch of the
            // Finanzierungshaushalt, where it can suppress the Nettofinanzierung row.
            bool alternativCaption = false;
            // Set for Bund and Sozialversicherungsträger. It selects the Erträge/Aufwand wording
            // and the Einzahlungen/Auszahlungen table. Otherwise the Erlöse/Kosten wording and the
            // Einnahmen/Ausgaben table are used.
            bool avoidColspan = false;

            // This spacing is added even when koerperschaft matches none of the cases. Such a
            // level then gets no heading and falls back to the Kosten wording.
            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            switch (koerperschaft)
            {
                case "Bund":
                    avoidColspan = true;
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen für den Bund"));
                    break;
                case "Länder":
                    alternativCaption = true;
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen für die Länder"));
                    break;
                case "Gemeinden":
                    alternativCaption = true;
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen für die Gemeinden"));
                    break;
                case "Sozialversicherungsträger":
                    alternativCaption = false;
                    avoidColspan = true;
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen für die Sozialversicherungsträger"));
                    break;
            }

            // Ergebnishaushalt
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists || finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
            {
                // Everything from here to the end of the method, including the closing free-text
                // table, is skipped when neither a project nor ongoing effects exist.
                sb = new StringBuilder();
                bool vbaeLimitiert = false;
                // Set once and never changed, so the four detail rows below are always written.
                bool detailsAnzeigen = true;
                Ergebnishaushalt fh = null;

                // With several Ergebnishaushalte for the same level the last one wins. If none
                // matches, fh stays null and neither a table nor an explanation follows.
                foreach (Ergebnishaushalt b2 in finanzModel.BedeckungErlaeuterungen.Ergebnishaushalte)
                {
                    if (b2.Koerperschaft == koerperschaft) fh = b2;
                }

                int anzJahre;
                string vorhabensart = finanzModel.ProfilDesVorhabens.Vorhabensart;
                // For these three types of project, the table spans the longer enabled duration
                // plus one totals column, with at least five columns. Projekt 3 with laufende
                // Auswirkungen 7 gives 8 columns: 7 years, then the total. Projekt 2 alone gives
                // 3, which is raised to 5, meaning 4 years and a total. Every other type shows
                // exactly five years and no totals column.
                if (vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" || vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" || vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                {
                    // für Ergebnishaushalte 10-Jahresdarstellung nur falls Projekt und LA bis 10 gehen
                    // 5 Jahre Ergebnishaushalt immer
                    anzJahre = 0;
                    if (finanzModel.Projekt.IsEnabled)
                    {
                        anzJahre = finanzModel.Projekt.Dauer;
                    }
                    if (finanzModel.LaufendeAuswirkungen.IsEnabled)
                    {
                        anzJahre = Math.Max(anzJahre, finanzModel.LaufendeAuswirkungen.Dauer);
                    }
                    // The extra slot is the last one, which is later overwritten with the totals.
                    anzJahre++;
                    if (anzJahre < 5) anzJahre = 5;
                }
                else
                {
                    anzJahre = 5;
                    vbaeLimitiert = true;
                }

                // Cleared so the subheading below appears only when this pass built a table or
                // found an explanation.
                qu2 = "";

                if (fh != null)
                {
                    // Tabelle für den Ergebnishaushalt zusammenbauen

                    string kop;
                    int[] jahre = new int[anzJahre];
                    double[] ertraege = new double[anzJahre];
                    double[] aufwendungen = new double[anzJahre];
                    double[] nettoertraege = new double[anzJahre];
                    double[] personalaufwand = new double[anzJahre];
                    double[] betrieblicherSachaufwand = new double[anzJahre];
                    double[] werkleistungen = new double[anzJahre];
                    double[] transferaufwand = new double[anzJahre];
                    double[] sonstigeAufwendungen = new double[anzJahre];

                    // The explanation is read only here, so without a matching Ergebnishaushalt
                    // there is no explanation either.
                    query = GetQuestionValue("ErgebnishaushaltErlaeuterung", fh);
                    for (int i = 0; i < anzJahre; i++)
                    {
                        jahre[i] = finanzModel.LaufendesFinanzjahr + i;
                    }
                    // fh.Jahre must hold at least anzJahre entries, or the indexing throws. The
                    // last slot is filled here too and then replaced by the totals when they are
                    // shown.
                    for (int i = 0; i < anzJahre; i++)
                    {
                        ertraege[i] = (double)fh.Jahre[i].Ertraege;
                        aufwendungen[i] = (double)fh.Jahre[i].AufwendungenGesamt;
                        nettoertraege[i] = (double)fh.Jahre[i].Nettoergebnis;
                        personalaufwand[i] = (double)fh.Jahre[i].Personalaufwand;
                        betrieblicherSachaufwand[i] = (double)fh.Jahre[i].BetrieblicherSachaufwand;
                        werkleistungen[i] = (double)fh.Jahre[i].Werkleistungen;
                        transferaufwand[i] = (double)fh.Jahre[i].Transferaufwand;
                        sonstigeAufwendungen[i] = (double)fh.Jahre[i].SonstigeAufwendungen;
                    }
                    if (!vbaeLimitiert)
                    {
                        // In the totals layout the last slot takes the overall sums, and its year
                        // becomes -1 in place of a calendar year.
                        jahre[anzJahre - 1] = -1;
                        ertraege[anzJahre - 1] = (double)fh.ErtraegeGesamt;
                        aufwendungen[anzJahre - 1] = (double)fh.AufwendungenGesamt;
                        nettoertraege[anzJahre - 1] = (double)fh.NettoergebnisGesamt;
                        personalaufwand[anzJahre - 1] = (double)fh.PersonalaufwandGesamt;
                        betrieblicherSachaufwand[anzJahre - 1] = (double)fh.BetrieblicherSachaufwandGesamt;
                        werkleistungen[anzJahre - 1] = (double)fh.WerkleistungenGesamt;
                        transferaufwand[anzJahre - 1] = (double)fh.TransferaufwandGesamt;
                        sonstigeAufwendungen[anzJahre - 1] = (double)fh.SonstigeAufwendungenGesamt;
                    }

                    // Nothing from the header and row calls is kept here. Only the string returned
                    // by the footer call at the end becomes the table, so these calls form one
                    // sequence that ends in the footer.
                    DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);

                    // Erlöse
                    if (avoidColspan)
                    {
                        kop = "Erträge";
                    }
                    else
                    {
                        kop = "Erlöse";
                    }
                    // The Erlöse/Erträge row and the Nettoergebnis row depend on their Exists
                    // flags. The total row for Kosten/Aufwendungen is always written.
                    if (fh.ErtraegeExists) DocxBodyElements.YearValueTableRowBold(kop, ertraege, false, true);

                    // Personal 
                    if (avoidColspan)
                    {
                        kop = "Personalaufwand";
                    }
                    else
                    {
                        kop = "Personalkosten";
                    }
                    if (detailsAnzeigen) DocxBodyElements.YearValueTableRow(kop, personalaufwand, false, false);

                    // Sachaufwand 
                    if (avoidColspan)
                    {
                        kop = "Betrieblicher Sachaufwand";
                    }
                    else
                    {
                        kop = "Betriebliche Sachkosten";
                    }
                    if (detailsAnzeigen) DocxBodyElements.YearValueTableRow(kop, betrieblicherSachaufwand, false, false);

                    // Werkleistungen 
                    if (detailsAnzeigen) DocxBodyElements.YearValueTableRow("Werkleistungen", werkleistungen, false, false);

                    // Trasnferaufwand
                    if (avoidColspan)
                    {
                        kop = "Transferaufwand";
                    }
                    else
                    {
                        kop = "Transferkosten";
                    }
                    if (detailsAnzeigen) DocxBodyElements.YearValueTableRow(kop, transferaufwand, false, false);

                    // Sonstige
                    if (avoidColspan)
                    {
                        kop = "Sonstige Aufwendungen";
                    }
                    else
                    {
                        kop = "Sonstige Kosten";
                    }
                    if (detailsAnzeigen) DocxBodyElements.YearValueTableRow(kop, sonstigeAufwendungen, false, false);

                    // Aufwendungen
                    if (avoidColspan)
                    {
                        kop = "Aufwendungen gesamt";
                    }
                    else
                    {
                        kop = "Kosten gesamt";
                    }
                    DocxBodyElements.YearValueTableRowBold(kop, aufwendungen, false, true);

                    // Nettoergebnis
                    if (avoidColspan)
                    {
                        kop = "Nettoergebnis";
                    }
                    else
                    {
                        kop = "Nettoergebnis";
                    }
                    if (fh.NettoertraegeExists) DocxBodyElements.YearValueTableRowBold(kop, nettoertraege, false, false);

                    // qu2 holds the table XML. An empty string means no table is inserted below.
                    qu2 = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                }

                // The subheading is written if there is a table, an explanation, or both.
                if (qu2 != "" || query != "")
                {                    
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // Bund and Sozialversicherungsträger get "Ergebnishaushalt" as the subheading,
                    // and Länder and Gemeinden get "Kostenmäßige Auswirkungen". An unknown level
                    // gets none.
                    switch (koerperschaft)
                    {
                        case "Bund":
                            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Ergebnishaushalt"));
                            break;
                        case "Länder":
                            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Kostenmäßige Auswirkungen"));
                            break;
                        case "Gemeinden":
                            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Kostenmäßige Auswirkungen"));
                            break;
                        case "Sozialversicherungsträger":
                            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Ergebnishaushalt"));
                            break;
                    }


                    if (qu2 != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        // sb was emptied at the start of this section, so the table's inner XML is
                        // exactly the footer's string.
                        Table t2 = new Table();
                        sb.Append(qu2);
                        t2.InnerXml = sb.ToString();
                        b.Add(t2);
                    }
                    if (query != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(query));
                    }
                }
                // Finanzierungshaushalt
                FinanzierungshaushaltNeu tmj = null;

                // Reset so the Ergebnishaushalt explanation can't reappear under the
                // Finanzierungshaushalt when no entry matches here.
                query = "";
                foreach (FinanzierungshaushaltNeu tmjx in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushalteNeu)
                {
                    if (tmjx.Koerperschaft == koerperschaft)
                    {
                        tmj = tmjx;
                    }
                }

                // Only the last matching entry for the level is used, and only when it is enabled
                // and holds values other than its defaults.
                if (tmj != null && tmj.IsEnabled && tmj.FinanzierungshaushalteHaveDefaultValues == false)
                {

                    // Tabelle für den Finanzierungshaushalt zusammenbauen

                    int[] jahre = new int[anzJahre];
                    // countZahlen and countZahlen2 are 0/1 flags, not counts. Each becomes 1 when
                    // any slot has non-zero Einzahlungen or Auszahlungen respectively.
                    int countZahlen = 0;
                    int countZahlen2 = 0;
                    query = GetQuestionValue("FinanzierungshaushaltErlaeuterung", tmj);
                    jahre = new int[anzJahre];

                    double[] einzahlungen = new double[anzJahre];
                    double[] auszahlungen = new double[anzJahre];
                    double[] nettofinanzierungsbedarfGesamt = new double[anzJahre];

                    // The flags are set from the yearly values of every slot before the last slot
                    // is replaced by totals. tmj.Jahre must hold at least anzJahre entries, or the
                    // indexing throws.
                    for (int z = 0; z < jahre.Count(); z++)
                    {
                        jahre[z] = finanzModel.LaufendesFinanzjahr + z;
                        einzahlungen[z] = (double)tmj.Jahre[z].Einzahlungen;
                        if (einzahlungen[z] != 0)
                        {
                            countZahlen = 1;
                        }
                        auszahlungen[z] = (double)tmj.Jahre[z].Auszahlungen;
                        if (auszahlungen[z] != 0)
                        {
                            countZahlen2 = 1;
                        }
                        nettofinanzierungsbedarfGesamt[z] = (double)tmj.Jahre[z].Nettofinanzierungsbedarf;
                    }
                    if (!vbaeLimitiert)
                    {
                        jahre[anzJahre - 1] = -1;
                        einzahlungen[anzJahre - 1] = (double)tmj.EinzahlungenGesamt;
                        auszahlungen[anzJahre - 1] = (double)tmj.AuszahlungenGesamt;
                        nettofinanzierungsbedarfGesamt[anzJahre - 1] = (double)tmj.NettofinanzierungsbedarfGesamt;
                    }

                    {
                        bool doNeuerHaushalt = false;
                        // True only when both flags are set, for example Einzahlungen in one year
                        // and Auszahlungen in another. Then both rows appear with a net row in
                        // bold. Otherwise only the non-zero side is shown and there is no net row.
                        if (countZahlen + countZahlen2 > 1)
                        {
                            doNeuerHaushalt = true;
                        }
                        // Fresh builder, so the Ergebnishaushalt table's XML can't leak into this
                        // table.
                        sb = new StringBuilder();
                        // Bund and Sozialversicherungsträger use Einzahlungen, Auszahlungen and
                        // Nettofinanzierung under a "Finanzierungshaushalt" subheading. All other
                        // levels use Einnahmen, Ausgaben and Netto.
                        if (avoidColspan)
                        {
                            DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);
                            if (doNeuerHaushalt)
                            {
                                DocxBodyElements.YearValueTableRow("Einzahlungen", einzahlungen, false, false);
                                DocxBodyElements.YearValueTableRow("Auszahlungen", auszahlungen, false, false);
                            }
                            else
                            {
                                // In this layout a lone Einzahlungen row is bold and a lone
                                // Auszahlungen row is not. The other layout makes either lone row
                                // bold.
                                if (countZahlen > 0) DocxBodyElements.YearValueTableRowBold("Einzahlungen", einzahlungen, false, true);
                                if (countZahlen2 > 0) DocxBodyElements.YearValueTableRow("Auszahlungen", auszahlungen, false, false);
                            }

                            // alternativCaption is false for both levels that reach this branch,
                            // so the net row here depends only on doNeuerHaushalt.
                            if (!alternativCaption && doNeuerHaushalt) DocxBodyElements.YearValueTableRowBold("Nettofinanzierung", nettofinanzierungsbedarfGesamt, false, false);

                            qu2 = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                            if (qu2 != "" || query != "")
                            {
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Finanzierungshaushalt"));

                                if (qu2 != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    Table t2 = new Table();
                                    sb.Append(qu2);
                                    t2.InnerXml = sb.ToString();
                                    b.Add(t2);
                                }
                                if (query != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText(query));
                                }
                            }
                        }
                        else
                        {
                            DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);
                            if (doNeuerHaushalt)
                            {
                                DocxBodyElements.YearValueTableRow("Einnahmen", einzahlungen, false, false);
                                DocxBodyElements.YearValueTableRow("Ausgaben", auszahlungen, false, false);
                            }
                            else
                            {
                                if (countZahlen > 0) DocxBodyElements.YearValueTableRowBold("Einnahmen", einzahlungen, false, true);
                                if (countZahlen2 > 0) DocxBodyElements.YearValueTableRowBold("Ausgaben", auszahlungen, false, true);
                            }
                            if (doNeuerHaushalt) DocxBodyElements.YearValueTableRowBold("Netto", nettofinanzierungsbedarfGesamt, false, true);

                            qu2 = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                            if (qu2 != "" || query != "")
                            {
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                // Sozialversicherungsträger sets avoidColspan and so never reaches
                                // this switch. Of the named levels, Länder and Gemeinden get
                                // "Budgetäre Auswirkungen", and an unknown level gets no
                                // subheading.
                                switch (koerperschaft)
                                {
                                    case "Länder":
                                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Budgetäre Auswirkungen"));
                                        break;
                                    case "Gemeinden":
                                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Budgetäre Auswirkungen"));
                                        break;
                                    case "Sozialversicherungsträger":
                                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "– Budgetäre Auswirkungen"));
                                        break;
                                }

                                if (qu2 != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    // sb was reset before the header, so it again holds just this
                                    // footer string.
                                    sb.Append(qu2);
                                    Table t2 = new Table();
                                    t2.InnerXml = sb.ToString();
                                    b.Add(t2);
                                }
                                if (query != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText(query));
                                }

                            }
                        }
                    }

                }

                // Whether or not a table was written, each known level then adds its free-text
                // entry from ErlaeuterungFinanzielleAuswirkungen. The entry is found by a question
                // ID specific to the level and added as an ErlTable when its trimmed value isn't
                // empty.
                switch (koerperschaft)
                {
                    case "Bund":
                        if (finanzModel.ErlaeuterungFinanzielleAuswirkungen != null)
                        {
                            if (finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinABundProjekt") != null)
                            {
                                string qFillet = finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinABundProjekt").Value.ToString().Trim();
                                if (qFillet!="")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlTable(qFillet));
                                }
                            }
                        }
                        break;
                    case "Länder":
                        if (finanzModel.ErlaeuterungFinanzielleAuswirkungen != null)
                        {
                            if (finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinALaenderProjekt") != null)
                            {
                                string qFillet = finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinALaenderProjekt").Value.ToString().Trim();
                                if (qFillet != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlTable(qFillet));
                                }
                            }
                        }
                        break;
                    case "Gemeinden":
                        if (finanzModel.ErlaeuterungFinanzielleAuswirkungen != null)
                        {
                            if (finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinAGemeindenProjekt") != null)
                            {
                                string qFillet = finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinAGemeindenProjekt").Value.ToString().Trim();
                                if (qFillet != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlTable(qFillet));
                                }
                            }
                        }
                        break;
                    case "Sozialversicherungsträger":
                        if (finanzModel.ErlaeuterungFinanzielleAuswirkungen != null)
                        {
                            if (finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinASozialversicherungstraegerProjekt") != null)
                            {
                                string qFillet = finanzModel.ErlaeuterungFinanzielleAuswirkungen.GetQuestion("FinASozialversicherungstraegerProjekt").Value.ToString().Trim();
                                if (qFillet != "")
                                {
                                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlTable(qFillet));
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Appends the section on long-term effects in one of two forms. With external factors,
        /// only the explanation text is shown under the heading, and only when it isn't blank.
        /// Otherwise a Jahr/Betrag table is built from the data items, with each amount divided by
        /// 1000 to fit the "in Tsd. €" caption, so 25000 becomes 25.
        /// </summary>
        public static void LangfristigeAuswirkungen(List<OpenXmlElement> b, FinanzenModel finanzModel)
        {
            string query;

            if (finanzModel.LangfristigeAuswirkungen.HasExterneFaktoren == true)
            {
                query = ((LangfristigeAuswirkungen)finanzModel.LangfristigeAuswirkungen).GetQuestion("Erlaeuterung").Value.ToString();
                if (query.Trim() != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // Both branches of the size check add the same heading, so Groesse does not
                    // change the output here.
                    if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
                    {
                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Langfristige finanzielle Auswirkungen"));
                    }
                    else
                    {
                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Langfristige finanzielle Auswirkungen"));
                    }
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    b.Add(DocxBodyElements.ErlText(query));
                }
            }
            else
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("Jahr", typeof(String));
                dt.Columns.Add("Betrag", typeof(String));


                bool hasRows = false;
                // Every item becomes a row in data order, zero amounts included. hasRows only
                // decides whether the section is rendered at all.
                foreach (HaushaltsItem item in finanzModel.LangfristigeAuswirkungen.LangfristigeFinanzielleAuswirkungen.Data)
                {
                    if (item.Betrag != 0)
                    {
                        hasRows = true;
                    }
                    DataRow dr = dt.NewRow();
                    dr[0] = item.Jahr;
                    dr[1] = (item.Betrag / 1000);
                    dt.Rows.Add(dr);
                }

                query = ((LangfristigeAuswirkungen)finanzModel.LangfristigeAuswirkungen).GetQuestion("Erlaeuterung").Value.ToString();
                if (hasRows)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
                    {
                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Langfristige finanzielle Auswirkungen"));
                    }
                    else
                    {
                        b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Langfristige finanzielle Auswirkungen"));
                    }
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // In the table form the explanation is optional and sits between the heading
                    // and the table's caption line.
                    if (query.Trim() != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(query));
                    }
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText("Voraussichtliche Auszahlungen in Tsd. €"));
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.LagfristigeAuswirkungen(dt));
                }
            }
        }
    






        /// <summary>
        /// Appends one financial year's rendered body to b, unless it matches the year before. In
        /// that case a single sentence says the figures are identical to the previous year. Returns
        /// bTest so the caller can pass it back as bVorjahr on the next call. For years A, B, B the
        /// output is A's content, B's content, then the sentence.
        /// </summary>
        public static Body CheckYear(List<OpenXmlElement> b, Body bVorjahr, Body bTest)
        {
            if (bVorjahr == null)
            {
                // Deep clones are added because an OpenXML element can belong to only one parent.
                // bTest also stays whole for comparison on the next call.
                foreach (OpenXmlElement bodyElement in bTest.ChildElements)
                {
                    b.Add(bodyElement.CloneNode(true));
                }
            }
            else
            {
                // Identity means exact equality of the XML text, so any difference in markup, even
                // in formatting alone, counts as a change.
                if (bVorjahr.InnerXml == bTest.InnerXml)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add( DocxBodyElements.ErlText("Der Aufwand bzw. Ertrag ist ident mit jenem aus dem vorhergehenden Finanzjahr."));
                }
                else
                {
                    foreach (OpenXmlElement bodyElement in bTest.ChildElements)
                    {
                        b.Add(bodyElement.CloneNode(true));
                    }
                }
            }
            return bTest;
        }

        /// <summary>
        /// Formats a duration from its non-zero parts, joined by ", ": (1, 0, 30) gives "1 T., 30
        /// Min." and all zeros give "". Decimal ToString follows the current culture and keeps the
        /// value's scale, so 2.50m prints with two decimals.
        /// </summary>
        public static string ToDauer(decimal tage, decimal stunden,decimal minuten)
        {
            string txt = "";
            if (tage != decimal.Zero) txt = tage.ToString() + " T."; 
            if (stunden != decimal.Zero) {
                if (txt != "") txt += ", ";
                txt = txt + stunden.ToString() + " Std."; 
            }
            if (minuten != decimal.Zero) {
                if (txt != "") txt += ", ";
                txt = txt + minuten.ToString() + " Min."; 
            }
            
            return txt;
        }



        

        /// <summary>
        /// Appends the Finanzierungshaushalt summed over all levels for at most the first five
        /// years. When payments in or out involve more than one level, or one level pays and
        /// another receives, the full form gets a breakdown per level. Otherwise, and always in the
        /// Kurzfassung, only totals are shown. In the full form the table and its explanation
        /// appear only when some project or ongoing Finanzierungshaushalt deviates from its
        /// defaults.
        /// </summary>
        public static void KummulierterTeil(List<OpenXmlElement> b, FinanzenModel finanzModel, RenderDocxCategory Category)
        {
            StringBuilder sb;
            int[] jahre;
            double[] dr1;
            double[] dr2;
            double[] drNetto;
            Table t;
            string query;
            string koerperschaft = "";
            bool doNeuerHaushalt = false;
            // einzahlungen holds the number of year columns, capped at five, not an amount: 7
            // years give 5 columns and 3 years give 3.
            int einzahlungen = finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Jahre.Count;
            if (einzahlungen > 5) einzahlungen = 5;
            jahre = new int[einzahlungen];

            double[] res1;
            double[] resBund;
            double[] res2;
            double[] resLaender;
            double[] resGemeinden;
            double[] res3;
            double[] resSV;
            double[] res4;
            int countEinzahlungen;
            int countAuszahlungen;
            string koerperschaftE;
            string koerperschaftA;
            bool isAbweichendeKoerperschaft;
            for (int z = 0; z < einzahlungen; z++)
            {
                jahre[z] = finanzModel.LaufendesFinanzjahr + z;
            }

            countEinzahlungen = 0;
            countAuszahlungen = 0;
            koerperschaftA = "";
            koerperschaftE = "";
            // Each flagged level raises the count and overwrites koerperschaft. After the four
            // checks it names the last flagged level in the order Bund, Länder, Gemeinden,
            // SV-Träger.
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenBundExist)
            {
                countAuszahlungen++;
                koerperschaft = "Bund";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenLaenderExist)
            {
                countAuszahlungen++;
                koerperschaft = "Länder";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenGemeindenExist)
            {
                countAuszahlungen++;
                koerperschaft = "Gemeinden";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenSozialversicherungstraegerExist)
            {
                countAuszahlungen++;
                koerperschaft = "SV-Träger";
            }
            koerperschaftA = koerperschaft;

            // koerperschaft isn't reset before these checks, so when no Einzahlungen flag is set,
            // koerperschaftE equals koerperschaftA.
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenBundExist)
            {
                countEinzahlungen++;
                koerperschaft = "Bund";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenLaenderExist)
            {
                countEinzahlungen++;
                koerperschaft = "Länder";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenGemeindenExist)
            {
                countEinzahlungen++;
                koerperschaft = "Gemeinden";
            }
            if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenSozialversicherungstraegerExist)
            {
                countEinzahlungen++;
                koerperschaft = "SV-Träger";
            }
            koerperschaftE = koerperschaft;

            // The breakdown applies when either side involves several levels, or when exactly one
            // level pays and a different one receives. Auszahlungen only by Bund with Einzahlungen
            // only by Länder sets it. Both sides only Bund leaves it false, and the labels then
            // read ", nur Bund".
            if (countAuszahlungen > 1 || countEinzahlungen > 1)
            {
                doNeuerHaushalt = true;
            }
            if (countAuszahlungen == 1 && countEinzahlungen == 1 && koerperschaftA != koerperschaftE) doNeuerHaushalt = true;

            // True when any enabled project or ongoing Finanzierungshaushalt holds non-default
            // values. In the full form the totals table and the closing explanation appear only
            // then.
            isAbweichendeKoerperschaft = false;
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists)
            {
                foreach (Finanzierungshaushalt dg in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushalteProjekt)
                {
                    if (dg != null && dg.IsEnabled && dg.FinanzierungshaushalteHaveDefaultValues == false)
                    {
                        isAbweichendeKoerperschaft = true; break;
                    }
                }
            }
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
            {
                foreach (Finanzierungshaushalt dg in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushalteLaufendeAuswirkungen)
                {
                    if (dg != null && dg.IsEnabled && dg.FinanzierungshaushalteHaveDefaultValues == false)
                    {
                        isAbweichendeKoerperschaft = true; break;
                    }
                }
            }

            // The breakdown is never built for the Kurzfassung. That form always goes to the
            // totals-only branch below, whatever doNeuerHaushalt says.
            if (doNeuerHaushalt && Category != RenderDocxCategory.Kurzfassung)
            {
                // Mind the mapping: res1, resLaender, resGemeinden and resSV take the Einzahlungen
                // of Bund, Länder, Gemeinden and SV. resBund, res2, res3 and res4 take their
                // Auszahlungen.
                res1 = new double[einzahlungen];
                resBund = new double[res1.Length];
                res2 = new double[res1.Length];
                resLaender = new double[res1.Length];
                resGemeinden = new double[res1.Length];
                res3 = new double[res1.Length];
                resSV = new double[res1.Length];
                res4 = new double[res1.Length];


                drNetto = new double[einzahlungen];
                dr1 = new double[einzahlungen];
                dr2 = new double[einzahlungen];
                int z2 = -1;
                // Years beyond the column count are skipped by the z2 check, so at most the first
                // five are used.
                foreach (FinanzierungshaushaltGesamtJahr fgj in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Jahre)
                {
                    z2++;
                    if (z2 < einzahlungen)
                    {
                        //Summe der Einzahlungen pro Jahr
                        res1[z2] = (double)fgj.EinzahlungenBund;
                        resLaender[z2] = (double)fgj.EinzahlungenLaender;
                        resGemeinden[z2] = (double)fgj.EinzahlungenGemeinden;
                        resSV[z2] = (double)fgj.EinzahlungenSozialversicherungstraeger;

                        //Summe der Auszahlungen pro Jahr
                        resBund[z2] = (double)fgj.AuszahlungenBund;
                        res2[z2] = (double)fgj.AuszahlungenLaender;
                        res3[z2] = (double)fgj.AuszahlungenGemeinden;
                        res4[z2] = (double)fgj.AuszahlungenSozialversicherungstraeger;

                        //Summe 
                        dr1[z2] = (double)fgj.EinzahlungenGesamt;
                        dr2[z2] = (double)fgj.AuszahlungenGesamt;
                        drNetto[z2] = (double)fgj.NettofinanzierungsbedarfGesamt;
                    }
                }

                sb = new StringBuilder();
                DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);


                // Each side is a bold total followed by four "davon" rows, one per level. All four
                // are written even when a level has no values.
                DocxBodyElements.YearValueTableRowBold("Einzahlungen", dr1, false, true);
                DocxBodyElements.YearValueTableRow("davon Bund", res1, false, false);
                DocxBodyElements.YearValueTableRow("davon Länder", resLaender, false, false);
                DocxBodyElements.YearValueTableRow("davon Gemeinden", resGemeinden, false, false);
                DocxBodyElements.YearValueTableRow("davon SV-Träger", resSV, false, false);

                DocxBodyElements.YearValueTableRowBold("Auszahlungen", dr2, false, true);
                DocxBodyElements.YearValueTableRow("davon Bund", resBund, false, false);
                DocxBodyElements.YearValueTableRow("davon Länder", res2, false, false);
                DocxBodyElements.YearValueTableRow("davon Gemeinden", res3, false, false);
                DocxBodyElements.YearValueTableRow("davon SV-Träger", res4, false, false);






                // The counts are redone as 0/1 flags. The net block appears when at least one
                // level has Einzahlungen and at least one has Auszahlungen, not when only one side
                // exists.
                countEinzahlungen = 0;
                countAuszahlungen = 0;

                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenBundExist) countAuszahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenLaenderExist) countAuszahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenGemeindenExist) countAuszahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.AuszahlungenSozialversicherungstraegerExist) countAuszahlungen = 1;

                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenBundExist) countEinzahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenLaenderExist) countEinzahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenGemeindenExist) countEinzahlungen = 1;
                if (finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.EinzahlungenSozialversicherungstraegerExist) countEinzahlungen = 1;

                if (countEinzahlungen + countAuszahlungen > 1)
                {
                    // This pass refills res1, resLaender, resGemeinden and resSV with each level's
                    // net values, after their Einzahlungen rows were written, and refreshes
                    // drNetto.
                    z2 = -1;
                    foreach (FinanzierungshaushaltGesamtJahr fgj in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Jahre)
                    {
                        z2++;
                        if (z2 < einzahlungen)
                        {
                            //Nettoergebnis pro Jahr
                            res1[z2] = (double)fgj.NettofinanzierungsbedarfBund;
                            resLaender[z2] = (double)fgj.NettofinanzierungsbedarfLaender;
                            resGemeinden[z2] = (double)fgj.NettofinanzierungsbedarfGemeinden;
                            resSV[z2] = (double)fgj.NettofinanzierungsbedarfSozialversicherungstraeger;

                            drNetto[z2] = (double)fgj.NettofinanzierungsbedarfGesamt;
                        }
                    }
                    DocxBodyElements.YearValueTableRowBold("Nettofinanzierung", drNetto, false, false);
                    DocxBodyElements.YearValueTableRow("davon Bund", res1, false, false);
                    DocxBodyElements.YearValueTableRow("davon Länder", resLaender, false, false);
                    DocxBodyElements.YearValueTableRow("davon Gemeinden", resGemeinden, false, false);
                    DocxBodyElements.YearValueTableRow("davon SV-Träger", resSV, false, false);
                }


                // The footer's string holds the whole breakdown table. In the full form it is
                // added only when isAbweichendeKoerperschaft is true.
                query = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                if (query != "")
                {
                    if (Category != RenderDocxCategory.Kurzfassung)
                    {
                        // The full form puts the "Gesamt" heading and the note on rounding
                        // differences between Ergebnis- and Finanzierungshaushalt before the
                        // table.
                        if (isAbweichendeKoerperschaft)
                        {
                            b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt – Gesamt für die ersten fünf Jahre"));
                            b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText("Hinweis: Aufgrund von Rundungsdifferenzen kann es zu geringfügigen Abweichungen zwischen Ergebnis- und Finanzierungshaushalt kommen."));
                            b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            sb.Append(query);
                            t = new Table();
                            t.InnerXml = sb.ToString();
                            b.Add(t);
                        }
                    }
                    else
                    {
                        b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt für die ersten fünf Jahre"));
                        b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        sb.Append(query);
                        t = new Table();
                        t.InnerXml = sb.ToString();
                        b.Add(t);
                    }
                }
            }
            else
            {
                // In the else branch doNeuerHaushalt can still be true in the short form; the
                // labels then leave out the "nur" level name.
                if (finanzModel.BedeckungErlaeuterungen != null && finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt != null)
                {
                    // Only the summed totals per year are read here. The per-level fields are
                    // ignored.
                    drNetto = new double[einzahlungen];
                    dr1 = new double[einzahlungen];
                    dr2 = new double[einzahlungen];
                    int z2 = -1;
                    foreach (FinanzierungshaushaltGesamtJahr fgj in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Jahre)
                    {
                        z2++;
                        if (z2 < einzahlungen)
                        {
                            dr1[z2] = (double)fgj.EinzahlungenGesamt;
                            dr2[z2] = (double)fgj.AuszahlungenGesamt;
                            drNetto[z2] = (double)fgj.NettofinanzierungsbedarfGesamt;
                        }
                    }

                    // When both Einzahlungen and Auszahlungen have a non-zero year, three
                    // plain-labelled rows are written with a bold net row. Otherwise the two
                    // totals are written, both bold, and there is no net row.
                    if (!AllesNull(dr1) && !AllesNull(dr2))
                    {
                        sb = new StringBuilder();
                        DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);

                        // Without the breakdown, koerperschaft names the single level. It comes
                        // from the Einzahlungen checks if any are set, so a label reads for
                        // example "Einzahlungen, nur Bund".
                        DocxBodyElements.YearValueTableRow("Einzahlungen" + (doNeuerHaushalt ? "" : ", nur " + koerperschaft), dr1, false, false);
                        DocxBodyElements.YearValueTableRow("Auszahlungen" + (doNeuerHaushalt ? "" : ", nur " + koerperschaft), dr2, false, false);
                        DocxBodyElements.YearValueTableRowBold("Nettofinanzierung" + (doNeuerHaushalt ? "" : ", nur " + koerperschaft), drNetto, false, false);

                        query = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                        if (query != "")
                        {
                            if (Category != RenderDocxCategory.Kurzfassung)
                            {
                                if (isAbweichendeKoerperschaft)
                                {
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt – Gesamt für die ersten fünf Jahre"));
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText("Hinweis: Aufgrund von Rundungsdifferenzen kann es zu geringfügigen Abweichungen zwischen Ergebnis- und Finanzierungshaushalt kommen."));
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    sb.Append(query);
                                    t = new Table();
                                    t.InnerXml = sb.ToString();
                                    b.Add(t);
                                }
                            }
                            else
                            {
                                // The short form gets its own heading without "Gesamt" and no
                                // rounding note, and isAbweichendeKoerperschaft does not gate it.
                                b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt für die ersten fünf Jahre"));
                                b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                sb.Append(query);
                                t = new Table();
                                t.InnerXml = sb.ToString();
                                b.Add(t);
                            }
                        }
                    }
                    else
                    {

                        // Here at least one side is all zero. The table is still built, even when
                        // both sides are.
                        sb = new StringBuilder();
                        DocxBodyElements.YearValueTableHeader(jahre, "in Tsd. €", false, true, false, false);
                        {
                            DocxBodyElements.YearValueTableRowBold("Einzahlungen" + (doNeuerHaushalt ? "" : ", nur " + koerperschaft), dr1, false, true);
                            DocxBodyElements.YearValueTableRowBold("Auszahlungen" + (doNeuerHaushalt ? "" : ", nur " + koerperschaft), dr2, false, true);

                        }
                        query = DocxBodyElements.YearValueTableFooter(true, false, false, true);

                        if (query != "")
                        {
                            if (Category != RenderDocxCategory.Kurzfassung)
                            {
                                if (isAbweichendeKoerperschaft)
                                {
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt – Gesamt für die ersten fünf Jahre"));
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    b.Add(DocxBodyElements.ErlText("Hinweis: Aufgrund von Rundungsdifferenzen kann es zu geringfügigen Abweichungen zwischen Ergebnis- und Finanzierungshaushalt kommen."));
                                    b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    sb.Append(query);
                                    t = new Table();
                                    t.InnerXml = sb.ToString();
                                    b.Add(t);
                                }
                            }
                            else
                            {
                                b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt für die ersten fünf Jahre"));
                                b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                sb.Append(query);
                                t = new Table();
                                t.InnerXml = sb.ToString();
                                b.Add(t);
                            }
                        }
                    }
                }
            }
            // Cleared, then filled by GetQuestion. The overall explanation is added only in the
            // full form, only when levels deviate, only when the question is found, and only when
            // a project or ongoing effects exist.
            query = "";
            if (Category != RenderDocxCategory.Kurzfassung)
            {
                if (isAbweichendeKoerperschaft)
                {
                    if (DocxBodyElements.GetQuestion(finanzModel.BedeckungErlaeuterungen, "FinanzierungshaushaltGesamtErlaeuterung", out query))
                    {
                        if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists || finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
                        {
                            b.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(query));
                        }
                    }
                }
            }
        }

    }
}
