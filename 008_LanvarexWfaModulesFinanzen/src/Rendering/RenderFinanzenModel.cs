/*
 * Turns a FinanzenModel into lists of Open XML body elements (headings, paragraphs and tables) for
 * the financial-impact sections of a Word document. GetDocumentParts is the entry point: it picks
 * a layout from the render category, the EU flag and the size class, and returns an array whose
 * first list is the main text and whose later slots hold annex or remark content. Vorblatt builds
 * the summary-sheet tables. RenderFinanzenGrosz builds the detailed text and annex for large
 * projects, after rebuilding the static RenderFinanzenHelper.jahre array. Schulden and
 * LangfristigeTabelle add the long-term debt paragraphs and the yearly table, and AdjustTables
 * gives the tables in the Vorblatt, EU and size-class branches a fixed layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Text;
using System.Data;
using System.IO.Packaging;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using D = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;

using Lanvarex.Wfa.RenderDocx;

using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    /// <summary>
    /// Has no fields of its own; the only shared state it touches is the static
    /// RenderFinanzenHelper.jahre array, which RenderFinanzenGrosz replaces on every call.
    /// </summary>
    public static class RenderFinanzenModel
    {

        /// <summary>
        /// Gives every top-level Table in the list a fixed table layout, so Word keeps the stored
        /// column widths instead of resizing columns to fit their content. Only direct list entries
        /// are inspected, so tables nested inside other elements are not changed, and null entries
        /// are skipped. A second run on the same list changes nothing, because it finds the layout
        /// already set to Fixed.
        /// </summary>
        private static void AdjustTables(List<OpenXmlElement> b)
        {
            foreach (OpenXmlElement element in b)
            {
                if (element != null)
                {
                    if (element.GetType() == typeof(Table))
                    {
                        // Matches the exact TableProperties type. A table without a properties
                        // child gets no layout change at all.
                        IEnumerable<OpenXmlElement> tableProp = element.ChildElements.Where(x => (x.GetType() == typeof(TableProperties)));
                        if ((tableProp != null) && (tableProp.Count() > 0))
                        {
                            // Only the first TableProperties child is inspected and changed.
                            IEnumerable<OpenXmlElement> tableLayout =
                                tableProp.FirstOrDefault().ChildElements.Where(x => (x.GetType() == typeof(TableLayout)));
                            if (tableLayout != null)
                            {
                                // No TableLayout exists yet, so a new one set to Fixed is appended
                                // as the last child of the properties.
                                if (tableLayout.Count() == 0)
                                {
                                    TableLayout tableLaout = new TableLayout();
                                    tableLaout.Type = TableLayoutValues.Fixed;
                                    tableProp.FirstOrDefault().Append(tableLaout);

                                }
                                else
                                {
                                    // An existing layout element is kept and only its Type is
                                    // switched, so its other attributes stay as they are.
                                    TableLayout tableLaout = (TableLayout)tableLayout.FirstOrDefault();

                                    if (tableLaout.Type != TableLayoutValues.Fixed)
                                    {
                                        tableLaout.Type = TableLayoutValues.Fixed;
                                    }
                                    
                                }
                            }

                        }
                        
                      
                    }

                }
            }
        }


        /// <summary>
        /// Returns the element lists for one document part, and the meaning of each slot depends on
        /// the branch taken. The Vorblatt category gives a single list. An EU project gives three
        /// slots: EU text in [0], nothing in [1] (left null) and remarks in [2]. Every other case
        /// gives two lists: main text in [0] and annex in [1]. Callers therefore have to check the
        /// array length and null slots. The branches are tested in order, so the Vorblatt category
        /// wins over the EU flag, and the EU flag wins over the size class.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(Lanvarex.Wfa.DataStructures.RenderDocxCategory Category, FinanzenModel finanzModel)
        {
            List<OpenXmlElement>[] bPl;
            //Vorblatt
            if (Category == Lanvarex.Wfa.DataStructures.RenderDocxCategory.Vorblatt)
            {
                // The Vorblatt category ignores the EU flag and the size-class headings; only the
                // summary-sheet content from Vorblatt is returned, with its tables fixed.
                bPl = new List<OpenXmlElement>[1];
                bPl[0] = Vorblatt(finanzModel);
                AdjustTables(bPl[0]);
                return bPl;
            }
            
            //EURecht
            if (finanzModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                // Slot 1 is never assigned in this branch and stays null.
                bPl = new List<OpenXmlElement>[3];
                
                // The EU renderer supplies the whole main text, so the WFA heading block and the
                // size-class sections below never run for EU projects.
                bPl[0] = RenderFinanzenEURecht.RenderEURecht(Category, finanzModel);

                //Bemerkungen
                bPl[2] = new List<OpenXmlElement>();
                // Passing null as the main list works only because eurecht true skips every write
                // to it. The annex content that RenderFinanzenGrosz produces lands in the remarks
                // slot.
                RenderFinanzenGrosz(null, bPl[2], Category, finanzModel, true); 

                // Only slots 0 and 2 hold content, so only those two are adjusted.
                AdjustTables(bPl[0]);
                AdjustTables(bPl[2]);
                return bPl;
            }
           
            //Generierung
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
            {
                // Both size classes start with an empty main list and an empty annex list. The
                // large-project branch below later replaces the annex list with its own.
                bPl = new List<OpenXmlElement>[2];
                bPl[0] = new List<OpenXmlElement>();
                bPl[1] = new List<OpenXmlElement>();
                
            }
            else
            {
                bPl = new List<OpenXmlElement>[2];
                bPl[0] = new List<OpenXmlElement>();
                bPl[1] = new List<OpenXmlElement>();
            }


            //Vorhabensbeschreibung
            if (Category == Lanvarex.Wfa.DataStructures.RenderDocxCategory.WFA)
            {
                // For these three budget-law project types the heading reads as an application for
                // agreement instead of the impact-assessment title. The strings must match
                // exactly, including spaces, punctuation and the section signs.
                if (
                    (finanzModel.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013") ||
                    (finanzModel.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner") ||
                    (finanzModel.ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                    )
                {
                    bPl[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Antrag auf Einvernehmensherstellung"));
                }
                else
                {
                    bPl[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Wirkungsorientierte Folgenabschätzung"));
                }
                bPl[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                // A two-column name/value table that DocxBodyElements.PropertiesTable turns into a
                // Word properties table.
                DataTable table = new System.Data.DataTable();
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Value", typeof(string));
                DataRow row;
                // The name and type rows are left out when they are blank after trimming. Both
                // properties must be non-null, because Trim is called on them directly. The
                // financial-year row is always added, so the table has one to three rows.
                if (finanzModel.ProfilDesVorhabens.Vorhabensbezeichnung.Trim() != "")
                {
                    row = table.NewRow();
                    row[0] = "Vorhabensbezeichnung:";
                    row[1] = finanzModel.ProfilDesVorhabens.Vorhabensbezeichnung;
                    table.Rows.Add(row);
                }
                if (finanzModel.ProfilDesVorhabens.Vorhabensart.Trim() != "")
                {
                    row = table.NewRow();
                    row[0] = "Vorhabensart:";
                    row[1] = finanzModel.ProfilDesVorhabens.Vorhabensart;
                    table.Rows.Add(row);
                }
                row = table.NewRow();
                row[0] = "Laufendes Finanzjahr:";
                row[1] = finanzModel.ProfilDesVorhabens.LaufendesFinanzjahr.ToString();
                table.Rows.Add(row);

                // The spacer and the table are added only when PropertiesTable returns a table;
                // otherwise the section ends with the heading and the first spacer.
                Table table1 = DocxBodyElements.PropertiesTable(table); 
                if (table1 != null)
                {
                    bPl[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    bPl[0].Add(table1);
                }  
            
            }

            //stoeren...wenn Groesse nicht definiert
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.NotDefined)
            {
                // An undefined size class gets only this warning heading. None of the
                // size-specific blocks below match it, so no financial content follows in the main
                // list.
                bPl[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Größenordnung läßt sich nicht feststellen !"));
            }


            //RV - Vorblatt fuer max 100TSD
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Unter100000Euro)
            {
                // Projects below the threshold get their summary-sheet content inline in the main
                // text, and the annex list stays empty.
                bPl[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Finanzielle Auswirkungen auf den Bundeshaushalt und andere öffentliche Haushalte"));
                bPl[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                // Vorblatt sees Unter100000Euro here, so it returns the small-project
                // net-financing table, summary text and measures table.
                bPl[0].AddRange(Vorblatt(finanzModel));
                AdjustTables(bPl[0]);
            }


            //Grosz
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
            {
                // From here on, large projects get the detailed main text in slot 0 and the annex
                // in slot 1.
                bPl[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Finanzielle Auswirkungen für alle Gebietskörperschaften und Sozialversicherungsträger"));
                
                // The note about years beyond the first five is added only when three things hold:
                // a project part exists, it lasts more than five years, and the project type is
                // none of the four listed budget-law types. Example: Projekt.Dauer 7 with any
                // other type adds the note, while Dauer 5 does not.
                if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists)
                {
                    if (finanzModel.Projekt.Dauer > 5)
                    {
                        if (
                            (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013") &&
                            (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner") &&
                            (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner") &&
                            (finanzModel.ProfilDesVorhabens.Vorhabensart != "sonstige rechtsetzende Maßnahme grundsätzlicher Art gemäß § 16 Abs. 2 BHG 2013")
                            )
                        {
                            bPl[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            // The note sits directly under the section heading, before the
                            // detailed content from RenderFinanzenGrosz.
                            bPl[0].Add(DocxBodyElements.ErlText("(Angaben über die ersten 5 Jahre hinausgehend finden sich im Anhang)."));
                        }
                    }
                }

                // The first list receives the detailed main text and is appended to slot 0. The
                // second becomes the annex in slot 1, replacing the empty list created above.
                List<OpenXmlElement> bAnhang = new List<OpenXmlElement>();
                List<OpenXmlElement> bAnhang1 = new List<OpenXmlElement>();
                

                // eurecht keeps its default of false here, so the cumulative part, the long-term
                // text and the per-body breakdown are all written.
                RenderFinanzenGrosz(bAnhang, bAnhang1,Category, finanzModel);
                bPl[0].AddRange(bAnhang);
              
                bPl[1] = bAnhang1;
                // Tables from the WFA property block and from RenderFinanzenGrosz both get a fixed
                // layout here.
                AdjustTables(bPl[0]);
                AdjustTables(bPl[1]);

            }

            // For an undefined size class, the lists are returned without AdjustTables, so any WFA
            // property table keeps its own layout. Slot 1 holds content only when the
            // large-project branch filled it.
            return bPl;
        }

      
        /// <summary>
        /// Renders the detailed financial text into b and the annex content into bAnhang. With
        /// eurecht false it writes the cumulative part, the long-term effects and the per-body
        /// breakdown to b. With eurecht true it never touches b, so b may then be null. bAnhang
        /// always receives the detailed annex from DetailierteDarstellungAnhang and, for qualifying
        /// project types, the long-term annex. The method first rebuilds
        /// RenderFinanzenHelper.jahre, so the array matches this model for all later steps of the
        /// call.
        /// </summary>
        public static void RenderFinanzenGrosz(List<OpenXmlElement> b, List<OpenXmlElement> bAnhang, Lanvarex.Wfa.DataStructures.RenderDocxCategory Category, FinanzenModel finanzModel, bool eurecht = false)
        {


            // The number of years to cover is the longer duration of whichever parts exist.
            // Example: LaufendeAuswirkungen.Dauer 7 and Projekt.Dauer 4 give 7; a project of 4
            // years alone gives 4; neither part gives 0 and an empty array.
            int yearsProject = 0;
            if ((finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists) && (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists))
            {
                if (finanzModel.LaufendeAuswirkungen.Dauer > finanzModel.Projekt.Dauer)
                {
                    yearsProject = finanzModel.LaufendeAuswirkungen.Dauer;
                }
                else
                {
                    yearsProject = finanzModel.Projekt.Dauer;
                }
            }
            else if (finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists)
            {
                yearsProject = finanzModel.Projekt.Dauer;
            }
            else if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
            {
                yearsProject = finanzModel.LaufendeAuswirkungen.Dauer;
            }
            else
            {
                yearsProject = 0;
            }

            // Replaces the shared static array on every call, so years built for an earlier model
            // are discarded.
            RenderFinanzenHelper.jahre = new Jahr[yearsProject];
            for (int i = 0; i < yearsProject; i++)
            {
                // Each Jahr receives its zero-based index together with the whole model.
                RenderFinanzenHelper.jahre[i] = new Jahr(i, finanzModel);
            }

            //Details    
            if (!eurecht)
            {
                // The cumulative part is written first, so the long-term text and the per-body
                // sections follow it in b.
                RenderFinanzenHelper.KummulierterTeil(b, finanzModel, Category); 
                
                //LFA Text
                if ((finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
                    && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013")
                    && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                    && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                    )
                {

                    // This long-term subsection is skipped for the three budget-law types.
                    // LangfristigeAuswirkungen is compared by its upper-cased text, so "Yes" and
                    // "yes" both match.
                    if (finanzModel.LaufendeAuswirkungen.LangfristigeAuswirkungen.ToString().ToUpper() == "YES")
                    {

                        // A null long-term model skips the whole subsection, including its
                        // heading.
                        if (finanzModel.LangfristigeFinanzielleAuswirkungen != null)
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            // The heading is written once, before any of the three outcomes below.
                            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Langfristige finanzielle Auswirkungen"));

                            // There are three outcomes. If the fifth year is not representative
                            // and there are external factors, only the explanation is added. If it
                            // is not representative and there are none, the explanation and the
                            // debt block are added. If it is representative, a fixed sentence and
                            // the debt block are added.
                            if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == false)
                            {
                                if (finanzModel.LangfristigeFinanzielleAuswirkungen.HasExterneFaktoren == true)
                                {
                                    string externeFaktoren = "";
                                    // The explanation comes from the "Erlaeuterung" question and
                                    // is added only when it has text after trimming.
                                    Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = finanzModel.LangfristigeFinanzielleAuswirkungen.GetQuestion("Erlaeuterung");
                                    if ((q != null) && (q.Value != null) && (q.Value.Trim() != ""))
                                    {
                                        externeFaktoren = q.Value.Trim();

                                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        b.Add(DocxBodyElements.ErlText(externeFaktoren));
                                    }
                                }
                                if (finanzModel.LangfristigeFinanzielleAuswirkungen.HasExterneFaktoren == false)
                                {
                                    string keineFaktoren = "";
                                    Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = finanzModel.LangfristigeFinanzielleAuswirkungen.GetQuestion("Erlaeuterung");
                                    if ((q != null) && (q.Value != null) && (q.Value.Trim() != ""))
                                    {
                                        keineFaktoren = q.Value.Trim();

                                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        b.Add(DocxBodyElements.ErlText(keineFaktoren));
                                    }
                                    
                                    // KUMULIERT mode writes the debt heading followed by either
                                    // the calculated table or the free-text explanation, depending
                                    // on Berechnungsart.
                                    Schulden(b, finanzModel.LangfristigeFinanzielleAuswirkungen, "KUMULIERT");

                                }
                            }
                            if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == true)
                            {
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                // A fixed sentence stands in for the explanation when the fifth
                                // year is representative.
                                b.Add(DocxBodyElements.ErlText("Das fünfte Finanzjahr ist repräsentativ für die langfristigen finanziellen Auswirkungen."));

                                Schulden(b, finanzModel.LangfristigeFinanzielleAuswirkungen, "KUMULIERT");

                            }
                        }
                    }
                }

                //Bund,Länder,Gemeinden,SV
                bool bundHasValues = false;
                // Local copies of the four per-body flags. They also decide the closing sentence
                // after the breakdowns.
                bool laenderHasValues = false;
                bool gemeindenHasValues = false;
                bool sozialversicherungstraegerHasValues = false;

                if (finanzModel.BedeckungErlaeuterungen.BundHasValues == true)
                {
                    bundHasValues = true;
                }

                if (finanzModel.BedeckungErlaeuterungen.LaenderHasValues == true)
                {
                    laenderHasValues = true;
                }

                if (finanzModel.BedeckungErlaeuterungen.GemeindenHasValues == true)
                {

                    gemeindenHasValues = true;
                }

                if (finanzModel.BedeckungErlaeuterungen.SozialversicherungstraegerHasValues == true)
                {

                    sozialversicherungstraegerHasValues = true;
                }

                if (finanzModel.BedeckungErlaeuterungen.BundHasValues == true)
                {
                    // The breakdowns appear in a fixed order: Bund, Länder, Gemeinden,
                    // Sozialversicherungsträger. There is one call for each body with values, and
                    // the body is named by its display string.
                    RenderFinanzenHelper.GliederungNachKoerperschaft(b, "Bund", finanzModel);
                }
                if (finanzModel.BedeckungErlaeuterungen.LaenderHasValues == true)
                {
                    RenderFinanzenHelper.GliederungNachKoerperschaft(b, "Länder", finanzModel);
                }
                if (finanzModel.BedeckungErlaeuterungen.GemeindenHasValues == true)
                {
                    RenderFinanzenHelper.GliederungNachKoerperschaft(b, "Gemeinden", finanzModel);
                }
                if (finanzModel.BedeckungErlaeuterungen.SozialversicherungstraegerHasValues == true)
                {
                    RenderFinanzenHelper.GliederungNachKoerperschaft(b, "Sozialversicherungsträger", finanzModel);
                }

                // Runs when at least one body has no values, and names exactly those bodies. Each
                // of the fifteen flag combinations other than all true has its own branch, so
                // exactly one ending is appended. Example: if Bund and Gemeinden have values, the
                // sentence ends "für Länder und Sozialversicherungsträger.". If only Bund is
                // missing, it ends "für den Bund.".
                if ((bundHasValues == false) || (laenderHasValues == false) || (gemeindenHasValues == false) || (sozialversicherungstraegerHasValues == false) )
                {
                     

                    string text = "Aus dem Vorhaben ergeben sich keine finanziellen Auswirkungen für ";
                    if ((bundHasValues == false) && (laenderHasValues == false) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == false)) { text = text + "Bund, Länder, Gemeinden und Sozialversicherungsträger."; }
                    if ((bundHasValues == true) && (laenderHasValues == false) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == false)) { text = text + "Länder, Gemeinden und Sozialversicherungsträger."; }

                    if ((bundHasValues == false) && (laenderHasValues == true) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == false)) { text = text + "Bund, Gemeinden und Sozialversicherungsträger."; }
                    if ((bundHasValues == true) && (laenderHasValues == true) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == false)) { text = text + "Gemeinden und Sozialversicherungsträger."; }

                    if ((bundHasValues == false) && (laenderHasValues == false) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == false)) { text = text + "Bund, Länder und Sozialversicherungsträger."; }
                    if ((bundHasValues == true) && (laenderHasValues == false) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == false)) { text = text + "Länder und Sozialversicherungsträger."; }

                    if ((bundHasValues == false) && (laenderHasValues == true) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == false)) { text = text + "Bund und Sozialversicherungsträger."; }
                    if ((bundHasValues == true) && (laenderHasValues == true) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == false)) { text = text + "Sozialversicherungsträger."; }

                    if ((bundHasValues == false) && (laenderHasValues == false) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == true)) { text = text + "Bund, Länder und Gemeinden."; }
                    if ((bundHasValues == true) && (laenderHasValues == false) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == true)) { text = text + "Länder und Gemeinden."; }

                    if ((bundHasValues == false) && (laenderHasValues == true) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == true)) { text = text + "Bund und Gemeinden."; }
                    if ((bundHasValues == true) && (laenderHasValues == true) && (gemeindenHasValues == false) && (sozialversicherungstraegerHasValues == true)) { text = text + "Gemeinden."; }

                    if ((bundHasValues == false) && (laenderHasValues == false) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == true)) { text = text + "Bund und Länder."; }
                    if ((bundHasValues == true) && (laenderHasValues == false) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == true)) { text = text + "Länder."; }

                    if ((bundHasValues == false) && (laenderHasValues == true) && (gemeindenHasValues == true) && (sozialversicherungstraegerHasValues == true)) { text = text + "den Bund."; }




                    // The sentence follows all per-body breakdowns, after a spacer.
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(DocxBodyElements.ErlText(text));
                }

            }


            //AnhangStart
            DetailierteDarstellung.DetailierteDarstellungAnhang(bAnhang, finanzModel, Category); 
            
            
            //Finanzielle Auswirkungen
            if ((finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "EU-Beschluss")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "EU-Richtlinie")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "EU, sonstiges Vorhaben")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "EU-Verordnung")
                && (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
            )
            {

                
                // The long-term annex needs three things: running effects exist, the long-term
                // answer is YES and the long-term model is non-null. It also skips the three
                // budget-law types and the four EU project types.
                if (finanzModel.LaufendeAuswirkungen.LangfristigeAuswirkungen.ToString().ToUpper() == "YES")
                {
                    if (finanzModel.LangfristigeFinanzielleAuswirkungen != null)
                    {

                        // If the fifth year is not representative and there are external factors,
                        // nothing is added to the annex here.
                        if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == false)
                        {

                            if (finanzModel.LangfristigeFinanzielleAuswirkungen.HasExterneFaktoren == false)
                            {
                                // The order matters: the heading from UEBERSCHRIFTANHANG precedes
                                // the yearly table, and the method text closes the block.
                                Schulden(bAnhang, finanzModel.LangfristigeFinanzielleAuswirkungen, "UEBERSCHRIFTANHANG");
                                LangfristigeTabelle(bAnhang, finanzModel.LangfristigeFinanzielleAuswirkungen, "ANHANG");
                                Schulden(bAnhang, finanzModel.LangfristigeFinanzielleAuswirkungen, "ANHANG");

                            }




                        }
                        // A representative fifth year gives the heading and the method text but no
                        // yearly table.
                        if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == true)
                        {
                            Schulden(bAnhang, finanzModel.LangfristigeFinanzielleAuswirkungen, "UEBERSCHRIFTANHANG");
                            Schulden(bAnhang, finanzModel.LangfristigeFinanzielleAuswirkungen, "ANHANG");
                        }

                    }
                }



            }




            //AnhangEnd
        }

        /// <summary>
        /// All tables added to OpenXmlElements
        /// </summary>
        /// <returns></returns>
        private static List<OpenXmlElement> Vorblatt(FinanzenModel finanzModel)
        {
            // Builds the summary-sheet content for the model's size class. Below the threshold it
            // adds the net-financing table, the summary text and the measures table. Above it, it
            // adds the summary text and the long-term debt sentence (both only for non-budget-law
            // types), then the net-financing table and the measures table. An undefined size gets
            // only the summary text and the measures table. The list stays empty when nothing
            // applies.
            List<OpenXmlElement> b = new List<OpenXmlElement>();

            string yearColHeader;

            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Unter100000Euro)
            {
                Models.BedeckungErlaeuterung.BedeckungErlaeuterungen bedErl = finanzModel.BedeckungErlaeuterungen;
                StringBuilder strTable;

                // The net-financing table is built only when the cumulative total exists.
                if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert != null)
                {


                    strTable = new StringBuilder();
                    int[] year = new int[5];
                    double[] years = new double[5];
                    int chk = 0;

                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfBundExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfLaenderExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfGemeindenExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfSozialversicherungstraegerExist) { chk++; }

                    // With data for at most one body, that body's row is bold and no total row
                    // follows. With two or more bodies, their rows are plain and a bold Gesamt row
                    // is added. Example: Bund and Länder both present give chk 2, so fegral is
                    // false.
                    bool fegral = true;
                    if (chk > 1) { fegral = false; }

                    // chk is reused to count rows worth showing: each present body adds one, and
                    // so does each year with a positive total.
                    chk = 0;

                    // The column years are consecutive from the model's current financial year;
                    // 2024 gives 2024 to 2028.
                    for (int i = 0; i < 5; i++)
                    {
                        year[i] = finanzModel.LaufendesFinanzjahr + i;

                    }
                    // The header takes the five numeric years and the unit label.
                    strTable.Append(DocxBodyElements.YearValueTableHeader(year, "in Tsd. €", false, true, true));
                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfBundExist)
                    {
                        chk++;
                        // At most five yearly values are copied; a shorter Jahre list fills fewer
                        // cells.
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre[i].NettofinanzierungsbedarfBund;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Bund", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Bund", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfLaenderExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre[i].NettofinanzierungsbedarfLaender;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Länder", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Länder", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfGemeindenExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre[i].NettofinanzierungsbedarfGemeinden;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Gemeinden", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Gemeinden", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.NettofinanzierungsbedarfSozialversicherungstraegerExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre[i].NettofinanzierungsbedarfSozialversicherungstraeger;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Sozialversicherungsträger", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Sozialversicherungsträger", years, false, false));
                        }
                    }

                    int lenGesamt = 5;
                    if (finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count < 5)
                    {
                        lenGesamt = finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre.Count;
                    }
                    for (int i = 0; i < lenGesamt; i++)
                    {
                        years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamtKumuliert.Jahre[i].NettofinanzierungsbedarfGesamt;
                        // A positive total in any year counts as content, so the table can appear
                        // even when no body flag is set.
                        if (years[i] > 0) { chk++; }
                    }
                    // With no body flagged and no positive total, no spacer, caption or table is
                    // added.
                    if (chk > 0)
                    {

                        if (fegral == false)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Gesamt", years, false, true));
                        }
                        // The footer closes the table markup started by the header.
                        strTable.Append(DocxBodyElements.YearValueTableFooter(true, false, false, true));

                        Table letab = new Table();
                        // The header, rows and footer are XML fragments joined as text and parsed
                        // into the table through InnerXml. Each DocxBodyElements helper must
                        // therefore return well-formed table child markup.
                        letab.InnerXml = strTable.ToString();


                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt für die ersten fünf Jahre"));
                        b.Add(letab);
                    }

                }


                strTable = new StringBuilder();

                if (finanzModel.Abschluss != null)
                {
                    string str = "";
                    // The summary text comes from the "ZusammenfassungVorblatt" question and is
                    // added only when GetQuestion reports success.
                    if (DocxBodyElements.GetQuestion(finanzModel.Abschluss, "ZusammenfassungVorblatt", out str))
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(str));
                    }
                }

                if (finanzModel.Abschluss.FinanzielleAuswirkungen != null)
                {
                    // The column headings are the five stored year labels, not computed years.
                    string[] yearHead = new string[5];
                    yearHead[0] = finanzModel.Abschluss.BezeichnungJahr1;
                    yearHead[1] = finanzModel.Abschluss.BezeichnungJahr2;
                    yearHead[2] = finanzModel.Abschluss.BezeichnungJahr3;
                    yearHead[3] = finanzModel.Abschluss.BezeichnungJahr4;
                    yearHead[4] = finanzModel.Abschluss.BezeichnungJahr5;

                    // This is the default label for the first column when BezeichnungMassnahme is
                    // null or blank.
                    string wgBez = "Maßnahme";
                    if ((finanzModel.Abschluss.BezeichnungMassnahme != null) && (finanzModel.Abschluss.BezeichnungMassnahme.Trim() != ""))
                    {
                        wgBez = finanzModel.Abschluss.BezeichnungMassnahme.Trim();
                    }
                    strTable.Append(DocxBodyElements.YearValueTableHeader(yearHead, wgBez, false, false, true));

                    // One row per measure, in the order of the FinanzielleAuswirkungen collection.
                    foreach (FinanzielleAuswirkung fiauavo in finanzModel.Abschluss.FinanzielleAuswirkungen)
                    {
                        //CreateForEachMassnahme
                        yearColHeader = "";

                        // lpfa walks the questions of one measure. Index 0 is the row label, and
                        // indexes 1 to 5 fill year cells 0 to 4. Null questions or values still
                        // advance the index, so positions stay aligned. Example: values
                        // "Personal", "10", null, "5" give the label Personal and cells 10, 0, 5,
                        // 0, 0.
                        int lpfa = -1;
                        double[] valueYear = new double[5];
                        strTable = new StringBuilder();
                        foreach (Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q in fiauavo.GetAllQuestions())
                        {
                            lpfa++;
                            if (q != null)
                            {
                                if (q.Value != null)
                                {
                                    if (lpfa == 0)
                                    {
                                        yearColHeader = q.Value.Trim();
                                    }
                                    else 
                                    {
                                        // double.Parse uses the current culture and throws on text
                                        // that is not a number.
                                        valueYear[lpfa - 1] = double.Parse(q.Value);
                                    }
                                }
                            }
                        }
                        // Cells without a value stay 0, because valueYear is created fresh for
                        // each measure.
                        strTable.Append(DocxBodyElements.YearValueTableRow(yearColHeader, valueYear, false, false));
                    }
                    strTable.Append(DocxBodyElements.YearValueTableFooter(false, false, false, true));
                    //Tabelle Erstellen aus Rows
                    Table tab = new Table();
                    tab.InnerXml = strTable.ToString();
                    if (strTable.ToString() != "")
                    {

                        // The title paragraph appears only when TitleFinanzielleAuswirkungen is
                        // non-blank; the property must not be null, because it is trimmed
                        // directly.
                        if (finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim() != "")
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim()));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(tab);

                    }

                }
            }
            //Ende RV 100TSD

            //Grosz - RV
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.Ueber100000Euro)
            {
                // For the three budget-law types, the summary text and the debt sentence are
                // skipped, but the tables below still follow.
                if (
                        (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013") &&
                        (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner") &&
                        (finanzModel.ProfilDesVorhabens.Vorhabensart != "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                    )
                {
                    string str = "";
                    if (finanzModel.Abschluss != null)
                    {
                        if (DocxBodyElements.GetQuestion(finanzModel.Abschluss, "ZusammenfassungVorblatt", out str))
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(str));
                        }
                    }
                    
                    // The debt sentence needs running effects, a YES long-term answer and a
                    // non-null long-term model.
                    if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
                    {
                        if (finanzModel.LaufendeAuswirkungen.LangfristigeAuswirkungen.ToString().ToUpper() == "YES")
                        {

                            if (finanzModel.LangfristigeFinanzielleAuswirkungen != null)
                            {
                                // The spacer is added whenever the long-term model exists, even
                                // when neither debt case below applies.
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                                // VORBLATT mode runs in two cases: the fifth year is
                                // representative, or it is not and there are no external factors.
                                // With external factors only the spacer remains.
                                if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == false)
                                {
                                    if (finanzModel.LangfristigeFinanzielleAuswirkungen.HasExterneFaktoren == false)
                                    {
                                        Schulden(b, finanzModel.LangfristigeFinanzielleAuswirkungen, "VORBLATT");
                                    }
                                }
                                if (finanzModel.LangfristigeFinanzielleAuswirkungen.FuenftesJahrIstRepraesentativ == true)
                                {
                                    Schulden(b, finanzModel.LangfristigeFinanzielleAuswirkungen, "VORBLATT");
                                }
                            }
                        }
                    }
                }//Ende ohne BHG


                // Same net-financing table as in the small-project branch, but built from
                // NettofinanzierungGesamt instead of the cumulative total.
                if (finanzModel.Abschluss.NettofinanzierungGesamt != null)
                {
                    StringBuilder strTable = new StringBuilder();
                    int[] year = new int[5];
                    double[] years = new double[5];
                    int chk = 0;

                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfBundExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfLaenderExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfGemeindenExist) { chk++; }
                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfSozialversicherungstraegerExist) { chk++; }

                    bool fegral = true;
                    if (chk > 1) { fegral = false; }

                    chk = 0;

                    for (int i = 0; i < 5; i++)
                    {
                        year[i] = finanzModel.LaufendesFinanzjahr + i;

                    }
                    strTable.Append(DocxBodyElements.YearValueTableHeader(year, "in Tsd. €", false, true, true));
                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfBundExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamt.Jahre[i].NettofinanzierungsbedarfBund;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Bund", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Bund", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfLaenderExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamt.Jahre[i].NettofinanzierungsbedarfLaender;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Länder", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Länder", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfGemeindenExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamt.Jahre[i].NettofinanzierungsbedarfGemeinden;
                        }
                        if (fegral == true)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Gemeinden", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung Gemeinden", years, false, false));
                        }
                    }

                    if (finanzModel.Abschluss.NettofinanzierungGesamt.NettofinanzierungsbedarfSozialversicherungstraegerExist)
                    {
                        chk++;
                        int length = 5;
                        if (finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count < 5)
                        {
                            length = finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count;
                        }
                        for (int i = 0; i < length; i++)
                        {
                            years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamt.Jahre[i].NettofinanzierungsbedarfSozialversicherungstraeger;
                        }
                        if (fegral == true)
                        {
                            // In this branch the social-insurance row carries the short label
                            // SV-Träger.
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung SV-Träger", years, false, true));
                        }
                        else
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRow("Nettofinanzierung SV-Träger", years, false, false));
                        }
                    }

                    int lenGesamt = 5;
                    if (finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count < 5)
                    {
                        lenGesamt = finanzModel.Abschluss.NettofinanzierungGesamt.Jahre.Count;
                    }
                    for (int i = 0; i < lenGesamt; i++)
                    {
                        years[i] = (double)finanzModel.Abschluss.NettofinanzierungGesamt.Jahre[i].NettofinanzierungsbedarfGesamt;
                        if (years[i] > 0) { chk++; }
                    }
                    if (chk > 0)
                    {

                        if (fegral == false)
                        {
                            strTable.Append(DocxBodyElements.YearValueTableRowBold("Nettofinanzierung Gesamt", years, false, true));
                        }
                        strTable.Append(DocxBodyElements.YearValueTableFooter(true, false, false, true));

                        Table letab = new Table();
                        letab.InnerXml = strTable.ToString();


                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText("Finanzierungshaushalt für die ersten fünf Jahre"));
                        b.Add(letab);
                    }


                }


                if (finanzModel.Abschluss.FinanzielleAuswirkungen != null)
                {
                    string[] yearHead = new string[5];
                    StringBuilder strTable = new StringBuilder();
                    yearHead[0] = finanzModel.Abschluss.BezeichnungJahr1;
                    yearHead[1] = finanzModel.Abschluss.BezeichnungJahr2;
                    yearHead[2] = finanzModel.Abschluss.BezeichnungJahr3;
                    yearHead[3] = finanzModel.Abschluss.BezeichnungJahr4;
                    yearHead[4] = finanzModel.Abschluss.BezeichnungJahr5;

                    // For large projects the default first-column label also names the unit.
                    string wgBez = "Maßnahme (in Tsd. €)";
                    if ((finanzModel.Abschluss.BezeichnungMassnahme != null) && (finanzModel.Abschluss.BezeichnungMassnahme.Trim() != ""))
                    {
                        wgBez = finanzModel.Abschluss.BezeichnungMassnahme.Trim();
                    }
                    strTable.Append(DocxBodyElements.YearValueTableHeader(yearHead, wgBez, false, false, true));

                    foreach (FinanzielleAuswirkung fiauavo in finanzModel.Abschluss.FinanzielleAuswirkungen)
                    {
                        //CreateForEachMassnahme
                        yearColHeader = "";
                        int lpfa = -1;
                        double[] valueYear = new double[5];
                        strTable = new StringBuilder();
                        foreach (Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q in fiauavo.GetAllQuestions())
                        {
                            lpfa++;
                            if (q != null)
                            {
                                if (q.Value != null)
                                {
                                    if (lpfa == 0)
                                    {
                                        yearColHeader = q.Value.Trim();
                                    }
                                    else
                                {
                                    valueYear[lpfa - 1] = double.Parse(q.Value);
                                } 
                                }
                            }
                        }
                        strTable.Append(DocxBodyElements.YearValueTableRow(yearColHeader, valueYear, false, false));
                    }
                    strTable.Append(DocxBodyElements.YearValueTableFooter(false, false, false, true));

                    //Tabelle Erstellen aus Rows
                    Table tab = new Table();
                    tab.InnerXml = strTable.ToString();
                    if (strTable.ToString() != "")
                    {

                        if (finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim() != "")
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim()));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(tab);
                    }

                }
            }
            // An undefined size gets the summary text and the measures table, but no net-financing
            // table.
            if (finanzModel.ProfilDesVorhabens.Groesse == Util.Groessenordnung.NotDefined)
            {
                StringBuilder strTable = new StringBuilder();
                string pego = "";
                if (finanzModel.Abschluss != null)
                {
                    if (DocxBodyElements.GetQuestion(finanzModel.Abschluss, "ZusammenfassungVorblatt", out pego))
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText(pego));
                    }
                }


                if (finanzModel.Abschluss.FinanzielleAuswirkungen != null)
                {
                    string[] yearHead = new string[5];
                    
                    strTable = new StringBuilder();
                    yearHead[0] = finanzModel.Abschluss.BezeichnungJahr1;
                    yearHead[1] = finanzModel.Abschluss.BezeichnungJahr2;
                    yearHead[2] = finanzModel.Abschluss.BezeichnungJahr3;
                    yearHead[3] = finanzModel.Abschluss.BezeichnungJahr4;
                    yearHead[4] = finanzModel.Abschluss.BezeichnungJahr5;

                    string wgBez = "Maßnahme";
                    if ((finanzModel.Abschluss.BezeichnungMassnahme != null) && (finanzModel.Abschluss.BezeichnungMassnahme.Trim() != ""))
                    {
                        wgBez = finanzModel.Abschluss.BezeichnungMassnahme.Trim();
                    }
                    strTable.Append(DocxBodyElements.YearValueTableHeader(yearHead, wgBez, false, false, true));

                    foreach (FinanzielleAuswirkung fiauavo in finanzModel.Abschluss.FinanzielleAuswirkungen)
                    {
                        //CreateForEachMassnahme
                        yearColHeader = "";
                        int lpfa = -1;
                        double[] valueYear = new double[5];
                        strTable = new StringBuilder();
                        foreach (Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q in fiauavo.GetAllQuestions())
                        {
                            lpfa++;
                            if (q != null)
                            {
                                if (q.Value != null)
                                {
                                    if (lpfa == 0)
                                    {
                                        yearColHeader = q.Value.Trim();
                                    }
                                    else
                                    {
                                        valueYear[lpfa - 1] = double.Parse(q.Value);
                                    }
                                }
                            }
                        }
                        strTable.Append(DocxBodyElements.YearValueTableRow(yearColHeader, valueYear, false, false));
                    }
                    strTable.Append(DocxBodyElements.YearValueTableFooter(false, false, false, true));
                    //Tabelle Erstellen aus Rows
                    Table tab = new Table();
                    tab.InnerXml = strTable.ToString();
                    if (strTable.ToString() != "")
                    {
                        if (finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim() != "")
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(DocxBodyElements.ErlText(finanzModel.Abschluss.TitleFinanzielleAuswirkungen.Trim()));
                        }
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(tab);
                    }
                }
            }

            //End Grosz RV

            return b;


        }


        /// <summary>
        /// Formats a number with the current culture's "n" format, then cuts the decimals off as
        /// text when the result contains a comma. Under a comma-decimal culture, 1234.99 becomes
        /// "1.234,99" and then "1.234", so the value is truncated, not rounded. Empty text gives an
        /// empty result, and a null input throws on ToString.
        /// </summary>
        private static string ObjToInteger(Object input)
        {
            if (input.ToString() != "")
            {
                double culmNumberDe = double.Parse((input.ToString()));
                string culmDe = string.Format("{0:n}", culmNumberDe);
                if (culmDe.Contains(","))
                {
                    // Dropping the last three characters removes the separator and two decimal
                    // digits.
                    culmDe = culmDe.Substring(0, culmDe.Length - 3);
                }

                return culmDe;
            }
            else { return ""; }
        }

        /// <summary>
        /// Same formatting as ObjToInteger, but the decimals are kept; 0.12 gives "0,12" under a
        /// comma-decimal culture.
        /// </summary>
        private static string ObjToCurrency(Object input)
        {
            if (input.ToString() != "")
            {
                double culmNumberDe = double.Parse((input.ToString()));
                string culmDe = string.Format("{0:n}", culmNumberDe);
                

                return culmDe;
            }
            else { return ""; }
        }


        /// <summary>
        /// Writes the public-debt content for one mode named by art. KUMULIERT writes the main-text
        /// block, UEBERSCHRIFTANHANG the annex heading, ANHANG the annex method text and VORBLATT
        /// the summary sentence. The mode names must match exactly, and any other value adds
        /// nothing.
        /// </summary>
        private static void Schulden(List<OpenXmlElement> b, Models.LFinA.LangfristigeFinanzielleAuswirkungen auswirkungen, string art)
        {
            DataTable tab = new DataTable();
            // The KUMULIERT heading is written before Berechnungsart is checked, so it appears
            // even when no content follows.
            if (art == "KUMULIERT")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "- Auswirkungen auf die öffentliche Verschuldung"));

                // Berechnungsart "TRUE" (trimmed, any case) gives the calculated table and text,
                // and "FALSE" gives the free-text explanation. Any other value leaves only the
                // heading.
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkungen.GetQuestion("Berechnungsart");
                if ((q != null) && (q.Value != null))
                {
                    if (q.Value.Trim().ToUpper() == "TRUE")
                    {
                        // Three string columns: description, value in Mio. €, and share of GDP.
                        tab.Columns.Add("Text", typeof(string));
                        tab.Columns.Add("Wert", typeof(string));
                        tab.Columns.Add("Wert2", typeof(string));
                        DataRow newRow = tab.NewRow();
                        // The end year is the last year covered by Jahre: current year 2024 with 5
                        // entries gives 2028.
                        int year = auswirkungen.LaufendesFinanzjahr + auswirkungen.Jahre.Count - 1;
                        newRow[0] = "Änderung des Schuldenstands bis zum Ende des Jahres " + year.ToString() + " gegenüber der 30-jährigen Budgetprognose gem. § 15 (2) BHG 2013";
                        newRow[1] = auswirkungen.SchuldenInMioEuro.ToString();
                        // The percentage is rounded to four decimals before it is stored as text.
                        newRow[2] = Math.Round(auswirkungen.SchuldenInProzent, 4).ToString();

                        tab.Rows.Add(newRow);
                        
                        int[] widths = new int[] { 5882, 1350, 1350 };
                        string[] heads = new string[] { "", "°In Mio. €", "°In % des BIP" };

                        // After the raw values are stored, column 1 is reformatted with two
                        // decimals and column 2 with four.
                        DocxBodyElements.TabRowToCurrency(tab, new int[] {1}, false, 2);
                        DocxBodyElements.TabRowToCurrency(tab, new int[] {2}, true, 4);

                     
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.SimpleTable(widths, heads, tab, null, "61TabText"));
                        // A footnote naming the price base year; for 2024 it reads "*zu Preisen
                        // von 2024".
                        b.Add(DocxBodyElements.ErlText("*zu Preisen von " + auswirkungen.LaufendesFinanzjahr));
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                        StringBuilder tableText = new StringBuilder();
                        tableText.Append("Die Annahmen zu BIP-Entwicklung, öffentlicher Verschuldung, sowie Zinssätzen und Inflation zur Berechnung der Auswirkungen");
                        tableText.Append(" auf die öffentliche Verschuldung folgen der 30-jährigen Budgetprognose gem. § 15 (2) BHG 2013.\r\n");
                        tableText.Append("Zur Berechnung der Auswirkungen auf die öffentliche Verschuldung werden, zur Ermittlung der Änderung des Schuldenstandes,");
                        tableText.Append(" die Ein- bzw. Auszahlungen jeden Jahres aufgezinst und aufsummiert bis zum Jahr 2042 und über die erwartete Inflationsrate");
                        tableText.Append(" in den nächsten dreißig Jahren diskontiert. Vereinfachend wird angenommen, dass die Zahlungen jeweils am Ende jeden Jahres getätigt werden.");

                        // The default explanation is kept unless the zero test below replaces it.
                        string schuldenText = tableText.ToString();

                        // The percentage is rounded to two decimals, away from zero, before the
                        // zero test: 0.004 gives 0 and 0.005 gives 0.01. The Mio. € value is
                        // rounded to a whole number, so 0.4 counts as zero and 0.5 does not. When
                        // both are zero, the no-effect sentence replaces the explanation.
                        double schuldenBip = (double)(decimal)(Math.Round((decimal)100 * auswirkungen.SchuldenInProzent, MidpointRounding.AwayFromZero)) / 100;
                        
                        if ((schuldenBip == 0) && (Math.Round(auswirkungen.SchuldenInMioEuro, MidpointRounding.AwayFromZero) == (decimal)0))
                            {
                                schuldenText = "Die langfristigen finanziellen Auswirkungen haben keine Auswirkungen auf die öffentliche Verschuldung.";
                            }

                        b.Add(DocxBodyElements.ErlText(schuldenText)); 
                    
                    }

                    // Berechnungsart is read again, independently of the first branch; at most one
                    // of TRUE and FALSE can match.
                    Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q2 = auswirkungen.GetQuestion("Berechnungsart");
                    if ((q2 != null) && (q2.Value != null))
                    {
                        if (q2.Value.Trim().ToUpper() == "FALSE")
                        {
                            // The question key contains an umlaut and must match exactly.
                            Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q1 = auswirkungen.GetQuestion("ErläuterungBerechnung");
                            if ((q1 != null) && (q1.Value != null) && (q1.Value.Trim() != ""))
                            {
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                b.Add(DocxBodyElements.ErlText(q1.Value.Trim()));
                            }
                        }
                    }
                }

            }





            if (art == "UEBERSCHRIFTANHANG")
            {
                bool hasEntry = false;
                StringBuilder Text = new StringBuilder();
                // laenderCounter counts the non-Bund bodies shown, starting at -1. Each of their
                // names gets a marker "~n", which is later replaced by a separator according to
                // the final count.
                int laenderCounter = -1;

                // "auf " is inserted only before the first body shown, so with no body the heading
                // lacks it.
                Text.Append("Langfristige finanzielle Auswirkungen ");

                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkungen.GetQuestion("ShowBund");
                if ((q != null) && (q.Value != null) && (q.Value.Trim().ToUpper() == "TRUE"))
                {

                    if (!(hasEntry))
                    {
                        hasEntry = true;
                        Text.Append("auf ");
                    }

                    Text.Append("den Bundeshaushalt, ");

                }

                q = auswirkungen.GetQuestion("ShowLaender");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {

                    laenderCounter++;

                    if (!(hasEntry))
                    {
                        hasEntry = true;
                        Text.Append("auf ");
                    }

                    // "die Haushalte der " is written only before the first non-Bund body; later
                    // ones share it.
                    if (laenderCounter == 0) { Text.Append("die Haushalte der "); }

                    Text.Append("Länder~" + laenderCounter.ToString() + " ");

                }

                q = auswirkungen.GetQuestion("ShowGemeinden");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {

                    laenderCounter++;

                    if (!(hasEntry))
                    {
                        hasEntry = true;
                        Text.Append("auf ");
                    }

                    if (laenderCounter == 0) { Text.Append("die Haushalte der "); }

                    Text.Append("Gemeinden~" + laenderCounter.ToString() + " ");

                }
                q = auswirkungen.GetQuestion("ShowSozialversicherungstraeger");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {

                    laenderCounter++;

                    if (!(hasEntry))
                    {
                        hasEntry = true;
                        Text.Append("auf ");
                    }

                    if (laenderCounter == 0) { Text.Append("die Haushalte der "); }

                    Text.Append("Sozialversicherungsträger~" + laenderCounter.ToString() + " ");

                }

                string head = Text.ToString();

                // Example: with Bund, Länder and Gemeinden shown, the text reads "auf den
                // Bundeshaushalt, die Haushalte der Länder~0 Gemeinden~1" and the counter is 1.
                // "~0" becomes " und" and "~1" is dropped, giving "Länder und Gemeinden". Three
                // non-Bund bodies (count 2) get a comma and "und". With only Bund (count -1), the
                // trailing comma is removed.
                switch (laenderCounter)
                {
                    case -1:
                        head = head.Replace("den Bundeshaushalt, ", "den Bundeshaushalt ");
                        break;
                    case 0:
                        head = head.Replace("~0", "");
                        break;
                    case 1:
                        head = head.Replace("~0", " und");
                        head = head.Replace("~1", "");
                        break;
                    case 2:
                        head = head.Replace("~0", ",");
                        head = head.Replace("~1", " und");
                        head = head.Replace("~2", "");
                        break;
                    default:
                        break;
                }

                // The unit is appended, and the double spaces left where markers were removed are
                // then collapsed, first triples and then pairs.
                head = head + " (in Mio. €)";
                head = head.Replace("   ", " ");
                head = head.Replace("  ", " ");
                // The four show-flags are read again to decide whether any heading is added at
                // all.
                bool t = false;
                bool l = false;
                bool g = false;
                bool s = false;
                q = auswirkungen.GetQuestion("ShowBund");
                if ((q != null) && (q.Value != null) && (q.Value.Trim().ToUpper() == "TRUE"))
                {
                    t = true;
                }
 
                q = auswirkungen.GetQuestion("ShowLaender");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {
                    l = true;
                }

                q = auswirkungen.GetQuestion("ShowGemeinden");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {
                    g = true;
                }
                
                q = auswirkungen.GetQuestion("ShowSozialversicherungstraeger");
                if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                {
                    s = true;
                }
                
 
                // With no body shown, nothing is added, even though the heading text was already
                // built.
                if (((t == false) && (l == false) && (g == false) && (s == false)) == true)
                {
                    return;
                }

                


                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", head));
            }
            if (art == "ANHANG")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                // The method heading and the two fixed paragraphs do not depend on the model; only
                // the multiplier paragraph below does.
                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die öffentliche Verschuldung – Berechnungsmethode"));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                //Grundsatz
                b.Add(DocxBodyElements.ErlText("Die Annahmen zu BIP-Entwicklung, öffentlicher Verschuldung, sowie Zinssätzen und Inflation zur Berechnung der Auswirkungen auf die öffentliche Verschuldung folgen der 30-jährigen Budgetprognose gem. § 15 (2) BHG 2013."));

                b.Add(DocxBodyElements.ErlText("Zur Berechnung der Auswirkungen auf die öffentliche Verschuldung werden, zur Ermittlung der Änderung des Schuldenstandes, die Ein- bzw. Auszahlungen jeden Jahres aufgezinst und aufsummiert bis zum Jahr 2042 und über die erwartete Inflationsrate in den nächsten dreißig Jahren diskontiert. Vereinfachend wird angenommen, dass die Zahlungen jeweils am Ende jeden Jahres getätigt werden."));

                //Sonderregelung
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkungen.GetQuestion("Multiplikatoren");
                if ((q != null) && (q.Value != null))
                {
                    // "IMF 10/10" is compared after trimming and upper-casing, so any letter case
                    // matches.
                    if (q.Value.Trim().ToUpper() == "IMF 10/10")
                    {
                        b.Add(DocxBodyElements.ErlText("Um Rückwirkungen auf das BIP und die daraus resultierenden Rückwirkungen auf den öffentlichen Finanzierungssaldo zu berücksichtigen, wird ein allgemeiner Fiskalmultiplikator von ca. 0,5 (kumuliert über 2 Jahre) entsprechend den Ergebnissen des IMF-WEO 10/10 verwendet. Die Rückwirkungen auf den öffentlichen Finanzierungssaldo werden mit der letzten von der Statistik Austria veröffentlichten Steuer- und Abgabenquote ermittelt."));
                    }
                }
            }


            if (art == "VORBLATT")
            {
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkungen.GetQuestion("Berechnungsart");
                if ((q != null) && (q.Value != null))
                {
                    if (q.Value.Trim().ToUpper() == "TRUE")
                    {
                        
                        // The end year is computed the same way as in KUMULIERT.
                        int year = auswirkungen.LaufendesFinanzjahr + auswirkungen.Jahre.Count - 1;
                        StringBuilder Text = new StringBuilder();
                        bool hasEntry = false;
                        int laenderCounter = -1;
                                                       
                        // The sentence starts with its subject. The bodies, the verb and the
                        // amounts are appended in that order, and the markers are resolved
                        // afterwards.
                        Text.Append("Die langfristigen finanziellen Auswirkungen der Maßnahme(n) ");

                        q = auswirkungen.GetQuestion("ShowBund");
                        if ((q != null) && (q.Value != null) && (q.Value.Trim().ToUpper() == "TRUE"))
                        {

                            if (!(hasEntry))
                            {
                                hasEntry = true;
                                Text.Append("auf ");
                            }

                            Text.Append("den Bundeshaushalt, ");

                        }

                        q = auswirkungen.GetQuestion("ShowLaender");
                        if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                        {

                            laenderCounter++;

                            if (!(hasEntry))
                            {
                                hasEntry = true;
                                Text.Append("auf ");
                            }

                            if (laenderCounter == 0) { Text.Append("die Haushalte der "); }
                            
                            Text.Append("Länder~" + laenderCounter.ToString() + " ");

                        }

                        q = auswirkungen.GetQuestion("ShowGemeinden");
                        if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                        {

                            laenderCounter++;

                            if (!(hasEntry))
                            {
                                hasEntry = true;
                                Text.Append("auf ");
                            }

                            if (laenderCounter == 0) { Text.Append("die Haushalte der "); }

                            Text.Append("Gemeinden~" + laenderCounter.ToString() + " ");

                        }
                        q = auswirkungen.GetQuestion("ShowSozialversicherungstraeger");
                        if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
                        {

                            laenderCounter++;

                            if (!(hasEntry))
                            {
                                hasEntry = true;
                                Text.Append("auf ");
                            }

                            if (laenderCounter == 0) { Text.Append("die Haushalte der "); }

                            Text.Append("Sozialversicherungsträger~" + laenderCounter.ToString() + " ");

                        }

                        // A zero or positive debt change reads as an increase. Both amounts are
                        // printed as absolute values, so the verb carries the sign.
                        if (auswirkungen.SchuldenInMioEuro >= 0)
                        {
                            Text.Append("erhöhen ");
                        }
                        else
                        {
                            Text.Append("reduzieren ");
                        }

                        Text.Append("die öffentliche Verschuldung bis zum Ende des Jahres " + year.ToString() + " um ");
                        // Example under a comma-decimal culture: SchuldenInProzent -0.123 and
                        // SchuldenInMioEuro -456.7, with current year 2024 and five years, give
                        // "reduzieren die öffentliche Verschuldung bis zum Ende des Jahres 2028 um
                        // 0,12 % … bzw. 456 Mio. €".
                        Text.Append(ObjToCurrency(Math.Abs(Math.Round(auswirkungen.SchuldenInProzent, 2, MidpointRounding.AwayFromZero))) + " % des Bruttoinlandsprodukt (BIP) bzw. ");
                        // The Mio. € value goes through ObjToInteger, so its decimals are
                        // truncated, not rounded.
                        Text.Append(ObjToInteger(Math.Abs(auswirkungen.SchuldenInMioEuro)));
                        Text.Append(" Mio. € (zu Preisen von " + auswirkungen.LaufendesFinanzjahr);
                        Text.Append(") gegenüber dem Basisszenario der 30-jährigen Budgetprognose gem. § 15 (2) BHG 2013.");
                        Text.Append(" Die Berechnungsparameter (Zinssätze, Bruttoinlandsprodukt, Inflation, öffentliche Verschuldung) sind der 30-jährigen Budgetprognose entnommen.");

                        string Schuldentext = Text.ToString();

                        // Same marker replacement as for the annex heading. Here no spaces are
                        // collapsed; the space after each marker separates the name from the verb.
                        switch (laenderCounter)
                        {
                            case -1:
                                Schuldentext = Schuldentext.Replace("den Bundeshaushalt, ", "den Bundeshaushalt ");
                                break;
                            case 0:
                                Schuldentext = Schuldentext.Replace("~0", "");
                                break;
                            case 1:
                                Schuldentext = Schuldentext.Replace("~0", " und");
                                Schuldentext = Schuldentext.Replace("~1", "");
                                break;
                            case 2:
                                Schuldentext = Schuldentext.Replace("~0", ",");
                                Schuldentext = Schuldentext.Replace("~1", " und");
                                Schuldentext = Schuldentext.Replace("~2", "");
                                break;
                            default:
                                break;
                        }

                        // Unlike KUMULIERT, the Mio. € value must be exactly zero, not merely
                        // round to zero.
                        double schuldenBip = (double)(decimal)(Math.Round(auswirkungen.SchuldenInProzent, 2, MidpointRounding.AwayFromZero));
                        if ((schuldenBip == 0) && (auswirkungen.SchuldenInMioEuro == (decimal)0))
                            {
                                Schuldentext = "Die langfristigen finanziellen Auswirkungen haben keine Auswirkungen auf die öffentliche Verschuldung.";
                            }

                        b.Add(DocxBodyElements.ErlText(Schuldentext));


                    }

                    Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q2 = auswirkungen.GetQuestion("Berechnungsart");
                    if ((q2 != null) && (q2.Value != null))
                    {
                        if (q2.Value.Trim().ToUpper() == "FALSE")
                        {
                            // Free-text explanation, added without a leading spacer, unlike in
                            // KUMULIERT.
                            Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q1 = auswirkungen.GetQuestion("ErläuterungBerechnung");
                            if ((q1 != null) && (q1.Value != null) && (q1.Value.Trim() != ""))
                            {
                                b.Add(DocxBodyElements.ErlText(q1.Value.Trim()));
                            }
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Builds the yearly long-term table for the annex. When no body is shown it returns
        /// without adding anything. Otherwise it creates one row per entry in Jahre, holding
        /// payments in and out for the four bodies plus the year. It passes the body flags to
        /// AEGTabellenNeu.Langfristige and appends the elements that call returns to b.
        /// </summary>
        private static void LangfristigeTabelle(List<OpenXmlElement> b, Models.LFinA.LangfristigeFinanzielleAuswirkungen auswirkungen, string art)
        {
            DataTable tab = new DataTable(); bool t = false;
            bool l = false;
            bool g = false;
            bool s = false;

            // The columns are filled by position 0 to 8 below, so this order must stay in step
            // with those indexes.
            tab.Columns.Add("bundein", typeof(double));
            tab.Columns.Add("bundaus", typeof(double));
            tab.Columns.Add("landein", typeof(double));
            tab.Columns.Add("landaus", typeof(double));
            tab.Columns.Add("gemeinein", typeof(double));
            tab.Columns.Add("gemeinaus", typeof(double));
            tab.Columns.Add("svein", typeof(double));
            tab.Columns.Add("svaus", typeof(double));
            tab.Columns.Add("Jahr", typeof(double));

            Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkungen.GetQuestion("ShowBund");
            if ((q != null) && (q.Value != null) && (q.Value.Trim().ToUpper() == "TRUE"))
            {
                t = true;
            }

            q = auswirkungen.GetQuestion("ShowLaender");
            if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
            {
                l = true;
            }

            q = auswirkungen.GetQuestion("ShowGemeinden");
            if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
            {
                g = true;
            }
            q = auswirkungen.GetQuestion("ShowSozialversicherungstraeger");
            if ((q != null) && (q.Value != null) && ((q.Value.Trim().ToUpper() == "TRUE")))
            {
                s = true;
            }

            // With no body shown, not even a spacer is added.
            if (((t == false) && (l == false) && (g == false) && (s == false)) == true)
            {
                return;
            }
            else
            {
                for (int i1 = 0; i1 < auswirkungen.Jahre.Count; i1++)
                {
                    DataRow newRow = tab.NewRow();
                    // The year column holds the current financial year plus the entry position:
                    // 2024, 2025 and so on.
                    newRow[8] = auswirkungen.LaufendesFinanzjahr + i1;
                    tab.Rows.Add(newRow);
                }
                // A second pass fills the rows in the order of Jahre, relying on one row having
                // been created per entry above.
                int lprow = 0;
                foreach (Models.LFinA.LangfristigeFinanzielleAuswirkungenJahr lfj in auswirkungen.Jahre)
                {
                    DataRow row = tab.Rows[lprow];
                    lprow++;
                    row[0] = lfj.BundEinzahlungen;
                    row[1] = lfj.BundAuszahlungen;
                    row[2] = lfj.LaenderEinzahlungen;
                    row[3] = lfj.LaenderAuszahlungen;
                    row[4] = lfj.GemeindenEinzahlungen;
                    row[5] = lfj.GemeindenAuszahlungen;
                    row[6] = lfj.SozialversicherungstraegerEinzahlungen;
                    row[7] = lfj.SozialversicherungstraegerAuszahlungen;
                }

                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                // A spacer comes first, then the elements returned for the table.
                b.AddRange(AEGTabellenNeu.Langfristige(tab, t, l, g, s));
            }
        }

    }

    
}
