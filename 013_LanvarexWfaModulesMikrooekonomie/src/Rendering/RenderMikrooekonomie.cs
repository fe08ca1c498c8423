/*
 * Builds the "Unternehmen" section of a Word document from a questionnaire page tree, as a list of
 * Open XML body elements. GetDocumentParts checks the root page's shape, stores three of its
 * sub-pages in static fields, and decides from their answers whether any subsection would print
 * anything. If so, RenderModule writes a heading and then the financial, company-cycle and
 * other-effects subsections in that order. Each Render method reads the static fields again, so
 * GetDocumentParts must set them before any of them runs. Tables are first filtered into
 * DataTables and then turned into Word tables, either by DocxBodyElements or by the five-column
 * XML builder here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Models;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;
using DocumentFormat.OpenXml;
using System.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Rendering
{
    /// <summary>
    /// All state lives in static fields, so one call to GetDocumentParts sets it up for the
    /// rendering methods that follow within the same call.
    /// </summary>
    public static class RenderMikrooekonomie
    {
        /// <summary>
        /// The four page fields below are written only by GetDocumentParts and read by the Render
        /// methods; they keep their last values between calls, and an early return leaves them
        /// unchanged.
        /// </summary>
        private static WfaModuleBase.Models.Questionnaire.Page root;
        private static Finanzen finanzen;
        private static PhasenUnternehmenszyklus unternehmen;
        private static SonstigeWesentlicheAuswirkungen sonstige;

        /// <summary>
        /// Returns an array with exactly one element list; the list stays empty unless at least one
        /// of the three subsections would produce content, so callers can test it for emptiness.
        /// The category argument is not read here.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(DataStructures.RenderDocxCategory category, MikrooekonomieModel model)
        {
            // Throws InvalidCastException if model.Data is not a questionnaire Page; a null Data
            // passes the cast and is handled by the check below.
            root = (WfaModuleBase.Models.Questionnaire.Page)model.Data;
            List<OpenXmlElement>[] result = { new List<OpenXmlElement>() };
            bool renderModule = false;

            // The tree must have exactly five sub-pages; only indexes 1 to 3 are read, and a tree
            // with four or six pages yields the empty result.
            if (root != null && root.SubPages.Count == 5)
            {
                // Each cast throws if the sub-page at that index is not of the expected type, so
                // the order of sub-pages in the model is fixed.
                finanzen = (Models.Finanzen)root.SubPages[1];
                unternehmen = (PhasenUnternehmenszyklus)root.SubPages[2];
                sonstige = (SonstigeWesentlicheAuswirkungen)root.SubPages[3];
            }
            else
            {
                // Nothing is rendered, and the static fields keep whatever an earlier call stored.
                return result;
            }

            // The answer is lowercased so that capitalisation does not matter in the comparison; a
            // missing question gives an empty string, which matches neither branch.
            string wesentlich = getAnswerById(finanzen.Children, "Finanzen_Wes").ToLower();

            // A "no significant effects" answer only counts when an explanation was typed, because
            // RenderFinanzielleAuswirkungen prints nothing for it otherwise. A "significant
            // effects" answer counts on its own, even if no sub-question is later answered with
            // true, so the heading can appear without a financial subsection.
            if (wesentlich == "keine wesentlichen auswirkungen" && !String.IsNullOrWhiteSpace(getAnswerById(finanzen.Children, "Finanzen_Txt")))
                renderModule = true;
            else if (wesentlich == "wesentliche auswirkungen")
            {
                if (!renderModule)
                {
                    renderModule = true;
                }
            }

            // Same decision as for the financial page, using the company-cycle page's own question
            // IDs and the same two accepted answers.
            string unternehmenWesentlich = getAnswerById(unternehmen.Children, "Internat_Innov_Phasen_Wes").ToLower();


            if (unternehmenWesentlich == "keine wesentlichen auswirkungen" && !String.IsNullOrWhiteSpace(getAnswerById(unternehmen.Children, "Internat_Innov_Phasen_Txt")))
                renderModule = true;
            else if (unternehmenWesentlich == "wesentliche auswirkungen")
            {

                
                if(!renderModule)
                {
                    renderModule = true;
                }
            
            }

            // The other-effects page has no significant/not-significant choice; it counts as soon
            // as the free text or its table holds anything.
            string sonstigeText = getAnswerById(sonstige.Children, "Sonstige_Auswirkungen_Txt");
            var sonstigeTable = (FlexibleThreeColumnTable)sonstige.GetQuestion("Sonstige_Auswirkungen_Tab");

            // All three table columns are checked; a table that is null or has only blank text and
            // zero counts is treated as empty.
            if (!IsEmpty(sonstigeTable, true,true,true) || !string.IsNullOrWhiteSpace(sonstigeText))
                renderModule = true;

            // RenderModule writes into the single list that is returned, so the array and the list
            // are the same ones the caller receives.
            if (renderModule)
                RenderModule(result[0], model);

            return result;

        }

        /// <summary>
        /// Writes the section heading and a spacer, then each subsection in a fixed order; each
        /// subsection decides for itself whether to add anything, so only the heading and spacer
        /// are certain.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, MikrooekonomieModel model)
        {
            // The first argument to WFAParagraph is a paragraph style name from the target
            // document template, and the second is the visible text.
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Unternehmen"));
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            RenderFinanzielleAuswirkungen(elements, model);
            RenderPhasenUnternehmenszyklus(elements, model);
            RenderSonstigeAuswirkungen(elements, model);
        }

        /// <summary>
        /// Repeats the emptiness test from GetDocumentParts so that this method can decide on its
        /// own which of heading, text and table to print.
        /// </summary>
        private static void RenderSonstigeAuswirkungen(List<OpenXmlElement> elements, MikrooekonomieModel model)
        {
            string sonstigeText = getAnswerById(sonstige.Children, "Sonstige_Auswirkungen_Txt");
            var sonstigeTable = (FlexibleThreeColumnTable)sonstige.GetQuestion("Sonstige_Auswirkungen_Tab");
            
            bool sonstigeTableIsEmpty = IsEmpty(sonstigeTable, true, true, true);
            bool sonstigeTextIsEmpty = string.IsNullOrWhiteSpace(sonstigeText);

            // The subsection heading appears once when either the text or the table has content,
            // and comes before both.
            if (!sonstigeTextIsEmpty || !sonstigeTableIsEmpty)
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            if (!sonstigeTextIsEmpty)
            {
                elements.Add(DocxBodyElements.ErlText(sonstigeText));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            // The text is written before the table, each followed by a spacer paragraph.
            if(!sonstigeTableIsEmpty)
            {
                var dt = getFlexibleThreeColumnDataTable(sonstigeTable);
                if(dt.Rows.Count > 0)
                {
                    // The sonstigeText variable is reused for the table's caption; the caption is
                    // trimmed and skipped when blank, unlike in
                    // AddErlaeuterungAndThreeColumnTable, which always prints it.
                    sonstigeText = sonstigeTable.Header.Trim();
                    if (sonstigeText != "")
                    {
                        elements.Add(DocxBodyElements.ErlText(sonstigeText));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }
                    elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(dt, sonstigeTable.Spalte1, sonstigeTable.Spalte2, sonstigeTable.Spalte3));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }

        /// <summary>
        /// Prints one of two layouts depending on the significance answer; any other answer,
        /// including none, adds nothing.
        /// </summary>
        private static void RenderPhasenUnternehmenszyklus(List<OpenXmlElement> elements, MikrooekonomieModel model)
        {
            string wesentlich = getAnswerById(unternehmen.Children, "Internat_Innov_Phasen_Wes").ToLower();

            // In the "no significant effects" case the fixed sentence and the explanation appear
            // only if the explanation is not blank, which matches the test in GetDocumentParts.
            if (wesentlich == "keine wesentlichen auswirkungen")
            {
                string erl = getAnswerById(unternehmen.Children, "Internat_Innov_Phasen_Txt");
                if (!string.IsNullOrWhiteSpace(erl))
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Phasen des Unternehmenszyklus"));
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf Phasen des Unternehmenszyklus."));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                    elements.Add(DocxBodyElements.ErlText(erl));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (wesentlich == "wesentliche auswirkungen")
            {
                // The detail questions sit on the first sub-page of the company-cycle page, which
                // must be an Unternehmenszyklus or the cast throws.
                var unternehmenszyklus = (Unternehmenszyklus)unternehmen.SubPages[0];
                // The answer list must hold at least five entries, since indexes 0 to 4 are read
                // below; fewer would throw ArgumentOutOfRangeException.
                var betroffenMFA = (TextMultipleSelectionQuestionTextTop)unternehmenszyklus.GetQuestion("Betroffen_Mfa");

                // Each selected entry adds its own heading and then its text and table, in index
                // order; for example, selecting entries 1 and 3 prints the founding-process block
                // before the innovation block, whatever order they were picked in.
                if (betroffenMFA.PossibleAnswers[0].IsSelected)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Entscheidung zum Schritt in die Selbständigkeit"));
                    AddErlaeuterungAndThreeColumnTable(elements, unternehmenszyklus, "Selbstaendigkeit_Txt", "Selbstaendigkeit_Tab");
                }
                if (betroffenMFA.PossibleAnswers[1].IsSelected)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Gründungsvorgang"));
                    AddErlaeuterungAndThreeColumnTable(elements, unternehmenszyklus, "Ablauf_Dauer_Txt", "Ablauf_Dauer_Tab");

                }
                if (betroffenMFA.PossibleAnswers[2].IsSelected)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Internationalisierung"));
                    AddErlaeuterungAndThreeColumnTable(elements, unternehmenszyklus, "Auslandsmarkt_Txt", "Auslandsmarkt_Tab");
                }
                if (betroffenMFA.PossibleAnswers[3].IsSelected)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Innovationsfähigkeit"));
                    AddErlaeuterungAndThreeColumnTable(elements, unternehmenszyklus, "Innovationsfaehigkeit_Txt", "Innovationsfaehigkeit_Tab");
                }
                if (betroffenMFA.PossibleAnswers[4].IsSelected)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Übernahme/die Übertragung von Unternehmen"));
                    AddErlaeuterungAndThreeColumnTable(elements, unternehmenszyklus, "Uebernahme_Txt", "Uebernahme_Tab");
                }
            }
        }

        /// <summary>
        /// Adds the explanation text found under txtID and then the three-column table found under
        /// tabID on the same page; the caller has already written the subsection heading.
        /// </summary>
        private static void AddErlaeuterungAndThreeColumnTable(List<OpenXmlElement> elements, WfaModuleBase.Models.Questionnaire.Page page, string txtID, string tabID)
        {
            
            string erlText = getAnswerById(page.Children, txtID);
            bool noErlText = String.IsNullOrWhiteSpace(erlText);

            // A blank explanation adds nothing at all, not even its spacer.
            if (!noErlText)
            {
                elements.Add(DocxBodyElements.ErlText(erlText));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            var table = (FlexibleThreeColumnTable)page.GetQuestion(tabID);

            // Details is checked for null and count before IsEmpty, which enumerates it; the table
            // is printed only when some row has text in column one or three or a non-zero count in
            // column two.
            if (table.Details != null && table.Details.Count > 0 && !IsEmpty(table, true, true, true))
            {
                System.Data.DataTable dt = getFlexibleThreeColumnDataTable(table);
                if (dt.Rows.Count > 0)
                {
                    // Without an explanation there is no spacer between the heading and the table
                    // caption yet, so one is added here to keep the spacing the same as in the
                    // other case.
                    if(noErlText)
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // The caption is printed as stored, even when blank.
                    elements.Add(DocxBodyElements.ErlText(table.Header));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(dt, table.Spalte1, table.Spalte2, table.Spalte3));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }

        /// <summary>
        /// Mirrors RenderPhasenUnternehmenszyklus, but with three yes/no/unknown questions on the
        /// financial detail page instead of a multiple selection.
        /// </summary>
        private static void RenderFinanzielleAuswirkungen(List<OpenXmlElement> elements, MikrooekonomieModel model)
        {
            string wesentlichStr = getAnswerById(finanzen.Children, "Finanzen_Wes").ToLower();

            // As in the other subsection, the fixed sentence and the label appear only when the
            // explanation is not blank.
            if (wesentlichStr == "keine wesentlichen auswirkungen")
            {
                string erl = getAnswerById(finanzen.Children, "Finanzen_Txt");
                if (!string.IsNullOrWhiteSpace(erl))
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen auf Unternehmen"));
                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen finanziellen Auswirkungen auf Unternehmen."));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText("Erläuterung"));
                    elements.Add(DocxBodyElements.ErlText(erl));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (wesentlichStr == "wesentliche auswirkungen")
            {
                // The detail questions are on the first sub-page of the financial page, which must
                // be a FinanzielleAuswirkungen.
                var finanzielleAuswirkungen = (FinanzielleAuswirkungen)finanzen.SubPages[0];
                var steueraenderung = (YesNoUnknownQuestion)finanzielleAuswirkungen.GetQuestion("Steueraenderung_Ent");
                var kostenstruktur = (YesNoUnknownQuestion)finanzielleAuswirkungen.GetQuestion("Kostenstruktur_Ent");
                var zugangFinanzmittel = (YesNoUnknownQuestion)finanzielleAuswirkungen.GetQuestion("Zugang_Finanzmittel_Ent");

                // Only an answer equal to true prints the block; any other value, such as false or
                // no answer, skips it. The three blocks always appear in this order.
                if (steueraenderung.Answer == true)
                {
                    
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen aufgrund geänderter oder neuer Steuern/Gebühren/Abgaben"));
                    AddErlaeuterungAndMikroFinanzTable(elements, finanzielleAuswirkungen, "Lasten_Txt", "Lasten_Tab");
                }
                if (kostenstruktur.Answer == true)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Kosten- und Erlösstruktur"));
                    AddErlaeuterungAndMikroFinanzTable(elements, finanzielleAuswirkungen, "Kostenstruktur_Txt", "Kostenstruktur_Tab");
                }
                if (zugangFinanzmittel.Answer == true)
                {
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Zugang zu Finanzmitteln"));
                    // The text and table IDs for this block do not share a prefix, so they must be
                    // kept in step with the questionnaire by hand.
                    AddErlaeuterungAndMikroFinanzTable(elements, finanzielleAuswirkungen, "Zugang_Txt", "Finanzmittel_Tab");
                }
            }
        }

        /// <summary>
        /// Same flow as AddErlaeuterungAndThreeColumnTable, but for the five-column
        /// MikroFinanzenTable and its own table builder.
        /// </summary>
        private static void AddErlaeuterungAndMikroFinanzTable(List<OpenXmlElement> elements, WfaModuleBase.Models.Questionnaire.Page page, string txtID, string tabID)
        {
            
            string erlText = getAnswerById(page.Children, txtID);
            bool noErlText = String.IsNullOrWhiteSpace(erlText);

            if (!noErlText)
            {
                elements.Add(DocxBodyElements.ErlText(erlText));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }

            var table = (MikroFinanzenTable)page.GetQuestion(tabID);

            // All five columns take part in the emptiness test, so a row with only a source text
            // still lets the table print.
            if (table.Details != null && table.Details.Count > 0 && !IsEmpty(table, true, true, true, true, true))
            {
                System.Data.DataTable dt = getMikroFinanzenDataTable(table);
                if (dt.Rows.Count > 0)
                {
                    if (noErlText)
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // The caption is printed untrimmed and even when blank.
                    elements.Add(DocxBodyElements.ErlText(table.Header));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // Header texts come from the question's Spalte properties, so the column
                    // titles are set in the model, not here.
                    elements.Add(RenderMikroFinanzenTable(dt, table.Spalte1, table.Spalte2, table.Spalte3, table.Spalte4, table.Spalte5));
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }

        /// <summary>
        /// Copies the table's rows into a DataTable with columns Gruppe (text), Anzahl (long) and
        /// Quelle (text), in the order of Details; rows that carry no data are dropped.
        /// </summary>
        private static DataTable getFlexibleThreeColumnDataTable(FlexibleThreeColumnTable table)
        {
            DataTable Dt = new System.Data.DataTable();

            Dt.Columns.Add("Gruppe", typeof(string));
            Dt.Columns.Add("Anzahl", typeof(long));
            Dt.Columns.Add("Quelle", typeof(string));

            foreach (FlexibleThreeColumnDetailAnswer dt in table.Details)
            {
                bool add = false;

                // A row is kept if either text column is not blank or the count is not zero; for
                // example, ("", 0, "") is dropped while ("", 5, "") and ("A", 0, "") are kept.
                if (!String.IsNullOrWhiteSpace(dt.Spalte1) || !String.IsNullOrWhiteSpace(dt.Spalte3))
                    add = true;

                // The count is written into a long column, so it must convert to long when the row
                // is stored.
                if (dt.Spalte2 != 0)
                    add = true;

                if (add)
                {
                    var r = Dt.NewRow();
                    r[0] = dt.Spalte1;
                    r[1] = dt.Spalte2;
                    r[2] = dt.Spalte3;
                    Dt.Rows.Add(r);
                }
            }

            return Dt;
        }

        /// <summary>
        /// Copies a MikroFinanzenTable into a DataTable with columns Gruppe, Anzahl, Aufwand,
        /// Gesamt (all but the first and last typed long) and Quelle, keeping only rows that
        /// contain something.
        /// </summary>
        public static DataTable getMikroFinanzenDataTable(MikroFinanzenTable tab)
        {
            DataTable Dt = new System.Data.DataTable();

            Dt.Columns.Add("Gruppe", typeof(string));
            Dt.Columns.Add("Anzahl", typeof(long));
            Dt.Columns.Add("Aufwand", typeof(long));
            Dt.Columns.Add("Gesamt", typeof(long));
            Dt.Columns.Add("Quelle", typeof(string));

            foreach (var dt in tab.Details)
            {
                bool add = false;

                // Text in the first or fifth column is enough to keep a row.
                if (!String.IsNullOrWhiteSpace(dt.Spalte1) || !String.IsNullOrWhiteSpace(dt.Spalte5))
                    add = true;

                // The condition is true when any of the three numbers is non-zero; for example,
                // Spalte2 = 0, Spalte3 = 0, Spalte4 = 12 keeps the row, while all three at zero
                // leaves the decision to the text test above.
                if (!(dt.Spalte2 == 0 && dt.Spalte3 == 0) || dt.Spalte4 != 0)
                    add = true;

                if (add)
                {
                    var r = Dt.NewRow();
                    r[0] = dt.Spalte1;
                    r[1] = dt.Spalte2;
                    r[2] = dt.Spalte3;
                    // Gesamt is copied as entered; it is not computed here from Anzahl and
                    // Aufwand.
                    r[3] = dt.Spalte4;
                    r[4] = dt.Spalte5;
                    Dt.Rows.Add(r);
                }
            }

            return Dt;
        }

        /// <summary>
        /// Builds a Word table as a WordprocessingML string: one table-properties block, a
        /// five-column grid, a header row from the five titles, and one row per DataRow in the
        /// order of tab.Rows. The string is then parsed into a Table through InnerXml. The
        /// DataTable must have at least five columns, in the layout made by
        /// getMikroFinanzenDataTable.
        /// </summary>
        public static Table RenderMikroFinanzenTable(DataTable tab, string headerColumn1, string headerColumn2, string headerColumn3, string headerColumn4, string headerColumn5)
        {
            StringBuilder openXmlString = new StringBuilder();

            // The leading whitespace in these literals is only for readability and is part of the
            // XML text between elements.
            openXmlString.Append("         <w:tblPr>");
            // Widths are in dxa, twentieths of a point; 8760 equals the sum of the five grid
            // columns below (2236 + 1135 + 1699 + 1705 + 1985), so changing one column width means
            // changing the total, the grid and the matching tcW in the header and in every row.
            openXmlString.Append("				<w:tblW w:w=\"8760\" w:type=\"dxa\" />");
            openXmlString.Append("				<w:tblBorders>");
            openXmlString.Append("					<w:top w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("					<w:left w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("					<w:bottom w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("					<w:right w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("					<w:insideH w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("					<w:insideV w:val=\"none\" w:color=\"auto\" w:sz=\"0\" w:space=\"0\" />");
            openXmlString.Append("				</w:tblBorders>");
            openXmlString.Append("				<w:tblLayout w:type=\"fixed\" />");
            openXmlString.Append("				<w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
            openXmlString.Append("			</w:tblPr>");
            // With the fixed layout set above, Word uses these grid widths as given instead of
            // fitting columns to their content.
            openXmlString.Append("			<w:tblGrid>");
            openXmlString.Append("				<w:gridCol w:w=\"2236\" />");
            openXmlString.Append("				<w:gridCol w:w=\"1135\" />");
            openXmlString.Append("				<w:gridCol w:w=\"1699\" />");
            openXmlString.Append("				<w:gridCol w:w=\"1705\" />");
            openXmlString.Append("				<w:gridCol w:w=\"1985\" />");
            openXmlString.Append("			</w:tblGrid>");
            openXmlString.Append("			<w:tr w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidTr=\"00531871\">");
            openXmlString.Append("				<w:tc>");
            openXmlString.Append("					<w:tcPr>");
            openXmlString.Append("						<w:tcW w:w=\"2236\" w:type=\"dxa\" />");
            openXmlString.Append("						<w:tcBorders>");
            openXmlString.Append("							<w:top w:val=\"nil\" />");
            openXmlString.Append("							<w:left w:val=\"nil\" />");
            // Border w:sz is in eighths of a point, so 12 gives a 1.5 pt rule under each header
            // cell.
            openXmlString.Append("							<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            openXmlString.Append("							<w:right w:val=\"nil\" />");
            openXmlString.Append("						</w:tcBorders>");
            openXmlString.Append("						<w:vAlign w:val=\"bottom\" />");
            openXmlString.Append("						<w:hideMark />");
            openXmlString.Append("					</w:tcPr>");
            openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00392868\" w:rsidRDefault=\"00B316C4\">");
            openXmlString.Append("						<w:pPr>");
            openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
            // The header paragraphs share one style but set their own alignment: the first and
            // last columns left, the three number columns centred.
            openXmlString.Append("							<w:jc w:val=\"left\" />");
            openXmlString.Append("						</w:pPr>");
            openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
            // Header titles are put into the XML without passing through XMLConv, unlike the cell
            // values below.
            openXmlString.Append("							<w:t>" + headerColumn1 + "</w:t>");
            openXmlString.Append("						</w:r>");
            openXmlString.Append("					</w:p>");
            openXmlString.Append("				</w:tc>");
            openXmlString.Append("				<w:tc>");
            openXmlString.Append("					<w:tcPr>");
            openXmlString.Append("						<w:tcW w:w=\"1135\" w:type=\"dxa\" />");
            openXmlString.Append("						<w:tcBorders>");
            openXmlString.Append("							<w:top w:val=\"nil\" />");
            openXmlString.Append("							<w:left w:val=\"nil\" />");
            openXmlString.Append("							<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            openXmlString.Append("							<w:right w:val=\"nil\" />");
            openXmlString.Append("						</w:tcBorders>");
            openXmlString.Append("						<w:vAlign w:val=\"bottom\" />");
            openXmlString.Append("						<w:hideMark />");
            openXmlString.Append("					</w:tcPr>");
            openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00392868\" w:rsidRDefault=\"00B316C4\">");
            openXmlString.Append("						<w:pPr>");
            openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
            openXmlString.Append("							<w:jc w:val=\"center\" />");
            openXmlString.Append("						</w:pPr>");
            openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
            openXmlString.Append("							<w:t>" + headerColumn2 + "</w:t>");
            openXmlString.Append("						</w:r>");
            openXmlString.Append("					</w:p>");
            openXmlString.Append("				</w:tc>");
            openXmlString.Append("				<w:tc>");
            openXmlString.Append("					<w:tcPr>");
            openXmlString.Append("						<w:tcW w:w=\"1699\" w:type=\"dxa\" />");
            openXmlString.Append("						<w:tcBorders>");
            openXmlString.Append("							<w:top w:val=\"nil\" />");
            openXmlString.Append("							<w:left w:val=\"nil\" />");
            openXmlString.Append("							<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            openXmlString.Append("							<w:right w:val=\"nil\" />");
            openXmlString.Append("						</w:tcBorders>");
            openXmlString.Append("						<w:vAlign w:val=\"bottom\" />");
            openXmlString.Append("						<w:hideMark />");
            openXmlString.Append("					</w:tcPr>");
            openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00392868\" w:rsidRDefault=\"00B316C4\">");
            openXmlString.Append("						<w:pPr>");
            openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
            openXmlString.Append("							<w:jc w:val=\"center\" />");
            openXmlString.Append("						</w:pPr>");
            openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
            openXmlString.Append("							<w:t>" + headerColumn3 + "</w:t>");
            openXmlString.Append("						</w:r>");
            openXmlString.Append("					</w:p>");
            openXmlString.Append("				</w:tc>");
            openXmlString.Append("				<w:tc>");
            openXmlString.Append("					<w:tcPr>");
            openXmlString.Append("						<w:tcW w:w=\"1705\" w:type=\"dxa\" />");
            openXmlString.Append("						<w:tcBorders>");
            openXmlString.Append("							<w:top w:val=\"nil\" />");
            openXmlString.Append("							<w:left w:val=\"nil\" />");
            openXmlString.Append("							<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            openXmlString.Append("							<w:right w:val=\"nil\" />");
            openXmlString.Append("						</w:tcBorders>");
            openXmlString.Append("						<w:vAlign w:val=\"bottom\" />");
            openXmlString.Append("						<w:hideMark />");
            openXmlString.Append("					</w:tcPr>");
            openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00392868\" w:rsidRDefault=\"00B316C4\">");
            openXmlString.Append("						<w:pPr>");
            openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
            openXmlString.Append("							<w:jc w:val=\"center\" />");
            openXmlString.Append("						</w:pPr>");
            openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
            openXmlString.Append("							<w:t>" + headerColumn4 + "</w:t>");
            openXmlString.Append("						</w:r>");
            openXmlString.Append("					</w:p>");
            openXmlString.Append("				</w:tc>");
            openXmlString.Append("				<w:tc>");
            openXmlString.Append("					<w:tcPr>");
            openXmlString.Append("						<w:tcW w:w=\"1985\" w:type=\"dxa\" />");
            openXmlString.Append("						<w:tcBorders>");
            openXmlString.Append("							<w:top w:val=\"nil\" />");
            openXmlString.Append("							<w:left w:val=\"nil\" />");
            openXmlString.Append("							<w:bottom w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
            openXmlString.Append("							<w:right w:val=\"nil\" />");
            openXmlString.Append("						</w:tcBorders>");
            openXmlString.Append("						<w:vAlign w:val=\"bottom\" />");
            openXmlString.Append("						<w:hideMark />");
            openXmlString.Append("					</w:tcPr>");
            openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00392868\" w:rsidRDefault=\"00B316C4\">");
            openXmlString.Append("						<w:pPr>");
            openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
            openXmlString.Append("							<w:jc w:val=\"left\" />");
            openXmlString.Append("						</w:pPr>");
            openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
            openXmlString.Append("							<w:t>" + headerColumn5 + "</w:t>");
            openXmlString.Append("						</w:r>");
            openXmlString.Append("					</w:p>");
            openXmlString.Append("				</w:tc>");
            openXmlString.Append("			</w:tr>");

            // Each DataRow becomes one table row with the same five cell widths as the header.
            foreach (DataRow row in tab.Rows)
            {
                openXmlString.Append("            <w:tr w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidTr=\"00531871\">");
                openXmlString.Append("				<w:tc>");
                openXmlString.Append("					<w:tcPr>");
                openXmlString.Append("						<w:tcW w:w=\"2236\" w:type=\"dxa\" />");
                openXmlString.Append("						<w:tcBorders>");
                // Every body cell has a 1.5 pt top rule and a thin dashed bottom rule (size 2, a
                // quarter point), which gives the dashed lines between rows.
                openXmlString.Append("							<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                openXmlString.Append("							<w:left w:val=\"nil\" />");
                openXmlString.Append("							<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                openXmlString.Append("							<w:right w:val=\"nil\" />");
                openXmlString.Append("						</w:tcBorders>");
                openXmlString.Append("						<w:hideMark />");
                openXmlString.Append("					</w:tcPr>");
                openXmlString.Append("					<w:p>");
                openXmlString.Append("						<w:pPr>");
                openXmlString.Append("							<w:pStyle w:val=\"61TabText\" />");
                openXmlString.Append("						</w:pPr>");
                openXmlString.Append("						<w:r>");
                // The two text columns (indexes 0 and 4) go through DocxBodyElements.XMLConv
                // before being placed in the markup.
                openXmlString.Append("							<w:t>" + DocxBodyElements.XMLConv(row[0].ToString()) + "</w:t>");
                openXmlString.Append("						</w:r>");
                openXmlString.Append("					</w:p>");
                openXmlString.Append("				</w:tc>");
                openXmlString.Append("				<w:tc>");
                openXmlString.Append("					<w:tcPr>");
                openXmlString.Append("						<w:tcW w:w=\"1135\" w:type=\"dxa\" />");
                openXmlString.Append("						<w:tcBorders>");
                openXmlString.Append("							<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                openXmlString.Append("							<w:left w:val=\"nil\" />");
                openXmlString.Append("							<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                openXmlString.Append("							<w:right w:val=\"nil\" />");
                openXmlString.Append("						</w:tcBorders>");
                openXmlString.Append("						<w:hideMark />");
                openXmlString.Append("					</w:tcPr>");
                openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"008E236A\" w:rsidRDefault=\"00B316C4\">");
                openXmlString.Append("						<w:pPr>");
                openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
                openXmlString.Append("						</w:pPr>");
                openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
                // The three number columns (indexes 1 to 3) are formatted by
                // DocxBodyElements.ObjToInteger from their string form, with false as the second
                // argument in each case.
                openXmlString.Append("							<w:t>" + DocxBodyElements.ObjToInteger(row[1].ToString(), false) + "</w:t>");
                openXmlString.Append("						</w:r>");
                openXmlString.Append("					</w:p>");
                openXmlString.Append("				</w:tc>");
                openXmlString.Append("				<w:tc>");
                openXmlString.Append("					<w:tcPr>");
                openXmlString.Append("						<w:tcW w:w=\"1699\" w:type=\"dxa\" />");
                openXmlString.Append("						<w:tcBorders>");
                openXmlString.Append("							<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                openXmlString.Append("							<w:left w:val=\"nil\" />");
                openXmlString.Append("							<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                openXmlString.Append("							<w:right w:val=\"nil\" />");
                openXmlString.Append("						</w:tcBorders>");
                openXmlString.Append("						<w:hideMark />");
                openXmlString.Append("					</w:tcPr>");
                openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00C35E87\" w:rsidRDefault=\"00B316C4\">");
                openXmlString.Append("						<w:pPr>");
                openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
                openXmlString.Append("							<w:rPr>");
                openXmlString.Append("								<w:rFonts w:eastAsiaTheme=\"minorEastAsia\" />");
                openXmlString.Append("							</w:rPr>");
                openXmlString.Append("						</w:pPr>");
                openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
                openXmlString.Append("							<w:t>" + DocxBodyElements.ObjToInteger(row[2].ToString(), false) + "</w:t>");
                openXmlString.Append("						</w:r>");
                openXmlString.Append("					</w:p>");
                openXmlString.Append("				</w:tc>");
                openXmlString.Append("				<w:tc>");
                openXmlString.Append("					<w:tcPr>");
                openXmlString.Append("						<w:tcW w:w=\"1705\" w:type=\"dxa\" />");
                openXmlString.Append("						<w:tcBorders>");
                openXmlString.Append("							<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                openXmlString.Append("							<w:left w:val=\"nil\" />");
                openXmlString.Append("							<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                openXmlString.Append("							<w:right w:val=\"nil\" />");
                openXmlString.Append("						</w:tcBorders>");
                openXmlString.Append("						<w:hideMark />");
                openXmlString.Append("					</w:tcPr>");
                openXmlString.Append("					<w:p w:rsidRPr=\"00C42C36\" w:rsidR=\"00B316C4\" w:rsidP=\"00C35E87\" w:rsidRDefault=\"00B316C4\">");
                openXmlString.Append("						<w:pPr>");
                openXmlString.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\" />");
                openXmlString.Append("							<w:rPr>");
                openXmlString.Append("								<w:rFonts w:eastAsiaTheme=\"minorEastAsia\" />");
                openXmlString.Append("							</w:rPr>");
                openXmlString.Append("						</w:pPr>");
                openXmlString.Append("						<w:r w:rsidRPr=\"00C42C36\">");
                openXmlString.Append("							<w:t>" + DocxBodyElements.ObjToInteger(row[3].ToString(), false) + "</w:t>");
                openXmlString.Append("						</w:r>");
                openXmlString.Append("					</w:p>");
                openXmlString.Append("				</w:tc>");
                openXmlString.Append("				<w:tc>");
                openXmlString.Append("					<w:tcPr>");
                openXmlString.Append("						<w:tcW w:w=\"1985\" w:type=\"dxa\" />");
                openXmlString.Append("						<w:tcBorders>");
                openXmlString.Append("							<w:top w:val=\"single\" w:color=\"auto\" w:sz=\"12\" w:space=\"0\" />");
                openXmlString.Append("							<w:left w:val=\"nil\" />");
                openXmlString.Append("							<w:bottom w:val=\"dashSmallGap\" w:color=\"auto\" w:sz=\"2\" w:space=\"0\" />");
                openXmlString.Append("							<w:right w:val=\"nil\" />");
                openXmlString.Append("						</w:tcBorders>");
                openXmlString.Append("						<w:hideMark />");
                openXmlString.Append("					</w:tcPr>");
                openXmlString.Append("					<w:p>");
                openXmlString.Append("						<w:pPr>");
                openXmlString.Append("							<w:pStyle w:val=\"61TabText\" />");
                openXmlString.Append("						</w:pPr>");
                openXmlString.Append("						<w:r>");
                openXmlString.Append("							<w:t>" + DocxBodyElements.XMLConv(row[4].ToString()) + "</w:t>");
                openXmlString.Append("						</w:r>");
                openXmlString.Append("					</w:p>");
                openXmlString.Append("				</w:tc>");
                openXmlString.Append("			</w:tr>");
            }

            // Setting InnerXml parses the built string into child elements of the new Table, which
            // is returned without being attached to a document.
            Table table = new Table();
            table.InnerXml = openXmlString.ToString();

            return table;
        }
        /// <summary>
        /// Returns true when the table is null or when no row has content in any of the selected
        /// columns; a false flag leaves that column out of the test. Text columns count when not
        /// blank, number columns when their string form, trimmed, is not "0".
        /// </summary>
        private static bool IsEmpty(MikroFinanzenTable tab, bool col1, bool col2, bool col3, bool col4, bool col5)
        {
            bool empty = true;

            // A null table counts as empty, so callers that test it first need no null check of
            // their own.
            if (tab == null)
                return true;

            foreach (var details in tab.Details)
            {
                if (col1)
                {
                    if (details.Spalte1 != null && !String.IsNullOrWhiteSpace(details.Spalte1))
                        empty = false;
                }

                if (col2)
                {
                    // The number columns are compared as text, so only a value whose string form
                    // is exactly "0" counts as empty.
                    if (details.Spalte2.ToString().Trim() != "0")
                        empty = false;
                }

                if (col3)
                {
                    if (details.Spalte3.ToString().Trim() != "0")
                        empty = false;
                }

                if (col4)
                {
                    if (details.Spalte4.ToString().Trim() != "0")
                        empty = false;
                }

                if (col5)
                {
                    if (details.Spalte5 != null && !String.IsNullOrWhiteSpace(details.Spalte5))
                        empty = false;
                }
            }

            return empty;
        }

        /// <summary>
        /// Three-column form of the same test: column one and three count when their trimmed text
        /// is not empty, column two when its string form is not "0". A table with no rows in
        /// Details stays empty.
        /// </summary>
        private static bool IsEmpty(FlexibleThreeColumnTable tab, bool col1, bool col2, bool col3)
        {

            bool empty = true;

            if (tab == null)
                return true;

            foreach (var details in tab.Details)
            {
                if (col1)
                {
                    if (details.Spalte1 != null && details.Spalte1.ToString().Trim() != "")
                        empty = false;
                }

                if (col2)
                {
                    if (details.Spalte2.ToString().Trim() != "0")
                        empty = false;
                }

                if (col3)
                {
                    if (details.Spalte3 != null && details.Spalte3.ToString().Trim() != "")
                        empty = false;
                }
            }

            return empty;
        }

        /// <summary>
        /// Looks up a question by exact ID among the given elements and returns its Value; with no
        /// match it returns an empty string, so the callers' blank and equality tests treat a
        /// missing question like an unanswered one. Callers that call ToLower on the result need a
        /// non-null Value for any question that does match.
        /// </summary>
        private static string getAnswerById(IEnumerable<IElement> questions, string ID)
        {
            var result = questions.Where(x => x.ID == ID);

            // When several elements share the ID, the first one in enumeration order wins.
            if (result.Count() > 0)
                return result.First().Value;
            else
                return string.Empty;
        }
    }
}
