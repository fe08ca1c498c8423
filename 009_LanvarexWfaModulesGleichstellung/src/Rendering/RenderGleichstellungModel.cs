/*
 * Turns a GleichstellungModel into OpenXML paragraphs and tables for the generated document.
 * GetDocumentParts is the entry point: it creates one list and, unless the model is empty, hands
 * it to RenderModule, which adds the module title and then calls each topic section in a fixed
 * order. Every section appends to that same list, so the output order is the call order.
 * RenderDirekteLeistungen and RenderBildungErwerbEinkommen check their criterion first: a material
 * one renders answers and tables read from questionnaire children by ID, while a non-material one
 * with a decision text gets a short statement through AddGeringeAuswirkungen. In the
 * Erwerbstätigkeit part, the macroeconomics module's model can be fetched through the service
 * locator and its employment effects rendered here.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    public static partial class RenderGleichstellungModel
    {
        /// <summary>
        /// Generiert die Dokumententeile basierend auf dem Model.
        /// </summary>
        /// <param name="category">Kategorie die aufgerufen wird</param>
        /// <param name="model">Model aus dem die Dokumenteile generiert werden</param>
        /// <returns>Auszugebende Dokumente.</returns>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, GleichstellungModel model)
        {
            // The array always has exactly one slot, so callers receive one part, which stays an
            // empty list when there is nothing to render.
            List<OpenXmlElement>[] docParts = new List<OpenXmlElement>[1];
            docParts[0] = new List<OpenXmlElement>();

            // For an empty model not even the title is written, so the result is an array holding
            // one empty list rather than a part with only the module heading.
            if (!model.IsEmpty)
            {
                // RenderModule fills the same list instance stored in docParts[0], so everything
                // it adds ends up in the returned array.
                RenderModule(docParts[0], model);
            }

            return docParts;
        }

        #region Überschriften

        /// <summary>
        /// Überschrift des gesamten Moduls
        /// </summary>
        /// <param name="elements">Dokument</param>
        private static void RenderModule(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            // The title is added before any section check, so for a non-empty model it appears
            // even if none of the sections below adds anything.
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Auswirkungen auf die Gleichstellung von Frauen und Männern"));
            // Each section appends to the shared list in turn; reordering these calls reorders the
            // chapters in the document.
            RenderDirekteLeistungen(elements, model);
            RenderBildungErwerbEinkommen(elements, model);
            RenderUnbezahlteArbeit(elements, model);
            RenderSteuern(elements, model);
            RenderEntscheidungsprozesse(elements, model);
            RenderGesundheit(elements, model);
            RenderSonstige(elements, model);
        } 

        /// <summary>
        /// Direkte Leistungen an natürliche und juristische Personen
        /// </summary>
        /// <param name="elements">Dokument</param>
        private static void RenderDirekteLeistungen(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            // Nothing is rendered for this topic unless the helper reports the criterion as
            // enabled; only then is the criterion looked up by its key.
            if (ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_DirekteLeistungen"))
            {
                // A material criterion leads to the detailed natural and legal person parts;
                // otherwise only the short "no material effects" statement can be written.
                if (model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsWesentlich)
                {
                    //NatürlichePersonen
                    bool? npAuswirkung = ((YesNoUnknownQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Entscheidung")).YesIsChecked;

                    // Only an explicit yes (true) renders the natural person part; null (unknown
                    // or unanswered) and false skip it. If no child has the ID NP_Entscheidung,
                    // FirstOrDefault yields null and reading YesIsChecked throws a
                    // NullReferenceException.
                    if (npAuswirkung.HasValue && npAuswirkung.Value)
                    {
                        // Each text is fetched from the children by ID and cast to TextQuestion; a
                        // missing ID or a child of another type makes this line throw instead of
                        // producing an empty text.
                        string npZielgruppen = ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Zielgruppen")).Answer;
                        string npInanspuchnahme = ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Inanspruchnahme")).Answer;
                        string npGleichstellung = ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Gleichstellung")).Answer;
                        string npSonderbestimmung = ((TextQuestion)model.NatuerlichePersonen.Children.FirstOrDefault(item => item.ID == "NP_Sonderbestimmung")).Answer;
                        // The heading is written when any of six inputs is present: the
                        // Zielgruppen or Inanspruchnahme tables, or the Zielgruppen,
                        // Inanspruchnahme, Gleichstellung or Sonderbestimmung texts. Example: with
                        // only npSonderbestimmung filled, the OR branch is true, so the heading is
                        // followed by the Sonderbestimmung block alone.
                        if (!(model.NatuerlichePersonen.Zielgruppen.IsEmpty && string.IsNullOrEmpty(npZielgruppen)
                            && model.NatuerlichePersonen.Inanspruchnahme.IsEmpty && string.IsNullOrEmpty(npInanspuchnahme)
                            && string.IsNullOrEmpty(npGleichstellung))
                            || (!string.IsNullOrEmpty(npSonderbestimmung)))
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Direkte Leistungen an natürliche Personen"));
                            AddParagraphEmpty(elements);
                        }
                        // Text and table are handled separately: either alone is enough, and when
                        // both exist the free text comes before the table.
                        if (!model.NatuerlichePersonen.Zielgruppen.IsEmpty || !string.IsNullOrEmpty(npZielgruppen))
                        {
                            // Only null or empty is rejected here, so text made of spaces is still
                            // printed, unlike the Inanspruchnahme text below, which is also tested
                            // after Trim.
                            if (!string.IsNullOrEmpty(npZielgruppen))
                            {
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Potentiell betroffene Personengruppe"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", npZielgruppen));
                            }
                            if (!model.NatuerlichePersonen.Zielgruppen.IsEmpty)
                            {
                                // The table builder may return null; then neither the caption nor
                                // the table is added, leaving only the text above.
                                Table zielgruppenTabelle = RenderTabelleZielgruppen(model.NatuerlichePersonen.Zielgruppen);
                                if (zielgruppenTabelle != null)
                                {
                                    AddParagraphEmpty(elements);

                                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Zielgruppenanalyse der potentiellen Leistungsempfängerinnen/Leistungsempfänger"));
                                    AddParagraphEmpty(elements);

                                    elements.Add(zielgruppenTabelle);
                                }
                            }
                        }
                        // Same pattern as Zielgruppen, but the text is printed only if something
                        // remains after trimming, and a blank paragraph goes before its caption.
                        if (!model.NatuerlichePersonen.Inanspruchnahme.IsEmpty || !string.IsNullOrEmpty(npInanspuchnahme))
                        {
                            if (!string.IsNullOrEmpty(npInanspuchnahme) && npInanspuchnahme.Trim() != "")
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Inanspruchnahme der Leistung"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", npInanspuchnahme));
                            }
                            // This table helper appends to the list itself instead of returning a
                            // table, so the blank paragraph after it follows its output.
                            if (!model.NatuerlichePersonen.Inanspruchnahme.IsEmpty)
                            {
                                RenderTabelleInanspruchnahme(elements, model.NatuerlichePersonen.Inanspruchnahme);
                                AddParagraphEmpty(elements);
                            }
                        }
                        // The Sonderbestimmung block is written before the Gleichstellung
                        // statement, although the texts were read in the opposite order.
                        if (!string.IsNullOrEmpty(npSonderbestimmung))
                        {
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Sonder- bzw. Ausnahmebestimmungen"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", npSonderbestimmung));
                            AddParagraphEmpty(elements);
                        }
                        if (!string.IsNullOrEmpty(npGleichstellung))
                        {
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Auswirkung der direkten Leistung auf die Gleichstellung von Frauen und Männern"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", npGleichstellung));
                            AddParagraphEmpty(elements);
                        }
                    }

                    //Juristische Personen
                    bool? jpausirkung = ((YesNoUnknownQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Entscheidung")).YesIsChecked;

                    // The legal person part is checked independently of the natural person part;
                    // when both decisions are yes, both appear in this order.
                    if (jpausirkung.HasValue && jpausirkung.Value)
                    {
                        string jpEinkommen = ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Einkommen")).Answer;
                        string jpGleichstellungswirkung = ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Gleichstellungswirkung")).Answer;
                        string jpNutzer = ((TextQuestion)model.JuristischePersonen.Children.FirstOrDefault(item => item.ID == "JP_Nutzer")).Answer;

                        // The heading appears when any of the income table, the JP_Einkommen or
                        // JP_Gleichstellungswirkung texts, the Nutzer table or the JP_Nutzer text
                        // is present. No blank paragraph follows it here; each block below starts
                        // with its own.
                        if (!(model.JuristischePersonen.DurchschnittsEinkommen.IsEmpty && string.IsNullOrEmpty(jpEinkommen)
                            && string.IsNullOrEmpty(jpGleichstellungswirkung)
                            && model.JuristischePersonen.Nutzer.IsEmpty)
                            || !string.IsNullOrEmpty(jpNutzer))
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", Properties.Resources.JuristischePersonenErgDok));
                        }
                        // The outer test uses only IsNullOrEmpty, so a text of spaces passes it,
                        // but the trimmed test inside keeps it from being printed; with an empty
                        // table this block then adds nothing.
                        if (!model.JuristischePersonen.DurchschnittsEinkommen.IsEmpty || !string.IsNullOrEmpty(jpEinkommen))
                        {
                            if (!string.IsNullOrEmpty(jpEinkommen) && jpEinkommen.Trim() != string.Empty)
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Veränderungen in der Beschäftigungs- und Einkommenssituation in der betroffenen Institution/dem betroffenen Bereich"));
                                // Legal person texts are printed trimmed, while the natural person
                                // texts above are printed as entered.
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", jpEinkommen.Trim()));
                            }
                            if (!model.JuristischePersonen.DurchschnittsEinkommen.IsEmpty)
                            {
                                AddParagraphEmpty(elements);
                                RenderTabelleDurchschnittseinkommen(elements, model.JuristischePersonen.DurchschnittsEinkommen);
                            }
                        }
                        if (!string.IsNullOrEmpty(jpGleichstellungswirkung) && jpGleichstellungswirkung.Trim() != string.Empty)
                        {
                            AddParagraphEmpty(elements);
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Beitrag der Leistungen zur Reduktion von bestehender Ungleichstellung von Frauen und Männern"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", jpGleichstellungswirkung.Trim()));
                        }
                        if (!model.JuristischePersonen.Nutzer.IsEmpty || !string.IsNullOrEmpty(jpNutzer))
                        {
                            if (!string.IsNullOrEmpty(jpNutzer) && jpNutzer.Trim() != string.Empty)
                            {
                                AddParagraphEmpty(elements);
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Nutzerinnen/Nutzer der begünstigten Institutionen sowie mittelbare Leistungsempfängerinnen / Leistungsempfänger der Institution"));
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", jpNutzer.Trim()));
                            }
                            if (!model.JuristischePersonen.Nutzer.IsEmpty)
                            {
                                AddParagraphEmpty(elements);
                                // The caption for the Nutzer table comes from the resources, like
                                // the legal person heading above.
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Properties.Resources.JuristischePersonenNutzerTabelleName));
                                AddParagraphEmpty(elements);
                                RenderTabelleNutzer(elements, model.JuristischePersonen.Nutzer);
                            }
                        }
                    }
                }
                else
                {
                    // A non-material criterion produces output only when it is marked as having no
                    // material effects and has a non-empty decision text; any other state writes
                    // nothing for this topic.
                    if ((model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsKeineWesentlichenAuswirkungen) && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].EntscheidungText))
                    {
                        string entscheidungTabelleName = "Auswirkungen aufgrund von direkten Leistungen an Unternehmen, juristische oder natürliche Personen";
                        string entscheidungText = "Das Vorhaben hat keine wesentlichen Auswirkungen aufgrund von direkten Leistungen an Unternehmen, juristische oder natürliche Personen.";
                        // The whole criterion object is passed on, together with the caption and
                        // standard sentence chosen for this topic.
                        AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_DirekteLeistungen"], entscheidungTabelleName, entscheidungText);
                    }
                }
            }
        }

        /// <summary>
        /// Bildung, Erwerbstätigkeit und Einkommen
        /// </summary>
        /// <param name="elements">Dokument</param>
        /// <param name="model">Modul Modell von WFA Gleichstellung</param>
        private static void RenderBildungErwerbEinkommen(List<OpenXmlElement> elements, GleichstellungModel model)
        {
            // Same gating as for direct benefits: a disabled criterion renders nothing, a material
            // one renders Erwerbstätigkeit, Bildung and Einkommen in that order, and otherwise
            // only the short statement is possible.
            if (ModelHelper.IsEnabledWesentlichkeitskriterium(model, "WES_BildungErwerbEinkommen"))
            {
                if (model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsWesentlich)
                {

                    #region Erwerbstätigkeit
                    // The question is kept as an object because three of its properties are read:
                    // Answer to see whether anything was chosen, and the two checked flags to
                    // choose the branch.
                    YesYesOtherNoUnknownQuestion erwerbstaetigkeitYesNo = (YesYesOtherNoUnknownQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Entscheidung");

                    // With no answer at all the Erwerbstätigkeit block is skipped; when an answer
                    // exists but neither flag is true, nothing is added either.
                    if (!string.IsNullOrEmpty(erwerbstaetigkeitYesNo.Answer))
                    {
                        // YesIsChecked is tested first, so if both flags were true the
                        // unselbständige branch would win and the macroeconomics branch would not
                        // run.
                        if (erwerbstaetigkeitYesNo.YesIsChecked.HasValue && erwerbstaetigkeitYesNo.YesIsChecked.Value)
                        {
                            string unselEinkommen = ((TextQuestion)model.Erwerbstaetigkeit.Children.FirstOrDefault(item => item.ID == "ER_Unselbstaendige")).Answer;

                            if ((!model.Erwerbstaetigkeit.Unselbstaendige.IsEmpty) || (!string.IsNullOrEmpty(unselEinkommen)))
                            {
                                // The heading is tied to the text: with a blank text but a filled
                                // table, the caption and table appear without the subsection
                                // heading.
                                if (!string.IsNullOrEmpty(unselEinkommen) && unselEinkommen.Trim() != "")
                                {
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die unselbständige Erwerbstätigkeit von Frauen und Männern"));
                                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", unselEinkommen));
                                }
                                if (!model.Erwerbstaetigkeit.Unselbstaendige.IsEmpty)
                                {
                                    AddParagraphEmpty(elements);

                                    elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Auswirkungen auf die unselbständige Beschäftigung"));
                                    AddParagraphEmpty(elements);
                                    // The builder's result is added directly, without the null
                                    // check used for the Zielgruppen table.
                                    elements.Add(RenderTabelleUnselbstaendige(model.Erwerbstaetigkeit.Unselbstaendige));
                                }
                            }
                        }
                        else if (erwerbstaetigkeitYesNo.YesOtherIsChecked.HasValue && erwerbstaetigkeitYesNo.YesOtherIsChecked.Value)
                        {
                            // The module service is resolved at render time through the Common
                            // Service Locator, so an IWfaModuleService must be registered whenever
                            // this branch runs.
                            var moduleService = ServiceLocator.Current.GetInstance<Interfaces.Services.IWfaModuleService>();
                            // The first loaded module model whose TypeId is "6000" is cast to
                            // MakrooekonomieModel; no match gives null, while a match of another
                            // type would throw InvalidCastException.
                            MakrooekonomieModel makroModel = (MakrooekonomieModel)moduleService.LoadedIWfaModuleModels.FirstOrDefault(item => item.TypeId == "6000");

                            if (makroModel != null) {
                                // The macroeconomics renderer writes the gender-specific
                                // employment effects into the same list, taking the place of the
                                // unselbständige block.
                                RenderMakrooekonomieModel.RenderBeschaeftigungsEffekteMannFrau(elements, makroModel);
                            }
                            else {
                                // When no macroeconomics model is loaded, a bracketed placeholder
                                // paragraph is written rather than throwing, so the gap shows in
                                // the document.
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "[Makroökonomie-Modul ist nicht vorhanden!]"));
                            }
                        }
                    }
                    #endregion

                    #region Bildung
                    bool? bildungYesNo = ((YesNoUnknownQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Entscheidung")).YesIsChecked;
                    // Bildung is evaluated regardless of the Erwerbstätigkeit answer; only an
                    // explicit yes on BI_Entscheidung counts.
                    if (bildungYesNo.HasValue && bildungYesNo.Value)
                    {
                        // nutzerInnen holds the BI_Schultyp answer and is printed under the
                        // Bildungsbeteiligung heading; schultyp holds the BI_Gleichstellung answer
                        // and is printed under the Maßnahmen caption.
                        string nutzerInnen = ((TextQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Schultyp")).Answer;
                        string schultyp = ((TextQuestion)model.Bildung.Children.FirstOrDefault(item => item.ID == "BI_Gleichstellung")).Answer;

                        // The heading is written only for non-blank text, so a filled Schultypen
                        // table alone appears without it.
                        if (!string.IsNullOrEmpty(nutzerInnen) && nutzerInnen.Trim() != string.Empty)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Bildungsbeteiligung von Frauen und Männern"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", nutzerInnen));
                        }

                        if (!model.Bildung.Schultypen.IsEmpty)
                        {
                            AddParagraphEmpty(elements);
                            // If StringCheck accepts the user-entered title, its trimmed value
                            // becomes the caption; otherwise the default caption from the
                            // resources is used.
                            if (StringCheck(model.Bildung.Schultypen.Titel))
                            {
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", model.Bildung.Schultypen.Titel.Trim()));
                            }
                            else
                            {
                                elements.Add(DocxBodyElements.WFAParagraph("83ErlText", Properties.Resources.BildungSchultypTabelleName));
                            }
                            AddParagraphEmpty(elements);
                            // Like the Inanspruchnahme helper, this one appends its output to the
                            // list itself.
                            RenderTabelleSchultypen(elements, model.Bildung.Schultypen);
                        }

                        if (!string.IsNullOrEmpty(schultyp) && schultyp.Trim() != string.Empty)
                        {
                            AddParagraphEmpty(elements);
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Maßnahmen zur Förderung der tatsächlichen Gleichstellung von Frauen und Männern im betroffenen Schultyp/der Bildungseinrichtung/dem Bildungsbereich"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", schultyp));
                        }
                    }
                    #endregion

                    #region Einkommen
                    bool? einkommenYesNo = ((YesNoUnknownQuestion)model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Entscheidung")).YesIsChecked;
                    // Only an explicit yes on EIN_Entscheidung renders the income block.
                    if (einkommenYesNo.HasValue && einkommenYesNo.Value)
                    {
                        string einkommenAnswer = ((TextQuestion)model.Einkommen.Children.FirstOrDefault(item => item.ID == "EIN_Text")).Answer;
                        // The heading needs both a non-blank explanation and a filled distribution
                        // table; either one alone is still printed below, but without this
                        // heading.
                        if (!string.IsNullOrEmpty(einkommenAnswer) && einkommenAnswer.Trim() != "" && !model.Einkommen.EinkommenVerteilung.IsEmpty)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Erwartete Einkommenseffekte zur Veränderung der Einkommensunterschiede zwischen Frauen und Männern"));
                        }
                        // The distribution table is added whenever it holds data, regardless of
                        // the heading test above.
                        if (!model.Einkommen.EinkommenVerteilung.IsEmpty)
                        {
                            AddParagraphEmpty(elements);

                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Auswirkungen auf die Verteilung der Einkommen zwischen Frauen und Männern"));
                            AddParagraphEmpty(elements);
                            // The footnote explaining the Relation column follows the table
                            // directly, so the two belong together if the table is moved.
                            elements.Add(RenderTabelleEinkommenverteilung(model.Einkommen.EinkommenVerteilung));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "*) Das Feld Relation bezeichnet das Verhältnis des Durchschnittseinkommens der Frauen im Vergleich zu dem der Männer in dem jeweiligen Wirtschaftsbereich"));
                            AddParagraphEmpty(elements);

                        }

                        // The explanation comes after the table and footnote, under its own
                        // Erläuterung caption.
                        if (!string.IsNullOrEmpty(einkommenAnswer) && einkommenAnswer.Trim() != "")
                        {
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", "Erläuterung"));
                            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", einkommenAnswer));
                            AddParagraphEmpty(elements);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Same rule as for direct benefits: only a criterion marked as having no
                    // material effects and holding a decision text leads to the short statement.
                    if ((model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsKeineWesentlichenAuswirkungen) && !string.IsNullOrEmpty(model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].EntscheidungText))
                    {
                        string entscheidungTabelleName = "Auswirkungen auf die allgemeine oder berufliche Bildung, die Erwerbstätigkeit und/oder das Einkommen von Frauen und Männern";
                        string entscheidungText = "Das Vorhaben hat keine wesentlichen Auswirkungen auf die allgemeine oder berufliche Bildung, die Erwerbstätigkeit und/oder das Einkommen von Frauen und Männern.";
                        AddGeringeAuswirkungen(elements, model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"], entscheidungTabelleName, entscheidungText);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Tabelle Schultypen: Neuanfänge (neuanfaenge = true) bzw. Abschlüsse
        /// </summary>
        private static Table RenderTabelleSchule(System.Data.DataTable tab, bool neuanfaenge)
        {
            // Builds five columns with fixed widths 2578, 2600 and three times 1134. Only the
            // third header depends on neuanfaenge, so false gives "Abschlüsse". The last three
            // columns get the style "61aTabTextRechtsb" and the first two an empty style string.
            return DocxBodyElements.SimpleTable(new[] { 2578, 2600, 1134, 1134, 1134 },
                new[] { "Schultyp", "Abschluss", neuanfaenge ? "Neuanfänge" : "Abschlüsse", "Frauen %", "Männer %" }, tab,
                new[] { "", "", "61aTabTextRechtsb", "61aTabTextRechtsb", "61aTabTextRechtsb" });
        }
    }
}
