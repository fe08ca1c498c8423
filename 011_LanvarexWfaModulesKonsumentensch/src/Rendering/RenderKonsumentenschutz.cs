/*
 * Builds the Word body elements for the consumer-protection part of a document from a
 * questionnaire page tree. GetDocumentParts reads the root page and caches four of its sub-pages
 * in static fields. It then checks their significance answers, free texts and tables, and only if
 * something is worth printing does it call RenderModule. RenderModule emits a heading and then the
 * four section renderers in fixed order. Each renderer reads the cached pages again and appends
 * paragraphs and tables built by DocxBodyElements, or a hand-assembled WordprocessingML table for
 * the financial figures; all render methods therefore depend on GetDocumentParts having set the
 * static fields first.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using Position = Lanvarex.Wfa.Modules.Konsumentenschutz.Models.Position;
using WfaParagraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using WfaRun = DocumentFormat.OpenXml.Wordprocessing.Run;
using WfaRunProperties = DocumentFormat.OpenXml.Wordprocessing.RunProperties;
using WfaText = DocumentFormat.OpenXml.Wordprocessing.Text;
using System.Text;
using System.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;


namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Rendering
{
	/// <summary>
	/// Static class whose methods share state only through the static page fields below, which
	/// GetDocumentParts overwrites on every call that finds six sub-pages.
	/// </summary>
	public static class RenderKonsumentenschutz
	{
        /// <summary>
        /// Root questionnaire page cast from model.Data; rendering only proceeds when its SubPages
        /// list has exactly six entries.
        /// </summary>
        private static WfaModuleBase.Models.Questionnaire.Page root;
        /// <summary>
        /// Sub-page at index 1 of root, cast to Verhaeltnis; read by RenderVerhaeltnis and by the
        /// significance check in GetDocumentParts.
        /// </summary>
        private static Verhaeltnis verhaeltnis;
        /// <summary>
        /// Sub-page at index 2 of root, cast to FinanzielleAuswirkungen; read by
        /// RenderFinanzielleAuswirkungen.
        /// </summary>
        private static FinanzielleAuswirkungen finAuswirkungen;
        /// <summary>
        /// Sub-page at index 3 of root, cast to GesundheitSicherheit; read by
        /// RenderGesundheitSicherheit.
        /// </summary>
        private static GesundheitSicherheit gesundSicherheit;
        /// <summary>
        /// Sub-page at index 4 of root, cast to SonstigeWesentlicheAuswirkungen; read by
        /// RenderSonstigeAuswirkungen.
        /// </summary>
        private static SonstigeWesentlicheAuswirkungen sonstigeWes;

        /// <summary>
        /// Returns a one-element array whose list holds the module's elements in document order.
        /// The list is empty when model.Data is null, when the root does not have exactly six
        /// sub-pages, when no section passes the checks below, or when rendering produced nothing
        /// beyond the module heading.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, KonsumentenschutzModel model)
		{
            root = (WfaModuleBase.Models.Questionnaire.Page)model.Data;
            // Set to true as soon as any of the four section checks below finds something
            // RenderModule could print; it is never reset to false.
            bool wesentlich = false;

            // Index 0 is filled before any check, so every return path hands back a usable,
            // possibly empty, list.
            List<OpenXmlElement>[] result = new List<OpenXmlElement>[1];
            result[0] = new List<OpenXmlElement>();

            root = (WfaModuleBase.Models.Questionnaire.Page)model.Data;
            // Sub-pages 0 and 5 are not cached. The casts assume this fixed page order and throw
            // InvalidCastException if a sub-page at indices 1 to 4 has a different type.
            if (root != null && root.SubPages.Count == 6)
            {
                verhaeltnis = (Verhaeltnis)root.SubPages[1];
                finAuswirkungen = (FinanzielleAuswirkungen)root.SubPages[2];
                gesundSicherheit = (GesundheitSicherheit)root.SubPages[3];
                sonstigeWes = (SonstigeWesentlicheAuswirkungen)root.SubPages[4];
            }
            else
            {
                // On this path the static fields keep whatever an earlier call stored, but none of
                // the render methods is reached.
                return result;
            }

            // The relationship section counts when marked significant. It also counts when marked
            // not significant but given an explanation in Verhaeltnis_Txt, because
            // AddUnwesentlicheAuswirkungen prints only in that case.
            string verhaeltnisWes = getWesentlichkeitById(verhaeltnis.Children, @"Verhaeltnis_Wes").ToLower();
            if (verhaeltnisWes == "keine wesentlichen auswirkungen" &&
                !string.IsNullOrWhiteSpace(getAnswerById(verhaeltnis.Children, @"Verhaeltnis_Txt")))
                wesentlich = true;
            else if (verhaeltnisWes == "wesentliche auswirkungen")
                wesentlich = true;
            
            // The financial section counts for either recognised phrase, even "keine wesentlichen
            // auswirkungen" without any explanation. An answer matching neither phrase, such as an
            // empty one, leaves the flag as it was.
            string finWes = getWesentlichkeitById(finAuswirkungen.Children, @"Finanzielle_Auswirkungen_Wes").ToLower();
            if (finWes == "keine wesentlichen auswirkungen")
                wesentlich = true;
            else if (finWes == "wesentliche auswirkungen")
                wesentlich = true;

            // Same rule as the financial section: either recognised phrase marks the health and
            // safety section as worth rendering.
            string gesWes = getWesentlichkeitById(gesundSicherheit.Children, @"Gesundheit_Sicherheit_Wes").ToLower();
            if (gesWes == "keine wesentlichen auswirkungen")
                wesentlich = true;
            else if (gesWes == "wesentliche auswirkungen")
                wesentlich = true;

            // The other-effects section has no significance question. It counts when its free text
            // is non-blank or when its three-column table has any filled cell.
            string sonstWes = getAnswerById(sonstigeWes.Children, @"Sonstige_Auswirkungen_Txt");
            FlexibleThreeColumnTable sonstTab = (FlexibleThreeColumnTable)sonstigeWes.GetQuestion(@"Sonstige_Auswirkungen_Tab");
            if (!IsEmpty(sonstTab, true, true, true) || !string.IsNullOrWhiteSpace(sonstWes))
                wesentlich = true;
            
            // RenderModule writes into result[0] directly, so the list returned below is the one
            // filled here.
            if(wesentlich)
                RenderModule(result[0], model);

            // RenderModule always adds the module heading and one spacer first, so exactly 2
            // elements means no section added content. For example, a financial answer of "keine
            // wesentlichen auswirkungen" with no explanation sets wesentlich but prints nothing.
            // Clearing avoids a heading with no body.
            if (result[0].Count() == 2)
            {
                result[0].Clear();
            }

            return result;
        }

        /// <summary>
        /// Adds the module heading and a spacer, then calls the four section renderers in their
        /// fixed document order. Each section decides on its own whether to emit anything, reading
        /// the static fields set by GetDocumentParts.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, KonsumentenschutzModel model)
        {
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Konsumentenschutzpolitische Auswirkungen"));
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            RenderVerhaeltnis(elements, model);
            RenderFinanzielleAuswirkungen(elements, model);
            RenderGesundheitSicherheit(elements, model);
            RenderSonstigeAuswirkungen(elements, model);

        }

        /// <summary>
        /// Renders the other-effects section: one sub-heading if the text or the table has content,
        /// then the text, then the optional table header and the table.
        /// </summary>
        private static void RenderSonstigeAuswirkungen(List<OpenXmlElement> elements, KonsumentenschutzModel model)
        {
            string sonstWes = getAnswerById(sonstigeWes.Children, @"Sonstige_Auswirkungen_Txt");
            FlexibleThreeColumnTable sonstTab = (FlexibleThreeColumnTable)sonstigeWes.GetQuestion(@"Sonstige_Auswirkungen_Tab");

            // All three columns are checked, so a row counts as filled when column 1 or 3 has text
            // or column 2 is anything other than 0.
            bool isEmptyTab = IsEmpty(sonstTab, true, true, true);
            bool isEmptyTxt = string.IsNullOrWhiteSpace(sonstWes);

            // The sub-heading is emitted once, whether content comes from the text, the table or
            // both.
            if (!isEmptyTxt || !isEmptyTab)
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            if (!isEmptyTxt)
            {
                elements.Add(DocxBodyElements.ErlText(sonstWes));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }
			
			// Only rows with content are copied into the DataTable, so rows the user left blank do
			// not appear in the printed table.
			if (!isEmptyTab)
            {
                DataTable dtSonst = getFlexibleThreeColumnDataTable(sonstTab);
                if (dtSonst.Rows.Count > 0)
                {
                    // The sonstWes variable is reused for the table's own header text. The trimmed
                    // header is printed above the table only when non-empty.
                    sonstWes = sonstTab.Header.Trim();
                    if (sonstWes != "")
                    {
                        elements.Add(DocxBodyElements.ErlText(sonstWes));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                    elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(dtSonst, sonstTab.Spalte1, sonstTab.Spalte2, sonstTab.Spalte3));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }

        /// <summary>
        /// Renders the health and safety section. A "not significant" answer goes through
        /// AddUnwesentlicheAuswirkungen. A "significant" answer prints a sub-heading, the detail
        /// text and the detail table from the first sub-page. Any other answer adds nothing.
        /// </summary>
        private static void RenderGesundheitSicherheit(List<OpenXmlElement> elements, KonsumentenschutzModel model)
        {
            string gesWes = getWesentlichkeitById(gesundSicherheit.Children, @"Gesundheit_Sicherheit_Wes").ToLower();
            // The lower-casing also lets a stored answer that differs from the resource text only
            // in letter case still match.
            if (gesWes == "keine wesentlichen auswirkungen")
            {
                AddUnwesentlicheAuswirkungen(elements, gesundSicherheit.Children, @"Das Vorhaben hat keine wesentlichen Auswirkungen auf Gesundheit und Sicherheit der Verbraucherinnen/Verbraucher.", @"Gesundheit_Sicherheit_Txt", @"Auswirkungen auf Gesundheit und Sicherheit der Verbraucherinnen/Verbraucher");
            }
            else if (gesWes == "wesentliche auswirkungen")
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Gesundheit und Sicherheit der Verbraucherinnen/Verbraucher"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                // Sub-page 0 of the health page holds the detail text and table; the cast throws
                // if it is a different page type.
                Gesundheit gesAuswirkungen = (Gesundheit)gesundSicherheit.SubPages[0];

                // GetAnswer returns an object. It is printed only when it is non-null and its
                // ToString form is non-blank.
                object answerTxt = gesAuswirkungen.GetQuestion(@"Gesundheit_Txt").GetAnswer();
                if (answerTxt != null && !string.IsNullOrWhiteSpace(answerTxt.ToString()))
                {
                    elements.Add(DocxBodyElements.ErlText(answerTxt.ToString()));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }

                FlexibleThreeColumnTable tab = (FlexibleThreeColumnTable)gesAuswirkungen.GetQuestion(@"Gesundheit_Tab");
                // No IsEmpty check is made here, unlike the other sections. The Details count and
                // the row filter in getFlexibleThreeColumnDataTable alone decide whether the table
                // appears.
                if (tab.Details != null && tab.Details.Count > 0)
                {
                    DataTable dt = getFlexibleThreeColumnDataTable(tab);
                    if (dt.Rows.Count > 0)
                    {
                        string hdr = tab.Header.Trim();
                        if (hdr != "")
                        {
                            elements.Add(DocxBodyElements.ErlText(hdr));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                        elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(dt, tab.Spalte1, tab.Spalte2, tab.Spalte3));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }

            }
        }

        /// <summary>
        /// Copies a three-column answer table into a DataTable with columns Gruppe (string), Anzahl
        /// (Int64) and Quelle (string), skipping rows without content. Example: a row ("", 0, "  ")
        /// is dropped, while ("", 12, "") and ("Haushalte", 0, "") are both kept. Column positions
        /// 0 to 2 are what RenderTableFlexibleThreeColumn receives.
        /// </summary>
        private static DataTable getFlexibleThreeColumnDataTable(FlexibleThreeColumnTable table)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Gruppe", typeof(string));
            dt.Columns.Add("Anzahl", typeof(System.Int64));
            dt.Columns.Add("Quelle", typeof(string));
            foreach (FlexibleThreeColumnDetailAnswer q in table.Details)
            {
                bool add = false;
                // Text in column 1 or 3 is enough to keep the row.
                if (!string.IsNullOrWhiteSpace(q.Spalte1) || !string.IsNullOrWhiteSpace(q.Spalte3))
                {
                    add = true;
                }
                // A non-zero number in column 2 also keeps the row, independently of the text
                // check above.
                if (q.Spalte2 != 0)
                {
                    add = true;
                }
                if (add)
                {
                    // Values are assigned by position, so the column order added above must stay
                    // Spalte1, Spalte2, Spalte3.
                    DataRow r = dt.NewRow();
                    r[0] = q.Spalte1;
                    r[1] = q.Spalte2;
                    r[2] = q.Spalte3;
                    dt.Rows.Add(r);
                }
            }
            return dt;

        }

        /// <summary>
        /// Renders the financial section. A "not significant" answer goes through
        /// AddUnwesentlicheAuswirkungen. A "significant" answer prints a sub-heading, the detail
        /// text and a five-column figures table. Any other answer adds nothing.
        /// </summary>
        private static void RenderFinanzielleAuswirkungen(List<OpenXmlElement> elements, KonsumentenschutzModel model)
        {
            string finWes = getWesentlichkeitById(finAuswirkungen.Children, @"Finanzielle_Auswirkungen_Wes").ToLower();
            if (finWes == "keine wesentlichen auswirkungen")
            {
                AddUnwesentlicheAuswirkungen(elements, finAuswirkungen.Children, @"Das Vorhaben hat keine wesentlichen Auswirkungen auf die finanzielle Position der Verbraucherinnen/Verbraucher.", @"Finanzielle_Auswirkungen_Txt", @"Auswirkungen auf die finanzielle Position der Verbraucherinnen/Verbraucher");
            }
            else if (finWes == "wesentliche auswirkungen")
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die finanzielle Position der Verbraucherinnen/Verbraucher"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                // Sub-page 0 of the financial page holds the detail text and the five-column
                // table; the cast throws for another page type.
                FinanzielleSituation fin = (FinanzielleSituation)finAuswirkungen.SubPages[0];

                object answerTxt = fin.GetQuestion(@"Finanzielle_Situation_Txt").GetAnswer();
                if (answerTxt != null && !string.IsNullOrWhiteSpace(answerTxt.ToString()))
                {
                    elements.Add(DocxBodyElements.ErlText(answerTxt.ToString()));
                }

                // This spacer follows the sub-heading block whether or not the detail text above
                // was printed.
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                // The question is cast to the five-column table type; a question of another type
                // makes the cast throw.
                FlexibleFiveColumnTable tab = (FlexibleFiveColumnTable)fin.GetQuestion(@"Finanzielle_Situation_Tab");
                if (tab.Details != null && tab.Details.Count > 0)
                {
                    // IsEmpty is called with all five column flags set, so any text in column 1 or
                    // 5 or any value other than 0 in columns 2 to 4 makes the table count as
                    // filled.
                    if (!IsEmpty(tab, true, true, true, true, true))
                    {
                        // Column order must match what RenderFinanzielleAuswirkungenTable reads by
                        // index: text, three Int64 figures, text.
                        DataTable dt = new DataTable();
                        dt.Columns.Add("Gruppe", typeof(string));
                        dt.Columns.Add("Anzahl", typeof(System.Int64));
                        dt.Columns.Add("Aufwand", typeof(System.Int64));
                        dt.Columns.Add("Gesamt", typeof(System.Int64));
                        dt.Columns.Add("Quelle", typeof(string));
                        foreach (FlexibleFiveColumnDetailAnswer q in tab.Details)
                        {
                            bool add = false;
                            // A row is kept for text in column 1 or 5, or for any non-zero figure
                            // in columns 2 to 4. For example, ("", 0, 0, 0, "") is dropped, while
                            // ("", 0, 40, 0, "") is kept.
                            if (!string.IsNullOrWhiteSpace(q.Spalte1) || !string.IsNullOrWhiteSpace(q.Spalte5))
                            {
                                add = true;
                            }
                            if (q.Spalte2 != 0 || q.Spalte3 != 0 || q.Spalte4 != 0)
                            {
                                add = true;
                            }
                            if (add)
                            {
                                DataRow r = dt.NewRow();
                                r[0] = q.Spalte1;
                                r[1] = q.Spalte2;
                                r[2] = q.Spalte3;
                                r[3] = q.Spalte4;
                                r[4] = q.Spalte5;
                                dt.Rows.Add(r);
                            }
                        }

                        // A fixed introductory sentence precedes the table. The table is built by
                        // RenderFinanzielleAuswirkungenTable in this class rather than by
                        // DocxBodyElements.
                        if (dt.Rows.Count > 0)
                        {
                            elements.Add(DocxBodyElements.ErlText("Quantitative Darstellung der Auswirkungen auf die finanzielle Position von KonsumentInnen"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(RenderFinanzielleAuswirkungenTable(dt, tab.Spalte1, tab.Spalte2, tab.Spalte3, tab.Spalte4, tab.Spalte5));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Renders the relationship section. A "not significant" answer goes through
        /// AddUnwesentlicheAuswirkungen. A "significant" answer prints one block per selected
        /// option of the Position_Ent question, plus the shared table when any of the first three
        /// options is selected.
        /// </summary>
        private static void RenderVerhaeltnis(List<OpenXmlElement> elements, KonsumentenschutzModel model)
        {
            string verhaeltnisWes = getWesentlichkeitById(verhaeltnis.Children, @"Verhaeltnis_Wes").ToLower();
            if (verhaeltnisWes == "keine wesentlichen auswirkungen")
            {
                AddUnwesentlicheAuswirkungen(elements, verhaeltnis.Children, @"Das Vorhaben hat keine wesentlichen Auswirkungen auf Konsumentinnen/Konsumenten in ihrem Verhältnis zu Unternehmen.", @"Verhaeltnis_Txt", @"Auswirkungen auf Konsumentinnen/Konsumenten in ihrem Verhältnis zu Unternehmen");
            }
            else if (verhaeltnisWes == "wesentliche auswirkungen")
            {
                // answers
                Position pos = (Position)verhaeltnis.SubPages[0];

                // question
                TextMultipleSelectionQuestionTextTop question = (TextMultipleSelectionQuestionTextTop)pos.GetQuestion(@"Position_Ent");

                // Records whether option 0, 1 or 2 is selected; only those three make the
                // Position_Tab table appear. PossibleAnswers is indexed 0 to 3 directly, so the
                // question must offer at least four options.
                bool isSome = false;
                // Angebot
                if (question.PossibleAnswers[0].IsSelected)
                {
                    isSome = true;
                    // Heading, text and spacer are added together only when the text is non-blank.
                    // A selected option with an empty text adds nothing here but still sets
                    // isSome.
                    object answer = pos.GetQuestion(@"Angebot_Txt").GetAnswer();
                    if (answer != null && !string.IsNullOrWhiteSpace(answer.ToString()))
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf das Angebot von Waren und Dienstleistungen"));
                        elements.Add(DocxBodyElements.ErlText(answer.ToString()));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }

                // Versorgungssicherheit
                if (question.PossibleAnswers[1].IsSelected)
                {
                    // Same pattern as option 0: selection sets isSome, and output depends on
                    // Versorgungssicherheit_Txt being non-blank.
                    isSome = true;
                    object answer = pos.GetQuestion(@"Versorgungssicherheit_Txt").GetAnswer();
                    if (answer != null && !string.IsNullOrWhiteSpace(answer.ToString()))
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Versorgungssicherheit insbes. bei Produkten und Dienstleistungen „von allgemeinen Interesse“"));
                        elements.Add(DocxBodyElements.ErlText(answer.ToString()));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }

                // Rechtsdurchsetzung
                if (question.PossibleAnswers[2].IsSelected)
                {
                    // Same pattern for option 2, reading Rechtsdurchsetzung_Txt.
                    isSome = true;
                    object answer = pos.GetQuestion(@"Rechtsdurchsetzung_Txt").GetAnswer();
                    if (answer != null && !string.IsNullOrWhiteSpace(answer.ToString()))
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Rechtsposition und die Möglichkeiten zur Rechtsdurchsetzung von Konsumentinnen/Konsumenten"));
                        elements.Add(DocxBodyElements.ErlText(answer.ToString()));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }

                // The table is printed once, after all of options 0 to 2, however many of them are
                // selected.
                if (isSome)
                {
                    FlexibleThreeColumnTable tab = (FlexibleThreeColumnTable)pos.GetQuestion(@"Position_Tab");

                    // Both the column check and the filtered row count must pass before the header
                    // text and table are written.
                    if (!IsEmpty(tab, true, true, true))
                    {
                        if (tab.Details != null && tab.Details.Count > 0)
                        {
                            DataTable dt = getFlexibleThreeColumnDataTable(tab);
                            if (dt.Rows.Count > 0)
                            {
                                // The table's own header text is printed above the table only when
                                // it is non-empty after trimming.
                                string hdr = tab.Header.Trim();
                                if (hdr != "")
                                {
                                    elements.Add(DocxBodyElements.ErlText(hdr));
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                }
                                elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(dt, tab.Spalte1, tab.Spalte2, tab.Spalte3));
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            }
                        }
                    }
                }


                // Rechtsposition
                if (question.PossibleAnswers[3].IsSelected)
                {
                    // Option 3 is handled after the table, so its heading appears below the table
                    // in the document, and it does not set isSome.
                    object answer = pos.GetQuestion(@"Rechtsposition_Txt").GetAnswer();
                    if (answer != null && !string.IsNullOrWhiteSpace(answer.ToString()))
                    {
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Rechtsposition und den Beratungsaufwand von Konsumentenschutzeinrichtungen"));
                        elements.Add(DocxBodyElements.ErlText(answer.ToString()));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for a null table, or when no row has content in any column whose flag is
        /// set. Numeric columns count as filled when their string form is not "0". For example, the
        /// row (null, 0, 0, 250, "") makes the table non-empty through column 4. The loop visits
        /// every row even after finding content.
        /// </summary>
        private static bool IsEmpty(FlexibleFiveColumnTable tab, bool col1, bool col2, bool col3, bool col4, bool col5)
        {
            bool isEmpty = true;

            if (tab == null)
                return true;

            foreach (FlexibleFiveColumnDetailAnswer q in tab.Details)
            {
                if (col1)
                {
                    // A null text column counts as empty; otherwise any non-whitespace character
                    // marks the table as filled.
                    if (q.Spalte1 != null)
                    {
                        if (!string.IsNullOrWhiteSpace(q.Spalte1))
                        {
                            isEmpty = false;
                        }
                    }
                }
                if (col2)
                {
                    // The check compares text forms, so a figure of 7 gives "7" and clears
                    // isEmpty, while only a value printing as "0" leaves it unchanged.
                    if (q.Spalte2.ToString().Trim() != "0")
                    {
                        isEmpty = false;
                    }
                }
                if (col3)
                {
                    if (q.Spalte3.ToString().Trim() != "0")
                    {
                        isEmpty = false;
                    }
                }
                if (col4)
                {
                    if (q.Spalte4.ToString().Trim() != "0")
                    {
                        isEmpty = false;
                    }
                }
                if (col5)
                {
                    // Column 5 uses the same text rule as column 1.
                    if (q.Spalte5 != null)
                    {
                        if (!string.IsNullOrWhiteSpace(q.Spalte5))
                        {
                            isEmpty = false;
                        }
                    }
                }
            }

            return isEmpty;
        }

        /// <summary>
        /// Three-column counterpart of the five-column IsEmpty. Text columns 1 and 3 count when
        /// non-null and not empty after trimming; column 2 counts when its string form is not "0".
        /// A null table is empty.
        /// </summary>
        private static bool IsEmpty(FlexibleThreeColumnTable tab, bool col1, bool col2, bool col3)
        {
            bool isEmpty = true;

            if (tab == null)
                return true;

            foreach (FlexibleThreeColumnDetailAnswer q in tab.Details)
            {
                if (col1)
                {
                    if (q.Spalte1 != null)
                    {
                        // Trim removes surrounding whitespace, so a cell holding only spaces still
                        // counts as empty.
                        if (q.Spalte1.ToString().Trim() != "")
                        {
                            isEmpty = false;
                        }
                    }
                }
                if (col2)
                {
                    if (q.Spalte2.ToString().Trim() != "0")
                    {
                        isEmpty = false;
                    }
                }
                if (col3)
                {
                    if (q.Spalte3 != null)
                    {
                        if (q.Spalte3.ToString().Trim() != "")
                        {
                            isEmpty = false;
                        }
                    }
                }
            }

            return isEmpty;
        }
        
        /// <summary>
        /// Like AddUnwesentlicheAuswirkungen but without the section heading. When the explanation
        /// found under txtID is non-blank, it adds the standard sentence, a spacer, the label
        /// "Erläuterung", the explanation and a second spacer. A blank explanation adds nothing, so
        /// the standard sentence never appears alone.
        /// </summary>
        private static void AddUnwesentlicheAuswirkungenWithoutHeading(List<OpenXmlElement> elements, IEnumerable<IElement> questionElements,
            string stdErlaeuterung, string txtID)
        {
            string erl = getAnswerById(questionElements, txtID);
            if (!string.IsNullOrWhiteSpace(erl))
            {
                elements.Add(DocxBodyElements.ErlText(stdErlaeuterung));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                elements.Add(DocxBodyElements.ErlText(erl));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }
        }

        /// <summary>
        /// Adds six elements, only when the explanation found under txtID is non-blank: the
        /// heading, the standard sentence, a spacer, the "Erläuterung" label, the explanation and a
        /// final spacer. A blank explanation leaves the list untouched, which is what the element
        /// count test in GetDocumentParts relies on.
        /// </summary>
        private static void AddUnwesentlicheAuswirkungen(List<OpenXmlElement> elements, IEnumerable<IElement> questionElements,
            string stdErlaeuterung, string txtID, string heading)
        {
            string erl = getAnswerById(questionElements, txtID);
            if (!string.IsNullOrWhiteSpace(erl))
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", heading));
                elements.Add(DocxBodyElements.ErlText(stdErlaeuterung));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                elements.Add(DocxBodyElements.ErlText(erl));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }
        }

        /// <summary>
        /// Builds a five-column table by assembling WordprocessingML for the table properties, the
        /// grid, one header row and one row per DataRow, then parsing the string into a Table
        /// through InnerXml. It reads DataRow values by index 0 to 4, so it expects the column
        /// order built in RenderFinanzielleAuswirkungen.
        /// </summary>
        public static Table RenderFinanzielleAuswirkungenTable(DataTable tab, string headerColumn1, string headerColumn2, string headerColumn3, string headerColumn4, string headerColumn5)
        {
            StringBuilder tb = new StringBuilder();
            // All table-level borders are switched off; the visible lines come from the per-cell
            // borders below. Widths are in dxa, twentieths of a point, so 8760 is 438 pt, and the
            // fixed layout keeps Word from resizing columns to content.
            tb.Append("         <w:tblPr>");
            tb.Append("\t\t\t\t<w:tblW w:w=\"8760\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t<w:tblBorders>");
            tb.Append("\t\t\t\t\t<w:top w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t<w:left w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t<w:bottom w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t<w:right w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t<w:insideH w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t<w:insideV w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            tb.Append("\t\t\t\t</w:tblBorders>");
            tb.Append("\t\t\t\t<w:tblLayout w:type=\"fixed\" />");
            tb.Append("\t\t\t\t<w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
            tb.Append("\t\t\t</w:tblPr>");
            // The grid columns 2803 + 1418 + 1277 + 1135 + 2127 add up to 8760, the table width
            // set above.
            tb.Append("\t\t\t<w:tblGrid>");
            tb.Append("\t\t\t\t<w:gridCol w:w=\"2803\" />");
            tb.Append("\t\t\t\t<w:gridCol w:w=\"1418\" />");
            tb.Append("\t\t\t\t<w:gridCol w:w=\"1277\" />");
            tb.Append("\t\t\t\t<w:gridCol w:w=\"1135\" />");
            tb.Append("\t\t\t\t<w:gridCol w:w=\"2127\" />");
            tb.Append("\t\t\t</w:tblGrid>");
            // Header row: every cell is bottom-aligned and has only a bottom border of size 12,
            // measured in eighths of a point, so 1.5 pt. Columns 2 to 4 are centred; columns 1 and
            // 5 keep the paragraph style's alignment.
            tb.Append("\t\t\t<w:tr w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidTr=\"00B316C4\">");
            tb.Append("\t\t\t\t<w:tc>");
            tb.Append("\t\t\t\t\t<w:tcPr>");
            tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"2802\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t\t\t<w:tcBorders>");
            tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t</w:tcBorders>");
            tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
            tb.Append("\t\t\t\t\t\t<w:hideMark />");
            tb.Append("\t\t\t\t\t</w:tcPr>");
            tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidRDefault=\"00B316C4\">");
            tb.Append("\t\t\t\t\t\t<w:pPr>");
            tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
            tb.Append("\t\t\t\t\t\t</w:pPr>");
            tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
            // Header text is passed through XMLConv, with null replaced by an empty string first,
            // before it is spliced into the XML string.
            tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(headerColumn1 ?? string.Empty) + "</w:t>");
            tb.Append("\t\t\t\t\t\t</w:r>");
            tb.Append("\t\t\t\t\t</w:p>");
            tb.Append("\t\t\t\t</w:tc>");
            tb.Append("\t\t\t\t<w:tc>");
            tb.Append("\t\t\t\t\t<w:tcPr>");
            tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1417\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t\t\t<w:tcBorders>");
            tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t</w:tcBorders>");
            tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
            tb.Append("\t\t\t\t\t\t<w:hideMark />");
            tb.Append("\t\t\t\t\t</w:tcPr>");
            tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            tb.Append("\t\t\t\t\t\t<w:pPr>");
            tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
            tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\" />");
            tb.Append("\t\t\t\t\t\t</w:pPr>");
            tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
            // The second to fourth header cells add a centred justification to the same 61TabText
            // paragraph style.
            tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(headerColumn2 ?? string.Empty) + "</w:t>");
            tb.Append("\t\t\t\t\t\t</w:r>");
            tb.Append("\t\t\t\t\t</w:p>");
            tb.Append("\t\t\t\t</w:tc>");
            tb.Append("\t\t\t\t<w:tc>");
            tb.Append("\t\t\t\t\t<w:tcPr>");
            tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1276\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t\t\t<w:tcBorders>");
            tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t</w:tcBorders>");
            tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
            tb.Append("\t\t\t\t\t\t<w:hideMark />");
            tb.Append("\t\t\t\t\t</w:tcPr>");
            tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            tb.Append("\t\t\t\t\t\t<w:pPr>");
            tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
            tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\" />");
            tb.Append("\t\t\t\t\t\t</w:pPr>");
            tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
            tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(headerColumn3 ?? string.Empty) + "</w:t>");
            tb.Append("\t\t\t\t\t\t</w:r>");
            tb.Append("\t\t\t\t\t</w:p>");
            tb.Append("\t\t\t\t</w:tc>");
            tb.Append("\t\t\t\t<w:tc>");
            tb.Append("\t\t\t\t\t<w:tcPr>");
            tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1134\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t\t\t<w:tcBorders>");
            tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t</w:tcBorders>");
            tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
            tb.Append("\t\t\t\t\t\t<w:hideMark />");
            tb.Append("\t\t\t\t\t</w:tcPr>");
            tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
            tb.Append("\t\t\t\t\t\t<w:pPr>");
            tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
            tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"center\" />");
            tb.Append("\t\t\t\t\t\t</w:pPr>");
            tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
            tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(headerColumn4 ?? string.Empty) + "</w:t>");
            tb.Append("\t\t\t\t\t\t</w:r>");
            tb.Append("\t\t\t\t\t</w:p>");
            tb.Append("\t\t\t\t</w:tc>");
            tb.Append("\t\t\t\t<w:tc>");
            tb.Append("\t\t\t\t\t<w:tcPr>");
            tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"2126\" w:type=\"dxa\" />");
            tb.Append("\t\t\t\t\t\t<w:tcBorders>");
            tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
            tb.Append("\t\t\t\t\t\t</w:tcBorders>");
            tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
            tb.Append("\t\t\t\t\t\t<w:hideMark />");
            tb.Append("\t\t\t\t\t</w:tcPr>");
            tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidRDefault=\"00B316C4\">");
            tb.Append("\t\t\t\t\t\t<w:pPr>");
            tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
            tb.Append("\t\t\t\t\t\t</w:pPr>");
            tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
            tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(headerColumn5 ?? string.Empty) + "</w:t>");
            tb.Append("\t\t\t\t\t\t</w:r>");
            tb.Append("\t\t\t\t\t</w:p>");
            tb.Append("\t\t\t\t</w:tc>");
            tb.Append("\t\t\t</w:tr>");

            // One table row per DataRow, in the DataTable's order. Each cell has a 1.5 pt top line
            // and a dashed bottom line of size 2, a quarter point. The three numeric cells are
            // right-aligned.
            foreach (DataRow dr in tab.Rows)
            {
                tb.Append("         <w:tr w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidTr=\"00B316C4\">");
                tb.Append("\t\t\t\t<w:tc>");
                tb.Append("\t\t\t\t\t<w:tcPr>");
                tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"2802\" w:type=\"dxa\" />");
                tb.Append("\t\t\t\t\t\t<w:tcBorders>");
                tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t</w:tcBorders>");
                tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
                tb.Append("\t\t\t\t\t\t<w:hideMark />");
                tb.Append("\t\t\t\t\t</w:tcPr>");
                tb.Append("\t\t\t\t\t<w:p>");
                tb.Append("\t\t\t\t\t\t<w:pPr>");
                tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
                tb.Append("\t\t\t\t\t\t</w:pPr>");
                tb.Append("\t\t\t\t\t\t<w:r>");
                // Text columns 0 and 4 pass through XMLConv.
                tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(dr[0].ToString()) + "</w:t>");
                tb.Append("\t\t\t\t\t\t</w:r>");
                tb.Append("\t\t\t\t\t</w:p>");
                tb.Append("\t\t\t\t</w:tc>");
                tb.Append("\t\t\t\t<w:tc>");
                tb.Append("\t\t\t\t\t<w:tcPr>");
                tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1417\" w:type=\"dxa\" />");
                tb.Append("\t\t\t\t\t\t<w:tcBorders>");
                tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t</w:tcBorders>");
                tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
                tb.Append("\t\t\t\t\t\t<w:hideMark />");
                tb.Append("\t\t\t\t\t</w:tcPr>");
                tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
                tb.Append("\t\t\t\t\t\t<w:pPr>");
                tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
                tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\" />");
                tb.Append("\t\t\t\t\t\t</w:pPr>");
                tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
                // Numeric columns 1 to 3 are formatted by ObjToInteger from their string form,
                // with false as the second argument.
                tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.ObjToInteger(dr[1].ToString(), false) + "</w:t>");
                tb.Append("\t\t\t\t\t\t</w:r>");
                tb.Append("\t\t\t\t\t</w:p>");
                tb.Append("\t\t\t\t</w:tc>");
                tb.Append("\t\t\t\t<w:tc>");
                tb.Append("\t\t\t\t\t<w:tcPr>");
                tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1276\" w:type=\"dxa\" />");
                tb.Append("\t\t\t\t\t\t<w:tcBorders>");
                tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t</w:tcBorders>");
                tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
                tb.Append("\t\t\t\t\t\t<w:hideMark />");
                tb.Append("\t\t\t\t\t</w:tcPr>");
                tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
                tb.Append("\t\t\t\t\t\t<w:pPr>");
                tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
                tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\" />");
                tb.Append("\t\t\t\t\t\t</w:pPr>");
                tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
                tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.ObjToInteger(dr[2].ToString(), false) + "</w:t>");
                tb.Append("\t\t\t\t\t\t</w:r>");
                tb.Append("\t\t\t\t\t</w:p>");
                tb.Append("\t\t\t\t</w:tc>");
                tb.Append("\t\t\t\t<w:tc>");
                tb.Append("\t\t\t\t\t<w:tcPr>");
                tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"1134\" w:type=\"dxa\" />");
                tb.Append("\t\t\t\t\t\t<w:tcBorders>");
                tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t</w:tcBorders>");
                tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
                tb.Append("\t\t\t\t\t\t<w:hideMark />");
                tb.Append("\t\t\t\t\t</w:tcPr>");
                tb.Append("\t\t\t\t\t<w:p w:rsidRPr=\"00030A04\" w:rsidR=\"00B316C4\" w:rsidP=\"00FC6B5A\" w:rsidRDefault=\"00B316C4\">");
                tb.Append("\t\t\t\t\t\t<w:pPr>");
                tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
                tb.Append("\t\t\t\t\t\t\t<w:jc w:val=\"right\" />");
                tb.Append("\t\t\t\t\t\t</w:pPr>");
                tb.Append("\t\t\t\t\t\t<w:r w:rsidRPr=\"00030A04\">");
                tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.ObjToInteger(dr[3].ToString(), false) + "</w:t>");
                tb.Append("\t\t\t\t\t\t</w:r>");
                tb.Append("\t\t\t\t\t</w:p>");
                tb.Append("\t\t\t\t</w:tc>");
                tb.Append("\t\t\t\t<w:tc>");
                tb.Append("\t\t\t\t\t<w:tcPr>");
                tb.Append("\t\t\t\t\t\t<w:tcW w:w=\"2126\" w:type=\"dxa\" />");
                tb.Append("\t\t\t\t\t\t<w:tcBorders>");
                tb.Append("\t\t\t\t\t\t\t<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:left w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t\t<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                tb.Append("\t\t\t\t\t\t\t<w:right w:val=\"nil\" />");
                tb.Append("\t\t\t\t\t\t</w:tcBorders>");
                tb.Append("\t\t\t\t\t\t<w:vAlign w:val=\"bottom\" />");
                tb.Append("\t\t\t\t\t\t<w:hideMark />");
                tb.Append("\t\t\t\t\t</w:tcPr>");
                tb.Append("\t\t\t\t\t<w:p>");
                tb.Append("\t\t\t\t\t\t<w:pPr>");
                tb.Append("\t\t\t\t\t\t\t<w:pStyle w:val=\"61TabText\" />");
                tb.Append("\t\t\t\t\t\t</w:pPr>");
                tb.Append("\t\t\t\t\t\t<w:r>");
                tb.Append("\t\t\t\t\t\t\t<w:t>" + DocxBodyElements.XMLConv(dr[4].ToString()) + "</w:t>");
                tb.Append("\t\t\t\t\t\t</w:r>");
                tb.Append("\t\t\t\t\t</w:p>");
                tb.Append("\t\t\t\t</w:tc>");
                tb.Append("\t\t\t</w:tr>");

            }
            // Setting InnerXml makes the SDK parse the assembled string into the new Table's child
            // elements.
            Table table = new Table();
            table.InnerXml = tb.ToString();

            return table;
        }
		

		
		#region Helpers
		/// <summary>
		/// Returns the phrase the render methods compare against when the answer of the element
		/// whose ID matches is its option 1 text ("keine wesentlichen auswirkungen") or option 2 text
		/// ("wesentliche auswirkungen"); any other answer is returned as it stands.
		/// </summary>
		private static string getWesentlichkeitById(IEnumerable<IElement> questions, string ID)
		{
			// The lookup keys are built from the question ID: "Verhaeltnis_Wes" looks up
			// "Verhaeltnis_Wes_Option_1_Text" and "Verhaeltnis_Wes_Option_2_Text". The comparison
			// is exact and ordinal, so the stored answer must equal the resource string character
			// for character.
			string answer = getAnswerById(questions, ID);
			if (answer == Properties.Resources.ResourceManager.GetString(ID + "_Option_1_Text"))
				return "keine wesentlichen auswirkungen";
			if (answer == Properties.Resources.ResourceManager.GetString(ID + "_Option_2_Text"))
				return "wesentliche auswirkungen";
			// Callers lower-case the result before comparing. An answer of "Wesentliche
			// Auswirkungen" that differs from the resource text is returned unchanged, becomes
			// "wesentliche auswirkungen", and so still matches.
			return answer;
		}

		/// <summary>
		/// Returns the Value of the first element whose ID equals ID exactly, with case-sensitive
		/// comparison. It returns an empty string when none matches, and elements with a duplicate
		/// ID after the first are ignored. The query is enumerated twice, once by Count and once by
		/// First.
		/// </summary>
		private static string getAnswerById(IEnumerable<IElement> questions, string ID)
		{
			var result = questions.Where(x => x.ID == ID);
			if (result.Count() > 0)
				return result.First().Value;
			return string.Empty;
		}
		#endregion
	}
}
