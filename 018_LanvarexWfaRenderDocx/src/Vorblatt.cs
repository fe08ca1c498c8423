/*
 * Builds the list of Word body elements for the Vorblatt section of a generated document from a
 * list of WFA module models. GenerateVorblatt walks the modules in list order. The module with
 * TypeId "2000" adds its own rendered parts under a fixed heading. Each other module adds a
 * heading, a standard sentence and the Vorblatt_Txt answer from its page named Vorblatt, but only
 * when it has such text. Results are kept in static state: the element list read back through
 * VorblattData and the UnwesentlicheAuswirkungen flag. Both are overwritten on each run, so
 * callers read them after GenerateVorblatt returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Validation;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Lanvarex.Wfa.RenderDocx
{
    public static class Vorblatt
    {
        /// <summary>
        /// Reset at the start of every GenerateVorblatt run, so it reflects only the most recent
        /// run.
        /// </summary>
        public static bool UnwesentlicheAuswirkungen = false;

        /// <summary>
        /// Backing list for VorblattData. It is null until the first GenerateVorblatt call and is
        /// replaced with a fresh list at the start of each call, so a list obtained from an earlier
        /// run is never appended to.
        /// </summary>
        private static List<OpenXmlElement> parts = null;
        public static List<OpenXmlElement> VorblattData { get { return parts; } } 

        /// <summary>
        /// Modules are processed in the order they should appear. When IsWfaLight is true, the page
        /// search is skipped for every module other than TypeId "2000". Those modules then emit
        /// nothing and, when their TypeId parses above 2000, set UnwesentlicheAuswirkungen.
        /// </summary>
        public static void GenerateVorblatt(List<IWfaModuleModel> model, bool IsWfaLight)
        {
            parts = new List<OpenXmlElement>();
            UnwesentlicheAuswirkungen = false;
            string vorblattStandardSatz = "";
            Page vorblatt = null;
            parts = new List<OpenXmlElement>();
            // SingleOrDefault throws if more than one module has TypeId "2000". When none is found
            // it yields null, and the fixed standard paragraph below is written first, ahead of
            // any module output.
            var gfaSectionData = model.SingleOrDefault(item => item.TypeId == "2000");

            // If the Vorblatt (Gesamtvorblatt) does not exist, generate standard text for Bundeshaushalt
            if (gfaSectionData == null)
            {
                // Spacer
                parts.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                // Body text
                parts.Add(DocxBodyElements.ErlText("Aus der gegenständlichen Maßnahme ergeben sich keine finanziellen Auswirkungen auf den Bund, die Länder, die Gemeinden oder auf die Sozialversicherungsträger"));
            }

            foreach (var gfaSingleModule in model)
            {
                var TypeId = gfaSingleModule.TypeId;
                vorblatt = null;
                string vorblattQuestionVorblattTxt = "";
                if (TypeId != "2000")
                {
                    if (gfaSingleModule.Data != null && !IsWfaLight)
                    {
                        // This is an exact type comparison, so a ParentElement subclass does not
                        // enter this branch, and only one of this check and the Page check below
                        // can be true for the same Data. Every child is cast to ParentElement, so
                        // the children must be ParentElement instances for the cast to succeed.
                        if (gfaSingleModule.Data.GetType() == typeof(ParentElement))
                        {
                            // There is no break after a match, so when several children are named
                            // Vorblatt the last one wins.
                            foreach (IElement childTest in gfaSingleModule.Data.Children)
                            {
                                ParentElement _child = (ParentElement)childTest;
                                if (_child != null)
                                {
                                    if (_child.GetType() == typeof(Page))
                                    {
                                        if (_child.Name == "Vorblatt")
                                        {
                                            // Check if Vorblatt is normal Page type
                                            vorblatt = (Page)_child;
                                        }
                                    }

                                    // The Vorblatt page type needs its own check because the
                                    // exact-type test above rejects it. The cast to Page requires
                                    // this type to derive from Page.
                                    if (_child.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt))
                                    {
                                        if (_child.Name == "Vorblatt")
                                        {
                                            // Check if Vorblatt is Vorblatt type
                                            vorblatt = (Page)_child;
                                        }
                                    }
                                }
                            }
                        }

                        // Data that is itself a Page is used directly when it is named Vorblatt.
                        // Otherwise only its direct SubPages are searched, one level deep.
                        if (gfaSingleModule.Data.GetType() == typeof(Page))
                        {
                            Page data = (Page)gfaSingleModule.Data;
                            if (data.Name != "Vorblatt")
                            {
                                if (data.SubPages != null)
                                {
                                    foreach (Page subPage in data.SubPages)
                                    {
                                        if (subPage != null)
                                        {
                                            if (subPage.Name == "Vorblatt")
                                            {
                                                vorblatt = subPage;
                                                // The search stops at the first sub-page named
                                                // Vorblatt, unlike the child scan above, which keeps
                                                // the last match.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                vorblatt = data;
                            }
                        }

                        // vorblatt is declared outside the module loop but cleared per module,
                        // so a module that finds no Vorblatt page emits no Vorblatt text.
                        if (vorblatt != null)
                        {
                            vorblattStandardSatz = "";
                            // Standardsatz is read by reflection because only some page types
                            // declare it. A type without a public instance property of that name
                            // leaves the sentence empty. A set value is trimmed, so "  Text  "
                            // becomes "Text".
                            PropertyInfo info = vorblatt.GetType().GetProperty("Standardsatz");
                            if (info != null)
                            {
                                if (info.GetValue(vorblatt, null) != null)
                                {
                                    vorblattStandardSatz = info.GetValue(vorblatt, null).ToString();
                                    if (vorblattStandardSatz == null)
                                    {
                                        vorblattStandardSatz = "";
                                    }
                                    else
                                    {
                                        vorblattStandardSatz = vorblattStandardSatz.Trim();
                                    }
                                }
                            }

                            // The answer counts only when the question is enabled and holds
                            // something besides whitespace. A disabled question that contains text
                            // contributes nothing.
                            var question = vorblatt.GetQuestion("Vorblatt_Txt");
                            if (question != null)
                            {
                                if (question.IsEnabled == true)
                                {
                                    if (!(string.IsNullOrEmpty(question.Value)) && question.Value.Trim() != "")
                                    {
                                        vorblattQuestionVorblattTxt = question.Value.Trim();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The "2000" module renders its own content. It must implement
                    // IWfaModuleRenderDocx for this cast, and only the first list returned for the
                    // Vorblatt category is used.
                    DocumentBodyParts bodyobj = new DocumentBodyParts();
                    var renderable = (IWfaModuleRenderDocx)gfaSingleModule;
                    bodyobj.Parts = renderable.GetDocumentParts(RenderDocxCategory.Vorblatt);

                    if (bodyobj.Parts[0] != null)
                    {
                        // The Groessenordnung question is looked up among the direct children of
                        // the first child parent element, and SingleOrDefault throws if that ID
                        // occurs twice. Without an answer, the spacer, the heading and the
                        // rendered parts are all left out.
                        IParentElement parentElement = gfaSingleModule.Data.ChildIParentElements.FirstOrDefault();
                        if (parentElement != null)
                        {
                            IQuestion question =
                              parentElement.Children.SingleOrDefault(item => item.ID == "Groessenordnung")
                                  as IQuestion;
                            if (question != null)
                            {
                                if (question.GetAnswer() != null)
                                {
                                    //Spacer
                                    parts.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Finanzielle Auswirkungen auf den Bundeshaushalt und andere öffentliche Haushalte:"));

                                    // Rendered elements are appended in the order the module
                                    // returned them, after the spacer and heading.
                                    foreach (var part in bodyobj.Parts[0])
                                    {
                                        parts.Add(part);
                                    }
                                }
                            }
                        }
                    }
                }

                // This branch has text only for modules whose Vorblatt page supplied a standard
                // sentence or an answer. Its output is one spacer followed by the heading, the
                // standard sentence and the Vorblatt_Txt answer, in that order.
                if (vorblattQuestionVorblattTxt != "" || vorblattStandardSatz != "")
                {
                    //Spacer
                    parts.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // A TypeId not listed here still gets the spacer and its text, just without a
                    // heading.
                    switch (TypeId)
                    {
                        case "2000":
                            //GFA-Vorblatt
                            break;

                        case "4000":
                            //Gleichstellung von Frauen und Männern
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Gleichstellung von Frauen und Männern:"));
                            break;

                        case "8000":
                            //Kinder und Jugend
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Kinder und Jugend:"));
                            break;

                        case "9000":
                            //Konsumentenschutzpolitische Auswirkungen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Konsumentenschutzpolitische Auswirkungen:"));
                            break;

                        case "6000":
                            //Gesamtwirtschaftliche Auswirkungen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Gesamtwirtschaftliche Auswirkungen:"));
                            break;

                        case "5000":
                            //Auswirkungen auf Unternehmen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Unternehmen:"));
                            break;

                        case "7000":
                            //Soziale Auswirkungen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Soziale Auswirkungen:"));
                            break;

                        case "3000":
                            //Auswirkungen auf die Verwaltungskosten für Bürger/innen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Verwaltungskosten für Bürger/innen:"));
                            break;

                        case "3500":
                            //Auswirkungen auf die Verwaltungskosten für Unternehmen
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Verwaltungskosten für Unternehmen:"));
                            break;

                        case "6500":
                            //Auswirkungen auf die Umwelt
                            parts.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Umwelt:"));
                            break;
                    }

                    //Standardsatz
                    if (vorblattStandardSatz != "")
                    {
                        parts.Add(DocxBodyElements.ErlText(vorblattStandardSatz));
                        // The variable is cleared after use because it outlives the iteration.
                        // Otherwise a following module that finds no Vorblatt page would repeat
                        // this sentence under its own heading.
                        vorblattStandardSatz = "";
                    }

                    //Vorblatt_Txt von Vorblatt.
                    if (vorblattQuestionVorblattTxt != "")
                    {
                        parts.Add(DocxBodyElements.ErlText(vorblattQuestionVorblattTxt));
                    }
                }
                else
                {
                    // A module without text sets the flag when its TypeId parses above 2000; for
                    // example "6500" sets it and "2000" does not. TypeId must be numeric here or
                    // int.Parse throws FormatException. Within a run the flag is only ever set to
                    // true, never cleared, so one such module is enough.
                    if (int.Parse(TypeId) > 2000)
                    {
                        UnwesentlicheAuswirkungen = true;
                    }
                }
            }
        }
    }
}
