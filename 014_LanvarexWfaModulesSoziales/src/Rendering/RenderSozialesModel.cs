/*
 * Turns the answers of the "Soziales" questionnaire into OpenXML body elements for the result
 * document. GetDocumentParts checks that the model's root page has exactly seven subpages and
 * stores five of them in static fields. It then decides from a fixed set of answers whether
 * anything is worth printing, and if so calls RenderModule. RenderModule fills three lists in a
 * fixed topic order and joins them. The render helpers read the static fields, so they give
 * correct output only after GetDocumentParts has set them for the current model. Questions are
 * looked up by ID through Value and ThreeColumnTable, which call a GetQuestion method found by
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Soziales.Models;
using MC = Microsoft.Practices.ServiceLocation.ServiceLocator;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;
using Lanvarex.Wfa.Modules.Soziales.Rendering;
using System.Data;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Soziales.Rendering
{
    /// <summary>
    /// Dokumentanteil für das Modul "Soziales" (Abbildung1)
    /// </summary>
    public static class RenderSozialesModel
    {
        /// <summary>
        /// Root page of the model being rendered. GetDocumentParts overwrites it on each call, so
        /// the value always belongs to the most recent model.
        /// </summary>
        private static Page root;
        /// <summary>
        /// Subpages 1 to 5 of the root, set by GetDocumentParts. Each is cast with "as", so a
        /// subpage of another type leaves the field null.
        /// </summary>
        private static Arbeitsbedingungen arbeit;
        private static Europa2020 europa;
        private static Behinderte behinderte;
        private static Pflegegeld pflege;
        private static SonstigeWesentlicheAuswirkungen sonstiges;

        /// <summary>
        /// Adds the short block for the "keine wesentlichen Auswirkungen" case. It reads the
        /// explanation from Children[1] and, when no caption is given, the heading from the Query
        /// of Children[0]. If the explanation is null or blank, nothing is added at all, not even
        /// the heading. Otherwise it writes a spacer and a heading, then optionally a spacer and
        /// the fixed text, then a spacer, the label "Erläuterung" and the explanation in style
        /// 83ErlText.
        /// </summary>
        private static void AddGeringeAuswirkungen(List<OpenXmlElement> elements, ParentElement kriterium, string caption = "", string text = "")
        {
            string ausw = (kriterium.Children[1] as TextQuestion).Answer;
            if (ausw == null || ausw.Trim() == "")
            {
                return;
            }
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            // An empty caption (the default) means the criterion's own question text is used as
            // heading.
            if (caption.Trim() == "")
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", (kriterium.Children[0] as EssentialCriterionSelectionQuestion).Query));
            }
            else
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", caption));
            }
            // The fixed sentence is optional; callers in this class always pass one.
            if (text.Trim() != "")
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText(text));
            }
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            elements.Add(DocxBodyElements.ErlText("Erläuterung"));
            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", ausw));
        }

        /// <summary>
        /// Returns the trimmed Value of the question with the given ID, or "" when the object has
        /// no GetQuestion method, the question is null or its value is blank. Reflection lets one
        /// helper serve every page type that exposes GetQuestion. Example: a stored value of "
        /// Wesentliche Auswirkungen " comes back as "Wesentliche Auswirkungen", which callers then
        /// lowercase before comparing.
        /// </summary>
        public static string Value(object tmp, string ID)
        {
            string ret = "";
            MethodInfo method = tmp.GetType().GetMethod("GetQuestion");
            if (method != null)
            {
                IQuestion question = (IQuestion)method.Invoke(tmp, new object[] { ID });
                if (question != null && question.Value != null && question.Value.Trim() != "")
                {
                    ret = question.Value.Trim();
                }
            }
            return ret;
        }

        /// <summary>
        /// Same reflective lookup as Value, but returns the question itself as a
        /// FlexibleThreeColumnTable. The result is null when the method is missing, the question is
        /// missing or it is of another type.
        /// </summary>
        private static FlexibleThreeColumnTable ThreeColumnTable(object tmp, string ID)
        {
            FlexibleThreeColumnTable ret = null;
            MethodInfo method = tmp.GetType().GetMethod("GetQuestion");
            if (method != null)
            {
                IQuestion question = (IQuestion)method.Invoke(tmp, new object[] { ID });
                ret = question as FlexibleThreeColumnTable;
            }
            return ret;
        }

        /// <summary>
        /// A table counts as empty unless at least one row has content in a checked column. Columns
        /// 1 and 3 count when their text is non-blank; column 2 counts when its text is not "0". A
        /// null table is empty. Every caller here passes true, false, true, so the count column
        /// never makes a table non-empty. Example: a single row ("", 5, "") is reported as empty.
        /// </summary>
        private static bool IsEmpty(FlexibleThreeColumnTable tab, bool col1, bool col2, bool col3)
        {
            bool ret = true;
            if (tab == null)
            {
                return true;
            }
            // Every row is visited; once ret turns false it stays false.
            foreach (FlexibleThreeColumnDetailAnswer row in tab.Details)
            {
                if (col1)
                {
                    if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "")
                    {
                        ret = false;
                    }
                }
                if (col2)
                {
                    if (row.Spalte2.ToString().Trim() != "0")
                    {
                        ret = false;
                    }
                }
                if (col3)
                {
                    if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "")
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Erstellen von DocumentParts mit Abbildungen aus Daten des neuen Sozialen Modells.
        /// </summary>
        /// <param name="category">Kategorie welche gerendert werden soll</param>
        /// <param name="model">Datengrundlage</param>
        /// <returns>Document Parts</returns>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, SozialesModel model)
        {
            // The result always holds exactly one list, which stays empty when nothing is printed.
            List<OpenXmlElement>[] listArray = new List<OpenXmlElement>[1];
            listArray[0] = new List<OpenXmlElement>();
            bool print = false;
            root = model.Data as Page;
            // The structure check requires exactly seven subpages, of which indices 1 to 5 are
            // used here. On any other shape the empty list is returned and the static fields keep
            // the pages of the previous call.
            if (root != null && root.SubPages.Count == 7)
            {
                arbeit = root.SubPages[1] as Arbeitsbedingungen;
                europa = root.SubPages[2] as Europa2020;
                behinderte = root.SubPages[3] as Behinderte;
                pflege = root.SubPages[4] as Pflegegeld;
                sonstiges = root.SubPages[5] as SonstigeWesentlicheAuswirkungen;
            }
            else
            {
                return listArray;
            }

            // Each condition below can only switch print on, so one match is enough. Any value
            // other than "FALSE" counts here, including "" when the question is absent. Example:
            // Value returns "", "".ToUpper() is "" and differs from "FALSE", so print becomes
            // true.
            if (Value(arbeit, "MakroArbeitsmarktExists").ToUpper() != "FALSE")
            {
                print = true;
            }
            // Comparisons are case-insensitive through ToLower on the trimmed answer.
            if (Value(arbeit, "Arbeitsbedingungen_Wes").ToLower() == "wesentliche auswirkungen")
            {
                print = true;
            }
            // "Keine wesentlichen Auswirkungen" only counts when an explanation text was entered;
            // the same rule is repeated for the next three pages.
            if (Value(arbeit, "Arbeitsbedingungen_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                if (Value(arbeit, "Arbeitsbedingungen_Txt") != "")
                {
                    print = true;
                }
            }
            if (Value(europa, "Europa2020_Wes").ToLower() == "wesentliche auswirkungen")
            {
                print = true;
            }
            if (Value(europa, "Europa2020_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                if (Value(europa, "Europa2020_Txt") != "")
                {
                    print = true;
                }
            }
            if (Value(behinderte, "Behinderte_Wes").ToLower() == "wesentliche auswirkungen")
            {
                print = true;
            }
            if (Value(behinderte, "Behinderte_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                if (Value(behinderte, "Behinderte_Txt") != "")
                {
                    print = true;
                }
            }
            if (Value(pflege, "Pflegegeld_Wes").ToLower() == "wesentliche auswirkungen")
            {
                print = true;
            }
            if (Value(pflege, "Pflegegeld_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                if (Value(pflege, "Pflegegeld_Txt") != "")
                {
                    print = true;
                }
            }
            // The "sonstige" page has no selection question; free text or a table row with content
            // in column 1 or 3 is enough.
            if (Value(sonstiges, "Sonstige_Auswirkungen_Txt") != "")
            {
                print = true;
            }
            FlexibleThreeColumnTable tab = ThreeColumnTable(sonstiges, "Sonstige_Auswirkungen_Tab");
            if (!IsEmpty(tab, true, false, true))
            {
                print = true;
            }

            // Print only decides whether RenderModule runs. The renderers apply their own checks,
            // so a true flag can still produce little more than the module heading. For example,
            // this happens when only the labour market flag matched and no macroeconomic model is
            // loaded.
            if (print)
            {
                RenderModule(listArray[0], model);
            }

            return listArray;
        }

        /// <summary>
        /// Collects output in three lists: "vorher" for the text that comes first, "tab2000" for
        /// the Europa-2020 microsimulation table, and "nachher" for everything after it. The call
        /// order fixes the section order: working conditions, then Europa 2020, then disability,
        /// care allowance, labour market and other effects.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, SozialesModel model)
        {
            List<OpenXmlElement> vorher = new List<OpenXmlElement>();
            List<OpenXmlElement> tab2000 = new List<OpenXmlElement>();
            List<OpenXmlElement> nachher = new List<OpenXmlElement>();

            //Hauptüberschrift des Moduls
            vorher.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Soziale Auswirkungen"));

            RenderArbeitsbedingungen(vorher, model);
            // Europa 2020 writes to all three lists: the conventional text or the "not answered"
            // note goes to vorher, and the microsimulation goes to tab2000 and nachher.
            RenderEuropa2000(vorher, tab2000, nachher, model);
            RenderBehinderung(nachher, model);
            RenderPflege(nachher, model);
            RenderArbeitsmarkt(nachher, model);
            RenderSonstige(nachher, model);

            elements.AddRange(vorher);

            if (tab2000.Count > 0)
                elements.AddRange(tab2000);

            // The element from ParaQuerformat is inserted, and the Util flag is cleared, only when
            // a table block is directly followed by further content.
            if (tab2000.Count > 0 && nachher.Count > 0)
            {
                elements.Add(DocxBodyElements.ParaQuerformat());
                Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = false;
            }

            if (nachher.Count > 0)
                elements.AddRange(nachher);
        }

        /// <summary>
        /// The order of checks decides the output. An answer of "nicht betroffen" or an empty
        /// answer gives nothing, and "keine wesentlichen Auswirkungen" gives the short block. Any
        /// other value, such as "wesentliche auswirkungen", leads to the detailed questions on the
        /// first subpage.
        /// </summary>
        private static void RenderArbeitsbedingungen(List<OpenXmlElement> elements, SozialesModel model)
        {
            if (Value(arbeit, "Arbeitsbedingungen_Wes").ToLower() == "nicht betroffen")
            {
                return;
            }
            if (Value(arbeit, "Arbeitsbedingungen_Wes") == "")
            {
                return;
            }
            if (Value(arbeit, "Arbeitsbedingungen_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, arbeit, "Auswirkungen auf die Arbeitsbedingungen", "Das Vorhaben hat keine wesentlichen Auswirkungen auf die Arbeitsbedingungen.");
                return;
            }

            if (arbeit.SubPages.Count == 0)
            {
                return;
            }

            // The detailed questions live on the first subpage of the working-conditions page.
            ParentElement page = arbeit.SubPages[0];

            TextMultipleSelectionQuestionTextTop rechtsMFA = page.GetQuestion("Rechtsstellung_Mfa") as TextMultipleSelectionQuestionTextTop;
            if (rechtsMFA == null)
            {
                return;
            }

            // Answer positions 0 to 3 are tied to fixed topics: pay, work-life balance, working
            // time, and health and safety. A selected topic whose text is blank adds nothing.
            if (rechtsMFA.PossibleAnswers[0].IsSelected)
            {
                string txt = Value(page, "Entgelt_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Arbeitsbedingungen in Bezug auf das Entgelt"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            if (rechtsMFA.PossibleAnswers[1].IsSelected)
            {
                string txt = Value(page, "Beruf_Privatleben_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Arbeitsbedingungen in Bezug auf die Vereinbarkeit von Beruf und Privatleben"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }
            if (rechtsMFA.PossibleAnswers[2].IsSelected)
            {
                string txt = Value(page, "Arbeitszeit_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Arbeitsbedingungen in Bezug auf die Arbeitszeit"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }
            if (rechtsMFA.PossibleAnswers[3].IsSelected)
            {
                string txt = Value(page, "Gesundheit_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Arbeitsbedingungen in Bezug auf die Gesundheit und die Sicherheit von Arbeitnehmerinnen/ Arbeitnehmern"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            // The affected-employees table is rendered only if a row has a group or a source. Its
            // header, when non-blank, is written as a text line before the table.
            FlexibleThreeColumnTable tab = ThreeColumnTable(page, "Betroffene_Arbeitnehmer_Tab");
            if (!IsEmpty(tab, true, false, true))
            {
                string headline = tab.Header.Trim();
                if (headline != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText(headline));
                }
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                DataTable tabData = new DataTable();
                tabData.Columns.Add("Gruppe", typeof(string));
                tabData.Columns.Add("Anzahl", typeof(long));
                tabData.Columns.Add("Quelle", typeof(string));
                // A row is copied when its group or source is non-blank. The count in Spalte2 is
                // stored as it is in a column typed long.
                foreach (FlexibleThreeColumnDetailAnswer row in tab.Details)
                {
                    bool add = false;
                    if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (add)
                    {
                        DataRow dr = tabData.NewRow();
                        dr[0] = row.Spalte1;
                        dr[1] = row.Spalte2;
                        dr[2] = row.Spalte3;
                        tabData.Rows.Add(dr);
                    }
                }
                if (tabData.Rows.Count > 0)
                {
                    // The shared three-column table renderer of the macroeconomic module is reused
                    // with fixed German column headers.
                    elements.Add(RenderMakrooekonomieModel.RenderTableFlexibleThreeColumn(tabData, "Betroffene Gruppe", "Anzahl der Betroffenen", "Quelle Erläuterung"));
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as RenderArbeitsbedingungen for the disability page. It has two
        /// selectable topics, employment and participation outside work, and its own
        /// affected-persons table.
        /// </summary>
        private static void RenderBehinderung(List<OpenXmlElement> elements, SozialesModel model)
        {
            if (Value(behinderte, "Behinderte_Wes") == "")
            {
                return;
            }
            if (Value(behinderte, "Behinderte_Wes").ToLower() == "nicht betroffen")
            {
                return;
            }
            if (Value(behinderte, "Behinderte_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, behinderte, "Auswirkungen auf die gesellschaftliche Teilhabe von Menschen mit Behinderungen außerhalb der Arbeitswelt", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Auswirkungen auf die gesellschaftliche Teilhabe von Menschen mit Behinderungen außerhalb der Arbeitswelt.");
                return;
            }

            if (behinderte.SubPages.Count == 0)
            {
                return;
            }

            ParentElement page = behinderte.SubPages[0];

            TextMultipleSelectionQuestionTextTop rechtsMFA = page.GetQuestion("Gesellschaftliche_Teilhabe_Mfa") as TextMultipleSelectionQuestionTextTop;
            if (rechtsMFA == null)
            {
                return;
            }

            // Position 0 is the employment topic and position 1 is participation outside working
            // life.
            if (rechtsMFA.PossibleAnswers[0].IsSelected)
            {
                string txt = Value(page, "Beschaeftigungspflicht_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Beschäftigungssituation von Menschen mit Behinderung"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            if (rechtsMFA.PossibleAnswers[1].IsSelected)
            {
                string txt = Value(page, "Ausserberufliche_Bereiche_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die gesellschaftliche Teilhabe von Menschen mit Behinderung"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            FlexibleThreeColumnTable tab = ThreeColumnTable(page, "Betroffene_Tab");
            if (!IsEmpty(tab, true, false, true))
            {
                string headline = tab.Header.Trim();
                if (headline != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText(headline));
                }
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                DataTable tabData = new DataTable();
                tabData.Columns.Add("Gruppe", typeof(string));
                tabData.Columns.Add("Anzahl", typeof(long));
                tabData.Columns.Add("Quelle", typeof(string));
                foreach (FlexibleThreeColumnDetailAnswer row in tab.Details)
                {
                    bool add = false;
                    if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (add)
                    {
                        DataRow dr = tabData.NewRow();
                        dr[0] = row.Spalte1;
                        dr[1] = row.Spalte2;
                        dr[2] = row.Spalte3;
                        tabData.Rows.Add(dr);
                    }
                }
                if (tabData.Rows.Count > 0)
                {
                    elements.Add(RenderMakrooekonomieModel.RenderTableFlexibleThreeColumn(tabData, "Betroffene Gruppe", "Anzahl der Betroffenen", "Quelle Erläuterung"));
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for the care-allowance page. It has three selectable topics at
        /// positions 0 to 2: people in need of care, caring relatives and social services.
        /// </summary>
        private static void RenderPflege(List<OpenXmlElement> elements, SozialesModel model)
        {
            if (Value(pflege, "Pflegegeld_Wes") == "")
            {
                return;
            }
            if (Value(pflege, "Pflegegeld_Wes").ToLower() == "nicht betroffen")
            {
                return;
            }
            if (Value(pflege, "Pflegegeld_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, pflege, "Auswirkungen auf Personen, die ein Pflegegeld nach dem Bundespflegegeldgesetz beziehen", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Auswirkungen auf Personen, die ein Pflegegeld nach dem Bundespflegegeldgesetz beziehen.");
                return;
            }

            if (pflege.SubPages.Count == 0)
            {
                return;
            }

            ParentElement page = pflege.SubPages[0];

            TextMultipleSelectionQuestionTextTop rechtsMFA = page.GetQuestion("Pflegebeduerftige_Mfa") as TextMultipleSelectionQuestionTextTop;
            if (rechtsMFA == null)
            {
                return;
            }

            if (rechtsMFA.PossibleAnswers[0].IsSelected)
            {
                string txt = Value(page, "Pflegebeduerftige_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Pflegebedürftige"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            if (rechtsMFA.PossibleAnswers[1].IsSelected)
            {
                string txt = Value(page, "Pflegende_Angehoerige_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf pflegende Angehörige"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }
            if (rechtsMFA.PossibleAnswers[2].IsSelected)
            {
                string txt = Value(page, "Soziale_Dienste_Txt");
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf soziale Dienste"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
            }

            FlexibleThreeColumnTable tab = ThreeColumnTable(page, "Pflegegeldbezieher_Tab");
            // Unlike the other tables, this one always gets a fixed introductory line before its
            // optional header.
            if (!IsEmpty(tab, true, false, true))
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText("Quantitative Darstellung der Auswirkungen auf Personen, die ein Pflegegeld nach dem Bundespflegegeldgesetz beziehen oder pflegende Angehörige"));
                string headline = tab.Header.Trim();
                if (headline != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText(headline));
                }
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                DataTable tabData = new DataTable();
                tabData.Columns.Add("Gruppe", typeof(string));
                tabData.Columns.Add("Anzahl", typeof(long));
                tabData.Columns.Add("Quelle", typeof(string));
                foreach (FlexibleThreeColumnDetailAnswer row in tab.Details)
                {
                    bool add = false;
                    if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (add)
                    {
                        DataRow dr = tabData.NewRow();
                        dr[0] = row.Spalte1;
                        dr[1] = row.Spalte2;
                        dr[2] = row.Spalte3;
                        tabData.Rows.Add(dr);
                    }
                }
                if (tabData.Rows.Count > 0)
                {
                    elements.Add(RenderMakrooekonomieModel.RenderTableFlexibleThreeColumn(tabData, "Betroffene Gruppe", "Anzahl der Betroffenen", "Quelle Erläuterung"));
                }
            }
        }

        /// <summary>
        /// Fetches the macroeconomic model that belongs to the same base module, matched by Guid,
        /// from the loaded modules through the service locator. Its labour-market chapters are
        /// rendered into a temporary list. The heading is added only when that list is not empty.
        /// If no matching model is loaded, nothing is added.
        /// </summary>
        private static void RenderArbeitsmarkt(List<OpenXmlElement> elements, SozialesModel model)
        {
            List<OpenXmlElement> tabAM = new List<OpenXmlElement>();
            IWfaModuleService wfaModuleService = MC.Current.GetInstance<IWfaModuleService>();
            Makrooekonomie.Models.MakrooekonomieModel makro =
                wfaModuleService.LoadedIWfaModuleModels.OfType<Makrooekonomie.Models.MakrooekonomieModel>().
                Where(m => m.BaseModule.Guid == model.BaseModule.Guid).FirstOrDefault();
            if (makro == null)
                    return;
            // Rendering into tabAM first is what allows the heading to be skipped when no chapter
            // produced output.
            RenderMakrooekonomieModel.RenderArbeitsmarktAlleKapitel(tabAM, makro);
            if (tabAM.Count() > 0)
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Arbeitsmarkt"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.AddRange(tabAM);
            }
        }

        /// <summary>
        /// Renders the other-effects page. It writes nothing when both the free text and the table
        /// are empty. Otherwise it writes the heading, then the text if present, then the table
        /// with its optional header.
        /// </summary>
        private static void RenderSonstige(List<OpenXmlElement> elements, SozialesModel model)
        {
            string txt = Value(sonstiges, "Sonstige_Auswirkungen_Txt");
            FlexibleThreeColumnTable tab = ThreeColumnTable(sonstiges, "Sonstige_Auswirkungen_Tab");
            if (IsEmpty(tab, true, false, true) && txt == "")
            {
                return;
            }
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Auswirkungen"));
            if (txt != "")
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText(txt));
            }
            if (!IsEmpty(tab, true, false, true))
            {
                // txt is reused here for the table header, because the free text has already been
                // written.
                txt = tab.Header.Trim();
                if (txt != "")
                {
                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    elements.Add(DocxBodyElements.ErlText(txt));
                }
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                DataTable tabData = new DataTable();
                tabData.Columns.Add("Gruppe", typeof(string));
                tabData.Columns.Add("Anzahl", typeof(long));
                tabData.Columns.Add("Quelle", typeof(string));
                foreach (FlexibleThreeColumnDetailAnswer row in tab.Details)
                {
                    bool add = false;
                    if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "")
                    {
                        add = true;
                    }
                    if (add)
                    {
                        DataRow dr = tabData.NewRow();
                        dr[0] = row.Spalte1;
                        dr[1] = row.Spalte2;
                        dr[2] = row.Spalte3;
                        tabData.Rows.Add(dr);
                    }
                }
                if (tabData.Rows.Count > 0)
                {
                    elements.Add(RenderMakrooekonomieModel.RenderTableFlexibleThreeColumn(tabData, "Betroffene Gruppe", "Anzahl der Betroffenen", "Quelle Erläuterung"));
                }
            }
        }

        /// <summary>
        /// Returns early for a disabled page, an empty answer, "nicht betroffen", or "keine
        /// wesentlichen Auswirkungen", which gives the short block in vorher. Otherwise the yes/no
        /// answer on the first subpage chooses between the microsimulation and the conventional
        /// description.
        /// </summary>
        private static void RenderEuropa2000(List<OpenXmlElement> vorher, List<OpenXmlElement> tabelle, List<OpenXmlElement> nachher, SozialesModel model)
        {
            if (!europa.IsEnabled)
            {
                return;
            }
            if (Value(europa, "Europa2020_Wes") == "")
            {
                return;
            }
            if (Value(europa, "Europa2020_Wes").ToLower() == "nicht betroffen")
            {
                return;
            }
            if (Value(europa, "Europa2020_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(vorher, europa, "Auswirkungen auf die Europa-2020-Sozialzielgruppe", "Das Vorhaben hat keine wesentlichen Auswirkungen auf die Europa-2020-Sozialzielgruppe.");
                return;
            }

            if (europa.SubPages.Count == 0)
            {
                return;
            }

            ParentElement page = europa.SubPages[0];
            if (page == null)
            {
                return;
            }

            // An unanswered question adds a note to vorher instead of any results.
            string ausw = Value(page, "Mikrosimulation_YesNo");
            if (ausw == "")
            {
                vorher.Add(DocxBodyElements.ErlText("Die Wesentlichkeitsfrage wurde nicht beantwortet."));
                return;
            }
            // Only "true", in any case, selects the microsimulation path. Example: "True" becomes
            // "true" and takes this branch, while "False" or any other non-empty text takes the
            // conventional path.
            if (ausw.ToLower() == "true")
            {
                RenderEuropa2000Mikrosimulation(tabelle, nachher, page);
            }
            else
            {
                RenderEuropa2000Konventionell(vorher, page);
            }
        }

        /// <summary>
        /// The table built by RenderEuropa2000Table goes into tab2000, so RenderModule places it
        /// between the two text blocks. The poverty-risk figures and their explanation go into
        /// elements, which is the nachher list.
        /// </summary>
        private static void RenderEuropa2000Mikrosimulation(List<OpenXmlElement> tab2000, List<OpenXmlElement> elements, ParentElement simulation)
        {
            tab2000.AddRange(RenderEuropa2000Table.RenderTabelleNeu(simulation));
            string gesamt = Value(simulation, "ArmutsgefaehrdeteGesamt");
            string frauen = Value(simulation, "ArmutsgefaehrdeteFrauen");
            string maenner = Value(simulation, "ArmutsgefaehrdeteMaenner");
            // The figures table is shown when at least one of the three values is neither empty
            // nor "0". Example: total "0", women "" and men "-1200" still produce the table,
            // because men is non-empty and not "0".
            if (gesamt != "" && gesamt != "0" ||
                frauen != "" && frauen != "0" ||
                maenner != "" && maenner != "0")
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Anzahl der armutsgefährdeten Personen"));
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                DataTable tab = new DataTable();
                // Four string columns named "0" to "3": the label, then total, women and men.
                for (int i = 0; i < 4; i++)
                {
                    tab.Columns.Add(i.ToString(), typeof(string));
                }
                DataRow dr = tab.NewRow();
                dr[0] = "Veränderung der Zahl der armutsgefährdeten Personen";
                dr[1] = gesamt;
                dr[2] = frauen;
                dr[3] = maenner;
                tab.Rows.Add(dr);
                // The first column is wider for the row label; the three figure columns share one
                // width.
                int[] widths = new int[] { 3080, 1640, 1640, 1640 };
                string[] firstrow = new string[] { "", "°Gesamt", "°Frauen", "°Männer" };
                // Columns 1 to 3 are reformatted through the TabRowToCurrency helper before the
                // table is built.
                DocxBodyElements.TabRowToCurrency(tab, new int[] { 1, 2, 3 }, false, 2);
                elements.Add(DocxBodyElements.SimpleTable(widths, firstrow, tab, null, "61bTabTextZentriert"));
            }
            // gesamt is reused for the explanatory text, which is written even when the figures
            // table was skipped.
            gesamt = Value(simulation, "ArmutsgefaehrdeteText");
            if (gesamt != "")
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText(gesamt));
            }
        }

        /// <summary>
        /// Adds text for each subgroup ticked in "Betroffene_Subgruppen": net income at position 0,
        /// affordability at position 1 and labour market situation at position 2. Each is added
        /// only when its explanation is non-blank. If the selection question is missing, nothing is
        /// added. The parameter holds the first subpage of the Europa page.
        /// </summary>
        private static void RenderEuropa2000Konventionell(List<OpenXmlElement> elements, ParentElement simulation)
        {
            TextMultipleSelectionQuestionTextTop selectionList =
                simulation.GetQuestion("Betroffene_Subgruppen") as TextMultipleSelectionQuestionTextTop;
            if (selectionList != null)
            {
                if (selectionList.PossibleAnswers[0].IsSelected)
                {
                    string txt = Value(simulation, "Nettoeinkommen_Txt");
                    if (txt != "")
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Pro-Kopf-Nettoeinkommen der Europa-2020-Sozialzielgruppe"));
                        elements.Add(DocxBodyElements.ErlText(txt));
                    }
                }
                if (selectionList.PossibleAnswers[1].IsSelected)
                {
                    string txt = Value(simulation, "Leistbarkeit_Txt");
                    if (txt != "")
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Leistbarkeit von grundlegenden Gütern/Bedürfnissen"));
                        elements.Add(DocxBodyElements.ErlText(txt));
                    }
                }
                if (selectionList.PossibleAnswers[2].IsSelected)
                {
                    string txt = Value(simulation, "Arbeitsmarktsituation_Txt");
                    if (txt != "")
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Arbeitsmarktsituation von erwerbsfernen Haushalten"));
                        elements.Add(DocxBodyElements.ErlText(txt));
                    }
                }
            }
        }
    }
}
