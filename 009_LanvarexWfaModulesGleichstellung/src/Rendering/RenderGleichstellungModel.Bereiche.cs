/*
 * Turns the equality-impact sections of a GleichstellungModel into OpenXML body elements, all
 * appended in order to one list owned by the caller, so the order in which the caller invokes
 * these methods sets their order in the document. The four criterion renderers first ask
 * ModelHelper whether their criterion key is enabled, then branch on that criterion's IsWesentlich
 * flag. In the essential case they add headings and explanatory paragraphs from the questionnaire
 * answers and build an in-memory DataTable of the detail rows that have at least one filled field,
 * which a table renderer turns into a Word table. In the not-essential case they pass a fixed
 * German label and sentence to AddGeringeAuswirkungen, but only when a decision text exists.
 * RenderSonstige and the table helpers at the end have no criterion check: they render whenever
 * there is content, and either return a Table (null when empty) or add their own captions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;

using Lanvarex.Wfa.RenderDocx;

using Lanvarex.Wfa.WfaModuleBase;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
	/// <summary>
	/// RenderModelFunction for <see cref="GleichstellungModel"/>.
	/// </summary>
	public static partial class RenderGleichstellungModel
	{
        /// <summary>
        /// Renders the unpaid-work section: an optional explanation paragraph and an optional count
        /// table split by women and men.
        /// </summary>
        private static void RenderUnbezahlteArbeit(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            // A disabled criterion adds nothing. Returning here also limits the dictionary lookups
            // below to enabled keys.
            if (!ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_UnbezahlteArbeit"))
                return;

            // IsWesentlich is checked first, so the not-essential branch below runs only when it
            // is false. If neither flag applies, nothing is added.
            if (model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsWesentlich) 
            {
                // Trimming makes a whitespace-only explanation count as empty, so the clearance,
                // heading and text are all skipped.
                string tempErlText = model.Arbeit.ArbeitVerteilungErlaeuterung.Value.ToString().Trim();

                if (tempErlText != "")
                {
                    // The clearance paragraph comes before the heading, and it is added only
                    // together with the explanation. The table below is decided independently.
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkung auf die Leistung und Verteilung von unbezahlter Arbeit von Frauen und Männern"));
                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", tempErlText));
                }

                // The whole null chain on the answer must be present before any table is built;
                // otherwise the section ends after the explanation.
                if ((model.Arbeit.ArbeitVerteilung != null) && (model.Arbeit.ArbeitVerteilung.Answer != null) && (model.Arbeit.ArbeitVerteilung.Answer.Details != null))
                {
                    // Cells are filled by position (dr[0] to dr[6]) below, so this column order
                    // and those index assignments must stay aligned.
                    DataTable ArbeitTable = new DataTable();

                    ArbeitTable.Columns.Add("Bezeichnung", typeof(System.String));
                    ArbeitTable.Columns.Add("Gesamt", typeof(System.Int64));
                    ArbeitTable.Columns.Add("FrauenAnzahl", typeof(System.Int64));
                    ArbeitTable.Columns.Add("FrauenProzent", typeof(System.Int64));
                    ArbeitTable.Columns.Add("MaennerAnzahl", typeof(System.Int64));
                    ArbeitTable.Columns.Add("MaennerProzent", typeof(System.Int64));
                    ArbeitTable.Columns.Add("Quelle", typeof(System.String));
                    
                    for (int i = 0; i < model.Arbeit.ArbeitVerteilung.Details.Count; i++)
                    {
                        // A detail row is kept if its label or source is filled or either gender
                        // count is non-zero. GesamtAnzahl is not tested: a row with only
                        // GesamtAnzahl 120 and everything else empty or 0 is dropped.
                        if ((StringCheck(model.Arbeit.ArbeitVerteilung.Details[i].Bereich)) ||
                            (model.Arbeit.ArbeitVerteilung.Details[i].FrauenAnzahl != 0) ||
                            (model.Arbeit.ArbeitVerteilung.Details[i].MaennerAnzahl != 0) ||
                            (StringCheck(model.Arbeit.ArbeitVerteilung.Details[i].Quelle)))
                        {
                            DataRow dr = ArbeitTable.NewRow();
                            dr[0] = model.Arbeit.ArbeitVerteilung.Details[i].Bereich;
                            // Totals and percentages are copied as stored on the detail; nothing
                            // is recomputed here.
                            dr[1] = model.Arbeit.ArbeitVerteilung.Details[i].GesamtAnzahl; 
                            dr[2] = model.Arbeit.ArbeitVerteilung.Details[i].FrauenAnzahl;
                            dr[3] = model.Arbeit.ArbeitVerteilung.Details[i].FrauenProzent;
                            dr[4] = model.Arbeit.ArbeitVerteilung.Details[i].MaennerAnzahl;
                            dr[5] = model.Arbeit.ArbeitVerteilung.Details[i].MaennerProzent;
                            dr[6] = model.Arbeit.ArbeitVerteilung.Details[i].Quelle;
                            ArbeitTable.Rows.Add(dr);
                        }
                    }

                    // The caption and the table appear only if at least one detail row passed the
                    // filter, so an answer whose rows are all blank adds nothing.
                    if (ArbeitTable.Rows.Count != 0)
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Resources.ArbeitVerteilungTabelleName));
                        AddParagraphEmpty(elements);

                        // The answer's Bereich is passed as the fourth argument, and the source
                        // column gets a fixed header. The boolean is true here, as in the other
                        // count tables, while the amount and income tables pass false.
                        elements.Add(RenderTabelleFrauenMaenner(ArbeitTable, true, "", model.Arbeit.ArbeitVerteilung.Bereich, "Quelle/Erläuterung"));
                    }
                }
            }
            else if (model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].EntscheidungText))
            {
                // This branch runs only for a criterion marked as having no essential impact and
                // only when its decision text is non-empty. Both constants are fixed wording
                // passed on together with the criterion.
                const string leistungDesc = "Auswirkungen auf die Leistung und Verteilung unbezahlter Arbeit";
                const string text = "Das Vorhaben hat keine wesentlichen Auswirkungen auf die Leistung und Verteilung unbezahlter Arbeit.";

                AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"], leistungDesc, text);
            }
            
        }
		
        /// <summary>
        /// Renders the public-revenue (tax) section from model.Steuer: distribution text and table,
        /// exception table and text, incentive effects and income-gap effects, in that order.
        /// </summary>
        private static void RenderSteuern(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            if (!ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_OeffentlicheEinnahmen"))
                return;

            if (model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].IsWesentlich)
            {
               // With no Steuer object, an essential criterion adds no paragraphs at all.
               if (model.Steuer != null)
               {
                    // The decision is stored as text. ToUpper makes "true" and "True" match; any
                    // other value, or null, skips the whole tax block.
                    if (model.Steuer.SteuerEntscheidung != null && model.Steuer.SteuerEntscheidung.Value != null && model.Steuer.SteuerEntscheidung.Value.ToUpper() == "TRUE")
                    {
                        if (model.Steuer.SteuerVerteilungText != null)
                        {
                            if (StringCheck(model.Steuer.SteuerVerteilungText.Value))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Verteilung des erwarteten Steueraufkommens sowie der direkten und indirekten Be- oder Entlastung auf Frauen und Männer"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Steuer.SteuerVerteilungText.Value.ToString().Trim()));
                            }
                        }

                        // The distribution table is rendered only when the answer is present and
                        // not IsEmpty; the text above does not depend on it.
                        if ((model.Steuer.Verteilung != null) && (!model.Steuer.Verteilung.IsEmpty))
                        {
                            RenderSteuerTabelleVerteilung(elements, model.Steuer.Verteilung, "Verteilung");
                        }

                        // The exception part needs a non-null flag value. The comparison is
                        // case-insensitive: with "true" in any casing, the exception table and
                        // text are skipped; with "false" or any other text, they are rendered.
                        if (model.Steuer.AusnahmebestimmungenVorhanden != null && model.Steuer.AusnahmebestimmungenVorhanden.Value != null)
                        {
                            if (model.Steuer.AusnahmebestimmungenVorhanden.Value.ToString().ToUpper() != "TRUE")
                            {
                                if ((model.Steuer.Ausnahmen != null) && (!model.Steuer.Ausnahmen.IsEmpty))
                                {
                                    // The same helper as the distribution table is used, told
                                    // apart only by the name argument.
                                    RenderSteuerTabelleVerteilung(elements, model.Steuer.Ausnahmen, "Ausnahmen");
                                }

                                if (model.Steuer.AusnahmenText != null)
                                {
                                    if (StringCheck(model.Steuer.AusnahmenText.Value))
                                    {
                                        AddParagraphEmpty(elements);
                                        // The "Erläuterung" label uses the body-text style, not
                                        // the heading style, so it reads as a sub-label under the
                                        // exception table.
                                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Erläuterung"));
                                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Steuer.AusnahmenText.Value.ToString().Trim()));
                                    }
                                }
                            }
                        }

                        // The incentive and income-gap blocks are independent of each other and of
                        // the exception flag; each appears whenever its own text passes
                        // StringCheck.
                        if (model.Steuer.Anreize != null)
                        {
                            if (StringCheck(model.Steuer.Anreize.Value))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Anreizwirkungen der Steuer bzw. des Steuerinstruments"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Steuer.Anreize.Value.ToString().Trim()));
                            }
                        }

                        if (model.Steuer.Annaeherung != null)
                        {
                            if (StringCheck(model.Steuer.Annaeherung.Value))
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Auswirkungen auf die prozentuelle Differenz des tatsächlich verfügbaren Einkommens von Frauen und Männern"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Steuer.Annaeherung.Value.ToString().Trim()));
                            }
                        }
                    }
                }
            }
            else if (model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"].EntscheidungText))
            {
                // Not-essential fallback for public revenue, under the same decision-text
                // condition as the other criteria.
                const string leistungDesc = "Auswirkungen aufgrund öffentlicher Einnahmen aus einkommensbezogenen und/oder vermögensbezogenen Steuern, Umsatz- und Verbrauchsteuern, Verkehrsteuern und Gebühren";
                const string text = "Das Vorhaben hat keine wesentlichen Auswirkungen aufgrund öffentlicher Einnahmen.";

                AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_OeffentlicheEinnahmen"], leistungDesc, text);
            }
        }

        /// <summary>
        /// Renders the decision-process section: an optional explanation from a child question and
        /// an optional participation table with its own title.
        /// </summary>
        private static void RenderEntscheidungsprozesse(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            if (!ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_Entscheidungsprozesse"))
                return;

            if (model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].IsWesentlich)
            {
                // The explanation is read from the child question whose ID is EP_Beteiligung, not
                // from a typed property, and the cast requires that child to be a TextQuestion.
                string erlText = ((TextQuestion)model.Prozesse.Children.FirstOrDefault(item => item.ID == "EP_Beteiligung")).Answer;
                // The outer test allows either content. The heading itself also needs the text to
                // be non-blank after trimming: "   " passes IsNullOrEmpty but trims to empty, so
                // no heading is added.
                if (!model.Prozesse.Beteiligung.IsEmpty || !string.IsNullOrEmpty(erlText))
                {
                    if (!string.IsNullOrEmpty(erlText) && erlText.Trim() != string.Empty)
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Beteiligung von Frauen und Männern an Entscheidungsprozessen und in Entscheidungsgremien im Regelungsbereich"));
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", erlText.Trim()));
                    }
                }

                // The table is decided separately from the text, so it can appear without the
                // heading above. Its caption comes from the table's own TableTitle.
                if (!model.Prozesse.Beteiligung.IsEmpty)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Prozesse.Beteiligung.TableTitle));
                    AddParagraphEmpty(elements);
                    elements.Add(RenderTabelleBeteiligung(model.Prozesse.Beteiligung));
                }
            }
            else if (model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"].EntscheidungText))
            {
                const string leistungDesc = "Auswirkungen auf die Teilhabe an Entscheidungsprozessen oder die Zusammensetzung von Entscheidungsgremien";
                const string text = "Das Vorhaben hat keine wesentlichen Auswirkungen auf die Teilhabe an Entscheidungsprozessen oder die Zusammensetzung von Entscheidungsgremien.";

                AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_Entscheidungsprozesse"], leistungDesc, text);
            }
        }

        /// <summary>
        /// Renders the health section: a heading, then optional count and impact texts from child
        /// questions and an optional table of health areas.
        /// </summary>
        private static void RenderGesundheit(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            if (!ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_Gesundheit"))
                return;

            if (model.WesentlichkeitsKriterien["WES_Gesundheit"].IsWesentlich)
            {
                // When the criterion is essential, the spacer and heading are added at once,
                // before any answer is checked, so they appear even if no text or table follows.
                AddParagraphEmpty(elements);
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die körperliche und/oder seelische Gesundheit von Frauen und Männern"));

                // Both answers are found by child ID (GE_Anzahl, GE_Bereich) and cast to
                // TextQuestion, like the EP_Beteiligung lookup in the decision-process section.
                string anzahl = ((TextQuestion)(model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Anzahl"))).Answer;
                string auswirkung = ((TextQuestion)(model.Gesundheit.Children.FirstOrDefault(item => item.ID == "GE_Bereich"))).Answer;

                // The outer test groups the two blocks; each label-and-answer pair below is still
                // added independently, based on its own StringCheck.
                if (StringCheck(anzahl) || StringCheck(auswirkung))
                {
                    if (StringCheck(anzahl))
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Anzahl der vom Regelungsvorhaben betroffenen Frauen und Männer."));
                        // The answer is appended as stored, without the Trim used in the other
                        // sections.
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", anzahl));
                    }

                    if (StringCheck(auswirkung))
                    {
                        AddParagraphEmpty(elements);
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Auswirkungen auf die körperliche und/oder seelische Gesundheit von Frauen und Männern."));
                        elements.Add(DocxBodyElements.WFAParagraph("83ErlText", auswirkung));
                    }


                }
                // The table is built first and shown only if the builder returns non-null. A null
                // result means no caption and no table.
                var gsbe = RenderTabelleGesundheitBereiche(model.Gesundheit.GesundheitBereiche);
                if (gsbe != null)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Resources.GesundheitBereichTabelleName));
                    AddParagraphEmpty(elements);
                    elements.Add(gsbe);
                }

            }
            else if (model.WesentlichkeitsKriterien["WES_Gesundheit"].IsKeineWesentlichenAuswirkungen && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_Gesundheit"].EntscheidungText))
            {
                const string leistungDesc = "Auswirkungen auf die körperliche und/oder seelische Gesundheit von Frauen und Männern";
                const string text = "Das Vorhaben hat keine wesentlichen Auswirkungen auf die körperliche und/oder seelische Gesundheit von Frauen und Männern.";

                AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_Gesundheit"], leistungDesc, text);
            }
        }

        /// <summary>
        /// Renders the section for other essential effects. Unlike the criterion renderers, it has
        /// no enabled check and no IsWesentlich branch: it renders whenever a text or a table row
        /// exists.
        /// </summary>
        private static void RenderSonstige(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            string tempErlText = "";
            // This is a three-column table (label, number, source), filled by index below.
            DataTable resultTable = new DataTable();

            resultTable.Columns.Add("Bezeichnung", typeof(System.String));
            resultTable.Columns.Add("Anzahl", typeof(System.Int64));
            resultTable.Columns.Add("Quelle", typeof(System.String));

            // The nested null checks leave tempErlText as "" when the text answer or its value is
            // missing. That empty string is the "no text" marker tested further down.
            if (model.Sonstiges.SonstigeAuswirkungen_Txt != null)
                if (model.Sonstiges.SonstigeAuswirkungen_Txt.Value != null)
                    tempErlText = model.Sonstiges.SonstigeAuswirkungen_Txt.Value.ToString().Trim();

            if (model.Sonstiges.Sonstige_Auswirkungen_Tab != null)
            {
                //add the rows
                for (int i = 0; i < model.Sonstiges.Sonstige_Auswirkungen_Tab.Details.Count; i++)
                {
                    // Here the numeric column must be strictly positive to keep a row, unlike the
                    // != 0 tests elsewhere. A row with Spalte2 = -5 and both text columns empty is
                    // dropped.
                    if ((StringCheck(model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte1)) ||
                        (model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte2 > 0) ||
                        (StringCheck(model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte3)))
                    {
                        DataRow dr = resultTable.NewRow();
                        dr[0] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte1;
                        dr[1] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte2;
                        dr[2] = model.Sonstiges.Sonstige_Auswirkungen_Tab.Details[i].Spalte3;
                        resultTable.Rows.Add(dr);
                    }
                }
            }

            // The clearance and heading appear if either the text or at least one row exists.
            if ((tempErlText != "") || (resultTable.Rows.Count > 0 ))
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
                // The text goes through ErlText rather than WFAParagraph with the "83ErlText"
                // style.
                if (tempErlText != "") elements.Add(DocxBodyElements.ErlText(tempErlText));
                if (resultTable.Rows.Count > 0)
                {
                    AddParagraphEmpty(elements);
                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Sonstige wesentliche Auswirkungen"));
                    AddParagraphEmpty(elements);
                    // Column headers come from the Spalte1–Spalte3 properties of the table answer.
                    // The Rows.Count test above guarantees that Sonstige_Auswirkungen_Tab was
                    // non-null here.
                    elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(resultTable, model.Sonstiges.Sonstige_Auswirkungen_Tab.Spalte1,
                        model.Sonstiges.Sonstige_Auswirkungen_Tab.Spalte2,
                        model.Sonstiges.Sonstige_Auswirkungen_Tab.Spalte3));
                }
            }
        }

        /// <summary>
        /// Builds the target-group table and returns null when no detail row has content, so the
        /// caller must check for null before adding the result.
        /// </summary>
        private static Table RenderTabelleZielgruppen(ZielgruppenTable zielgruppen)
        {
            DataTable zieltable = new DataTable();
            zieltable.Columns.Add("Bezeichnung", typeof(System.String));
            zieltable.Columns.Add("Gesamt", typeof(System.Int64));
            zieltable.Columns.Add("FrauenAnzahl", typeof(System.Int64));
            zieltable.Columns.Add("FrauenProzent", typeof(System.Int64));
            zieltable.Columns.Add("MaennerAnzahl", typeof(System.Int64));
            zieltable.Columns.Add("MaennerProzent", typeof(System.Int64));
            zieltable.Columns.Add("Quelle", typeof(System.String));

            // Uses the same seven-column layout and row filter as the unpaid-work table: a row is
            // kept for a label, a source or a non-zero gender count.
            for (int i = 0; i < zielgruppen.Details.Count; i++)
            {
                if ((StringCheck(zielgruppen.Details[i].Bereich)) ||
                    (zielgruppen.Details[i].FrauenAnzahl != 0) ||
                    (zielgruppen.Details[i].MaennerAnzahl != 0) ||
                    (StringCheck(zielgruppen.Details[i].Quelle)))
                {
                    DataRow dr = zieltable.NewRow();
                    dr[0] = zielgruppen.Details[i].Bereich;
                    dr[1] = zielgruppen.Details[i].GesamtAnzahl;
                    dr[2] = zielgruppen.Details[i].FrauenAnzahl;
                    dr[3] = zielgruppen.Details[i].FrauenProzent;
                    dr[4] = zielgruppen.Details[i].MaennerAnzahl;
                    dr[5] = zielgruppen.Details[i].MaennerProzent;
                    dr[6] = zielgruppen.Details[i].Quelle;
                    zieltable.Rows.Add(dr);
                }
            }

            if (zieltable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                // Unlike the fixed "Quelle/Erläuterung" header elsewhere, the source header comes
                // from the answer's Quelle property.
                return RenderTabelleFrauenMaenner(zieltable, true, "", zielgruppen.Bereich, zielgruppen.Quelle);
            }
        }

        /// <summary>
        /// Turns one list of uptake details into two parallel tables, one of person counts and one
        /// of monetary amounts, each with its own caption.
        /// </summary>
        private static void RenderTabelleInanspruchnahme(List<OpenXmlElement> elements, InanspruchnahmeTable inanspruchnahme)
        {
            DataTable nattable = new DataTable();
            nattable.Columns.Add("Bezeichnung", typeof(System.String));
            nattable.Columns.Add("Gesamt", typeof(System.Int64));
            nattable.Columns.Add("FrauenAnzahl", typeof(System.Int64));
            nattable.Columns.Add("FrauenProzent", typeof(System.Int64));
            nattable.Columns.Add("MaennerAnzahl", typeof(System.Int64));
            nattable.Columns.Add("MaennerProzent", typeof(System.Int64));
            nattable.Columns.Add("Quelle", typeof(System.String));
            // Clone copies only the schema, so the amount table has the same seven columns but
            // starts with no rows.
            DataTable betragTable = nattable.Clone();

            for (int i = 0; i < inanspruchnahme.Details.Count; i++)
            {
                // A row is kept if either source text is filled. The same detail then adds one row
                // to each table, so both tables always have the same number of rows.
                if ((StringCheck(inanspruchnahme.Details[i].Bereich)) ||
                    (inanspruchnahme.Details[i].FrauenAnzahl != 0) ||
                    (inanspruchnahme.Details[i].MaennerAnzahl != 0) ||
                    (StringCheck(inanspruchnahme.Details[i].QuelleBetroffene)) ||
                    (StringCheck(inanspruchnahme.Details[i].QuelleBetrag)))
                {

                    DataRow dr = nattable.NewRow();

                    dr[0] = inanspruchnahme.Details[i].Bereich;
                    dr[1] = inanspruchnahme.Details[i].GesamtAnzahl;
                    dr[2] = inanspruchnahme.Details[i].FrauenAnzahl;
                    // Percentages are written only when the total is non-zero: with GesamtAnzahl
                    // 0, dr[3] and dr[5] become 0 whatever percentage is stored.
                    if (inanspruchnahme.Details[i].GesamtAnzahl != 0)
                        dr[3] = inanspruchnahme.Details[i].FrauenAnzahlProzent;
                    else
                        dr[3] = 0;
                    dr[4] = inanspruchnahme.Details[i].MaennerAnzahl;
                    if (inanspruchnahme.Details[i].GesamtAnzahl != 0)
                        dr[5] = inanspruchnahme.Details[i].MaennerAnzahlProzent;
                    else
                        dr[5] = 0;
                    dr[6] = inanspruchnahme.Details[i].QuelleBetroffene;

                    nattable.Rows.Add(dr);

                    // The same DataRow variable is reused for the amount row after the count row
                    // has been added to its table.
                    dr = betragTable.NewRow();
                    dr[0] = inanspruchnahme.Details[i].Bereich;
                    dr[1] = inanspruchnahme.Details[i].GesamtBetrag;
                    dr[2] = inanspruchnahme.Details[i].FrauenBetrag;
                    // Same zero-total rule for amounts: a GesamtBetrag of 0 forces both amount
                    // percentages to 0.
                    if (inanspruchnahme.Details[i].GesamtBetrag != 0)
                        dr[3] = inanspruchnahme.Details[i].FrauenBetragProzent;
                    else
                        dr[3] = 0;
                    dr[4] = inanspruchnahme.Details[i].MaennerBetrag;
                    if (inanspruchnahme.Details[i].GesamtBetrag != 0)
                        dr[5] = inanspruchnahme.Details[i].MaennerBetragProzent;
                    else
                        dr[5] = 0;
                    dr[6] = inanspruchnahme.Details[i].QuelleBetrag;

                    betragTable.Rows.Add(dr);
                }
            }

            // Because the two tables grow together, both captions and tables are added only when
            // the count table has at least one row.
            if (nattable.Rows.Count == 0)
            {
            }
            else
            {
                AddParagraphEmpty(elements);
                // Each table gets its own caption from the resource strings, with spacer
                // paragraphs around it.
                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Resources.NatuerlichePersonenInanspruchnahmeTabelleBetroffeneName));
                AddParagraphEmpty(elements);

                if (nattable.Rows.Count > 0)
                    elements.Add(RenderTabelleFrauenMaenner(nattable, true, "", "", "Quelle/Erläuterung"));

                AddParagraphEmpty(elements);
                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Resources.NatuerlichePersonenInanspruchnahmeTabelleBetragName));
                AddParagraphEmpty(elements);

                if (betragTable.Rows.Count > 0)
                    elements.Add(RenderTabelleFrauenMaenner(betragTable, false, "", "", "Quelle/Erläuterung"));
            }
        }

        /// <summary>
        /// Builds the average-income table. Its column order differs from the count tables: counts,
        /// then average incomes, then a Double relation column, then the source.
        /// </summary>
        private static void RenderTabelleDurchschnittseinkommen(List<OpenXmlElement> elements, DurchschnittsEinkommenTable durchschnittsEinkommen)
        {
            DataTable Table = new DataTable();
            Table.Columns.Add("Bezeichnung", typeof(System.String));
            Table.Columns.Add("FrauenAnzahl", typeof(System.Int64));
            Table.Columns.Add("MaennerAnzahl", typeof(System.Int64));
            Table.Columns.Add("FrauenEinkommen", typeof(System.Int64));
            Table.Columns.Add("MaennerEinkommen", typeof(System.Int64));
            Table.Columns.Add("Relation", typeof(System.Double));
            Table.Columns.Add("Quelle", typeof(System.String));



            // Iterates the Answer list of the income table rather than a Details collection.
            for (int i = 0; i < durchschnittsEinkommen.Answer.Count; i++)
            {
                // The filter tests the average incomes, not the counts: a row with only
                // DisplayAnzahlFrauen 30 filled and no label, averages or source is dropped.
                if (StringCheck(durchschnittsEinkommen.Answer[i].DisplayName) ||
                    durchschnittsEinkommen.Answer[i].DisplayDurchschnittFrauen != 0 ||
                    durchschnittsEinkommen.Answer[i].DisplayDurchschnittMaenner != 0 ||
                    StringCheck(durchschnittsEinkommen.Answer[i].Quelle))
                {
                    DataRow dr = Table.NewRow();
                    dr[0] = durchschnittsEinkommen.Answer[i].DisplayName;
                    dr[1] = durchschnittsEinkommen.Answer[i].DisplayAnzahlFrauen;
                    dr[2] = durchschnittsEinkommen.Answer[i].DisplayAnzahlMaenner;
                    dr[3] = durchschnittsEinkommen.Answer[i].DisplayDurchschnittFrauen;
                    dr[4] = durchschnittsEinkommen.Answer[i].DisplayDurchschnittMaenner;
                    // An empty relation string becomes 0. Any other text is assigned to the Double
                    // column, which the DataRow converts to that column type.
                    if (durchschnittsEinkommen.Answer[i].EinkommenDifferenz == "")
                    {
                        dr[5] = 0;
                    }
                    else
                    {
                        dr[5] = durchschnittsEinkommen.Answer[i].EinkommenDifferenz;
                    }
                    dr[6] = durchschnittsEinkommen.Answer[i].Quelle;

                    Table.Rows.Add(dr);
                }
            }

            if (Table.Rows.Count == 0)
            {
            }
            else
            {

                AddParagraphEmpty(elements);
                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Resources.JP_EinkommenTabelle_Query));
                AddParagraphEmpty(elements);

                // Here the income table's Bereich is passed as the third argument and the fourth
                // is empty, the reverse of the count tables.
                elements.Add(RenderTabelleFrauenMaenner(Table, false, durchschnittsEinkommen.Bereich, "", "Quelle/Erläuterung"));

                AddParagraphEmpty(elements);
                // This footnote explains the Relation column as the ratio of women's to men's
                // average income, and it is added only together with the table.
                elements.Add(DocxBodyElements.ErlText("*) Das Feld Relation bezeichnet das Verhältnis des Durchschnittseinkommens der Frauen im Vergleich zu dem der Männer in dem jeweiligen Wirtschaftsbereich"));
            }
        }
	}
}
