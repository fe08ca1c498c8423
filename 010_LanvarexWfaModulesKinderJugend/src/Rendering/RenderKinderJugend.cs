/*
 * Turns the children-and-youth questionnaire held in a KinderJugendModel into a list of Word body
 * elements, or leaves the list empty when no answer calls for output. GetDocumentParts is the
 * single entry point. It casts the model's root page, stores four of its sub-pages in static
 * fields, decides from the answers whether the module shows at all, and only then calls
 * RenderModule. RenderModule writes the module heading and calls four section renderers in a fixed
 * order. Each renderer reads its sub-page from those static fields and appends paragraphs, spacers
 * and tables to the shared list, using getAnswerById, IsEmpty and getFlexibleThreeColumnDataTable
 * to read answers and tables.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Models;
using Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvarex.Wfa.Modules.KinderJugend.Rendering
{
    /// <summary>
    /// The class holds no instance data. Every call works through the static page fields below, so
    /// those fields always reflect whichever GetDocumentParts call assigned them last.
    /// </summary>
    public static class RenderKinderJugend
    {
        /// <summary>
        /// These hold the root page of the current model and its sub-pages at indices 1 to 4.
        /// GetDocumentParts assigns them before any render method reads them, and every render
        /// method depends on that order.
        /// </summary>
        private static Page root;
        private static SchutzFoerdBetr schutzfoerdBetr;
        private static Versorgung versorgung;
        private static ZukunftssicherungWes zukunftWes;
        private static SonstigeWesentlicheAuswirkungen sonstigeWes;
        
        /// <summary>
        /// Returns a one-element array whose single list is either empty or filled with the whole
        /// module. The list stays empty when the model's data is not a page with exactly six
        /// sub-pages, or when none of the four page checks below finds content. The checks mirror
        /// the conditions inside the section renderers, so a condition changed in one place should
        /// be changed in the other; otherwise the module heading and its sections fall out of step.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, KinderJugendModel model)
        {
            // A non-Page Data value throws InvalidCastException here. A null Data yields null and
            // takes the early return below.
            root = (Page)model.Data;
            List<OpenXmlElement>[] documentParts = new List<OpenXmlElement>[1] { new List<OpenXmlElement>() };
            bool showModule = false;

            // The sub-pages are taken by position, so the questionnaire must list them in this
            // fixed order. A page of another type at any of these indices throws
            // InvalidCastException.
            if (root != null && root.SubPages.Count == 6)
            {
                schutzfoerdBetr = (SchutzFoerdBetr)root.SubPages[1];
                versorgung = (Versorgung)root.SubPages[2];
                zukunftWes = (ZukunftssicherungWes)root.SubPages[3];
                sonstigeWes = (SonstigeWesentlicheAuswirkungen)root.SubPages[4];
            }
            else
            {
                // Nothing is rendered on this path, and the static page fields are left as they
                // were.
                return documentParts;
            }
            
            #region PÜ
            //Page 1
            string Pü_schutzfoerdBetr_Wes = getAnswerById(schutzfoerdBetr.Children, "Schutz_Foerderung_Betreu_Wes");
            // Answers are compared after ToLower, so the capitalisation of the stored choice does
            // not matter. Any other value, including the empty string that getAnswerById returns
            // for a missing question, leaves showModule unchanged for this page.
            if (Pü_schutzfoerdBetr_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                if (!string.IsNullOrWhiteSpace(getAnswerById(schutzfoerdBetr.Children, "Schutz_Foerderung_Betreu_Txt")))
                    showModule = true;
            }
            else if (Pü_schutzfoerdBetr_Wes.ToLower() == "wesentliche auswirkungen")
            {
                // A significant choice makes the module visible without checking whether the
                // nested sub-pages hold any text.
                showModule = true;
            }

            //Page 2
            string Pü_versorgung_Wes = getAnswerById(versorgung.Children, "Versorgung_Wes");
            if (Pü_versorgung_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                if (!string.IsNullOrWhiteSpace(getAnswerById(versorgung.Children, "Versorgung_Txt")))
                    showModule = true;
            }
            else if (Pü_versorgung_Wes.ToLower() == "wesentliche auswirkungen")
            {
                showModule = true;
            }

            //Page 3
            string pü_zukunftWes_Wes = getAnswerById(zukunftWes.Children, "Zukunftssicherung_Wes");
            if (pü_zukunftWes_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                if (!string.IsNullOrWhiteSpace(getAnswerById(zukunftWes.Children, "ZukunftssicherungWes_Txt")))
                    showModule = true;
            }
            else if (pü_zukunftWes_Wes.ToLower() == "wesentliche auswirkungen")
            {
                showModule = true;
            }

            //Page 4
            if (!string.IsNullOrWhiteSpace(getAnswerById(sonstigeWes.Children, "Sonstige_Auswirkungen_Txt")))
            {
                showModule = true;
            }

            // IsEmpty treats a null table as empty, so a null result here never makes the module
            // visible.
            FlexibleThreeColumnTable sonstigeTable = (FlexibleThreeColumnTable)sonstigeWes.GetQuestion("Sonstige_Auswirkungen_Tab");
            if (!IsEmpty(sonstigeTable, true, true, true))
            {
                showModule = true;
            }
            #endregion

            // showModule is only ever set to true, so content on any single page is enough to
            // render the module.
            if (showModule)
            {
                RenderModule(documentParts[0], model);
            }
            return documentParts; 
        }

        /// <summary>
        /// Appends the module heading and a spacer once, then the four sections in questionnaire
        /// order. Each section decides on its own whether it writes anything.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, KinderJugendModel model)
        {
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Auswirkungen auf Kinder und Jugend"));
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            RenderSchutzfoerderungsbetrag(elements, model);
            RenderVersorgung(elements, model);
            RenderZukunftssicherung(elements, model);
            RenderSonstigeAuswirkungen(elements, model);
        }
        
        /// <summary>
        /// Writes the first page. For the non-significant choice, it writes a fixed statement plus
        /// the explanation, but only when the explanation is filled in. For the significant choice,
        /// it expects exactly two sub-pages, SchutzFoerderung first and Betreuung second, and
        /// writes nothing when the count differs.
        /// </summary>
        private static void RenderSchutzfoerderungsbetrag(List<OpenXmlElement> elements, KinderJugendModel model)
        {
            //Page 1
            string Pü_Wes = getAnswerById(schutzfoerdBetr.Children, "Schutz_Foerderung_Betreu_Wes");
            if (Pü_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                string Pü_Txt = getAnswerById(schutzfoerdBetr.Children, "Schutz_Foerderung_Betreu_Txt");
                if (!string.IsNullOrWhiteSpace(Pü_Txt))
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Schutz und Förderung der Entwicklung und Gesundheit von Kindern"));
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf den Schutz und Förderung der Entwicklung und Gesundheit von Kindern."));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // The label and the explanation are separate paragraphs, followed by a single
                    // spacer.
                    elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                    elements.Add(DocxBodyElements.ErlText(Pü_Txt));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (Pü_Wes.ToLower() == "wesentliche auswirkungen")
            {
                if (schutzfoerdBetr.SubPages.Count == 2)
                {
                    SchutzFoerderung Pü_SchutzFoerderung = (SchutzFoerderung)schutzfoerdBetr.SubPages[0];
                    Betreuung Pü_Betreuung = (Betreuung)schutzfoerdBetr.SubPages[1];

                    TextMultipleSelectionQuestionTextTopWithMaster Pü_Gefaehrdungsrisiko_Mfa = (TextMultipleSelectionQuestionTextTopWithMaster)Pü_SchutzFoerderung.GetQuestion("Gefaehrdungsrisiko_Mfa");
                    // The first three options of the multiple-choice question steer this block.
                    // When the third option is selected, nothing from the SchutzFoerderung
                    // sub-page is written. Otherwise, the first and second options each unlock
                    // their own text, and the table is checked either way. ElementAt(2) needs at
                    // least three possible answers or it throws.
                    if (!Pü_Gefaehrdungsrisiko_Mfa.PossibleAnswers.ElementAt(2).IsSelected)
                    {
                        if (Pü_Gefaehrdungsrisiko_Mfa.PossibleAnswers.ElementAt(0).IsSelected)
                        {
                            string Pü_Gefaehrdungsrisiko_Txt = getAnswerById(Pü_SchutzFoerderung.Children, "Gefaehrdungsrisiko_Txt");
                            if (!string.IsNullOrWhiteSpace(Pü_Gefaehrdungsrisiko_Txt))
                            {
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf das Risiko von Kindern, körperlich oder seelisch verletzt zu werden oder auf sonstige Art körperlich, psychisch oder an der Gesundheit Schaden zu nehmen"));
                                elements.Add(DocxBodyElements.ErlText(Pü_Gefaehrdungsrisiko_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }

                        if (Pü_Gefaehrdungsrisiko_Mfa.PossibleAnswers.ElementAt(1).IsSelected)
                        {
                            string Pü_Foerderung_Txt = getAnswerById(Pü_SchutzFoerderung.Children, "Foerderung_Txt");
                            if (!string.IsNullOrWhiteSpace(Pü_Foerderung_Txt))
                            {
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die aktive Förderung der Gesundheit und Entwicklung von Kindern"));
                                elements.Add(DocxBodyElements.ErlText(Pü_Foerderung_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }

                        // First throws InvalidOperationException when no child has this ID, so the
                        // table must exist on the sub-page even when it is left blank.
                        FlexibleThreeColumnTable Pü_Gefaehrdungsrisiko_Tab = (FlexibleThreeColumnTable)Pü_SchutzFoerderung.Children.Where(x => x.ID == "Gefaehrdungsrisiko_Tab").First();
                        if (!IsEmpty(Pü_Gefaehrdungsrisiko_Tab, true, true, true))
                        {
                            // The header is written only when the table passes IsEmpty, so a
                            // caption never appears above a blank table. Header must not be null
                            // here, since Trim is called on it.
                            string Pü_Header_Txt= Pü_Gefaehrdungsrisiko_Tab.Header.Trim();
                            if (Pü_Header_Txt != "")
                            {
                                elements.Add(DocxBodyElements.ErlText(Pü_Header_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }

                            // Rows.Count is checked again because the emptiness test and the row
                            // filter are written separately. Only rows kept by
                            // getFlexibleThreeColumnDataTable reach the Word table.
                            var table = getFlexibleThreeColumnDataTable(Pü_Gefaehrdungsrisiko_Tab);
                            if (table.Rows.Count > 0)
                            {
                                elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(table, Pü_Gefaehrdungsrisiko_Tab.Spalte1, Pü_Gefaehrdungsrisiko_Tab.Spalte2, Pü_Gefaehrdungsrisiko_Tab.Spalte3));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }
                    }

                    TextMultipleSelectionQuestionTextTopWithMaster Pü_Betreuungssituation_Mfa = (TextMultipleSelectionQuestionTextTopWithMaster)Pü_Betreuung.GetQuestion("Betreuungssituation_Mfa");
                    // showGroupHeader starts true and is cleared only when a text block or table
                    // rows are actually written. The fallback below therefore appears when the
                    // third option is selected, when no selected option has text, or when the
                    // table yields no rows. For example, the first option selected with blank text
                    // and an empty table leaves it true. A non-empty table header on its own does
                    // not clear it.
                    bool showGroupHeader = true;
                    if (!Pü_Betreuungssituation_Mfa.PossibleAnswers.ElementAt(2).IsSelected)
                    {
                        if (Pü_Betreuungssituation_Mfa.PossibleAnswers.ElementAt(0).IsSelected)
                        {
                            string Pü_Betreuung_Txt = getAnswerById(Pü_Betreuung.Children, "Betreuung_Txt");
                            if (!string.IsNullOrWhiteSpace(Pü_Betreuung_Txt))
                            {
                                showGroupHeader = false;
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Betreuung von Kindern"));
                                elements.Add(DocxBodyElements.ErlText(Pü_Betreuung_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }

                        if (Pü_Betreuungssituation_Mfa.PossibleAnswers.ElementAt(1).IsSelected)
                        {
                            string Pü_Zugang_Txt = getAnswerById(Pü_Betreuung.Children, "Zugang_Txt");
                            if (!string.IsNullOrWhiteSpace(Pü_Zugang_Txt))
                            {
                                showGroupHeader = false;
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Zugang von Kindern zu Bildung und das Erreichen eines Bildungsziels"));
                                elements.Add(DocxBodyElements.ErlText(Pü_Zugang_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }

                        // This follows the same shape as the SchutzFoerderung table, except that
                        // only written rows clear showGroupHeader.
                        FlexibleThreeColumnTable Pü_Betreuungssituation_Tab = (FlexibleThreeColumnTable)Pü_Betreuung.Children.Where(x => x.ID == "Betreuungssituation_Tab").First();
                        if (!IsEmpty(Pü_Betreuungssituation_Tab, true, true, true))
                        {
                            string Pü_Header_Txt = Pü_Betreuungssituation_Tab.Header.Trim();
                            if (Pü_Header_Txt != "")
                            {
                                elements.Add(DocxBodyElements.ErlText(Pü_Header_Txt));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }

                            var table = getFlexibleThreeColumnDataTable(Pü_Betreuungssituation_Tab);
                            if (table.Rows.Count > 0)
                            {
                                showGroupHeader = false;
                                elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(table, Pü_Betreuungssituation_Tab.Spalte1, Pü_Betreuungssituation_Tab.Spalte2, Pü_Betreuungssituation_Tab.Spalte3));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }
                    }

                    // Writes a combined heading and a fixed statement in place of the detailed
                    // blocks, so this sub-page always contributes something when its parent choice
                    // is significant.
                    if (showGroupHeader)
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Betreuung und Bildung von Kindern"));
                        elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Betreuung und Bildung von Kindern."));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the second page, using the same two-way choice as the first page. For the
        /// significant choice, it expects exactly one sub-page, UnterhaltKosten. Unlike the first
        /// page, no option suppresses the block and there is no fallback statement.
        /// </summary>
        private static void RenderVersorgung(List<OpenXmlElement> elements, KinderJugendModel model)
        {
            //Page2
            string PP_Wes = getAnswerById(versorgung.Children, "Versorgung_Wes");
            if (PP_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                string PP_Txt = getAnswerById(versorgung.Children, "Versorgung_Txt");
                if (!string.IsNullOrWhiteSpace(PP_Txt))
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Unterhaltsversorgung und Kinderkosten"));
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Unterhaltsversorgung und Kinderkosten."));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    
                    elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                    elements.Add(DocxBodyElements.ErlText(PP_Txt));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (PP_Wes.ToLower() == "wesentliche auswirkungen")
            {
                if (versorgung.SubPages.Count == 1)
                {
                    UnterhaltKosten PP_UnterhaltKosten = (UnterhaltKosten)versorgung.SubPages[0];

                    TextMultipleSelectionQuestionTextTop PP_Unterhalt_Kinderkosten_Mfa = (TextMultipleSelectionQuestionTextTop)PP_UnterhaltKosten.GetQuestion("Unterhalt_Kinderkosten_Mfa");
                    // Indexing PossibleAnswers with [0] and [1] needs at least two answers. Each
                    // selected option writes its text only when that text is not blank, and the
                    // table below is checked regardless of the selection.
                    if (PP_Unterhalt_Kinderkosten_Mfa.PossibleAnswers[0].IsSelected)
                    {
                        string PP_Unterhalt_Txt = getAnswerById(PP_UnterhaltKosten.Children, "Unterhalt_Txt");
                        if (!string.IsNullOrWhiteSpace(PP_Unterhalt_Txt))
                        {
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Deckung des Unterhaltbedarfs"));
                            elements.Add(DocxBodyElements.ErlText(PP_Unterhalt_Txt));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                    }

                    if (PP_Unterhalt_Kinderkosten_Mfa.PossibleAnswers[1].IsSelected)
                    {
                        string PP_Kinderkosten_Txt = getAnswerById(PP_UnterhaltKosten.Children, "Kinderkosten_Txt");
                        if (!string.IsNullOrWhiteSpace(PP_Kinderkosten_Txt))
                        {
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Kinderkosten sowie auf den Ausgleich von Kinderkosten"));
                            elements.Add(DocxBodyElements.ErlText(PP_Kinderkosten_Txt));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                    }

                    // As on the first page, First throws when the table child is missing.
                    FlexibleThreeColumnTable PP_UnterhaltKostenTable = (FlexibleThreeColumnTable)PP_UnterhaltKosten.Children.Where(x => x.ID == "Unterhalt_Kinderkosten_Tab").First();
                    if (!IsEmpty(PP_UnterhaltKostenTable, true, true, true))
                    {
                        string PP_Header_Txt = PP_UnterhaltKostenTable.Header.Trim();
                        if (PP_Header_Txt != "")
                        {
                            elements.Add(DocxBodyElements.ErlText(PP_Header_Txt));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }

                        var table = getFlexibleThreeColumnDataTable(PP_UnterhaltKostenTable);
                        if (table.Rows.Count > 0)
                        {
                            elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(table, PP_UnterhaltKostenTable.Spalte1, PP_UnterhaltKostenTable.Spalte2, PP_UnterhaltKostenTable.Spalte3));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the third page. Its non-significant branch adds a spacer between heading and
        /// statement, which the other pages do not. The significant branch reads a single free text
        /// from the only sub-page.
        /// </summary>
        private static void RenderZukunftssicherung(List<OpenXmlElement> elements, KinderJugendModel model)
        {
            //Page 3
            string pü_zukunftWes_Wes = getAnswerById(zukunftWes.Children, "Zukunftssicherung_Wes");
            if (pü_zukunftWes_Wes.ToLower() == "keine wesentlichen auswirkungen")
            {
                string pü_zukunftWes_Txt = getAnswerById(zukunftWes.Children, "ZukunftssicherungWes_Txt");
                if (!string.IsNullOrWhiteSpace(pü_zukunftWes_Txt))
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Zukunftssicherung junger Menschen und künftiger Generationen"));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Zukunftssicherung junger Menschen und künftiger Generationen."));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                    elements.Add(DocxBodyElements.ErlText(pü_zukunftWes_Txt));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (pü_zukunftWes_Wes.ToLower() == "wesentliche auswirkungen")
            {
                // The significant case writes the section subheading followed by the free text.
                if (zukunftWes.SubPages.Count == 1)
                {
                    // The cast throws InvalidCastException when the single sub-page is not a
                    // Zukunftssicherung page.
                    Zukunftssicherung childPage = (Zukunftssicherung)zukunftWes.SubPages[0];

                    string Txt = getAnswerById(childPage.Children, "Zukunftssicherung_Txt");
                    if (!string.IsNullOrWhiteSpace(Txt))
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Zukunftssicherung junger Menschen und künftiger Generationen"));
                        elements.Add(DocxBodyElements.ErlText(Txt));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the fourth page, which has no choice question. The heading appears when either
        /// the free text or the table has content, followed by the text and then the table.
        /// </summary>
        private static void RenderSonstigeAuswirkungen(List<OpenXmlElement> elements, KinderJugendModel model)
        {            
            string AüV_sonstAuswirkungen_Txt = getAnswerById(sonstigeWes.Children, "Sonstige_Auswirkungen_Txt");
            FlexibleThreeColumnTable sonstTable = (FlexibleThreeColumnTable)sonstigeWes.GetQuestion("Sonstige_Auswirkungen_Tab");
            // Despite its name, showSonstTable is true when the table is empty, and
            // showSonstTxtField is true when the text is blank. The conditions below negate both.
            bool showSonstTable = IsEmpty(sonstTable, true, true, true);
            bool showSonstTxtField = string.IsNullOrWhiteSpace(AüV_sonstAuswirkungen_Txt);
            // For example, blank text plus a table with one row holding 3 in its middle cell gives
            // true and false, so the heading is written and only the table follows.
            if (!showSonstTxtField || !showSonstTable)
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            if (!showSonstTxtField)
            {
                elements.Add(DocxBodyElements.ErlText(AüV_sonstAuswirkungen_Txt));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            if (!showSonstTable)
            {
                // Unlike the other pages, the table header is written only when the table keeps at
                // least one row. The header reuses the free-text variable after that text has
                // already been written.
                var table = getFlexibleThreeColumnDataTable(sonstTable);
                if (table.Rows.Count > 0)
                {
                    AüV_sonstAuswirkungen_Txt = sonstTable.Header.Trim();
                    if (AüV_sonstAuswirkungen_Txt != "")
                    {
                        elements.Add(DocxBodyElements.ErlText(AüV_sonstAuswirkungen_Txt));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                    
                    elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(table, sonstTable.Spalte1, sonstTable.Spalte2, sonstTable.Spalte3));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }
        
        /// <summary>
        /// Copies the answer rows of a three-column table into a DataTable with a text column, a
        /// long column and a text column, keeping row order. A row is skipped when both text cells
        /// are blank or whitespace and the middle value is zero. Spalte2 must be convertible to
        /// long when assigned to the middle column.
        /// </summary>
        private static System.Data.DataTable getFlexibleThreeColumnDataTable(FlexibleThreeColumnTable table)
        {
            System.Data.DataTable tab = new System.Data.DataTable();
            tab.Columns.Add("Gruppe", typeof(string));
            tab.Columns.Add("Anzahl", typeof(long));
            tab.Columns.Add("Quelle", typeof(string));

            foreach (FlexibleThreeColumnDetailAnswer item in table.Details)
            {
                var addItem = false;
                // A non-blank first or third cell keeps the row, as does the non-zero check below.
                // For example, ("", 0, " ") is dropped and ("", 5, "") is kept.
                if (!string.IsNullOrWhiteSpace(item.Spalte1) || !string.IsNullOrWhiteSpace(item.Spalte3))
                {
                    addItem = true;
                }

                if (item.Spalte2 != 0)
                {
                    addItem = true;
                }

                if (addItem)
                {
                    System.Data.DataRow newrow = tab.NewRow();
                    newrow[0] = item.Spalte1;
                    newrow[1] = item.Spalte2;
                    newrow[2] = item.Spalte3;

                    tab.Rows.Add(newrow);
                }
            }

            return tab;
        }

        /// <summary>
        /// Reports whether a table holds no content in the columns selected by the three flags;
        /// every caller passes true for all three. A null table, or one with no detail rows, counts
        /// as empty. The loop does not stop at the first filled cell, but the result is the same.
        /// </summary>
        private static bool IsEmpty(FlexibleThreeColumnTable tab, bool col1, bool col2, bool col3)
        {
            bool isEmpty = true;
            if (tab == null) { return true; }
            else
            {
                foreach (FlexibleThreeColumnDetailAnswer item in tab.Details)
                {
                    if (col1)
                    {
                        if (item.Spalte1 != null && item.Spalte1.ToString().Trim() != "")
                            isEmpty = false;
                    }

                    if (col2)
                    {
                        // The middle cell counts as empty only when its trimmed string form is
                        // exactly "0". For example, 0 is empty and 12 is not.
                        if (item.Spalte2.ToString().Trim() != "0")
                            isEmpty = false;
                    }

                    if (col3)
                    {
                        if (item.Spalte3 != null && item.Spalte3.ToString().Trim() != "")
                            isEmpty = false;
                    }
                }

                return isEmpty;
            }
        }

        /// <summary>
        /// Returns the Value of the first element whose ID matches exactly, ignoring later
        /// duplicates, or an empty string when none matches. Callers compare or whitespace-test the
        /// result rather than checking it for null.
        /// </summary>
        private static string getAnswerById(IEnumerable<IElement> questions, string ID)
        {
            IEnumerable<IElement> questionColl = questions.Where(x => x.ID == ID);
            // Count() enumerates the filtered sequence, and First() enumerates it again to fetch
            // the match.
            if (questionColl.Count() > 0)
                return questionColl.First().Value;
            else
                return string.Empty;
        }
    }
}
