/*
 * Builds the detailed financial-effects part of a Word document as a flat sequence of OpenXml
 * elements, appended to a list the caller passes in. DetailierteDarstellungAnhang first collects
 * the Bedeckung tables and text in a separate list. It then renders one block per checked AEG for
 * LaufendeAuswirkungen into b, copies b aside and clears it, renders the same kinds of blocks for
 * Projekt, and copies and clears again. Finally it refills b in the order Bedeckung,
 * LaufendeAuswirkungen, Projekt and inserts a top heading near the start. BedeckungNummern,
 * InvestitionKum and Sonstiges are helpers that turn model answers into cells or table rows. Only
 * the list returned by LargeYearValueTableFooter is ever added to the output, so each header,
 * rows, footer sequence acts through state DocxBodyElements keeps between those calls and is
 * always issued in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using System.Data;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Interfaces.Models;


namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    /// <summary>
    /// Declares no fields; every method works only on its arguments, the finance model and static
    /// helpers of DocxBodyElements, AEGTabellenNeu, RenderFinanzenHelper and
    /// BedeckungErlaeuterungen.
    /// </summary>
    public static class DetailierteDarstellung
    {

/// <summary>
/// Returns whatever DocxBodyElements.NoBreakHyphonEinheit makes of text, with no handling of its
/// own.
/// </summary>
private static string NoBreakHyphon(string text)
{
 return DocxBodyElements.NoBreakHyphonEinheit(text);
}



        /// <summary>
        /// Joins a UG answer s1 and a DB answer s2 into one dotted number and keeps any text that
        /// follows the DB number. Example: s1 "30 Xyz" with s2 "0102 Abc Def" gives "30.01.02 Abc
        /// Def"; s1 "30" with s2 "4" gives "30.4". A null argument throws at Contains. If s2
        /// contains a space and its first token is shorter than four characters, Substring throws.
        /// </summary>
        private static string BedeckungNummern(string s1,string s2)
        {
            string res = "";
            // The early empty result depends only on s1. With a non-empty s1 and an empty s2 the
            // method goes on and returns s1's first token followed by a dot.
            if (s1 == "" && s1 == "")
            { return ""; }

            // Only the first space-separated token of s1 is used. StringSplitOptions.None keeps
            // empty entries, so a leading space makes that token empty.
            string[] n1;
            if (s1.Contains(" "))
            {
                n1 = s1.Split(new[] { " " }, StringSplitOptions.None);
            }
            else
            {
                n1 = new string[1];
                n1[0] = s1;
            }

            // s2 is split the same way, and its token count decides which of the two formats below
            // is used.
            string[] n2;
            if (s2.Contains(" "))
            {
                n2 = s2.Split(new[] { " " }, StringSplitOptions.None);
            }
            else
            {
                n2 = new string[1];
                n2[0] = s2;
            }

            
            // The UG part is the first token of s1; for "30 Xyz" it is "30".
            res = n1[0];

            // A space in s2 marks the long form. Its first token is read as four characters and
            // split after the second, so "0102" becomes "01.02". Without a space, s2 is appended
            // whole after the dot.
            if (n2.Length > 1)
            {
                res = res + "." + n2[0].Substring(0, 2) + "." + n2[0].Substring(2, 2);
            }
            else
            {
                res = res + "." + n2[0];
            }


            // Appends the rest of s2 after its first token, trimmed at both ends, so inner spaces
            // survive: for "0102 Abc Def" this adds " Abc Def".
            if (n2.Length > 1)
            {
                res = res + " " + s2.Substring(n2[0].Length).Trim();
            }

            return res;
        }

        /// <summary>
        /// Fills b with the whole detailed section and uses b as a scratch buffer twice. The
        /// LaufendeAuswirkungen blocks are written into it and copied to individual; then the
        /// Projekt blocks are written and copied to vorhaben. Only at the end is b rebuilt from the
        /// Bedeckung list and both copies. Each block has the same shape: a WFAParagraphClearance,
        /// a heading, tables, then an explanation. A block is left out when it has nothing to show.
        /// </summary>
        public static void DetailierteDarstellungAnhang(List<OpenXmlElement> b, FinanzenModel finanzModel,RenderDocxCategory Category)
        {

            // Bedeckung content is gathered here, not in b, because b is cleared and refilled
            // later. This list is placed first in the final output.
            var BedeckungErlaeuterungsTabelle = new List<OpenXmlElement>();
            // The Bedeckung tables need both Bund values and positive payouts. The general
            // explanation further below needs only positive payouts.
            if (finanzModel.BedeckungErlaeuterungen.BundHasValues &&
                finanzModel.BedeckungErlaeuterungen.BedeckungBundHasPositiveAuszahlungen)
            {
                // Year count for both Bedeckung tables: the standard length, or the EU length when
                // the project is marked as an EU project. This count, not the Dauer of either
                // part, decides how many year columns and Betrag questions are read.
                var BetrachtungszeitraumAnzahlProjektjahre = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
                if (finanzModel.ProfilDesVorhabens.IsEUVorhaben)
                {
                    BetrachtungszeitraumAnzahlProjektjahre = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
                }

                // Summary table with an "Art" text column, then one string column per year, named
                // after the year. With LaufendesFinanzjahr 2024 and a count of 3, the columns are
                // Art, 2024, 2025, 2026.
                var dtBedeckungBundsein = new DataTable();
                dtBedeckungBundsein.Columns.Add("Art", typeof(String));
                for (int i = 0; i < BetrachtungszeitraumAnzahlProjektjahre; i++)
                {
                    // The column names are only year text; AEGTabelle gets its header labels
                    // separately from yr1.
                    dtBedeckungBundsein.Columns.Add((finanzModel.LaufendesFinanzjahr + i).ToString(), typeof(String));
                }

                // zwei Zeilen für Summen
                bool summeNotNull = false;
                // Each flag records whether its row has at least one non-zero year, so a row of
                // all zeros is not shown at all.
                bool summeABNotNull = false;
                var dr1 = dtBedeckungBundsein.NewRow();
                var dr2 = dtBedeckungBundsein.NewRow();
                dr1[0] = "Einsparungen/reduzierte Auszahlungen";

                dr2[0] = "Auszahlungen/ zu bedeckender Betrag";

                // Position of the current sum. Column 0 holds the label, so sum iii goes to column
                // iii + 1. BedeckungsSummen must not have more entries than there are year
                // columns, or the DataRow indexer throws. Zero amounts are not written, and their
                // cells stay DBNull.
                var iii = -1;
                foreach (var sum in finanzModel.BedeckungErlaeuterungen.BedeckungBund.BedeckungsSummen)
                {
                    iii++;
                    // The test is numeric, so a stored 0.00 also counts as zero and leaves its
                    // cell empty.
                    if (sum.Einsparungen != Decimal.Zero)
                    {
                        summeNotNull = true;
                        dr1[iii + 1] = sum.Einsparungen.ToString();
                    }
                    if (sum.Auszahlungen != Decimal.Zero)
                    {
                        summeABNotNull = true;
                        dr2[iii + 1] = sum.Auszahlungen.ToString();
                    }
                }
                // The Auszahlungen row is added before the Einsparungen row, so it comes first
                // even though dr1 was filled first. The table is skipped when both rows are all
                // zero.
                if (summeABNotNull || summeNotNull)
                {
                    if (summeABNotNull)
                    {
                        dtBedeckungBundsein.Rows.Add(dr2);
                    }
                    if (summeNotNull)
                    {
                        dtBedeckungBundsein.Rows.Add(dr1);
                    }

                    // Year labels for the header, matching the DataTable's year columns one to
                    // one.
                    var yr1 = new string[BetrachtungszeitraumAnzahlProjektjahre];
                    for (int i = 0; i < BetrachtungszeitraumAnzahlProjektjahre; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }
                    var head = new[] {
                    "in Tsd. €"
                };
                    // Every table and text in this method is preceded by a WFAParagraphClearance
                    // element; the final assembly relies on the first block starting this way.
                    BedeckungErlaeuterungsTabelle.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // One label column (width 100) over the Art column, then the year columns. The
                    // remaining numeric and boolean arguments are the same for both Bedeckung
                    // tables.
                    BedeckungErlaeuterungsTabelle.AddRange(
                        AEGTabellenNeu.AEGTabelle(head, yr1,
                            new[] { 100 },
                            0,
                            dtBedeckungBundsein, 0, false, false, false));
                }

             
                // Second table: three text columns (Art, target, source) before the years, so year
                // i lands in column i + 3.
                dtBedeckungBundsein = new DataTable();
                dtBedeckungBundsein.Columns.Add("Art", typeof(String));
                dtBedeckungBundsein.Columns.Add("BetroffenesDetailbudget", typeof(String));
                dtBedeckungBundsein.Columns.Add("AusDetailbudget", typeof(String));
                for (int i = 0; i < BetrachtungszeitraumAnzahlProjektjahre; i++)
                {
                    dtBedeckungBundsein.Columns.Add((finanzModel.LaufendesFinanzjahr + i).ToString(), typeof(String));
                }

                // One row per Bedeckung entry that is not empty. The ZielUG/ZielDB and
                // QuelleUG/QuelleDB answer pairs are each combined with BedeckungNummern.
                foreach (var be in finanzModel.BedeckungErlaeuterungen.BedeckungBund.Bedeckungen)
                {
                    if (!be.IsEmpty)
                    {
                        // The row is filled in DataTable column order: Art, target, source, then
                        // years.
                        var dr = dtBedeckungBundsein.NewRow();
                        var s1 = "";
                        var s2 = "";
                        // s1 and s2 serve as out targets for each question in turn. Every value is
                        // copied into the row before the next call overwrites it.
                        DocxBodyElements.GetQuestion(be, "Bedeckungsart", out s1);
                        dr[0] = s1;
                        DocxBodyElements.GetQuestion(be, "ZielUG", out s1);
                        DocxBodyElements.GetQuestion(be, "ZielDB", out s2);
                        dr[1] = BedeckungNummern(s1, s2);
                        // When the UG answer starts with "Mehr", BedeckungNummern yields text like
                        // "Mehr.<DB>", so the cell gets the fixed label instead. The source column
                        // below is handled the same way.
                        if (dr[1].ToString().Trim().StartsWith("Mehr"))
                        {
                            dr[1] = "Mehr als 4 DBs";
                        }
                        DocxBodyElements.GetQuestion(be, "QuelleUG", out s1);
                        DocxBodyElements.GetQuestion(be, "QuelleDB", out s2);
                        dr[2] = BedeckungNummern(s1, s2);
                        if (dr[2].ToString().Trim().StartsWith("Mehr"))
                        {
                            dr[2] = "Mehr als 4 DBs";
                        }

                        for (int i = 0; i < BetrachtungszeitraumAnzahlProjektjahre; i++)
                        {
                            // Amount questions are numbered from 1 (Betrag1, Betrag2, ...) while
                            // year offsets start at 0, so Betrag1 fills the first year column.
                            DocxBodyElements.GetQuestion(be, "Betrag" + (i + 1).ToString(), out s1);
                            dr[i + 3] = s1;
                        }
                        dtBedeckungBundsein.Rows.Add(dr);
                    }
                }
                // Shown only when at least one non-empty Bedeckung produced a row.
                if (dtBedeckungBundsein.Rows.Count > 0)
                {
                    var yr1 = new string[BetrachtungszeitraumAnzahlProjektjahre];
                    for (int i = 0; i < BetrachtungszeitraumAnzahlProjektjahre; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }
                    // Three label columns over Art, target and source, with relative widths 30, 40
                    // and 30.
                    var head = new[] {
                    "in Tsd. €",
                    "Betroffenes Detailbudget",
                    "Aus Detailbudget"
                };
                    BedeckungErlaeuterungsTabelle.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    BedeckungErlaeuterungsTabelle.AddRange(
                        AEGTabellenNeu.AEGTabelle(head, yr1,
                            new[] { 30,40,30 },
                            0,
                            dtBedeckungBundsein, 0, false, false, false));
                }
            }


            // The general explanation goes into the same Bedeckung list after any tables, so it
            // appears under the Bedeckung heading.
            if (finanzModel.BedeckungErlaeuterungen.BedeckungBundHasPositiveAuszahlungen)
            {
                // GetQuestion may return null; the next line checks for it before reading Value.
                var BedeckungGesamterlaeuterung = finanzModel.BedeckungErlaeuterungen.BedeckungBund.GetQuestion("BedeckungBundGesamterlaeuterung");
                // A whitespace-only explanation counts as missing. The trimmed text is what gets
                // shown.
                if (BedeckungGesamterlaeuterung != null && BedeckungGesamterlaeuterung.Value != null && BedeckungGesamterlaeuterung.Value.Trim() != "")
                {
                    BedeckungErlaeuterungsTabelle.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // A fixed caption paragraph introduces the explanation text.
                    BedeckungErlaeuterungsTabelle.Add(DocxBodyElements.ErlText("Erläuterung der Bedeckung"));
                    BedeckungErlaeuterungsTabelle.Add(DocxBodyElements.ErlText(BedeckungGesamterlaeuterung.Value.Trim()));
                    var parx = DocxBodyElements.ErlText(BedeckungGesamterlaeuterung.Value.Trim());
                    var pazz = parx.InnerXml;
                    
                }
            }             
            
            // Set from the representative-year answer of LaufendeAuswirkungen. Only the
            // Investitionen and Sonstige blocks below test it; the other LaufendeAuswirkungen
            // blocks render regardless. It is reset and recomputed from Projekt before the Projekt
            // blocks.
            var flaggRep = false;

            // Only an explicit Yes sets the flag; No and undefined answers leave those two blocks
            // on.
            if (finanzModel.LaufendeAuswirkungen.RepraesentativesJahr == Util.YesNoUndefined.Yes)
            {
                flaggRep = true; //Detaillierte AEG-Darstellung für Laufende Auswirkungen nicht anzeigen
            }

            // Personalaufwand block. GetGroupedResults returns DataTables that are told apart by
            // name: DataTable.ToString returns the TableName, with the display expression appended
            // if one is set.
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists && finanzModel.LaufendeAuswirkungen.AegAuswahlListe.PersonalaufwandIsChecked)
            {
                var PersonalaufwandTableLists = finanzModel.LaufendeAuswirkungen.Personalaufwand.GetGroupedResults();
                var erlaeuterungVorhanden = false;
                // A non-empty per-AEG explanation is enough to show the heading, even when every
                // table is empty.
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.LaufendeAuswirkungen.Personalaufwand);
                if (erlaeuterung != "")
                    erlaeuterungVorhanden = true;
                DataTable tabFZ = null;
                DataTable tabVbae = null;
                DataTable tabMa = null;
                DataTable tabSum = null;
                DataTable tabvbaeSum = null;
                // Each known table is kept only when it has rows; an empty one leaves its variable
                // null and is not rendered. If a name appeared twice, the later table would win.
                if (PersonalaufwandTableLists != null && PersonalaufwandTableLists.Count > 0)
                {
                    foreach (var tab in PersonalaufwandTableLists)
                    {
                        if (tab.ToString() == "PersonalaufwandFallzahl")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabFZ = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandVbae")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabVbae = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandMitarbeiter")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabMa = tab;
                            }
                        }
                        if (tab.ToString() == "Gesamtsumme Personalaufwand")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabSum = tab;
                            }
                        }
                        if (tab.ToString() == "VBÄ gesamt")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabvbaeSum = tab;
                            }
                        }
                    }
                }
                // Nothing is written for this AEG unless a table with rows or an explanation was
                // found.
                if (erlaeuterungVorhanden)
                {
                    // Year labels start at LaufendesFinanzjahr and run for
                    // LaufendeAuswirkungen.Dauer years. The tables from GetGroupedResults are
                    // passed with these labels, so their year columns are expected to match that
                    // count.
                    var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                    double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    }
                    // Each block heading uses style 82ErlUeberschrL. The one heading for the whole
                    // section, inserted at the end, uses 81ErlUeberschrZ.
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Personalaufwand"));

                    // Totals per Körperschaft come first: one label column and two sub-columns per
                    // year (expense and VBÄ), with widths 1130 and 670.
                    if (tabSum != null)
                    {
                        var head = new[] {
                            "Körperschaft"
                        };
                        var ueberschriften = new[] { "°°Aufw.\n(Tsd. €)", "°°VBÄ" };

                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 100 },
                            new[] { 1130, 670 },
                            tabSum, 2, false, false, 1));
                    }


                    if (tabFZ != null)
                    {
                        var head = new[] {
                        "Maßnahme / Leistung", "Körper-schaft", "Verwgr."
                    };
                        var ueberschriften = new[] { "°Fallzahl", "°²Zeit (h)" };
                        // tabFZ is only ever set to a table with rows, so this test always passes
                        // here, and the valorisation note always comes before the case-number
                        // table.
                        if (tabFZ.Rows.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(
                                "Es wird darauf hingewiesen, dass der Personalaufwand gem. der WFA-Finanziellen Auswirkungen-VO valorisiert wird."));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        // Three label columns (measure, Körperschaft, Verwgr.) at 30/18/52, then
                        // two sub-columns per year for case count and time.
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 30, 18, 52 },
                            new[] { 1130, 670 },
                            tabFZ, 2, false, false, 2));
                    }


                    // VBÄ detail table with one sub-column per year at the full width of 1800. It
                    // is preceded by the same valorisation note as the case-number table.
                    if (tabVbae != null)
                    {
                        var head = new[] {
                        "Maßnahme / Leistung", "Körpersch.", "Verwgr."
                    };
                        var ueberschriften = new[] { "°°VBÄ" };
                        if (tabVbae.Rows.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(
                                "Es wird darauf hingewiesen, dass der Personalaufwand gem. der WFA-Finanziellen Auswirkungen-VO valorisiert wird."));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 50, 28, 22 },
                            new[] { 1800 },
                            tabVbae, 2, false, false, 2));
                    }
                    // Employee table with two label columns and two equal sub-columns per year,
                    // for count and expense. No valorisation note is added for it.
                    if (tabMa != null)
                    {
                        var head = new[] {
                        "Maßnahme / Leistung", "Körpersch."
                    };
                        var ueberschriften = new[] { "°Anzahl", "°Aufw. €" };

                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 55, 45 },
                            new[] { 900, 900 },
                            tabMa, 2, false, false, 1));
                    }
                    // The explanation comes last, after all tables of the block.
                    if (erlaeuterung != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(erlaeuterung));
                    }
                }
            }



            //3) BetrieblicherAufwand: Arbeitsplatzbezogener betrieblicher Sachaufwand:
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.PersonalaufwandIsChecked)
            {
                // Arbeitsplatzbezogener betrieblicher Sachaufwand is read from the same
                // Personalaufwand results, looking for the ABS-named tables. That is why this
                // block depends on the Personalaufwand checkbox and not the
                // BetrieblicherSachaufwand one.
                var BetrieblicherSachaufwandTableLists = finanzModel.LaufendeAuswirkungen.Personalaufwand.GetGroupedResults();
                 // In this block erlaeuterung is a flag meaning "some ABS table has rows"; no
                 // explanation text is read here.
                 bool erlaeuterung = false;
               
                DataTable tabFZ = null;
                DataTable tabVbae = null;
                DataTable tabMa = null;
                DataTable tabSumABS = null;
                if (BetrieblicherSachaufwandTableLists != null && BetrieblicherSachaufwandTableLists.Count > 0)
                {
                    foreach (var tab in BetrieblicherSachaufwandTableLists)
                    {
                        // Any of the four tables with rows brings up the heading. Of them, only
                        // tabSumABS and tabVbae are rendered below.
                        if (tab.ToString() == "Arbeitsplatzbezogener betrieblicher Sachaufwand")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabSumABS = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandFallzahlABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabFZ = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandMitarbeiterABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabMa = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandVbaeABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabVbae = tab;
                            }
                        }
                    }
                }

                //Titel, Überschrift



                if (erlaeuterung)
                {
                    // Same Dauer-based labels as in the Personalaufwand block; yr2 holds the same
                    // years as integers for the LargeYearValue header.
                    var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                    double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    }


                   

                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Arbeitsplatzbezogener betrieblicher Sachaufwand"));

                    // Per-Körperschaft sums go through the LargeYearValue trio: a header with the
                    // integer years, one row per DataRow, then the footer. Only the footer's
                    // returned elements are added to b.
                    if (tabSumABS != null)
                    {
                        DocxBodyElements.LargeYearValueTableHeader(yr2,new[]{ 4437, 1800 },
                            "Körperschaft (Angaben in €)", false, false, false, true);
                        foreach (DataRow row in tabSumABS.Rows)
                        {
                            // Column 0 holds the Körperschaft name, and columns 1 to Dauer hold
                            // the yearly values. Each cell is parsed with double.Parse under the
                            // current culture, so an empty or non-numeric cell throws
                            // FormatException. The table needs at least Dauer + 1 columns. yr3 is
                            // reused for every row and fully overwritten before each call.
                            for (int r = 1; r < finanzModel.LaufendeAuswirkungen.Dauer +1; r++)
                            {
                                yr3[r-1] = double.Parse(row[r].ToString());
                            }
                            DocxBodyElements.LargeYearValueTableRow(row[0].ToString(),yr3,
                                new[] { 4437, 1800 },false,false,true);
                        }
                        // The footer list and its WFAParagraphClearance are added only when the
                        // list has elements.
                        var fok =  DocxBodyElements.LargeYearValueTableFooter(new[] { 4437, 1800 }, false, false,false, true);
                        if (fok.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.AddRange(fok);
                        }
                    }

                    if (tabVbae != null)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        var head = new[] {
                            "Maßnahme / Leistung", "Körpersch.", "Verwgr."
                        };
                        // yr1 is rebuilt with the same labels it already held.
                        yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];

                        for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                        {
                            yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        }

                        // VBÄ table with wider year columns: three label columns at 50/25/25 and
                        // 1800 per year.
                        b.AddRange(
                            AEGTabellenNeu.AEGTabelleBreitereJahresspalten(head, yr1,
                                new[] {  50, 25, 25 }, 1800,
                                2,
                                tabVbae, 2, false, true, true));
                       
                    }
                }

               

            }




            //4) Sonstiger betrieblicher Sachaufwand
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.BetrieblicherSachaufwandIsChecked)
            {
                // Sonstiger betrieblicher Sachaufwand. The year arrays are built before it is
                // known whether anything will be shown.
                var BetrieblicherSachaufwandTableLists = finanzModel.LaufendeAuswirkungen.BetrieblicherSachaufwand.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.LaufendeAuswirkungen.BetrieblicherSachaufwand);
                
                DataTable tabMitarbeiter = null;
                DataTable tabBetrebSaufw = null;
                var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // Exactly two tables are expected. The one whose lowered name contains "summe" is
                // the per-Körperschaft sum table and goes to tabMitarbeiter; the other is the
                // detail table. For names ["Summe A", "Liste"], index 0 becomes tabMitarbeiter.
                // Any other count leaves both null, so only the explanation can appear.
                if (BetrieblicherSachaufwandTableLists != null && BetrieblicherSachaufwandTableLists.Count == 2)
                {
                    if (BetrieblicherSachaufwandTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabBetrebSaufw = BetrieblicherSachaufwandTableLists[1];
                        tabMitarbeiter = BetrieblicherSachaufwandTableLists[0];
                    }
                    else
                    {
                        tabBetrebSaufw = BetrieblicherSachaufwandTableLists[0];
                        tabMitarbeiter = BetrieblicherSachaufwandTableLists[1];
                    }

                    // Empty tables are set back to null, so they neither bring up the heading nor
                    // render as empty tables.
                    if (tabBetrebSaufw.Rows.Count == 0)
                        tabBetrebSaufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                // The heading appears when either table has rows or an explanation exists; the
                // explanation alone is enough.
                if (tabBetrebSaufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL",
                        "Laufende Auswirkungen – Sonstiger betrieblicher Sachaufwand"));
                }
                // The sum table comes first, using the LargeYearValue header, rows and footer with
                // widths 4437 and 1800.
                if (tabMitarbeiter != null)
                {
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 4437, 1800 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.LaufendeAuswirkungen.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 4437, 1800 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 4437, 1800 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                // Detail table with two label columns and sub-columns per year for quantity and
                // expense.
                if (tabBetrebSaufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 900, 900 },
                             tabBetrebSaufw, 2, false, false, 1));
                }

                // The explanation closes the block, after both tables.
                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }


            //5) Werkleistungen
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.WerkleistungenIsChecked)
            {
                // Werkleistungen follow the same two-table pattern as the block above. Widths are
                // 2187/2250 for the sum table and 750/1500 sub-columns for the detail table.
                var WerkleistungenTableLists = finanzModel.LaufendeAuswirkungen.Werkleistungen.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.LaufendeAuswirkungen.Werkleistungen);
                
                DataTable tabMitarbeiter = null;
                DataTable tabBetrebSaufw = null;
                var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // Same rule: the table whose lowered name contains "summe" becomes tabMitarbeiter,
                // and any count other than two leaves both null.
                if (WerkleistungenTableLists != null && WerkleistungenTableLists.Count == 2)
                {
                    if (WerkleistungenTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabBetrebSaufw = WerkleistungenTableLists[1];
                        tabMitarbeiter = WerkleistungenTableLists[0];
                    }
                    else
                    {
                        tabBetrebSaufw = WerkleistungenTableLists[0];
                        tabMitarbeiter = WerkleistungenTableLists[1];
                    }

                    if (tabBetrebSaufw.Rows.Count == 0)
                        tabBetrebSaufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                if (tabBetrebSaufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Werkleistungen"));
                }
                if (tabMitarbeiter != null)
                {
                    // Same header, rows, footer sequence, with widths 2187 and 2250 in all three
                    // calls.
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 2187, 2250 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.LaufendeAuswirkungen.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 2187, 2250 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 2187, 2250 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                // The detail table is placed after the sum table and before the explanation, as in
                // the other blocks of this pattern.
                if (tabBetrebSaufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körpersch."
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 750, 1500 },
                             tabBetrebSaufw, 2, false, false, 1));
                }

                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }

            //6) Transferaufwand
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.TransferaufwandIsChecked)
            {
                // Transferaufwand uses the same two-table pattern and selection rule. The detail
                // table's first sub-column is labelled Empf. instead of Menge.
                var TransferaufwandTableLists = finanzModel.LaufendeAuswirkungen.Transferaufwand.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.LaufendeAuswirkungen.Transferaufwand);
                
                DataTable tabMitarbeiter = null;
                DataTable tabTransferAufw = null;
                var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // The "summe" table again goes to tabMitarbeiter, and the other table goes to
                // tabTransferAufw.
                if (TransferaufwandTableLists != null && TransferaufwandTableLists.Count == 2)
                {
                    if (TransferaufwandTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabTransferAufw = TransferaufwandTableLists[1];
                        tabMitarbeiter = TransferaufwandTableLists[0];
                    }
                    else
                    {
                        tabTransferAufw = TransferaufwandTableLists[0];
                        tabMitarbeiter = TransferaufwandTableLists[1];
                    }

                    if (tabTransferAufw.Rows.Count == 0)
                        tabTransferAufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                if (tabTransferAufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Transferaufwand"));
                }
                if (tabMitarbeiter != null)
                {
                    // The sum table uses widths 3437 and 2000 in the header, row and footer calls.
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 3437, 2000 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.LaufendeAuswirkungen.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 3437, 2000 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 3437, 2000 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                if (tabTransferAufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Empf.", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 750, 1250},
                             tabTransferAufw, 2, false, false, 1));
                }

                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }


            //7) Investitionen:
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.InvestitionenIsChecked && !flaggRep)
            {
                // Investitionen. Everything is collected in investTables first, so the heading is
                // added only when something exists. This block and Sonstige are the ones skipped
                // when flaggRep is set.
                var investTables = new List<OpenXmlElement>();
                string eralusesinvest = "";

                // il keeps the model objects for the yearly summary, and dl keeps flattened
                // InvestData for the per-item table. Both get one entry per non-empty investment,
                // in the same order.
                var il = new List<Investition>();

                var dl = new List<InvestData>();

                foreach (var x in finanzModel.LaufendeAuswirkungen.Investitionen.Children)
                {
                    // The exact-type test admits only Investition itself, so instances of derived
                    // types are skipped.
                    if (x.GetType() == typeof(Investition))
                    {
                        if (((Investition) x).IsEmpty)
                        {
                            continue;
                        }
                        // Filling the fields of default(InvestData) and then adding it works only
                        // because InvestData is a value type. For a class, default would be null
                        // and the first assignment would throw.
                        InvestData dinvest = default(InvestData);

                        Investition inv = (Investition)x;

                        

                        dinvest.Bezeichnung = RenderFinanzenHelper.GetQuestionValue("Bezeichnung", inv);
                        dinvest.Anschaffungstyp = RenderFinanzenHelper.GetQuestionValue("AnschTyp_Id", inv);
                        // Answers are parsed with int.Parse, DateTime.Parse and decimal.Parse
                        // under the current culture. An empty or malformed answer throws, which
                        // stops the whole rendering.
                        dinvest.Nutzungsdauer = int.Parse(RenderFinanzenHelper.GetQuestionValue("Nutzungsjahre", inv));
                        dinvest.Koerperschaft = RenderFinanzenHelper.GetQuestionValue("Oe_Id", inv);
                        dinvest.Anschaffungsdatum = DateTime.Parse(RenderFinanzenHelper.GetQuestionValue("Kaufdatum", inv));
                        // Unit prices are rounded to two places with the default Math.Round (to
                        // even) before the totals are formed. Example: 10.005 becomes 10.00, so
                        // three units give 30.00. The Projekt block skips this step and gives
                        // 30.015, which rounds away from zero to 30.02.
                        dinvest.Kaufpreis = Math.Round(decimal.Parse(RenderFinanzenHelper.GetQuestionValue("Kauf_Betrag_Pro_Einheit", inv)), 2);
                        dinvest.Verkaufspreis = Math.Round(decimal.Parse(RenderFinanzenHelper.GetQuestionValue("Verkauf_Betrag_Pro_Einheit", inv)), 2);
                        // Both quantities come from the same Einheiten answer, so KaufMenge and
                        // VerkaufMenge are always equal.
                        dinvest.KaufMenge = int.Parse(RenderFinanzenHelper.GetQuestionValue("Einheiten", inv));
                        dinvest.VerkaufMenge = int.Parse(RenderFinanzenHelper.GetQuestionValue("Einheiten", inv));
                        
                        dinvest.Verkaufsdatum = DateTime.Parse(RenderFinanzenHelper.GetQuestionValue("Verkaufdatum", inv).Trim());

                        // Totals round away from zero at two places: 2.125 becomes 2.13, not 2.12.
                        dinvest.AnschaffungGesamt = Math.Round(dinvest.Kaufpreis*dinvest.KaufMenge,2,MidpointRounding.AwayFromZero);
                        dinvest.VerkaufGesamt = Math.Round(dinvest.VerkaufMenge*dinvest.Verkaufspreis,2,MidpointRounding.AwayFromZero);
                        

                        dl.Add(dinvest);

                        il.Add((Investition)x);
                    }
                }

                // The yearly summary gets the model objects and the LaufendeAuswirkungen duration.
                // InvestitionKum needs a non-empty list, which this check guarantees.
                if (il.Count() > 0)
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    InvestitionKum(investTables, il, finanzModel.LaufendeAuswirkungen.Dauer,false);
                }

                // Per-investment detail table, built by AEGTabellenNeu.Investitionen from the
                // parsed values.
                if (dl.Count() > 0)
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    investTables.AddRange(
                        AEGTabellenNeu.Investitionen(dl));
                }
                //erlaeuterung
                eralusesinvest = RenderFinanzenHelper.GetQuestionValue("Erlaeuterung",
                    finanzModel.LaufendeAuswirkungen.Investitionen);
                // This block reads the Erlaeuterung question of the Investitionen node, not
                // ErlaeuterungProAEG, and shows it after the tables.
                if (eralusesinvest != "")
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    investTables.Add(DocxBodyElements.ErlText(eralusesinvest));
                    eralusesinvest = "";
                }
             

               
                // investTables is non-empty once any investment or explanation exists. Only then
                // are the heading and the collected elements moved into b, heading first.
                if (investTables.Count > 0)
                {
//Überschrift
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Investitionen"));
//Tabellen

                    b.AddRange(investTables);
                }
            }

            
            //8) EoVT
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.EoVTIsChecked)
            {
                // EoVT (income side) follows the two-table pattern. Its detail table shows
                // quantity and income sub-columns.
                var EoVTTableLists = finanzModel.LaufendeAuswirkungen.EoVT.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.LaufendeAuswirkungen.EoVT);
                
                DataTable tabMitarbeiter = null;
                DataTable tabTransferAufw = null;
                var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                int[] yr2 = new int[finanzModel.LaufendeAuswirkungen.Dauer];
                double[] yr3 = new double[finanzModel.LaufendeAuswirkungen.Dauer];
                for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // The lowered "summe" name picks the sum table, and a count other than two leaves
                // both tables null.
                if (EoVTTableLists != null && EoVTTableLists.Count == 2)
                {
                    if (EoVTTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabTransferAufw = EoVTTableLists[1];
                        tabMitarbeiter = EoVTTableLists[0];
                    }
                    else
                    {
                        tabTransferAufw = EoVTTableLists[0];
                        tabMitarbeiter = EoVTTableLists[1];
                    }

                    if (tabTransferAufw.Rows.Count == 0)
                        tabTransferAufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                if (tabTransferAufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Laufende Auswirkungen – Erträge aus der op. Verwaltungstätigkeit und Transfers"));
                }
                if (tabMitarbeiter != null)
                {
                    // Sum table emitted through the LargeYearValue header, rows and footer, based
                    // on widths 3437 and 2000.
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 3437, 2000 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.LaufendeAuswirkungen.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 3427, 2000 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 3437, 2000 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                if (tabTransferAufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Ertrag (€)" };
                    yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                    for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 750, 1250},
                             tabTransferAufw, 2, false, false, 1));
                }

                // The explanation comes last, as in every block.
                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }
            
          
            //9)Sonstige ausserhalb der AEGs
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.SonstigeIsChecked && !flaggRep)
            {
                // Sonstige. All items share one DataTable of four text columns plus one string
                // column per year. Sonstiges appends up to six rows per item, and the table is
                // rendered once after the loop.
                var tab = new DataTable();
                tab.Columns.Add("Bezeichnung", typeof(String));
                tab.Columns.Add("Beschreibung", typeof(String));
                tab.Columns.Add("Koerperschaft", typeof(String));
                tab.Columns.Add("Wirksamkeit", typeof(String));
                for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                {
                    // The year columns follow the four text columns, which is why Sonstiges writes
                    // amounts from column 4 on.
                    tab.Columns.Add((finanzModel.LaufendesFinanzjahr + i).ToString(), typeof(String));
                }
                foreach (var x in finanzModel.LaufendeAuswirkungen.Sonstige.Children)
                {
                    // Only exact SonstigerAufwandOderErtrag instances that are not empty are
                    // passed on.
                    if (x.GetType() == typeof(SonstigerAufwandOderErtrag))
                    {
                        if (((SonstigerAufwandOderErtrag) x).IsEmpty)
                        {
                            continue;
                        }
                        // Each such item adds a WFAParagraphClearance to b at this point, ahead of
                        // the section heading that is added after the loop.
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        Sonstiges(b, (SonstigerAufwandOderErtrag) x, finanzModel.LaufendeAuswirkungen.Dauer, tab);
                    }
                }

                // The explanation is read as a question object; its Value is checked for null and
                // blank before use.
                var erl = finanzModel.LaufendeAuswirkungen.Sonstige.GetQuestion("Erlaeuterung");
                
                // && binds tighter than ||, so this reads as (explanation has text) || (table has
                // rows). Either one brings up the heading.
                if (erl != null && erl.Value != null && erl.Value.ToString().Trim() != "" || tab.Rows.Count >0 )
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL",
                        "Laufende Auswirkungen – Sonstige Mittelverwendungen und -aufbringungen"));
                    if (tab.Rows.Count > 0)
                    {
                        
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        var head = new[] {
                            "Bezeichnung", "Beschreibung", "Körperschaft", "Wirksamkeit im Haushalt"
                        };
                        var yr1 = new string[finanzModel.LaufendeAuswirkungen.Dauer];
                       
                        for (int i = 0; i < finanzModel.LaufendeAuswirkungen.Dauer; i++)
                        {
                            yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        }
                      // Four label columns at 20/30/20/30 and year columns of width 1450; the
                      // Projekt counterpart uses 1500.
                      b.AddRange(
                            AEGTabellenNeu.AEGTabelleBreitereJahresspalten(head, yr1,
                                new[] { 20, 30, 20, 30 }, 1450,
                                3,
                                tab, 0, false, true,false));

                    }

                    // The trimmed explanation follows the table.
                    if (erl != null && erl.Value != null && erl.Value.ToString().Trim() != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(erl.Value.ToString().Trim()));
                    }
                }
            }

            



            
            // Everything written so far is copied as the LaufendeAuswirkungen part before b is
            // cleared for the Projekt blocks. That includes any elements b held on entry. The copy
            // is a new list holding the same element references.
            var individual = new List<OpenXmlElement>(b); //das heißt Auswirkungen

            b.Clear();
            // flaggRep is recomputed from the Projekt answer, so the Projekt Investitionen and
            // Sonstige blocks follow their own representative-year setting.
            flaggRep = false;


            
            // As before, only an explicit Yes suppresses those two Projekt blocks.
            if (finanzModel.Projekt.RepraesentativesJahr == Util.YesNoUndefined.Yes)
            {
                flaggRep = true; //Detaillierte AEG-Darstellung für Projekt nicht anzeigen
            }


            // The Projekt blocks mirror the LaufendeAuswirkungen ones, using Projekt data and
            // Projekt.Dauer; headings are prefixed "Projekt –" instead.
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists && finanzModel.Projekt.AegAuswahlListe.PersonalaufwandIsChecked)
            {
                var PersonalaufwandTableLists = finanzModel.Projekt.Personalaufwand.GetGroupedResults();
                bool erlaeuterungVorhanden = false;
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.Projekt.Personalaufwand);
                if (erlaeuterung != "")
                    erlaeuterungVorhanden = true;
                DataTable tabFZ = null;
                DataTable tabVbae = null;
                DataTable tabMa = null;
                DataTable tabSum = null;
                DataTable tabvbaeSum = null;
                // Same name-based selection: each known table is kept only when it has rows, and
                // any kept table also brings up the heading.
                if (PersonalaufwandTableLists != null && PersonalaufwandTableLists.Count > 0)
                {
                    foreach (var tab in PersonalaufwandTableLists)
                    {
                        if (tab.ToString() == "PersonalaufwandFallzahl")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabFZ = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandVbae")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabVbae = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandMitarbeiter")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabMa = tab;
                            }
                        }
                        if (tab.ToString() == "Gesamtsumme Personalaufwand")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabSum = tab;
                            }
                        }
                        if (tab.ToString() == "VBÄ gesamt")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterungVorhanden = true;
                                tabvbaeSum = tab;
                            }
                        }
                    }
                }
                if (erlaeuterungVorhanden)
                {
                    // Year labels still start at LaufendesFinanzjahr but run for Projekt.Dauer
                    // years, which can differ from the LaufendeAuswirkungen duration.
                    var yr1 = new string[finanzModel.Projekt.Dauer];
                    int[] yr2 = new int[finanzModel.Projekt.Dauer];
                    double[] yr3 = new double[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    }
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Personalaufwand"));
                    
                    // The Projekt totals table uses the same labels and widths as its
                    // LaufendeAuswirkungen counterpart.
                    if (tabSum != null)
                    {
                        var head = new[] {
                            "Körperschaft"
                        };
                        
                        var ueberschriften = new[] { "°°Aufw.\n(Tsd. €)", "°°VBÄ" };

                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 100 },
                            new[] { 1130, 670 },
                            tabSum, 2, false, false, 1));
                    }


                    if (tabFZ != null)
                    {
                        var head = new[] {
                            "Maßnahme / Leistung", "Körper-schaft", "Verwgr."
                        };
                        var ueberschriften = new[] { "°Fallzahl", "°²Zeit (h)" };
                        // Always true here, because tabFZ is only set to a table with rows.
                        if (tabFZ.Rows.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText("Es wird darauf hingewiesen, dass der Personalaufwand gem. der WFA-Finanziellen Auswirkungen-VO valorisiert wird."));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 30, 18, 52 },
                            new[] { 1130, 670 },
                            tabFZ, 2, false, false, 2));
                    }


                    // The Projekt VBÄ table also gets the valorisation note and the full 1800
                    // width per year.
                    if (tabVbae != null)
                    {
                        var head = new[] {
                            "Maßnahme / Leistung", "Körpersch.", "Verwgr."
                        };
                        var ueberschriften = new[] { "°°VBÄ" };
                        if (tabVbae.Rows.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText("Es wird darauf hingewiesen, dass der Personalaufwand gem. der WFA-Finanziellen Auswirkungen-VO valorisiert wird."));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 50, 28, 22 },
                            new[] { 1800 },
                            tabVbae, 2, false, false, 2));
                    }
                    // The Projekt employee table has two label columns at 55/45, with count and
                    // expense per year.
                    if (tabMa != null)
                    {
                        var head = new[] {
                            "Maßnahme / Leistung", "Körpersch."
                        };
                        var ueberschriften = new[] { "°Anzahl", "°Aufw. €" };

                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriften,
                            new[] { 55, 45 },
                            new[] { 900, 900 },
                            tabMa, 2, false, false, 1));
                    }
                    // The Projekt per-AEG explanation follows its tables.
                    if (erlaeuterung != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(erlaeuterung));
                    }
                }
            }



            //3) BetrieblicherAufwand: Arbeitsplatzbezogener betrieblicher Sachaufwand:
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.PersonalaufwandIsChecked)
            {
                // As in the LaufendeAuswirkungen part, the ABS tables come from the
                // Personalaufwand results, and the block depends on the Personalaufwand checkbox.
                var BetrieblicherSachaufwandTableLists = finanzModel.Projekt.Personalaufwand.GetGroupedResults();
                bool erlaeuterung = false;

                DataTable tabFZ = null;
                DataTable tabVbae = null;
                DataTable tabMa = null;
                DataTable tabSumABS = null;
                if (BetrieblicherSachaufwandTableLists != null && BetrieblicherSachaufwandTableLists.Count > 0)
                {
                    foreach (var tab in BetrieblicherSachaufwandTableLists)
                    {
                        // The same four ABS table names are recognised. Only tabSumABS and tabVbae
                        // are rendered; any of the four brings up the heading.
                        if (tab.ToString() == "Arbeitsplatzbezogener betrieblicher Sachaufwand")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabSumABS = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandFallzahlABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabFZ = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandMitarbeiterABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabMa = tab;
                            }
                        }
                        if (tab.ToString() == "PersonalaufwandVbaeABS")
                        {
                            if (tab.Rows.Count > 0)
                            {
                                erlaeuterung = true;
                                tabVbae = tab;
                            }
                        }
                    }
                }

                //Titel, Überschrift
                if (erlaeuterung)
                {
                    // Labels and integer years for the Projekt duration; yr3 receives one row's
                    // values at a time.
                    var yr1 = new string[finanzModel.Projekt.Dauer];
                    int[] yr2 = new int[finanzModel.Projekt.Dauer];
                    double[] yr3 = new double[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    }

                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Arbeitsplatzbezogener betrieblicher Sachaufwand"));

                    // Sum rows go through the LargeYearValue header, rows and footer with widths
                    // 4437 and 1800.
                    if (tabSumABS != null)
                    {
                        DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 4437, 1800 },
                            "Körperschaft (Angaben in €)", false, false,false, true);
                        foreach (DataRow row in tabSumABS.Rows)
                        {
                            // Unlike the other blocks, this loop runs over the table's own column
                            // count rather than Dauer. tabSumABS must therefore have at most
                            // Projekt.Dauer + 1 columns, or yr3 is indexed past its end.
                            for (int r = 1; r < tabSumABS.Columns.Count; r++)
                            {
                                yr3[r-1] = double.Parse(row[r].ToString());
                            }
                            DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                                new[] { 4437, 1800 },false,false,true);
                        }
                        var fok =  DocxBodyElements.LargeYearValueTableFooter(new[] { 4437, 1800 }, false, false, false, true);
                        if (fok.Count > 0)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.AddRange(fok);
                        }
                    }

                    // VBÄ table for Projekt, with labels rebuilt for Projekt.Dauer.
                    if (tabVbae != null)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        var head = new[] {
                            "Maßnahme / Leistung", "Körpersch.", "Verwgr."
                        };
                        yr1 = new string[finanzModel.Projekt.Dauer];

                        for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                        {
                            yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        }

                        // Same widened-column layout as the LaufendeAuswirkungen VBÄ table:
                        // 50/25/25 labels and 1800 per year.
                        b.AddRange(
                            AEGTabellenNeu.AEGTabelleBreitereJahresspalten(head, yr1,
                                new[] { 50, 25, 25 }, 1800,
                                2,
                                tabVbae, 2, false, true, true));
                       
                    }
                }

               

            }




            //4) Sonstiger betrieblicher Sachaufwand
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.BetrieblicherSachaufwandIsChecked)
            {
                // Projekt Sonstiger betrieblicher Sachaufwand, with the same two-table pattern and
                // the explanation as a possible sole trigger.
                var BetrieblicherSachaufwandTableLists = finanzModel.Projekt.BetrieblicherSachaufwand.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.Projekt.BetrieblicherSachaufwand);
                
                DataTable tabMitarbeiter = null;
                DataTable tabBetrebSaufw = null;
                var yr1 = new string[finanzModel.Projekt.Dauer];
                int[] yr2 = new int[finanzModel.Projekt.Dauer];
                double[] yr3 = new double[finanzModel.Projekt.Dauer];
                for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // Same two-table selection: the table with a lowered name containing "summe" goes
                // to tabMitarbeiter.
                if (BetrieblicherSachaufwandTableLists != null && BetrieblicherSachaufwandTableLists.Count == 2)
                {
                    if (BetrieblicherSachaufwandTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabBetrebSaufw = BetrieblicherSachaufwandTableLists[1];
                        tabMitarbeiter = BetrieblicherSachaufwandTableLists[0];
                    }
                    else
                    {
                        tabBetrebSaufw = BetrieblicherSachaufwandTableLists[0];
                        tabMitarbeiter = BetrieblicherSachaufwandTableLists[1];
                    }

                    if (tabBetrebSaufw.Rows.Count == 0)
                        tabBetrebSaufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                // The heading appears when a table with rows or an explanation exists.
                if (tabBetrebSaufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL",
                        "Projekt – Sonstiger betrieblicher Sachaufwand"));
                }
                // Sum rows are parsed per cell as double under the current culture; a blank cell
                // throws.
                if (tabMitarbeiter != null)
                {
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 4437, 1800 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.Projekt.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 4437, 1800 },false,false,false);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 4437, 1800 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                // Detail table with quantity and expense per year, widths 900 and 900.
                if (tabBetrebSaufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 900, 900 },
                             tabBetrebSaufw, 2, false, false, 1));
                }

                // The explanation closes the block.
                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }


            //5) Werkleistungen
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.WerkleistungenIsChecked)
            {
                // Projekt Werkleistungen, laid out like the LaufendeAuswirkungen version with
                // 2187/2250 and 750/1500.
                var WerkleistungenTableLists = finanzModel.Projekt.Werkleistungen.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.Projekt.Werkleistungen);
                
                DataTable tabMitarbeiter = null;
                DataTable tabBetrebSaufw = null;
                var yr1 = new string[finanzModel.Projekt.Dauer];
                int[] yr2 = new int[finanzModel.Projekt.Dauer];
                double[] yr3 = new double[finanzModel.Projekt.Dauer];
                for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // Exactly two tables are required, or only the explanation can show.
                if (WerkleistungenTableLists != null && WerkleistungenTableLists.Count == 2)
                {
                    if (WerkleistungenTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabBetrebSaufw = WerkleistungenTableLists[1];
                        tabMitarbeiter = WerkleistungenTableLists[0];
                    }
                    else
                    {
                        tabBetrebSaufw = WerkleistungenTableLists[0];
                        tabMitarbeiter = WerkleistungenTableLists[1];
                    }

                    if (tabBetrebSaufw.Rows.Count == 0)
                        tabBetrebSaufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                if (tabBetrebSaufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Werkleistungen"));
                }
                // Sum table with widths 2187 and 2250 in header, rows and footer.
                if (tabMitarbeiter != null)
                {
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 2187, 2250 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.Projekt.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 2187, 2250 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 2187, 2250 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                // The detail table labels its Körperschaft column in full here.
                if (tabBetrebSaufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 750, 1500 },
                             tabBetrebSaufw, 2, false, false, 1));
                }

                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }

        

            //6) Transferaufwand
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.TransferaufwandIsChecked)
            {
                // Projekt Transferaufwand, with the same pattern and widths as the
                // LaufendeAuswirkungen version.
                var TransferaufwandTableLists = finanzModel.Projekt.Transferaufwand.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.Projekt.Transferaufwand);
                
                DataTable tabMitarbeiter = null;
                DataTable tabTransferAufw = null;
                var yr1 = new string[finanzModel.Projekt.Dauer];
                int[] yr2 = new int[finanzModel.Projekt.Dauer];
                double[] yr3 = new double[finanzModel.Projekt.Dauer];
                for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // The "summe" table is chosen by its lowered name; an empty table is set back to
                // null just after.
                if (TransferaufwandTableLists != null && TransferaufwandTableLists.Count == 2)
                {
                    if (TransferaufwandTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabTransferAufw = TransferaufwandTableLists[1];
                        tabMitarbeiter = TransferaufwandTableLists[0];
                    }
                    else
                    {
                        tabTransferAufw = TransferaufwandTableLists[0];
                        tabMitarbeiter = TransferaufwandTableLists[1];
                    }

                    if (tabTransferAufw.Rows.Count == 0)
                        tabTransferAufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                if (tabTransferAufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Transferaufwand"));
                }
                // Sum table with widths 3437 and 2000.
                if (tabMitarbeiter != null)
                {
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 3437, 2000 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.Projekt.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                           new[] { 3437, 2000 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 3437, 2000 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                // Detail table with the Empf. and expense sub-columns per year.
                if (tabTransferAufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Empf.", "°Aufw. (€)" };
                    yr1 = new string[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 30, 20 },
                            new[] { 750, 1250},
                             tabTransferAufw, 2, false, false, 1));
                }

                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }

            
            //?)Investitionen:
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.InvestitionenIsChecked && !flaggRep)
            {
                // Projekt investments are gathered as above, except that unit prices are not
                // rounded before the totals are formed.
                var investTables = new List<OpenXmlElement>();
                string eralusesinvest = "";


                var il = new List<Investition>();
                var dl = new List<InvestData>();
                // Children of the Projekt Investitionen node are filtered by exact type and
                // skipped when empty.
                foreach (var x in finanzModel.Projekt.Investitionen.Children)
                {
                    if (x.GetType() == typeof(Investition))
                    {
                        if (((Investition)x).IsEmpty)
                        {
                            continue;
                        }
                        // This relies on InvestData being a value type, as in the
                        // LaufendeAuswirkungen block.
                        InvestData dinvest = default(InvestData);
                        Investition inv = (Investition)x;

                        dinvest.Bezeichnung = RenderFinanzenHelper.GetQuestionValue("Bezeichnung", inv);
                        dinvest.Anschaffungstyp = RenderFinanzenHelper.GetQuestionValue("AnschTyp_Id", inv);
                        // Each Parse call throws on an empty or malformed answer, under the
                        // current culture.
                        dinvest.Nutzungsdauer = int.Parse(RenderFinanzenHelper.GetQuestionValue("Nutzungsjahre", inv));
                        dinvest.Koerperschaft = RenderFinanzenHelper.GetQuestionValue("Oe_Id", inv);
                        dinvest.Anschaffungsdatum = DateTime.Parse(RenderFinanzenHelper.GetQuestionValue("Kaufdatum", inv));
                        // Prices keep their full precision here; only the totals below are
                        // rounded, away from zero.
                        dinvest.Kaufpreis =decimal.Parse(RenderFinanzenHelper.GetQuestionValue("Kauf_Betrag_Pro_Einheit", inv));
                        dinvest.Verkaufspreis =decimal.Parse(RenderFinanzenHelper.GetQuestionValue("Verkauf_Betrag_Pro_Einheit", inv));
                        dinvest.KaufMenge = int.Parse(RenderFinanzenHelper.GetQuestionValue("Einheiten", inv));
                        // Both quantities again come from the single Einheiten answer.
                        dinvest.VerkaufMenge = int.Parse(RenderFinanzenHelper.GetQuestionValue("Einheiten", inv));
                        
                        dinvest.Verkaufsdatum = DateTime.Parse(RenderFinanzenHelper.GetQuestionValue("Verkaufdatum", inv).Trim());

                        // Totals are computed from the unrounded prices, so they can differ by a
                        // cent from the LaufendeAuswirkungen form for the same input.
                        dinvest.AnschaffungGesamt = Math.Round(dinvest.Kaufpreis*dinvest.KaufMenge,2,MidpointRounding.AwayFromZero);
                        dinvest.VerkaufGesamt = Math.Round(dinvest.VerkaufMenge*dinvest.Verkaufspreis,2,MidpointRounding.AwayFromZero);

                       
                        dl.Add(dinvest);

                        il.Add((Investition) x);
                    }
                }

                // The yearly summary uses Projekt.Dauer for its number of rows.
                if (il.Count() > 0)
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    InvestitionKum(investTables, il, finanzModel.Projekt.Dauer,false);
                }

                // The per-item table follows the yearly summary.
                if (dl.Count() > 0)
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    investTables.AddRange(
                        AEGTabellenNeu.Investitionen(dl));
                }

                //erlaeuterung
                eralusesinvest = RenderFinanzenHelper.GetQuestionValue("Erlaeuterung",
                    finanzModel.Projekt.Investitionen);
                // This block reads the Erlaeuterung question of the Projekt Investitionen node.
                if (eralusesinvest != "")
                {
                    investTables.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    investTables.Add(DocxBodyElements.ErlText(eralusesinvest));
                    eralusesinvest = "";
                }
              

                
                // The heading and tables are moved into b only when something was collected.
                if (investTables.Count > 0)
                {
                    //Überschrift
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Investitionen"));
                    //Tabellen

                    b.AddRange(investTables);
                }
            }



            //8) EoVT
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.EoVTIsChecked)
            {
                // Projekt EoVT, with the two-table pattern and quantity and income sub-columns.
                var EoVTTableLists = finanzModel.Projekt.EoVT.GetGroupedResults();
                var erlaeuterung = RenderFinanzenHelper.GetQuestionValue("ErlaeuterungProAEG", finanzModel.Projekt.EoVT);
                
                DataTable tabMitarbeiter = null;
                DataTable tabTransferAufw = null;
                var yr1 = new string[finanzModel.Projekt.Dauer];
                int[] yr2 = new int[finanzModel.Projekt.Dauer];
                double[] yr3 = new double[finanzModel.Projekt.Dauer];
                for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                {
                    yr2[i] = (finanzModel.LaufendesFinanzjahr + i);
                    yr1[i] = yr2[i].ToString();
                }
                // The "summe" table becomes tabMitarbeiter; any count other than two leaves both
                // tables null.
                if (EoVTTableLists != null && EoVTTableLists.Count == 2)
                {
                    if (EoVTTableLists[0].TableName.ToLower().Contains("summe"))
                    {
                        tabTransferAufw = EoVTTableLists[1];
                        tabMitarbeiter = EoVTTableLists[0];
                    }
                    else
                    {
                        tabTransferAufw = EoVTTableLists[0];
                        tabMitarbeiter = EoVTTableLists[1];
                    }

                    if (tabTransferAufw.Rows.Count == 0)
                        tabTransferAufw = null;
                    if (tabMitarbeiter.Rows.Count == 0)
                        tabMitarbeiter = null;
                }

                // The heading appears when either table has rows or an explanation exists.
                if (tabTransferAufw != null || tabMitarbeiter != null || erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Projekt – Erträge aus der op. Verwaltungstätigkeit und Transfers"));
                }
                // Sum table with widths 3437 and 2000 throughout.
                if (tabMitarbeiter != null)
                {
                    DocxBodyElements.LargeYearValueTableHeader(yr2, new[] { 3437, 2000 },
                        "Körperschaft (Angaben in €)", false, false, false, true);
                    foreach (DataRow row in tabMitarbeiter.Rows)
                    {
                        for (int r = 1; r < finanzModel.Projekt.Dauer +1; r++)
                        {
                            yr3[r-1] = double.Parse(row[r].ToString());
                        }
                        DocxBodyElements.LargeYearValueTableRow(row[0].ToString(), yr3,
                            new[] { 3437, 2000 },false,false,true);
                    }
                    var fok = DocxBodyElements.LargeYearValueTableFooter(new[] { 3437, 2000 }, false, false, false, true);
                    if (fok.Count > 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.AddRange(fok);
                    }

                }

                if (tabTransferAufw != null)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    var head = new[] {
                            "Bezeichnung", "Körperschaft"
                        };
                    var ueberschriftenB = new[] { "°Menge", "°Ertrag (€)" };
                    yr1 = new string[finanzModel.Projekt.Dauer];
                    for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                    {
                        yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                    }

                    // The two label columns here are 25/25, compared with 30/20 in the
                    // LaufendeAuswirkungen EoVT table.
                    b.AddRange(
                        AEGTabellenNeu.AEGTabelle2015(head, yr1, ueberschriftenB,
                            new[] { 25, 25 },
                            new[] { 750, 1250},
                             tabTransferAufw, 2, false, false, 1));
                }

                if (erlaeuterung != "")
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(erlaeuterung));
                }
            }



            //Sonstige
            
            
            if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists &&
                finanzModel.Projekt.AegAuswahlListe.SonstigeIsChecked && !flaggRep)
            {
                // The Projekt Sonstige table has the same four text columns and one year column
                // per Projekt year.
                var tab = new DataTable();
                tab.Columns.Add("Bezeichnung", typeof(String));
                tab.Columns.Add("Beschreibung", typeof(String));
                tab.Columns.Add("Koerperschaft", typeof(String));
                tab.Columns.Add("Wirksamkeit", typeof(String));
                for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                {
                    tab.Columns.Add((finanzModel.LaufendesFinanzjahr + i).ToString(), typeof(String));
                }
                // Only non-empty exact SonstigerAufwandOderErtrag children add rows.
                foreach (var x in finanzModel.Projekt.Sonstige.Children)
                {
                    if (x.GetType() == typeof(SonstigerAufwandOderErtrag))
                    {
                        if (((SonstigerAufwandOderErtrag)x).IsEmpty)
                        {
                            continue;
                        }
                        // A WFAParagraphClearance is added to b per item, before the section
                        // heading.
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        Sonstiges(b, (SonstigerAufwandOderErtrag)x, finanzModel.Projekt.Dauer, tab);
                    }
                }

                // The Projekt Sonstige explanation, checked for null and blank before use.
                var erl = finanzModel.Projekt.Sonstige.GetQuestion("Erlaeuterung");
                // && binds tighter than ||, so either a non-blank explanation or a table with rows
                // brings up the heading.
                if (erl != null && erl.Value != null && erl.Value.ToString().Trim() != "" || (tab != null && tab.Rows.Count > 0))
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL",
                        "Projekt – Sonstige Mittelverwendungen und -aufbringungen"));
                    if (tab != null && tab.Rows.Count > 0)
                    {
                        
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        var head = new[] {
                            "Bezeichnung", "Beschreibung", "Körperschaft", "Wirksamkeit im Haushalt"
                        };
                        var yr1 = new string[finanzModel.Projekt.Dauer];
                       
                        for (int i = 0; i < finanzModel.Projekt.Dauer; i++)
                        {
                            yr1[i] = (finanzModel.LaufendesFinanzjahr + i).ToString();
                        }

                        // Year columns are 1500 wide here, against 1450 in the
                        // LaufendeAuswirkungen version.
                        b.AddRange(
                            AEGTabellenNeu.AEGTabelleBreitereJahresspalten(head, yr1,
                                new[] { 20, 30, 20, 30 }, 1500,
                                3,
                                tab, 0, false, true,false));

    
                    }

                    // The trimmed explanation follows the table.
                    if (erl != null && erl.Value != null && erl.Value.ToString().Trim() != "")
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(erl.Value.ToString().Trim()));
                    }
                }
            }

            

            // The Projekt part is copied the same way before b is rebuilt.
            var vorhaben = new List<OpenXmlElement>(b); //das heißt Vorhaben

            b.Clear();

            // Final order: the Bedeckung heading and content, then the LaufendeAuswirkungen part,
            // then the Projekt part.
            if (BedeckungErlaeuterungsTabelle.Count > 0)
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Bedeckung"));
                b.AddRange(BedeckungErlaeuterungsTabelle);
            }

            // Both parts are added unchanged, in the order they were built.
            b.AddRange(individual);
            b.AddRange(vorhaben);

            // Both inserts go to index 1, so the later one ends up first: [C, x, ...] becomes [C,
            // main heading, C, x, ...]. Here C is the WFAParagraphClearance that the first block
            // starts with when b was empty on entry. The main heading appears only when anything
            // at all was written.
            if (b.Count > 0)
            {
                b.Insert(1, DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Insert(1, DocxBodyElements.WFAParagraph("81ErlUeberschrZ","Detaillierte Darstellung der finanziellen Auswirkungen"));
            }

        }


        static void InvestitionDet(List<OpenXmlElement> b, Investition investition)
        {
        }

        /// <summary>
        /// Sums several investments per year into five lines: Anschaffungswert, Auszahlung,
        /// Abschreibung, Buchwert and Einzahlung. It adds them under a caption as one
        /// LargeYearValue table. dtIn holds one row per year, with one decimal column per line. It
        /// is then read column by column to produce the output rows.
        /// </summary>
        static void InvestitionKum(List<OpenXmlElement> b, List<Investition> investlist, int dauer,
           bool gesamt)
        {
            var dtIn = new DataTable();
            dtIn.Columns.Add("1", typeof(decimal));
            dtIn.Columns.Add("2", typeof(decimal));
            dtIn.Columns.Add("3", typeof(decimal));
            dtIn.Columns.Add("4", typeof(decimal));
            dtIn.Columns.Add("5", typeof(decimal));

            // The header always shows at least five years. With dauer 3 there are five year
            // columns, and the last two stay 0 in every line because only the first dauer entries
            // are filled.
            var anzahljahreLief = dauer;
            if (anzahljahreLief < 5) anzahljahreLief = 5;
            var yearlinesIn = new double[anzahljahreLief];
            var jahr1In = new int[anzahljahreLief];
            for (int i = 0; i < anzahljahreLief; i++)
            {
                // All years count from the first investment's LaufendesFinanzjahr. FirstOrDefault
                // returns null on an empty list, so callers must pass at least one investment, as
                // both call sites do.
                jahr1In[i] = investlist.FirstOrDefault().LaufendesFinanzjahr + i;
            }

            // One dtIn row per year offset i from 0 to dauer - 1. Each investment's
            // Finanzierungshaushalt.Data therefore needs at least dauer entries.
            for (int i = 0; i < dauer; i++)
            {
                var dr = dtIn.NewRow();

                // Zero is given as a double, but the decimal column type converts it on
                // assignment, so the (decimal) casts below unbox decimals.
                dr[0] = 0d;
                dr[1] = 0d;
                dr[2] = 0d;
                dr[3] = 0d;
                dr[4] = 0d;
                foreach (var item in investlist)
                {
                    // Purchase cost counts only in the year of the purchase date, compared with
                    // the investment's own LaufendesFinanzjahr plus i. With base 2024, an
                    // investment bought in 2025 adds its cost to row 1 only.
                    if (item.Anschaffungsdatum.Year == item.LaufendesFinanzjahr + i)
                    {
                        dr[0] = (decimal)dr[0] + item.Anschaffungskosten;
                    }
                    
                    // Auszahlung takes the Finanzierungshaushalt decrease, and Einzahlung takes
                    // the increase, for the same year offset.
                    var eh = item.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                    dr[1] = (decimal)dr[1] + eh;
                    
                    var ea = item.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                    dr[4] = (decimal)dr[4] + ea;

                    // An exception from GetAufwendungen is caught, and that investment then adds
                    // nothing to Abschreibung for this year.
                    try
                    {
                        dr[2] = (decimal)dr[2] + item.GetAufwendungen(item.LaufendesFinanzjahr + i);
                    }
                    catch
                    {

                    }
                    
                    // Buchwert is the sum of all investments' book values for the year.
                    dr[3] = (decimal)dr[3] + item.GetBuchwert(item.LaufendesFinanzjahr + i);
                }

                dr[0] = BedeckungErlaeuterungen.GetRoundedValue((decimal)dr[0],0);
                dr[1] = BedeckungErlaeuterungen.GetRoundedValue((decimal)dr[1],0);
                dr[2] = BedeckungErlaeuterungen.GetRoundedValue((decimal)dr[2],0);
                dr[3] = BedeckungErlaeuterungen.GetRoundedValue((decimal)dr[3],0);
                dr[4] = BedeckungErlaeuterungen.GetRoundedValue((decimal)dr[4],0);
                dtIn.Rows.Add(dr);
            }

            // The header gets the padded year list, so it can show more years than there are dtIn
            // rows.
            DocxBodyElements.LargeYearValueTableHeader(jahr1In, 
                new[] { 5937, 1500 }, 
                "in Tsd. €", false, true, false, false);
            // Each output line gets a fresh array of anzahljahreLief zeros, so padding years stay
            // 0 and no line keeps values from the previous one. Row i, column j of dtIn becomes
            // year i of line j, turning the year-by-line table into line-by-year rows.
            yearlinesIn = new double[anzahljahreLief];
            for (int i = 0; i < dauer; i++)
            {
                // The stored decimal goes back to double by formatting and parsing it under the
                // current culture.
                yearlinesIn[i] = double.Parse(dtIn.Rows[i][0].ToString());
            }
            DocxBodyElements.LargeYearValueTableRow("Anschaffungswert", yearlinesIn,
                new[] { 5937, 1500 },false,false,true);
            
            yearlinesIn = new double[anzahljahreLief];
            for (int i = 0; i < dauer; i++)
            {
                yearlinesIn[i] = double.Parse(dtIn.Rows[i][1].ToString());
            }
            DocxBodyElements.LargeYearValueTableRow("Auszahlung", yearlinesIn,
                new[] { 5937, 1500 },false,false,true);
            yearlinesIn = new double[anzahljahreLief];
            for (int i = 0; i < dauer; i++)
            {
                yearlinesIn[i] = double.Parse(dtIn.Rows[i][2].ToString());
            }
            DocxBodyElements.LargeYearValueTableRow("Abschreibung", yearlinesIn,
                new[] { 5937, 1500 },false,false,true);
            yearlinesIn = new double[anzahljahreLief];
            for (int i = 0; i < dauer; i++)
            {
                yearlinesIn[i] = double.Parse(dtIn.Rows[i][3].ToString());
            }
            DocxBodyElements.LargeYearValueTableRow("Buchwert", yearlinesIn,
                new[] { 5937, 1500 },false,false,true);
            yearlinesIn = new double[anzahljahreLief];
            for (int i = 0; i < dauer; i++)
            {
                yearlinesIn[i] = double.Parse(dtIn.Rows[i][4].ToString());
            }
            DocxBodyElements.LargeYearValueTableRow("Einzahlung", yearlinesIn,
                new[] { 5937, 1500 },false,false,true);



            // The caption paragraph is added only together with a non-empty footer list. Unlike
            // the callers' blocks, no WFAParagraphClearance is added here.
            var lsk = DocxBodyElements.LargeYearValueTableFooter(new[] { 5937, 1500 }, true, false, false, false);
            if (lsk.Count > 0)
            {

                b.Add(DocxBodyElements.ErlText("Vermögens-, Finanzierungs- und Ergebnishaushalt"));
                b.AddRange(lsk);
            }
        }


        /// <summary>
        /// Appends up to six rows for one item to the shared ergebnis table: Erträge and
        /// Aufwendungen (EH), Einzahlungen and Auszahlungen (FH), Erhöhung and Verminderung (VH).
        /// Column 3 names the row kind. Columns 4 onward hold one amount per year, rounded to two
        /// places and stored as text. The item's Bezeichnung, Beschreibung and Körperschaft are
        /// written only on the Erträge row.
        /// </summary>
        static void Sonstiges(List<OpenXmlElement> b, SonstigerAufwandOderErtrag sonstig, int dauer, DataTable ergebnis)
        {
            DoppelHaushaltsItem three;
            
                // b3 is true when Bezeichnung, Beschreibung and Körperschaft are all blank, and
                // each row's reth starts from b3. For an item with any label text, every row is
                // therefore added even when all its amounts are 0. For an unlabelled item, a row
                // is added only when some amount formats to something other than "0".
                var b3 = true;
                var b2 = RenderFinanzenHelper.GetQuestionValue("Bezeichnung", sonstig);
                var b4 = RenderFinanzenHelper.GetQuestionValue("Beschreibung", sonstig);
                var b5 = RenderFinanzenHelper.GetQuestionValue("Oe_Id", sonstig);
                if (b2.Trim() != "" || b4.Trim() != "" || b5.Trim() != "")
                {
                    b3 = false;
                }

                var dr = ergebnis.NewRow();
                dr[0] = b2;
                dr[1] = b4;
                // Sozialversicherungsträger is shortened to SV; every other Körperschaft value is
                // kept as given.
                dr[2] = b5 == "Sozialversicherungsträger" ? "SV" : b5;
                var reth = b3;

                // dauer must not exceed the number of year columns in ergebnis or the entries in
                // Ergebnishaushalt.Data, since both are indexed by i.
                for (int i = 0; i < dauer; i++)
                {
                    three = sonstig.Ergebnishaushalt.Data[i];
                    dr[i + 4] = Math.Round(three.ErhoehungsBetrag, 2).ToString();

                    // The test compares the formatted text with "0", not the number itself.
                    if ((string) dr[i + 4] != "0")
                    {
                        reth = false;
                    }
                }
                // If the Erträge row is not added, the label text set on it is dropped with it,
                // and the later rows carry only empty labels.
                if (!reth)
                {
                    dr[3] = "Erträge (EH)";
                    ergebnis.Rows.Add(dr);
                }


                // Every further row starts with empty label columns and its own reth reset to b3.
                dr = ergebnis.NewRow();
                dr[0] = "";
                dr[1] = "";
                dr[2] = "";
                reth = b3;
       
            
            // Aufwendungen take the Ergebnishaushalt decrease amounts for each year.
            for (int i = 0; i < dauer; i++)
            {
                three = sonstig.Ergebnishaushalt.Data[i];
                dr[i + 4] = Math.Round(three.VerringerungsBetrag, 2).ToString();
                if ((string) dr[i + 4] != "0")
                {
                    reth = false;
                }
            }
            if (!reth)
            {
                dr[3] = "Aufwendungen (EH)";
                ergebnis.Rows.Add(dr);
            }

            dr = ergebnis.NewRow();
            dr[0] = "";
            dr[1] = "";
            dr[2] = "";
            reth = b3;
            
            
            
            for (int i = 0; i < dauer; i++)
            {
                // Finanzierungshaushalt rows: the increase becomes Einzahlungen, and below, the
                // decrease becomes Auszahlungen.
                three = sonstig.Finanzierungshaushalt.Data[i];
                dr[i + 4] = Math.Round(three.ErhoehungsBetrag, 2).ToString();
                if ((string) dr[i + 4] != "0")
                {
                    reth = false;
                }
            }
            if (!reth)
            {
                dr[3] = "Einzahlungen (FH)";
                ergebnis.Rows.Add(dr);
            }


            dr = ergebnis.NewRow();
            dr[0] = "";
            dr[1] = "";
            dr[2] = "";
            reth = b3;
            
            for (int i = 0; i < dauer; i++)
            {
                three = sonstig.Finanzierungshaushalt.Data[i];
                
                dr[i + 4] = Math.Round(three.VerringerungsBetrag, 2).ToString();
                if ((string) dr[i + 4] != "0")
                {
                    reth = false;
                }
            }
            if (!reth)
            {
                dr[3] = "Auszahlungen (FH)";
                ergebnis.Rows.Add(dr);
            }

            
            dr = ergebnis.NewRow();
            dr[0] = "";
            dr[1] = "";
            dr[2] = "";
            reth = b3;
            for (int i = 0; i < dauer; i++)
            {
                // Vermoegenshaushalt rows: the increase becomes Erhöhung, and below, the decrease
                // becomes Verminderung.
                three = sonstig.Vermoegenshaushalt.Data[i];

                
                dr[i + 4] = Math.Round(three.ErhoehungsBetrag, 2).ToString();
                if ((string) dr[i + 4] != "0")
                {
                    reth = false;
                }
            }
            if (!reth)
            {
                dr[3] = "Erhöhung (VH)";
                ergebnis.Rows.Add(dr);
            }

            dr = ergebnis.NewRow();
            dr[0] = "";
            dr[1] = "";
            dr[2] = "";
            reth = b3;
            for (int i = 0; i < dauer; i++)
            {
                three = sonstig.Vermoegenshaushalt.Data[i];

                
                dr[i + 4] = Math.Round(three.VerringerungsBetrag, 2).ToString();
                if ((string) dr[i + 4] != "0")
                {
                    reth = false;
                }
            }
            if (!reth)
            {
                dr[3] = "Verminderung (VH)";
                ergebnis.Rows.Add(dr);
            }
            
        }


        /// <summary>
        /// Checks up to three tables for values that are all 35. For each non-null table, every
        /// non-blank cell from column 6 (first table) or column 4 (the other two) onward must parse
        /// to 35. If so, the table is set to null through its ref parameter. Otherwise should
        /// becomes false and the table is left as it was. When should stays true, a note about the
        /// 35% rate is added to b and true is returned.
        /// </summary>
        private static bool Check35Prozent(List<OpenXmlElement> b, ref DataTable ersteTabelle, ref DataTable zweiteTabelle, ref DataTable dritteTabelle)
        {
            bool should = true;
            if (ersteTabelle != null)
            {
                var check = true;
                foreach (DataRow row in ersteTabelle.Rows)
                {
                    // Columns before index 6 are skipped. DBNull cells have an empty ToString and
                    // are skipped too; any other text must parse as a double under the current
                    // culture, or Double.Parse throws. Example: cells 35, empty, 35 leave check
                    // true and the table is nulled; 35 and 40 keep it.
                    for (int i = 6; i < ersteTabelle.Columns.Count; i++)
                    {
                        if (row[i] != null && row[i].ToString().Trim() != "")
                        {
                            if (Double.Parse(row[i].ToString()) != 35)
                            {
                                check = false;
                            }
                        }
                    }
                }
                // A table with no rows, or only blank value cells, also counts as all 35 and is
                // nulled.
                if (check)
                {
                    ersteTabelle = null;
                }
                else
                {
                    should = false;
                }
            }
            if (zweiteTabelle != null)
            {
                var check = true;
                foreach (DataRow row in zweiteTabelle.Rows)
                {
                    // The second and third tables are checked from column 4 onward, two columns
                    // earlier than the first.
                    for (int i = 4; i < zweiteTabelle.Columns.Count; i++)
                    {
                        if (row[i] != null && row[i].ToString().Trim() != "")
                        {
                            if (Double.Parse(row[i].ToString()) != 35)
                            {
                                check = false;
                            }
                        }
                    }
                }
                if (check)
                {
                    zweiteTabelle = null;
                }
                else
                {
                    should = false;
                }
            }
            if (dritteTabelle != null)
            {
                var check = true;
                foreach (DataRow row in dritteTabelle.Rows)
                {
                    for (int i = 4; i < dritteTabelle.Columns.Count; i++)
                    {
                        if (row[i] != null && row[i].ToString().Trim() != "")
                        {
                            if (Double.Parse(row[i].ToString()) != 35)
                            {
                                check = false;
                            }
                        }
                    }
                }
                if (check)
                {
                    dritteTabelle = null;
                }
                else
                {
                    should = false;
                }
            }
            // If all three tables were null on entry, should is still true and the note is added.
            if (should)
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText("Der Arbeitsplatzbezogene betriebliche Sachaufwand wurde mit 35% berechnet."));
            }
        
            return should;
        }
    }
}
