/*
 * Builds the Word (OpenXML) body elements for an environmental-impact section of a questionnaire
 * from an UmweltModel. GetDocumentParts is the entry point. It takes the root page from
 * model.Data, requires exactly seven sub-pages, and stores the pages at indices 1 to 5 in static
 * fields. It then checks whether any of those sections holds a reportable answer and, if so, lets
 * RenderModule write a heading followed by one block per section in a fixed order. Each section
 * renderer reads the static fields, looks questions up by ID, copies answer tables into DataTables
 * and appends spacers, paragraphs and tables through DocxBodyElements to one shared list. Because
 * all state is static, the renderers only see the pages stored by the latest GetDocumentParts
 * call, and the fields wasser and abfall are filled only while rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using Pic = DocumentFormat.OpenXml.Drawing.Pictures;

using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Umwelt.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using System.Reflection;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Interfaces;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.DataStructures;
using System.Data;


namespace Lanvarex.Wfa.Modules.Umwelt.Rendering
{
    /// <summary>
    /// All fields are static, so every caller shares them. GetDocumentParts overwrites them on each
    /// call, and the private render methods assume it has already run in the same call.
    /// </summary>
    public static class RenderUmweltModel
    {

        /// <summary>
        /// Root questionnaire page cast from model.Data. Its SubPages at indices 1 to 5 are copied
        /// into the section fields below when it has exactly seven sub-pages.
        /// </summary>
        private static Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Page root = null;
        /// <summary>
        /// Emissions page, taken from SubPages[1] of root. Its Emissionen_Wes answer decides which
        /// air and climate block, if any, is written.
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.Emissionen emmissionen;
        /// <summary>
        /// Energy and waste detail page. It is assigned only inside RenderEnergieAbfall, from
        /// abfallwes.SubPages[0].
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.EnergieAbfall abfall;
        /// <summary>
        /// Energy and waste criterion page, taken from SubPages[4] of root. It holds the
        /// Energie_Wes answer and the detail sub-page.
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.EnergieAbfallWes abfallwes;
        /// <summary>
        /// Ecosystems page, taken from SubPages[3] of root. It holds Oekosysteme_Wes and, at
        /// SubPages[0], the detail questions.
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.Oekosysteme oeko;
        /// <summary>
        /// Water detail page. It is assigned only inside RenderWasser, from wasserwes.SubPages[0].
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.Wasser wasser;
        /// <summary>
        /// Water criterion page, taken from SubPages[2] of root. It holds the Wasser_Wes answer.
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.WasserWes wasserwes;
        /// <summary>
        /// Other-impacts page, taken from SubPages[5] of root. Both GetDocumentParts and
        /// RenderSonstige read its free text and its table.
        /// </summary>
        private static Lanvarex.Wfa.Modules.Umwelt.Models.SonstigeUmweltauswirkungen sonstiges;




        //Diese Methode wird verwendet um eine Frage, die nur wesentliche oder keine Umweltauswirkungen haben kann in die Vorlagen zu bringen
        private static void AddGeringeAuswirkungen( List<OpenXmlElement> elements,Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ParentElement kriterium, string caption = "", string text = "")
        {
            // The criterion must hold the explanation question at Children[1] and the selection
            // question at Children[0]; the Query of Children[0] serves as the caption only when no
            // caption is passed, and every caller here passes one. When the explanation is blank,
            // nothing at all is added, not even the caption. Otherwise the order is: spacer,
            // caption, optional spacer and fixed sentence, spacer, the label "Erläuterung", then
            // the explanation text.
            string erl = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Question<string>)kriterium.Children[1]).Answer;
            if (erl == null || erl.Trim() == "") { return; }
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
           

            if (caption.Trim() == "")
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.EssentialCriterionSelectionQuestion)kriterium.Children[0]).Query));
            }
            else
            {
                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", caption));
            }
           
            if (text.Trim() != "")
            {
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                elements.Add(DocxBodyElements.ErlText(text));
            }
            
            // The explanation always comes last and is introduced by a fixed label, so a reader
            // sees the fixed sentence first and the user's own reasoning after it.
            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            elements.Add(DocxBodyElements.ErlText("Erläuterung"));
            elements.Add(DocxBodyElements.WFAParagraph("83ErlText", erl));
        }

         //Diese Methode gibt einen B_Text zu einer bestimmten ID zurueck (nur Frage)
        public static string Value(object tmp, string ID)
        {
            // Looks up a public method named GetQuestion on the runtime type, so any page or
            // parent element that exposes one can be passed without a shared base type. The
            // returned question is cast to IQuestion and its Value is trimmed. The result is ""
            // when the type has no such method, when the call returns null, or when the value is
            // blank. Callers can therefore compare with "" and call ToLower without their own null
            // checks.
            string ausgabe = "";
            System.Reflection.MethodInfo nNMethod = tmp.GetType().GetMethod("GetQuestion");
            if (nNMethod != null)
            {
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion Test = (Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion)nNMethod.Invoke(tmp, new object[] { ID});
                if (Test != null && Test.Value != null && Test.Value.Trim() != "")
                {
                    ausgabe = Test.Value.Trim();
                }
            }

            return ausgabe;
        }

        //Diese Methode gibt eine ThreeColumnTable zurueck
        private static FlexibleThreeColumnTable ThreeColumnTable(object tmp, string ID)
        {
            // Uses the same reflective lookup as Value but returns the question itself cast to
            // FlexibleThreeColumnTable. The result is null when the type has no GetQuestion method
            // or the call returns null. A question of another type makes the cast throw.
            FlexibleThreeColumnTable ausgabe = null;
            System.Reflection.MethodInfo nNMethod = tmp.GetType().GetMethod("GetQuestion");
            if (nNMethod != null)
            {
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion Test = (Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion)nNMethod.Invoke(tmp, new object[] { ID});
                ausgabe = (FlexibleThreeColumnTable) Test;
            }
            return ausgabe;
        }

        //prueft ob eine Tabelle leer ist
        private static bool IsEmpty(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_TextIntText tab, bool col1, bool col2, bool col3)
        {
            // Returns true unless some row has content in one of the enabled columns. A null
            // table, null Details or zero rows count as empty. Text columns count when they are
            // non-blank after trimming. The number column counts only when its text is not "0".
            bool ausgabe = true;
            if(tab==null){return true;}
            if(tab.Details!=null&&tab.Details.Count>0)
            {
                foreach(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextIntTextDetailAnswer row in tab.Details)
                {
                    if(col1)
                    {
                        if(row.Spalte1 != null && row.Spalte1.ToString().Trim() != ""){ausgabe = false;}
                    }
                    if(col2)
                    {
                        // Spalte2 is turned into text and compared with "0", so a zero counts as
                        // empty. For example, 0 leaves the result true and 3 sets it to false.
                        if (row.Spalte2.ToString().Trim() != "0") { ausgabe = false; }
                    }
                    if(col3)
                    {
                         if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "") { ausgabe = false; }
                    }
                }
            }
            return ausgabe;
        }

        //prueft ob eine Tabelle leer ist
        private static bool IsEmpty(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlIntText tab, bool col1, bool col2, bool col3)
        {
            // Same rule as the TextIntText overload, for the DdlIntText table type.
            // RenderLuftUndKlima calls it with col2 false, so a greenhouse-gas table that only
            // holds numbers is treated as empty.
            bool ausgabe = true;
            if (tab == null) { return true; }
            if (tab.Details != null && tab.Details.Count > 0)
            {
                foreach (Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextIntTextDetailAnswer row in tab.Details)
                {
                    if (col1)
                    {
                        if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "") { ausgabe = false; }
                    }
                    if (col2)
                    {
                        if (row.Spalte2.ToString().Trim() != "0") { ausgabe = false; }
                    }
                    if (col3)
                    {
                        if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "") { ausgabe = false; }
                    }
                }
            }
            return ausgabe;
        }

        //prueft ob eine Tabelle leer ist
        private static bool IsEmpty(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlTextText tab, bool col1, bool col2, bool col3)
        {
            // All three columns are text here, so each enabled column counts when it is non-blank
            // after trimming. RenderOeko passes true for all three, which means any filled cell
            // makes the table non-empty.
            bool ausgabe = true;
            if (tab == null) { return true; }
            if (tab.Details != null && tab.Details.Count > 0)
            {
                foreach (Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextTextTextDetailAnswer row in tab.Details)
                {
                    if (col1)
                    {
                        if (row.Spalte1 != null && row.Spalte1.ToString().Trim() != "") { ausgabe = false; }
                    }
                    if (col2)
                    {
                        if (row.Spalte2 != null && row.Spalte2.ToString().Trim() != "") { ausgabe = false; }
                    }
                    if (col3)
                    {
                        if (row.Spalte3 != null && row.Spalte3.ToString().Trim() != "") { ausgabe = false; }
                    }
                }
            }
            return ausgabe;
        }

        #region "Tabelle()"
        //Materialien
        private static DataTable Tabelle(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_TextIntText tab)
        {
            // Copies the rows into a DataTable with three string columns, trimming the text and
            // dropping rows without content, so DocxBodyElements can render it. The column names
            // "0" to "2" are internal; callers pass the visible header labels separately. A
            // non-null number in Spalte2 always yields non-blank text, so a row holding 0 and two
            // blank text cells is still kept. IsEmpty, by contrast, treats 0 as empty.
            DataTable table = new DataTable();
            table.Columns.Add("0", typeof(string));
            table.Columns.Add("1", typeof(string));
            table.Columns.Add("2", typeof(string));
            if (tab.Details != null && tab.Details.Count > 0)
            {
                foreach (Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextIntTextDetailAnswer Detail in tab.Details)
                {
                    DataRow dr = table.NewRow();
                    bool notempty = false;

                    if (Detail.Spalte1 != null && Detail.Spalte1.ToString().Trim() != "") { notempty = true; dr[0] = Detail.Spalte1.ToString().Trim(); }
                    if (Detail.Spalte2.ToString().Trim() != "") { notempty = true;dr[1] = Detail.Spalte2.ToString().Trim(); }
                    if (Detail.Spalte3 != null && Detail.Spalte3.ToString().Trim() != "") { notempty = true; dr[2] = Detail.Spalte3.ToString().Trim(); }
                   
                    if (notempty) { table.Rows.Add(dr); }
                }
            }
            return table;
        }
        /// <summary>
        /// Overload for DdlIntText tables, with the same row rule. It converts the greenhouse-gas
        /// table once IsEmpty has found text in its first or third column.
        /// </summary>
        private static DataTable Tabelle(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlIntText tab)
        {
            DataTable table = new DataTable();
            table.Columns.Add("0", typeof(string));
            table.Columns.Add("1", typeof(string));
            table.Columns.Add("2", typeof(string));
            if (tab.Details != null && tab.Details.Count > 0)
            {
                foreach (Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextIntTextDetailAnswer Detail in tab.Details)
                {
                    DataRow dr = table.NewRow();
                    bool notempty = false;

                    if (Detail.Spalte1 != null && Detail.Spalte1.ToString().Trim() != "") { notempty = true; dr[0] = Detail.Spalte1.ToString().Trim(); }
                    if (Detail.Spalte2.ToString().Trim() != "") { notempty = true; dr[1] = Detail.Spalte2.ToString().Trim(); }
                    if (Detail.Spalte3 != null && Detail.Spalte3.ToString().Trim() != "") { notempty = true; dr[2] = Detail.Spalte3.ToString().Trim(); }
                   
                    if (notempty) { table.Rows.Add(dr); }
                }
            }
            return table;
        }
        /// <summary>
        /// Overload for DdlTextText tables, where all three columns are text. A row is kept only
        /// when at least one trimmed cell is non-blank. RenderOeko uses it for the fragmentation
        /// table.
        /// </summary>
        private static DataTable Tabelle(Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlTextText tab)
        {
            DataTable table = new DataTable();
            table.Columns.Add("0", typeof(string));
            table.Columns.Add("1", typeof(string));
            table.Columns.Add("2", typeof(string));
            if (tab.Details != null && tab.Details.Count > 0)
            {
                foreach (Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.TextTextTextDetailAnswer Detail in tab.Details)
                {
                    DataRow dr = table.NewRow();
                    bool notempty = false;

                    if (Detail.Spalte1 != null && Detail.Spalte1.ToString().Trim() != "") { notempty = true; dr[0] = Detail.Spalte1.ToString().Trim(); }
                    if (Detail.Spalte2 != null && Detail.Spalte2.ToString().Trim() != "") { notempty = true; dr[1] = Detail.Spalte2.ToString().Trim(); }
                    if (Detail.Spalte3 != null && Detail.Spalte3.ToString().Trim() != "") { notempty = true; dr[2] = Detail.Spalte3.ToString().Trim(); }
                   
                    if (notempty) { table.Rows.Add(dr); }
                }
            }
            return table;
        }
        #endregion


        /// <summary>
        /// Returns an array with a single list of body elements. The list stays empty unless the
        /// root page has the expected shape and at least one section carries an answer, text or
        /// table content.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory category, UmweltModel model)
        {
            // The array has one slot, and everything is rendered into outList[0].
            const int numberParts = 1;
            var outList = new List<OpenXmlElement>[numberParts];
            for (int i = 0; i < numberParts; i++)
                outList[i] = new List<OpenXmlElement>();
            // weiter becomes true as soon as any check below finds content, and only then is
            // RenderModule called.
            bool weiter = false;


            // The casts require model.Data to be a Page with exactly seven sub-pages whose types
            // at indices 1 to 5 match the fields. In any other case the empty list is returned,
            // and the section fields keep what an earlier call stored.
            root = (Page)model.Data;
            if (root != null && root.SubPages.Count==7)
            {
                emmissionen = (Lanvarex.Wfa.Modules.Umwelt.Models.Emissionen)root.SubPages[1];
                wasserwes = (Lanvarex.Wfa.Modules.Umwelt.Models.WasserWes)root.SubPages[2];
                oeko = (Lanvarex.Wfa.Modules.Umwelt.Models.Oekosysteme)root.SubPages[3];
                abfallwes = (Lanvarex.Wfa.Modules.Umwelt.Models.EnergieAbfallWes)root.SubPages[4];
                sonstiges = (Lanvarex.Wfa.Modules.Umwelt.Models.SonstigeUmweltauswirkungen)root.SubPages[5];
            }
            else{return outList;}
            
            //prüfen, ob einmal ja ausgewählt wurde, damit das Modul angegeben wird
            if (Value(emmissionen, "Emissionen_Wes").ToLower() == "wesentliche auswirkungen") { weiter = true; }
            // A criterion counts when it is answered with either "wesentliche auswirkungen" or
            // "keine wesentlichen auswirkungen". "nicht betroffen" or no answer does not count.
            // Value has already trimmed the text, and ToLower makes the match ignore case.
            if (Value(emmissionen, "Emissionen_Wes").ToLower() == "keine wesentlichen auswirkungen") { weiter = true; }
            if (Value(wasserwes, "Wasser_Wes").ToLower() == "wesentliche auswirkungen") { weiter = true; }
            if (Value(wasserwes, "Wasser_Wes").ToLower() == "keine wesentlichen auswirkungen") { weiter = true; }
            if (Value(oeko, "Oekosysteme_Wes").ToLower() == "wesentliche auswirkungen") { weiter = true; }
            if (Value(oeko, "Oekosysteme_Wes").ToLower() == "keine wesentlichen auswirkungen") { weiter = true; }
            if (Value(abfallwes, "Energie_Wes").ToLower() == "wesentliche auswirkungen") { weiter = true; }
            if (Value(abfallwes, "Energie_Wes").ToLower() == "keine wesentlichen auswirkungen") { weiter = true; }
            // Non-blank free text on the other-impacts page also enables output on its own.
            if (Value(sonstiges,"Sonstige_Txt")!="") { weiter = true; }
            // The other-impacts table is taken by position, as the second entry of
            // GetAllQuestions. Any non-blank cell in any row enables output. RenderSonstige later
            // fetches its table by the ID "Sab_Sonstige" instead.
            FlexibleTable_DdlDdlText tabSons = (FlexibleTable_DdlDdlText)sonstiges.GetAllQuestions()[1];
            if (tabSons.Details != null && tabSons.Details.Count > 0)
            {
                foreach (TextTextTextDetailAnswer Detail in tabSons.Details)
                {
                    if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { weiter = true; }
                    if (Detail.Spalte2 != null && Detail.Spalte2.Trim() != "") { weiter = true; }
                    if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { weiter = true; }
                }
            }
          
            // RenderModule always adds the module heading first, followed by whatever the section
            // renderers produce.
            if (weiter) { RenderModule(outList[0], model); }
            
            //nur die Überschrift vorhanden --> nichts ausgeben
            if (outList[0].Count()==1)
            {
                // A count of 1 means only the heading was added and every section renderer
                // returned without output. For example, all four criteria answered "keine
                // wesentlichen auswirkungen" with blank explanations write nothing, because
                // AddGeringeAuswirkungen returns early. In that case the lone heading is removed.
                outList[0].Clear();
            }
            return outList;
        }




        /// <summary>
        /// Writes the module heading and then the sections in a fixed order: air and climate,
        /// water, ecosystems, energy and waste, other impacts. All renderers append to the same
        /// list, and each may add nothing.
        /// </summary>
        private static void RenderModule(List<OpenXmlElement> elements, UmweltModel model)
        {
            elements.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Auswirkungen auf die Umwelt"));
            RenderLuftUndKlima(elements, model);
            RenderWasser(elements, model);
            RenderOeko(elements,model);
            RenderEnergieAbfall(elements, model);
            RenderSonstige(elements, model);
        }


        //Auswirkungen auf Luft oder Klima
        private static void RenderLuftUndKlima(List<OpenXmlElement> elements, UmweltModel model)
        {
            //nicht betroffen --> nichts weiter ausgeben
            if (Value(emmissionen, "Emissionen_Wes").ToLower() == "nicht betroffen"){return;}

            //keine Auswahl --> nichts ausgeben
            if(Value(emmissionen, "Emissionen_Wes").ToLower() == ""){return;}

            //keine wesentlichen Auswirkungen vorhanden
            if(Value(emmissionen, "Emissionen_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                // The emissions page itself is passed as the criterion, so its Children[1] must be
                // the explanation question and Children[0] the selection question. The caption and
                // sentence are fixed for this section.
                AddGeringeAuswirkungen(elements, emmissionen, "Auswirkungen auf Luft oder Klima", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Emissionen von Staub, Stickstoffoxiden oder Treibhausgasen");
                return;
            }

            // Reached for any answer other than the three handled above, such as "wesentliche
            // auswirkungen". Without a sub-page there is nothing to detail, and the section stays
            // silent.
            if(emmissionen.SubPages.Count==0){return;}
            Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ParentElement parent = emmissionen.SubPages[0];

            //Treibhausgasquellen bzw. Staub- und Stickstoffoxidquellen
            TextMultipleSelectionQuestionTextTop quell = (TextMultipleSelectionQuestionTextTop)parent.GetQuestion("Schadstoffe_Mfa");
            // The two options are checked independently, so both blocks can appear, with air
            // pollutants first. If the question is missing, both blocks are skipped.
            if(quell != null)
            {
                if (quell.PossibleAnswers[0].IsSelected) //Luftschadstoffe
                {
                    // tabLuft records whether any cell in any row has content and decides whether
                    // the table is written. Rows without content are left out of tabLuftTab.
                    bool tabLuft=false;
                    //Tabelle erstellen
                    System.Data.DataTable tabLuftTab = new System.Data.DataTable();
                    tabLuftTab.Columns.Add("0", typeof(string));
                    tabLuftTab.Columns.Add("1", typeof(string));
                    tabLuftTab.Columns.Add("2", typeof(string));
                    tabLuftTab.Columns.Add("3", typeof(string));

                    // This table type has four text columns and is copied here by hand rather than
                    // through a Tabelle overload. EqualColWidthTable later takes its header labels
                    // from the table's Spalte1 to Spalte4 properties.
                    FlexibleTable_DdlDdlDdlText tabLuftSab = (FlexibleTable_DdlDdlDdlText)parent.GetQuestion("Sab_Luft");
                    if (tabLuftSab.Details != null && tabLuftSab.Details.Count > 0)
                    {
                        foreach (TextTextTextTextDetailAnswer Detail in tabLuftSab.Details)
                        {
                            DataRow dr = tabLuftTab.NewRow();
                            bool notempty = false;
                            if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { tabLuft = true; notempty = true; dr[0] = Detail.Spalte1.Trim(); }
                            if (Detail.Spalte2 != null && Detail.Spalte2.Trim() != "") { tabLuft = true; notempty = true; dr[1] = Detail.Spalte2.Trim(); }
                            if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { tabLuft = true; notempty = true; dr[2] = Detail.Spalte3.Trim(); }
                            if (Detail.Spalte4 != null && Detail.Spalte4.Trim() != "") { tabLuft = true; notempty = true; dr[3] = Detail.Spalte4.Trim(); }
                            if (notempty)
                            {
                                tabLuftTab.Rows.Add(dr);
                            }
                        }
                    }     


                    string luftErl = Value(parent, "Luft_Erlaeuterung_Txt");

                    // The block is written when either the explanation or the table has content.
                    // When both are present, the explanation comes before the table.
                    if (luftErl != "" | tabLuft) //Erläuterungen bzw. Tabelle vorhanden
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Staub oder Stickstoffoxide"));
                        if(luftErl!=""){elements.Add(DocxBodyElements.ErlText(luftErl));}
                        if (tabLuft)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText("Auswirkungen auf Luftschadstoffe"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabLuftSab.Spalte1, tabLuftSab.Spalte2, tabLuftSab.Spalte3, tabLuftSab.Spalte4 }, tabLuftTab));
                        }
                     
                    }
                }
                if (quell.PossibleAnswers[1].IsSelected) //Treibhausgase
                {
                    // IsEmpty is told to ignore the number column, so this block needs either text
                    // in the first or third column or an explanation. Once the table is shown,
                    // Tabelle also keeps rows that carry only a number.
                    FlexibleTable_DdlIntText tabTreibTab = (FlexibleTable_DdlIntText)parent.GetQuestion("Sab_Treibhausgase");
                    bool treibEmpty = IsEmpty(tabTreibTab, true, false, true);
                    string treibhausErl = Value(parent, "Treibhausgase_Erlaeuterung_Txt");
                    //prüfen ob Inhalt vorhanden
                    if (treibhausErl != "" || !treibEmpty)
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Treibhausgasemissionen"));
                        if (treibhausErl != "") { elements.Add(DocxBodyElements.ErlText(treibhausErl)); }
                        if (!treibEmpty)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText("Auswirkungen auf Treibhausgasemissionen"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            // The converted DataTable and the three header labels from the
                            // question are handed to the three-column table builder.
                            elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(Tabelle(tabTreibTab), tabTreibTab.Spalte1, tabTreibTab.Spalte2, tabTreibTab.Spalte3));
                        }
                    }                 
                }
            }
        }


         //Wasser
        private static void RenderWasser(List<OpenXmlElement> elements, UmweltModel model)
        {
            // Uses the same three-way handling on Wasser_Wes as the emissions section. The water
            // criterion page is passed to AddGeringeAuswirkungen, so its Children[1] must be the
            // explanation question.
            if (Value(wasserwes, "Wasser_Wes").ToLower() == "nicht betroffen") { return; }
            if (Value(wasserwes, "Wasser_Wes").ToLower() == "") { return; }
            if (Value(wasserwes, "Wasser_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, wasserwes, "Auswirkungen auf Wasser", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Seen, Fließgewässer oder das Grundwasser.");
                return;
            }
            if(wasserwes.SubPages.Count==0){return;}
            // Stores the detail page in the static wasser field. The cast requires SubPages[0] to
            // be a Wasser page.
            wasser = (Wasser)wasserwes.SubPages[0];
          
            //Auswirkungen auf Wasser 
            TextMultipleSelectionQuestionTextTop wasserQuest = (TextMultipleSelectionQuestionTextTop)wasser.GetQuestion("Wasser_Mfa");
            // The surface-water and groundwater blocks are independent and can both appear. If
            // Wasser_Mfa is missing, neither is written.
            if(wasserQuest != null)
            {
                if(wasserQuest.PossibleAnswers[0].IsSelected)//Oberflächengewaesser
                {
                    // Fliessgewaesser_Mfa drives two groups. Options 0 and 1 lead to the discharge
                    // table, and options 2 to 7 lead to the change sentence. The question
                    // therefore needs at least eight options.
                    TextMultipleSelectionQuestionTextTop oberQuest = (TextMultipleSelectionQuestionTextTop)wasser.GetQuestion("Fliessgewaesser_Mfa");
                    if(oberQuest!=null)
                    {
                        //Oberflächengewaesser
                        if (oberQuest.PossibleAnswers[0].IsSelected || oberQuest.PossibleAnswers[1].IsSelected)
                        {
                            // Unlike the air and ecosystem blocks, this one has no explanation
                            // text, so the caption appears only when tabWasser is set.
                            bool tabWasser = false;
                            System.Data.DataTable tabWasserTab = new System.Data.DataTable();
                            tabWasserTab.Columns.Add("0", typeof(string));
                            tabWasserTab.Columns.Add("1", typeof(string));
                            tabWasserTab.Columns.Add("2", typeof(string));
                            tabWasserTab.Columns.Add("3", typeof(string));
                           
                            FlexibleTable_DdlTextDdlText tabWasserSab = (FlexibleTable_DdlTextDdlText)wasser.GetQuestion("Sab_Gewaesser");
                            if (tabWasserSab.Details != null && tabWasserSab.Details.Count > 0)
                            {
                                foreach (TextTextTextTextDetailAnswer Detail in tabWasserSab.Details)
                                {
                                    DataRow dr = tabWasserTab.NewRow();
                                    bool notempty = false;
                                    if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { tabWasser = true; notempty = true; dr[0] = Detail.Spalte1.Trim(); }
                                    if (Detail.Spalte2 != null && Detail.Spalte2.Trim() != "") { tabWasser = true; notempty = true; dr[1] = Detail.Spalte2.Trim(); }
                                    if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { tabWasser = true; notempty = true; dr[2] = Detail.Spalte3.Trim(); }
                                    if (Detail.Spalte4 != null && Detail.Spalte4.Trim() != "") { tabWasser = true; notempty = true; dr[3] = Detail.Spalte4.Trim(); }
                                    if (notempty)
                                    {
                                        tabWasserTab.Rows.Add(dr);
                                    }
                                }
                            }
                            //Tabelle vorhanden
                            if (tabWasser)
                            {
                                 elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen durch Abwasser- oder Schadstoffeinleitungen in Oberflächengewässer"));
                                if (tabWasser)
                                {
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.ErlText("Auswirkungen auf Seen/Fließgewässer"));
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabWasserSab.Spalte1, tabWasserSab.Spalte2, tabWasserSab.Spalte3, tabWasserSab.Spalte4 }, tabWasserTab));
                                }
                            }
                        }
                        
                        //Gewässereigenschaften
                        if (oberQuest.PossibleAnswers[2].IsSelected || oberQuest.PossibleAnswers[3].IsSelected ||
                            oberQuest.PossibleAnswers[4].IsSelected || oberQuest.PossibleAnswers[5].IsSelected ||
                            oberQuest.PossibleAnswers[6].IsSelected || oberQuest.PossibleAnswers[7].IsSelected)
                        {

                            //Erläuterung
                            string wasserErl = Value(wasser, "Gewaesseraenderung_Txt");

                            // SatzErstellen maps the first four options of Gewaesseraenderung_Mfa
                            // to genitive phrases. For example, options 0 and 2 selected give "des
                            // Wasserstands/der Wassermenge und der Fließgeschwindigkeit", which is
                            // written as "Das Vorhaben bewirkt eine Änderung …". The question must
                            // be non-null and have at least four options.
                            string satz = "";
                             TextMultipleSelectionQuestionTextTop quest = (TextMultipleSelectionQuestionTextTop)wasser.GetQuestion("Gewaesseraenderung_Mfa");
                            satz=SatzErstellen(quest,new string[]{"des Wasserstands/der Wassermenge", "der Wassertemperatur","der Fließgeschwindigkeit","der Gewässerstrukturen"});
                            // The block appears if either the sentence or the explanation from
                            // Gewaesseraenderung_Txt is non-blank. With only the explanation, no
                            // sentence is written.
                            if (satz != "" || wasserErl != "")
                            {
                                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Wasserstand/die Wassermenge, die Wassertemperatur, die Fließgeschwindigkeit oder Gewässerstrukturen"));

                                if (satz != "")
                                {
                                    elements.Add(DocxBodyElements.ErlText("Das Vorhaben bewirkt eine Änderung " + satz + "."));
                                }
                                if (wasserErl != "") { elements.Add(DocxBodyElements.ErlText(wasserErl)); }
                            }
                        }
                    }
                    
                   
                }
                if(wasserQuest.PossibleAnswers[1].IsSelected)//Grundwasser
                {
                    // Grundwasseraenderung_Mfa options 0 to 3 each name a cause. Each cause
                    // selects its own sub-blocks below.
                    TextMultipleSelectionQuestionTextTop grund = (TextMultipleSelectionQuestionTextTop)wasser.GetQuestion("Grundwasseraenderung_Mfa");
                    if (grund != null)
                    {
                        if (grund.PossibleAnswers[0].IsSelected || grund.PossibleAnswers[1].IsSelected || 
                            grund.PossibleAnswers[2].IsSelected || grund.PossibleAnswers[3].IsSelected)
                        {
                            //Abwassereinleitungen
                            string satz = "Der Zustand des Grundwassers wird verändert durch " + SatzErstellen(grund, new string[] { "Abwasser- oder Schadstoffeinleitungen", "diffuse Stoffeinträge", "Wasserentnahmen", "Änderung der Grundwassermenge" }) + ".";
                            // One of the four options is always selected here, so the sentence
                            // always contains a cause. For example, options 0 and 2 give "Der
                            // Zustand des Grundwassers wird verändert durch Abwasser- oder
                            // Schadstoffeinleitungen und Wasserentnahmen."
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen durch Abwasser- oder Schadstoffeinleitungen in das Grundwasser"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText(satz));



                            // Options 0 and 1 add the Sab_Grundwasser table below the sentence,
                            // but only if some cell has content. The table has four text columns
                            // copied the same way as the surface-water table.
                            if (grund.PossibleAnswers[0].IsSelected || grund.PossibleAnswers[1].IsSelected)
                            {
                                bool tabGrund = false;
                                System.Data.DataTable tabGrundTab = new System.Data.DataTable();
                                tabGrundTab.Columns.Add("0", typeof(string));
                                tabGrundTab.Columns.Add("1", typeof(string));
                                tabGrundTab.Columns.Add("2", typeof(string));
                                tabGrundTab.Columns.Add("3", typeof(string));
                                FlexibleTable_DdlTextDdlText tabGrundSab = (FlexibleTable_DdlTextDdlText)wasser.GetQuestion("Sab_Grundwasser");
                                if (tabGrundSab.Details != null && tabGrundSab.Details.Count > 0)
                                {
                                    foreach (TextTextTextTextDetailAnswer Detail in tabGrundSab.Details)
                                    {
                                        DataRow dr = tabGrundTab.NewRow();
                                        bool notempty = false;
                                        if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { tabGrund = true; notempty = true; dr[0] = Detail.Spalte1.Trim(); }
                                        if (Detail.Spalte2 != null && Detail.Spalte2.Trim() != "") { tabGrund = true; notempty = true; dr[1] = Detail.Spalte2.Trim(); }
                                        if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { tabGrund = true; notempty = true; dr[2] = Detail.Spalte3.Trim(); }
                                        if (Detail.Spalte4 != null && Detail.Spalte4.Trim() != "") { tabGrund = true; notempty = true; dr[3] = Detail.Spalte4.Trim(); }
                                        if (notempty)
                                        {
                                            tabGrundTab.Rows.Add(dr);
                                        }
                                    }
                                }
                                if (tabGrund)
                                {
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.ErlText("Auswirkungen auf das Grundwasser"));
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabGrundSab.Spalte1, tabGrundSab.Spalte2, tabGrundSab.Spalte3, tabGrundSab.Spalte4 }, tabGrundTab));
                                }
                            }

                            // Options 2 and 3 add a second sub-block, for which satz is reset and
                            // rebuilt. Its three phrases map to Grundwasser_Mfa options 0 to 2.
                            // For example, only option 1 selected gives "Die Wasserentnahme führt
                            // zur Änderung des Grundwasserspiegels."
                            if (grund.PossibleAnswers[2].IsSelected || grund.PossibleAnswers[3].IsSelected)
                            {
                                //Wasserentnahmen
                                string wasserEntnahme = Value(wasser, "Grundwasser_Txt");
                                satz = "";
                                TextMultipleSelectionQuestionTextTop wasserEntn = (TextMultipleSelectionQuestionTextTop)wasser.GetQuestion("Grundwasser_Mfa");
                                satz = SatzErstellen(wasserEntn, new string[] { "Gefahr der Verfehlung des guten mengenmäßigen Zustands",
                             "Änderung des Grundwasserspiegels", "Gefahr von Mengen- bzw. Qualitätsproblemen bei der kommunalen Wasserversorgung"});
                                if (satz != "" || wasserEntnahme != "")
                                {
                                    elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen durch Wasserentnahmen bzw. die Änderung der Menge des Grundwassers"));

                                    if (satz != "")
                                    {
                                        elements.Add(DocxBodyElements.ErlText("Die Wasserentnahme führt zur " + satz + "."));
                                    }
                                    if (wasserEntnahme != "") {
                                       elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        elements.Add(DocxBodyElements.ErlText(wasserEntnahme));
                                    }
                                }
                            }
                          
                        }
                    }
                       

                }
            }
        }


        //Oekosysteme etc.
        private static void RenderOeko(List<OpenXmlElement> elements, UmweltModel model)
        {
            // Uses the same three-way handling on Oekosysteme_Wes. The detail questions come from
            // the first sub-page, read through the base ParentElement type.
            if (Value(oeko, "Oekosysteme_Wes").ToLower() == "nicht betroffen") { return; }
            if (Value(oeko, "Oekosysteme_Wes").ToLower() == "") { return; }
            if (Value(oeko, "Oekosysteme_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, oeko, "Auswirkungen auf Ökosysteme, Tiere, Pflanzen oder Boden", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Ökosysteme, Tiere, Pflanzen oder Boden.");
                return;
            }
            if(oeko.SubPages.Count==0){return;}
            Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ParentElement parent = oeko.SubPages[0];

            //Ökosystem etc.
            TextMultipleSelectionQuestionTextTop oekoQuell = (TextMultipleSelectionQuestionTextTop)parent.GetQuestion("Oekosysteme_Mfa");
            // Oekosysteme_Mfa option 0 leads to the habitat table with its explanation, option 1
            // to the fragmentation table, and option 2 to the sealed-surface text. Each option is
            // checked independently, and the blocks are written in this order.
            if(oekoQuell!= null)
            {
                if (oekoQuell.PossibleAnswers[0].IsSelected)
                {
                    // The habitat table has three text columns. Its explanation, Lebensraum_Txt,
                    // is written after the table under its own caption, the reverse of the order
                    // used in the air block.
                    bool tabOeko = false;
                    System.Data.DataTable tabOekoTab = new System.Data.DataTable();
                    tabOekoTab.Columns.Add("0", typeof(string));
                    tabOekoTab.Columns.Add("1", typeof(string));
                    tabOekoTab.Columns.Add("2", typeof(string));

                    FlexibleTable_DdlTextText tabOekoSab = (FlexibleTable_DdlTextText)parent.GetQuestion("Sab_Lebensraum");
                    if (tabOekoSab.Details != null && tabOekoSab.Details.Count > 0)
                    {
                        foreach (TextTextTextDetailAnswer Detail in tabOekoSab.Details)
                        {
                            DataRow dr = tabOekoTab.NewRow();
                            bool notempty = false;
                            if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { tabOeko = true; notempty = true; dr[0] = Detail.Spalte1.Trim(); }
                            if (Detail.Spalte2 != null && Detail.Spalte2.Trim() != "") { tabOeko = true; notempty = true; dr[1] = Detail.Spalte2.Trim(); }
                            if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { tabOeko = true; notempty = true; dr[2] = Detail.Spalte3.Trim(); }
                            if (notempty)
                            {
                                tabOekoTab.Rows.Add(dr);
                            }
                        }
                    }

                    string oekoErl= Value(parent, "Lebensraum_Txt");

                    if (oekoErl != "" | tabOeko) //Erläuterungen vorhanden
                    {
                       
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf Funktionen des Lebensraums, geschützte Gebiete oder Vogelarten, Typ des Naturschutzgebiets oder Art"));
                        if (tabOeko)
                        {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.ErlText("Auswirkungen auf Funktionen des Lebensraums, Typ des Naturschutzgebiets oder Art"));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabOekoSab.Spalte1, tabOekoSab.Spalte2, tabOekoSab.Spalte3 }, tabOekoTab));
                        }
                        if (oekoErl != "")
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Art der Gefährdung"));
                            elements.Add(DocxBodyElements.ErlText(oekoErl));
                        }
                        
                    }
                }
                if (oekoQuell.PossibleAnswers[1].IsSelected) //Zerschneidung
                {
                    FlexibleTable_DdlTextText tabOekoTab = (FlexibleTable_DdlTextText)parent.GetQuestion("Sab_Zerschneidung");
                    // All three columns count toward emptiness. oekoErl stays "", so only table
                    // content opens the block. The table's own Header text serves as the label
                    // above it.
                    bool oekoEmpty = IsEmpty(tabOekoTab, true, true, true);

                    string oekoErl = "";
                    //prüfen ob Inhalt vorhanden
                    if (oekoErl != "" || !oekoEmpty)
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Zerschneidung der Landschaft oder eines zusammenhängenden Gebietes"));

                        if (!oekoEmpty)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText(tabOekoTab.Header));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabOekoTab.Spalte1, tabOekoTab.Spalte2, tabOekoTab.Spalte3 }, Tabelle(tabOekoTab)));
                        }
                    }
                }
                if (oekoQuell.PossibleAnswers[2].IsSelected)// Versiegelte Flaechen
                {
                    // Only the Gebiet_Txt text decides whether this block appears. The fixed label
                    // "Betroffenes Gebiet" comes right before that text.
                    string treibhausErl = Value(parent, "Gebiet_Txt");

                  
                    //prüfen ob Inhalt vorhanden
                    if (treibhausErl != "")
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Zunahme der versiegelten Flächen"));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.ErlText("Betroffenes Gebiet"));
                        if (treibhausErl != "") { elements.Add(DocxBodyElements.ErlText(treibhausErl)); }
                    
                    }
                }
            }    
        }

        //Energie und Abfall
        private static void RenderEnergieAbfall(List<OpenXmlElement> elements, UmweltModel model)
        {
            // Uses the same three-way handling on Energie_Wes. The energy criterion page is passed
            // to AddGeringeAuswirkungen as the criterion.
            if (Value(abfallwes, "Energie_Wes").ToLower() == "nicht betroffen") { return; }
            if (Value(abfallwes, "Energie_Wes").ToLower() == "") { return; }
            if (Value(abfallwes, "Energie_Wes").ToLower() == "keine wesentlichen auswirkungen")
            {
                AddGeringeAuswirkungen(elements, abfallwes, "Auswirkungen auf Energie oder Abfall", "Das Vorhaben hat keine wesentlichen Auswirkungen auf Energie oder Abfall.");
                return;
            }
            if(abfallwes.SubPages.Count==0){return;}
            // Stores the detail page in the static abfall field. The cast requires SubPages[0] to
            // be an EnergieAbfall page.
            abfall = (EnergieAbfall)abfallwes.SubPages[0];
            //Quellen
            TextMultipleSelectionQuestionTextTop en = (TextMultipleSelectionQuestionTextTop)abfall.GetQuestion("Energie_Mfa");
            // Energie_Mfa option 0 leads to the energy-use block and option 1 to the waste block.
            // They are checked independently.
            if(en != null)
            {
                if (en.PossibleAnswers[0].IsSelected)
                {
                    // The energy table is copied by hand. Unlike Tabelle, a number counts here
                    // only when it is non-zero. A row holding 0 and blank text is therefore
                    // dropped, and a row with text and 0 is kept with an empty middle cell.
                    bool tabEn = false;
                    System.Data.DataTable tabEnTab = new System.Data.DataTable();
                    tabEnTab.Columns.Add("0", typeof(string));
                    tabEnTab.Columns.Add("1", typeof(string));
                    tabEnTab.Columns.Add("2", typeof(string));
                    FlexibleTable_DdlIntText tabEnSab = (FlexibleTable_DdlIntText)abfall.GetQuestion("Sab_Energie");
                    if (tabEnSab.Details != null && tabEnSab.Details.Count > 0)
                    {
                        foreach (TextIntTextDetailAnswer Detail in tabEnSab.Details)
                        {
                            DataRow dr = tabEnTab.NewRow();
                            bool notempty = false;
                            if (Detail.Spalte1 != null && Detail.Spalte1.Trim() != "") { tabEn = true; notempty = true; dr[0] = Detail.Spalte1.Trim(); }
                            if (Detail.Spalte2 != 0) { tabEn = true; notempty = true; dr[1] = Detail.Spalte2.ToString(); }
                            if (Detail.Spalte3 != null && Detail.Spalte3.Trim() != "") { tabEn = true; notempty = true; dr[2] = Detail.Spalte3.Trim(); }
                            if (notempty)
                            {
                                tabEnTab.Rows.Add(dr);
                            }
                        }
                    }

                    string enErl = Value(abfall, "Energie_Erlaeuterung_Txt");

                    if (enErl != "" | tabEn) //Erläuterungen vorhanden
                    {
                        
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Energieverbrauch"));
                        // The explanation, introduced by the label "Einsatz von Energieträgern",
                        // comes before the table.
                        if (enErl != "")
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText("Einsatz von Energieträgern"));
                            elements.Add(DocxBodyElements.ErlText(enErl));
                        }
                        if (tabEn)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText("Auswirkungen auf Energie"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(tabEnTab, tabEnSab.Spalte1, tabEnSab.Spalte2, tabEnSab.Spalte3));
                        }
                    
                    }
                }
                if(en.PossibleAnswers[1].IsSelected)
                {
                    // Two tables, Sab_gef_Abfall and Sab_ungef_Abfall, are each checked while
                    // ignoring their number column. The block appears if either table has text or
                    // Abfall_Txt is non-blank. Each non-empty table is then written under the same
                    // label.
                    FlexibleTable_TextIntText tabGefTab = (FlexibleTable_TextIntText)abfall.GetQuestion("Sab_gef_Abfall");
                    FlexibleTable_TextIntText tabUngefTab = (FlexibleTable_TextIntText)abfall.GetQuestion("Sab_ungef_Abfall");

                    bool gef=IsEmpty(tabGefTab, true, false, true);
                    bool ungef=IsEmpty(tabUngefTab,true,false,true);
                    string abfallErl = Value(abfall, "Abfall_Txt");

                    if ((abfallErl != "" | !gef) || !ungef)
                    {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf den Anfall von Abfällen"));
                        if (abfallErl != "") { elements.Add(DocxBodyElements.ErlText(abfallErl)); }
                        if (!gef)
                        {
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.ErlText("Quantitative Auswirkungen auf Abfall"));
                        elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(Tabelle(tabGefTab), tabGefTab.Spalte1, tabGefTab.Spalte2, tabGefTab.Spalte3));
                        }
                        if (!ungef)
                        {
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.ErlText("Quantitative Auswirkungen auf Abfall"));
                            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            elements.Add(DocxBodyElements.RenderTableFlexibleThreeColumn(Tabelle(tabUngefTab), tabUngefTab.Spalte1, tabUngefTab.Spalte2, tabUngefTab.Spalte3));
                        }
                    }
                }

            }
        }

        //erstellt einen Satz für die Gewässerdaten etc.
        private static string SatzErstellen(TextMultipleSelectionQuestionTextTop quest, string[] antworten)
        {
            // Builds a German enumeration from the phrases whose options are selected, pairing
            // antworten[i] with PossibleAnswers[i]. The question must have at least as many
            // options as there are phrases. A first pass counts the selections, and a second pass
            // collects the selected phrases in their original order. With no selection, the result
            // is "".
            string ausgabe = "";

            //Anzahl der vorhandenen Antworten
            int anz = 0;
            for (int i = 0; i < antworten.Count(); i++)
            {
                if (quest.PossibleAnswers[i].IsSelected) { anz++; }
            }
            if (anz == 0) { return ""; }
            string[] antw = new string[anz];
            int r = -1;
            for (int i = 0; i < antworten.Count(); i++)
            {
                if (quest.PossibleAnswers[i].IsSelected)
                {
                    r += 1;
                    antw[r] = antworten[i];
                }
            }


            // One phrase is returned alone, two are joined with " und ", and more get commas with
            // " und " before the last. For example, four selections a, b, c, d make the loop build
            // "a, b, c", and the method returns "a, b, c und d". The three-phrase case yields the
            // same shape as the general loop.
            if (anz == 1) { return antw[0]; }
            if (anz == 2) { return antw[0] + " und " + antw[1]; }
            if (anz == 3) { return antw[0] + ", " + antw[1] + " und " + antw[2]; }


            for (int i = 0; i < anz - 1; i++)
            {
                if (i != 0) { ausgabe += ", ";}
                ausgabe += antw[i];
            }
            return ausgabe + " und " + antw[anz - 1];
        }




        //Sonstige Umweltauswirkungen
        private static void RenderSonstige(List<OpenXmlElement> elements, UmweltModel model)
        {
            // The block appears when either the free text or the Sab_Sonstige table has content.
            // If both are empty, nothing is written.
            string sonst = Value(sonstiges, "Sonstige_Txt");
            FlexibleTable_DdlDdlText tabSons = (FlexibleTable_DdlDdlText)sonstiges.GetQuestion("Sab_Sonstige");
            //prüfen ob alle Teile leer sind
            if (IsEmpty(tabSons, true, true, true) && sonst == "") { return; }

            elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            elements.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Sonstige wesentliche Umweltauswirkungen"));
            if (sonst != "") { elements.Add(DocxBodyElements.ErlText(sonst)); }

            if (!IsEmpty(tabSons, true, true, true))
            {
                // sonst is reused for the table's Header text, and that label is written only when
                // it is non-blank.
                sonst = tabSons.Header.Trim();
                if (sonst != "") { elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand")); elements.Add(DocxBodyElements.ErlText(sonst));}
                elements.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                // The DataTable column names stay internal, and the visible headers come from
                // tabSons.Spalte1 to Spalte3. Rows with any non-blank cell are copied as they are,
                // without the trimming that Tabelle applies.
                System.Data.DataTable tabSonsTab = new System.Data.DataTable();
                        tabSonsTab.Columns.Add("Gruppe", typeof(string));
                        tabSonsTab.Columns.Add("Anzahl", typeof(string));
                        tabSonsTab.Columns.Add("Quelle", typeof(string));
                        foreach (TextTextTextDetailAnswer Detail in tabSons.Details)
                        {
                           
                            bool notempty = false;
                            if (Detail.Spalte1 != null && Detail.Spalte1.ToString().Trim() != "") { notempty = true; }
                            if (Detail.Spalte2 != null && Detail.Spalte2.ToString().Trim()  != "") { notempty = true; }
                            if (Detail.Spalte3 != null && Detail.Spalte3.ToString().Trim() != "") {  notempty = true; }
                        if(notempty)
                        { 
                            DataRow dr = tabSonsTab.NewRow();
                            dr[0] = Detail.Spalte1;
                            dr[1] = Detail.Spalte2;
                             dr[2] = Detail.Spalte3;
                             tabSonsTab.Rows.Add(dr);
                        }
                        }
                elements.Add(DocxBodyElements.EqualColWidthTable(new string[] { tabSons.Spalte1, tabSons.Spalte2, tabSons.Spalte3 }, tabSonsTab));
            }


        }

    }
}
