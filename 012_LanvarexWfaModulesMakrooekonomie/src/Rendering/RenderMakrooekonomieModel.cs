/*
 * Builds the Open XML Word elements for the macroeconomic chapter of an assessment from a
 * MakrooekonomieModel. GetDocumentParts is the entry point: unless the model is empty,
 * RenderModule appends the header, demand, supply, labour-market, location and other-effects
 * sections, in that fixed order, to one shared list. Each section depends on the model's
 * materiality criteria, on decision answers that are upper-cased and compared with "TRUE", on
 * IsEnabled flags, and on StringCheck over free text, so a section with no content adds nothing.
 * Numeric answers are first collected into DataTables and passed to table renderers only when rows
 * exist. A public RenderArbeitsmarkt overload writes only the labour-market chapters straight into
 * a Body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

using Table = DocumentFormat.OpenXml.Wordprocessing.Table;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
{
    public static partial class RenderMakrooekonomieModel
    {
        /// <summary>
        /// Returns a one-slot array whose single list holds every element of the chapter; callers
        /// get that one list even when the model is empty, in which case it stays empty rather than
        /// being null.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, MakrooekonomieModel model)
        {
            // The array has exactly one entry, so index 0 is the only list the rendering below
            // fills.
            var elementsArray = new List<OpenXmlElement>[1] { new List<OpenXmlElement>() };
            // An empty model skips rendering entirely, so the returned list has no heading or
            // explanatory text.
            if (!model.IsEmpty)
            {
                RenderModule(elementsArray[0], model);
            }
            return elementsArray;
        }
        /// <summary>
        /// The call order fixes the order of the sections in the document; every section appends to
        /// the same list, so reordering these calls reorders the chapter.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            RenderHeader(elements, model);
            RenderNachfrage(elements, model);
            RenderAngebot(elements, model);
            RenderArbeitsmarkt(elements, model);
            RenderStandortEffekte(elements, model);
            RenderSonstigeAuswirkungen(elements, model);
        }

        /// <summary>
        /// Always emits the chapter heading and a note, even when every later section turns out to
        /// add nothing.
        /// </summary>
        private static void RenderHeader(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Gesamtwirtschaftliche Auswirkungen"));
            elements.Add(DocxBodyElements.ErlText("Auswirkungen auf den Arbeitsmarkt finden sich in der Wirkungsdimension Soziales."));
        }
        /// <summary>
        /// Renders the demand-side section. Free-text paragraphs are emitted as they are met, while
        /// investment, consumption and export figures are collected into nachfrageTable and
        /// rendered as one table after all text blocks. The labour-market employment text is
        /// appended at the end of this section.
        /// </summary>
        private static void RenderNachfrage(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            string zeile;

            // Datatable für die Veränderung der Nachfrage
            var nachfrageTable = new DataTable();
            nachfrageTable.Columns.Add("bereich", typeof(string));
            nachfrageTable.Columns.Add("welche", typeof(string));
            nachfrageTable.Columns.Add("n", typeof(double));
            nachfrageTable.Columns.Add("n+1", typeof(double));
            nachfrageTable.Columns.Add("n+2", typeof(double));
            nachfrageTable.Columns.Add("n+3", typeof(double));
            nachfrageTable.Columns.Add("n+4", typeof(double));
            // The section is shown when the criterion is material, or when it is marked as having
            // no material effects and an explanation text exists; a "no material effects" mark
            // without any text produces no output at all.
            if (model.WesentlichkeitsKriterien["Nachfrage"].IsWesentlich || ((model.WesentlichkeitsKriterien["Nachfrage"].IsKeineWesentlichenAuswirkungen) && (!string.IsNullOrEmpty(model.WesentlichkeitsKriterien["Nachfrage"].EntscheidungText))))
            {
                // This branch takes precedence: if the criterion is marked as having no material
                // effects, only the fixed statement and the optional explanation are written and
                // none of the detailed answers below are rendered.
                if (model.WesentlichkeitsKriterien["Nachfrage"].IsKeineWesentlichenAuswirkungen)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen"));

                    AddParagraphEmpty(elements);
                    zeile = model.WesentlichkeitsKriterien["Nachfrage"].EntscheidungText;
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen nachfrageseitigen Auswirkungen."));

                    // The "Erläuterung" label and text follow only when the explanation is not the
                    // empty string.
                    if (zeile != string.Empty)
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                        elements.Add(DocxBodyElements.ErlText(zeile));
                    }
                }
                else
                {
                    // ### Investitionen ###
                    if (model.Investitionen.GetQuestion("INV_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // INV_OeffentlichText
                        if (model.Investitionen.GetQuestion("INV_OeffentlichText").IsEnabled)
                        {
                            zeile = model.Investitionen.GetQuestion("INV_OeffentlichText").Value;
                            // StringCheck decides whether the free text counts as content; when it
                            // fails, neither the heading nor the text is written.
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen auf die öffentlichen Investitionen"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }

                        // Investition Öffentlich
                        if (model.Investitionen.AusmassOeffentlich.IsEnabled)
                        {
                            // Investitionen receives the shared demand table together with the
                            // extent; it is called with true for the public extent and false for
                            // the private one.
                            Investitionen(nachfrageTable, model.Investitionen.AusmassOeffentlich, true);
                        }

                        // Investition Privat
                        if (model.Investitionen.AusmassPrivat.IsEnabled)
                        {
                            Investitionen(nachfrageTable, model.Investitionen.AusmassPrivat, false);
                        }
                    }

                    // ### Konsum ###
                    if (model.Konsum.GetQuestion("KON_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // KON_OeffentlichText
                        if (model.Konsum.GetQuestion("KON_OeffentlichText").IsEnabled)
                        {
                            zeile = model.Konsum.GetQuestion("KON_OeffentlichText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen auf den öffentlichen Konsum"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }

                        // Konsum Öffentlich
                        if (model.Konsum.AusmassOeffentlich.IsEnabled)
                        {
                            // A row is added only if at least one of the five years is nonzero;
                            // for example, values 0, 0, 5, 0, 0 produce a row, while all zeros
                            // produce none, so an all-zero extent never shows up in the table.
                            if ((model.Konsum.AusmassOeffentlich.Wert0 != 0M) || (model.Konsum.AusmassOeffentlich.Wert1 != 0M) || (model.Konsum.AusmassOeffentlich.Wert2 != 0M) || (model.Konsum.AusmassOeffentlich.Wert3 != 0M) || (model.Konsum.AusmassOeffentlich.Wert4 != 0))
                            {
                                // NewRow only creates a row with this table's schema; it becomes
                                // part of the table only through Rows.Add below.
                                var row = nachfrageTable.NewRow();
                                row[0] = "Konsum";
                                row[1] = "Öffentlich";
                                row[2] = model.Konsum.AusmassOeffentlich.Wert0;
                                row[3] = model.Konsum.AusmassOeffentlich.Wert1;
                                row[4] = model.Konsum.AusmassOeffentlich.Wert2;
                                row[5] = model.Konsum.AusmassOeffentlich.Wert3;
                                row[6] = model.Konsum.AusmassOeffentlich.Wert4;
                                nachfrageTable.Rows.Add(row);
                            }
                        }

                        // Konsum Privat
                        if (model.Konsum.AusmassPrivat.IsEnabled)
                        {
                            // Same rule as the public consumption row: the private row is kept
                            // only when any year's value differs from zero.
                            if ((model.Konsum.AusmassPrivat.Wert0 != 0M) || (model.Konsum.AusmassPrivat.Wert1 != 0M) || (model.Konsum.AusmassPrivat.Wert2 != 0M) || (model.Konsum.AusmassPrivat.Wert3 != 0M) || (model.Konsum.AusmassPrivat.Wert4 != 0))
                            {
                                var row = nachfrageTable.NewRow();
                                row[0] = "Konsum";
                                row[1] = "Privat";
                                row[2] = model.Konsum.AusmassPrivat.Wert0;
                                row[3] = model.Konsum.AusmassPrivat.Wert1;
                                row[4] = model.Konsum.AusmassPrivat.Wert2;
                                row[5] = model.Konsum.AusmassPrivat.Wert3;
                                row[6] = model.Konsum.AusmassPrivat.Wert4;
                                nachfrageTable.Rows.Add(row);
                            }
                        }
                    }

                    // ### Privat Investitionen ###
                    if (model.Investitionen.GetQuestion("INV_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // INV_PrivatText
                        if (model.Investitionen.GetQuestion("INV_PrivatText").IsEnabled)
                        {
                            zeile = model.Investitionen.GetQuestion("INV_PrivatText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen auf private Investitionen"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }

                    // ### Privat Konsum ###
                    if (model.Konsum.GetQuestion("KON_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // KON_PrivatText
                        if (model.Konsum.GetQuestion("KON_PrivatText").IsEnabled)
                        {
                            zeile = model.Konsum.GetQuestion("KON_PrivatText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen auf den privaten Konsum"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }

                    // ### Exporte ###
                    if (model.Exporte.GetQuestion("EX_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // EX_Beeinflussung
                        if (model.Exporte.GetQuestion("EX_Beeinflussung").IsEnabled)
                        {
                            zeile = model.Exporte.GetQuestion("EX_Beeinflussung").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nachfrageseitige Auswirkungen auf gesamtwirtschaftliche Exporte"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }

                        // Exporte Ausmaß
                        if (model.Exporte.Ausmass.IsEnabled)
                        {
                            // Export figures go into the table with an empty second column,
                            // because exports are not split into public and private.
                            if (model.Exporte.Ausmass.IsEnabled)
                            {
                                // As with consumption, an export row is only added when at least
                                // one of the five yearly values is nonzero.
                                if ((model.Exporte.Ausmass.Wert0 != 0M) || (model.Exporte.Ausmass.Wert1 != 0M) || (model.Exporte.Ausmass.Wert2 != 0M) || (model.Exporte.Ausmass.Wert3 != 0M) || (model.Exporte.Ausmass.Wert4 != 0M))
                                {
                                    var row = nachfrageTable.NewRow();
                                    row[0] = "Exporte";
                                    row[1] = string.Empty;
                                    row[2] = model.Exporte.Ausmass.Wert0;
                                    row[3] = model.Exporte.Ausmass.Wert1;
                                    row[4] = model.Exporte.Ausmass.Wert2;
                                    row[5] = model.Exporte.Ausmass.Wert3;
                                    row[6] = model.Exporte.Ausmass.Wert4;
                                    nachfrageTable.Rows.Add(row);
                                }
                            }
                        }
                    }

                    // The table and everything depending on it, including the macroeconomic
                    // effects, appear only if at least one investment, consumption or export row
                    // was collected; with no rows, GE_Auswirkungen is never shown.
                    if (nachfrageTable.Rows.Count > 0)
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.ErlText("Veränderung der Nachfrage"));
                        AddParagraphEmpty(elements);
                        // The table renderer is given the current fiscal year from the general
                        // data along with the collected rows.
                        elements.Add(RenderTableVeraenderungDerNachfrage(nachfrageTable, model.AllgemeineDaten.LaufendesFinanzjahr));

                        // The effects table needs both demand rows and a non-empty effects model;
                        // either one alone is not enough.
                        if (!model.IsEmptyGesamtwirtschaftlicheEffekte)
                        {
                            AddParagraphEmpty(elements);
                            elements.Add(DocxBodyElements.ErlText("Unter Verwendung der „WIFO-JOANNEUM Multiplikatoren 2014 bis 2020“ ergeben sich aufgrund der voraussichtlichen Nachfrageänderung folgende gesamtwirtschaftlichen Effekte:"));

                            AddParagraphEmpty(elements);
                            elements.Add(RenderTableGesamtwirtschaftlicheEffekte(model));

                            AddParagraphEmpty(elements);
                            elements.Add(DocxBodyElements.ErlText("*) Ein Teil der Nachfrage fließt über Importe an das Ausland ab."));

                            // The blank paragraph is added even when the following GE_Auswirkungen
                            // text fails StringCheck and is left out.
                            AddParagraphEmpty(elements);
                            zeile = model.GesamtwirtschaftlicheEffekte.GetQuestion("GE_Auswirkungen").Value;
                            if (StringCheck(zeile))
                            {
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }

                    // ### Auswirkungen auf den Arbeitsmarkt ###
                    if (model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannEntscheidung").Value.ToUpper() == "TRUE")
                    {
                        // AM_BeschaeftigungFrauMannAnzahlText
                        if (model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").IsEnabled)
                        {
                            var Zeile = model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").Value;
                            if (StringCheck(Zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.ErlText("Gesamtwirtschaftliche Effekte"));
                                elements.Add(DocxBodyElements.ErlText(Zeile));
                                AddParagraphEmpty(elements);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renders the supply-side section under the same gate as the demand section: material, or
        /// no material effects with an explanation. Capital, labour and factor-productivity texts
        /// follow in that order, each under its own decision answer, enabled flag and StringCheck.
        /// </summary>
        private static void RenderAngebot(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            string zeile;
            if (((model.WesentlichkeitsKriterien["Angebot"].IsWesentlich) || ((model.WesentlichkeitsKriterien["Angebot"].IsKeineWesentlichenAuswirkungen) && (!string.IsNullOrEmpty(model.WesentlichkeitsKriterien["Angebot"].EntscheidungText)))))
            {
                // As in the demand section, the "no material effects" flag takes precedence and
                // suppresses the three detailed texts below.
                if (model.WesentlichkeitsKriterien["Angebot"].IsKeineWesentlichenAuswirkungen)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Angebotsseitige Auswirkungen und Auswirkungen auf gesamtwirtschaftliche Rahmenbedingungen"));

                    AddParagraphEmpty(elements);
                    zeile = model.WesentlichkeitsKriterien["Angebot"].EntscheidungText;
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen angebotsseitigen Auswirkungen und Auswirkungen auf gesamtwirtschaftliche Rahmenbedingungen."));

                    // The explanation block is written only when the stored text differs from the
                    // empty string.
                    if (zeile != string.Empty)
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                        elements.Add(DocxBodyElements.ErlText(zeile));
                    }
                }
                else
                {
                    // ### Auswirkungen auf das gesamtwirtschaftliche Angebot ###
                    if (model.Kapital.GetQuestion("KA_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // KA_BeeinflussungText
                        if (model.Kapital.GetQuestion("KA_BeeinflussungText").IsEnabled)
                        {
                            zeile = model.Kapital.GetQuestion("KA_BeeinflussungText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Angebotsseitige Auswirkungen auf das gesamtwirtschaftliche Kapitalangebot bzw. die Kapitalnachfrage"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }

                    if (model.Arbeit.GetQuestion("AR_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // AR_BeeinflussungText
                        if (model.Arbeit.GetQuestion("AR_BeeinflussungText").IsEnabled)
                        {
                            zeile = model.Arbeit.GetQuestion("AR_BeeinflussungText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Angebotsseitige Auswirkungen auf das gesamtwirtschaftliche Arbeitsangebot bzw. die Arbeitsnachfrage"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }

                    if (model.Produktivitaetsfaktoren.GetQuestion("PF_Entscheidung").Value.ToUpper() == "TRUE")
                    {
                        // PF_BeeinflussungText
                        if (model.Produktivitaetsfaktoren.GetQuestion("PF_BeeinflussungText").IsEnabled)
                        {
                            zeile = model.Produktivitaetsfaktoren.GetQuestion("PF_BeeinflussungText").Value;
                            if (StringCheck(zeile))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Angebotsseitige Auswirkungen auf die Produktivität der Produktionsfaktoren"));
                                elements.Add(DocxBodyElements.ErlText(zeile));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renders the labour-market chapters only when the Vorhaben does not contain module "7000"
        /// and the labour-market part of the model holds data; either condition alone suppresses
        /// the whole heading and content.
        /// </summary>
        private static void RenderArbeitsmarkt(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            // ExistModuleInVorhaben is asked about module "7000"; a true result means this section
            // adds nothing here.
            var existModule = ExistModuleInVorhaben(model, "7000");
            if (!existModule)
            {
                if (!model.Arbeitsmarkt.IsEmpty)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Arbeitsmarkt via Objekt Modell"));
                    // RenderArbeitsmarktAlleKapitel is the same routine the public overload below
                    // uses, so both paths produce the same chapter content after this heading.
                    RenderArbeitsmarktAlleKapitel(elements, model);
                }
            }
        }
        /// <summary>
        /// Emits the location section from the SE_Beeinflussung text question, and only when the
        /// location-effects part exists, the question is enabled and its answer is neither null nor
        /// empty.
        /// </summary>
        private static void RenderStandortEffekte(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            if (model.StandortEffekteExists)
            {
                // The child with ID SE_Beeinflussung is looked up among the children and cast to
                // TextQuestion; the text comes from its Answer rather than from
                // GetQuestion().Value as in the other sections.
                var firstOrDefault = (TextQuestion)model.StandortEffekte.Children.FirstOrDefault(item => item.ID == "SE_Beeinflussung");
                if (firstOrDefault.IsEnabled)
                {
                    var zeile = firstOrDefault.Answer;
                    if (!string.IsNullOrEmpty(zeile))
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Wirtschaftsstandort"));
                        // The text is written through WFAParagraph with style "83ErlText" instead
                        // of through ErlText.
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", zeile));
                    }
                }
            }
        }
        /// <summary>
        /// Collects the trimmed free text and the non-empty rows of the detail table, then writes
        /// the section only if at least one of them has content. The table's caption and column
        /// headings come from the answer of the same table question.
        /// </summary>
        private static void RenderSonstigeAuswirkungen(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            // Starts as the empty string so that a missing text question, or one with a null
            // value, counts as no text in the checks below.
            var zeile = string.Empty;

            //Sonstige Auswirkungen
            var SoziApellTable = new DataTable();
            SoziApellTable.Columns.Add("Bezeichnung", typeof(string));
            SoziApellTable.Columns.Add("Anzahl", typeof(Int64));
            SoziApellTable.Columns.Add("Quelle", typeof(string));
            if (model.Sonstiges.SonstigeAuswirkungen_Txt != null)
            {
                if (model.Sonstiges.SonstigeAuswirkungen_Txt.Value != null)
                {
                    // Trimming means text made only of whitespace becomes empty and on its own
                    // does not trigger the section.
                    zeile = model.Sonstiges.SonstigeAuswirkungen_Txt.Value.ToString().Trim();
                }
            }
            if (model.Sonstiges.Sonstige_Auswirkungen_Tab != null)
            {
                // Rows whose detail reports IsEmpty are skipped, so a table containing only empty
                // details yields no rows and no table is rendered.
                for (int i = 0; i < model.Sonstiges.Sonstige_Auswirkungen_Tab.Details.Count; i++)
                {
                    if (!model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].IsEmpty)
                    {
                        var row = SoziApellTable.NewRow();
                        row["Bezeichnung"] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte1;
                        // The Anzahl column is typed Int64, so whatever Spalte2 holds is stored in
                        // a 64-bit integer column.
                        row["Anzahl"] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte2;
                        row["Quelle"] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte3;
                        SoziApellTable.Rows.Add(row);
                    }
                }
            }

            // Either non-empty text or at least one row is enough; for example, an empty text plus
            // one filled detail still gives the heading and the table without a text paragraph.
            if ((zeile != string.Empty) || (SoziApellTable.Rows.Count > 0))
            {
                // This section opens with a "09Abstand" clearance paragraph, where the other
                // sections begin with an empty paragraph.
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
                if (zeile != string.Empty)
                {
                    elements.Add(DocxBodyElements.ErlText(zeile));
                }

                #region Tabelle

                if (SoziApellTable.Rows.Count > 0)
                {
                    AddParagraphEmpty(elements);
                    // The caption is the table answer's Header after trimming, written in style
                    // "83ErlText" above the table.
                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Sonstiges.Sonstige_Auswirkungen_Tab.Answer.Header.Trim()));
                    AddParagraphEmpty(elements);
                    // The three column captions are taken from the answer's Spalte1 to Spalte3 and
                    // passed with the collected rows to the three-column table renderer.
                    var null_table = RenderTableFlexibleThreeColumn(SoziApellTable, model.Sonstiges.Sonstige_Auswirkungen_Tab.Answer.Spalte1, model.Sonstiges.Sonstige_Auswirkungen_Tab.Answer.Spalte2, model.Sonstiges.Sonstige_Auswirkungen_Tab.Answer.Spalte3);
                    elements.Add(null_table);
                }

                #endregion
            }
        }
        /// <summary>
        /// Public entry point that renders all labour-market chapters without the heading or the
        /// module-"7000" check used by the private overload, and appends them directly to a Word
        /// Body.
        /// </summary>
        public static void RenderArbeitsmarkt(Body b, MakrooekonomieModel model)
        {
            var elements = new List<OpenXmlElement>();
            RenderArbeitsmarktAlleKapitel(elements, model);
            // Elements are appended in the order they were rendered, so their order in the body
            // matches the list.
            foreach (OpenXmlElement OpenXmlElement in elements)
            {
                b.Append(OpenXmlElement);
            }
            var renderService = new RenderService();
            // The cell adjustment runs on the body after everything has been appended, so the
            // tables just added are included in what it processes; calling it before the loop
            // would leave them out.
            renderService.TabellenzellenMinusJustieren(b);
        }
    }
}
