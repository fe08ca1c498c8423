/*
 * Turns a BasisModel into the body of a Word document: a flat list of OpenXml elements, returned
 * in the only slot of a one-element array. GetDocumentParts builds the full layout: an optional
 * Vorblatt section, the title and a header table, the sentences on contributions to Wirkungsziele,
 * then problem analysis, internal evaluation, goals and measures. For the FinalWfaLightDocument
 * category it hands off to GetDocumentPartsWFALight, which builds a shorter layout from the
 * WfaLight questions. Both paths use HeaderTable, which builds a table from raw WordprocessingML
 * text. Both also append and then empty the shared Vorblatt.VorblattData list, so its elements
 * must be in it before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using Vorblatt = Lanvarex.Wfa.RenderDocx.Vorblatt;
using System.Data;

using Lanvarex.Wfa.Modules.Basis;

using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Util;

namespace Lanvarex.Wfa.Modules.Basis.Rendering
{

    /// <summary>
    /// Holds no state of its own. Beyond the model passed in, the only shared state it reads or
    /// changes is the static Vorblatt.VorblattData list, so two renders running at the same time
    /// would compete for that list's contents.
    /// </summary>
    public static class RenderBasisModel
    {


        /// <summary>
        /// Appends elements to result[0] in reading order, so the order of the blocks below is the
        /// order in the finished document. Paragraph styles are picked by name: 41UeberschrG1 for
        /// titles, 81ErlUeberschrZ for sections, 82ErlUeberschrL for subsections, and 09Abstand for
        /// spacing paragraphs. Returns early in two places: at the start for the light category,
        /// and after the contribution sentences for the §59 and §60 calculator kinds.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category, BasisModel model){



            // The light document has its own layout and never reaches any of the code below,
            // including the EU check and the Vorblatt section.
            if (Category == RenderDocxCategory.FinalWfaLightDocument)
            {
                return GetDocumentPartsWFALight(model);
            
            }

            #region declarations

            // One table is shared by every goal's success rows. Each goal clears its rows before
            // refilling, and the measures section later replaces the whole table, so no rows carry
            // over between items.
            DataTable tab = new DataTable();


            List<OpenXmlElement>[] result;


            // Set when the project kind is one of the EU kinds. It only changes the caption of the
            // first header table row, from "Einbringende Stelle:" to the organ caption.
            bool eurecht = false;


            #endregion

            // Exact string match against the kind's text. A kind that differs only in case or
            // whitespace leaves eurecht false.
            string[] EUVor = VorhabensartQuestion.GetEUVorhabensarten().ToArray();

            foreach (string str in EUVor)
            {
                if (str == model.ProfilDesVorhabens.Vorhabensart.ToString())
                {
                    eurecht = true;
                    break;
                }
            }


            // A single list holds the whole body. Callers read result[0], and every Add below goes
            // to that list.
            result = new List<OpenXmlElement>[1];

            result[0] = new List<OpenXmlElement>();




            #region Filter für Eintritt bei "Nix und Alt"



            if (model.ProfilDesVorhabens.Vorhabensart.ToString() == "nix und alt")
            {
                if ("Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() || "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString())
                {
                    StringBuilder st = new StringBuilder();

                    string strEUHaushaltszeile = "";

                    string strRefBetrag = model.ProfilDesVorhabens.Children[2].Value;
                    strRefBetrag = "";

                    string strBudgetPolitikAnmerkung = model.ProfilDesVorhabens.Children[3].Value;
                    strBudgetPolitikAnmerkung = "";


                    string strFachzuständigesOrgan = model.ProfilDesVorhabens.Children[2].Value;
                    string strFinanzJahr = model.ProfilDesVorhabens.Children[3].Value;

                    string b1 = model.ProfilDesVorhabens.Children[8].Value;
                    string b2 = model.ProfilDesVorhabens.Children[9].Value;


                    strFinanzJahr = strFinanzJahr.Trim();

                    if (strFinanzJahr.Contains(" "))
                    {
                        strFinanzJahr = strFinanzJahr.Split(' ')[0];
                    }


                    result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Antrag auf Einvernehmensherstellung"));

                    if (model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim() != "")
                    {
                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        result[0].Add(DocxBodyElements.WFAParagraph("42UeberschrG1-", model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim()));
                    }
                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    st.Append("      <w:tblPr>");
                    st.Append("        <w:tblW w:w=\"0\" w:type=\"auto\"/>");
                    st.Append("        <w:tblInd w:w=\"70\" w:type=\"dxa\"/>");
                    st.Append("        <w:tblCellMar>");
                    st.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
                    st.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
                    st.Append("        </w:tblCellMar>");
                    st.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
                    st.Append("      </w:tblPr>");
                    st.Append("      <w:tblGrid>");
                    st.Append("        <w:gridCol w:w=\"2268\"/>");
                    st.Append("        <w:gridCol w:w=\"6306\"/>");
                    st.Append("      </w:tblGrid>");

                    st.Append(ProfilZeile("Bezeichnung und Nummer der EU-Haushaltslinie(n):", strEUHaushaltszeile));
                    st.Append(ProfilZeile("Referenzbetrag des Vorhabens über die gesamte Laufzeit in Mio. EUR gemäß Kommissionsvorschlag:", strBudgetPolitikAnmerkung));
                    st.Append(ProfilZeile("Fachzuständiges haushaltsleitendes Organ:", strFachzuständigesOrgan));
                    st.Append(ProfilZeile("Laufendes Finanzjahr:", strFinanzJahr));

                    DocumentFormat.OpenXml.Wordprocessing.Table d = new DocumentFormat.OpenXml.Wordprocessing.Table();
                    d.InnerXml = st.ToString();
                    st.Clear();

                    result[0].Add(d);
                    return result;
                }

                
            }
            #endregion


            #region new

            // Goal success rows are written by column index, dr[0] and dr[1], so the column names
            // only matter to whatever EqualColWidthTable does with them. The order of these two
            // columns fixes which value lands in which column.
            tab.Columns.Add("Name", typeof(string));
            tab.Columns.Add("Value", typeof(string));


            #region 1.Vorblatt

            // ToUpper runs before Trim, so a user-friendly name such as " Vorblatt " or "vorblatt"
            // still matches. Any other name skips the whole Vorblatt section, including its page
            // break. In that case Vorblatt.VorblattData is also left untouched by this method.
            if (model.Wfa.Vorblatt.UserFriendlyName.ToUpper().Trim() == "VORBLATT")
            {

                
                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Vorblatt"));


                // Goal bullets appear only when the goal list exists and has entries. The
                // free-text Vorblatt_Ziele answer below sits inside the null check but outside the
                // count check, so it can appear with no "Ziel(e)" heading above it.
                if (model.Wfa.Ziele != null)
                {
                    if (model.Wfa.Ziele.ZielListe != null)
                    {
                        if (model.Wfa.Ziele.ZielListe.Count > 0)
                        {
                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Ziel(e)"));
                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                            foreach (Ziel z in model.Wfa.Ziele.ZielListe)
                            {
                                // A goal whose Bezeichnung is null, empty or only whitespace gets
                                // no bullet. Each bullet is trimmed first, so " Ziel A " prints as
                                // "Ziel A".
                                if (!String.IsNullOrEmpty(z.Bezeichnung))
                                {
                                    if (z.Bezeichnung.Trim() != "")
                                    {
                                        result[0].Add(DocxBodyElements.ErlTextAufzaehlung(z.Bezeichnung.Trim(), false));
                                    }
                                }

                            }
                        }

                        // Added after the bullets, so the free text follows the goal list. Null,
                        // empty and whitespace-only answers are all skipped.
                        IQuestion ques = model.Wfa.Vorblatt.GetQuestion("Vorblatt_Ziele");

                        if (ques != null)
                        {
                            if (!String.IsNullOrEmpty(ques.Value))
                            {
                                if (ques.Value.Trim() != "")
                                {
                                    result[0].Add(DocxBodyElements.ErlText(ques.Value.Trim()));
                                }
                            }
                        }
                    }
                }
                // The "Inhalt" heading is written whenever the Vorblatt section runs, even when
                // there are no measures and no measure text to follow it.
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Inhalt"));


                if (model.Wfa.Massnahmen != null)
                {
                    if (model.Wfa.Massnahmen.MassnahmenListe != null)
                    {
                        // The intro sentence needs at least one measure. The spacing paragraph
                        // after it is added whenever the list exists, even when the list is empty.
                        if (model.Wfa.Massnahmen.MassnahmenListe.Count() > 0)
                        {
                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            result[0].Add(DocxBodyElements.ErlText("Das Vorhaben umfasst hauptsächlich folgende Maßnahme(n):"));
                        }


                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        foreach (Massnahme m in model.Wfa.Massnahmen.MassnahmenListe)
                        {
                            if (!String.IsNullOrEmpty(m.Bezeichnung))
                            {
                                if (m.Bezeichnung.Trim() != "")
                                {
                                    result[0].Add(DocxBodyElements.ErlTextAufzaehlung(m.Bezeichnung.Trim(), false));
                                }
                            }

                        }
                    }



                    // This answer is only read when model.Wfa.Massnahmen is not null, so with no
                    // measures object the Vorblatt_Massnahmen text never appears.
                    IQuestion ques3 = model.Wfa.Vorblatt.GetQuestion("Vorblatt_Massnahmen");

                    if (ques3 != null)
                    {
                        if (!String.IsNullOrEmpty(ques3.Value))
                        {
                            if (ques3.Value.Trim() != "")
                            {
                                result[0].Add(DocxBodyElements.ErlText(ques3.Value.Trim()));
                            }
                        }
                    }
                }


                // Unlike the EU and procedure items below, this item has no fallback text. When
                // the answer is blank, its heading is left out as well.
                IQuestion ques2 = model.Wfa.Vorblatt.GetQuestion("Vorblatt_WesentlicheAuswirkungen");

                if (ques2 != null)
                {
                    if (!String.IsNullOrEmpty(ques2.Value))
                    {
                        if (ques2.Value.Trim() != "")
                        {
                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Wesentliche Auswirkungen"));
                            result[0].Add(DocxBodyElements.ErlText(ques2.Value.Trim()));
                        }
                    }
                }

                // Elements that other code placed in the shared static list are moved into this
                // document right here, after "Wesentliche Auswirkungen", so they read as part of
                // that part of the Vorblatt.
                if (Vorblatt.VorblattData != null)
                {


                    if (Vorblatt.VorblattData.Count > 0)
                    {


                        foreach (OpenXmlElement ele in Vorblatt.VorblattData)
                        {
                            result[0].Add(ele);
                        }
                    }
                    // Empties the shared list after use, so a later render does not repeat these
                    // elements. The elements stay in result[0], because only the list's references
                    // are removed.
                    Vorblatt.VorblattData.RemoveAll(x => true);
                }
                #region Anfrage 775
                // Unlike the other answers, this text is added without Trim. Surrounding
                // whitespace therefore reaches the document, although a whitespace-only value is
                // still skipped.
                string strFormulierung = model.Wfa.Vorblatt.WirkungsdimensionenFormulation;
                if (strFormulierung != null)
                {
                    if (strFormulierung.Trim() != "" )
                    {
                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        result[0].Add(DocxBodyElements.ErlText(strFormulierung));
                    }
                }
                #endregion

                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Verhältnis zu den Rechtsvorschriften der Europäischen Union:"));
                // The EU heading always appears. A missing question, a null or empty value, and a
                // whitespace-only value all print the same standard sentence, so the three else
                // branches must be kept in step when the wording changes.
                ques2 = model.Wfa.Vorblatt.GetQuestion("Vorblatt_EU");

                if (ques2 != null)
                {
                    if (!String.IsNullOrEmpty(ques2.Value))
                    {
                        if (ques2.Value.Trim() != "")
                        {
                            result[0].Add(DocxBodyElements.ErlText(ques2.Value.Trim()));
                        }
                        else
                        {
                            result[0].Add(DocxBodyElements.ErlText("Die vorgesehenen Regelungen fallen nicht in den Anwendungsbereich des Rechts der Europäischen Union."));
                        }
                    }
                    else
                    {
                        result[0].Add(DocxBodyElements.ErlText("Die vorgesehenen Regelungen fallen nicht in den Anwendungsbereich des Rechts der Europäischen Union."));
                    }
                }
                else
                {
                    result[0].Add(DocxBodyElements.ErlText("Die vorgesehenen Regelungen fallen nicht in den Anwendungsbereich des Rechts der Europäischen Union."));
                }

                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Besonderheiten des Normerzeugungsverfahrens:"));
                // Same pattern as the EU item: the heading is fixed, and any missing or blank
                // answer prints "Keine".
                ques2 = model.Wfa.Vorblatt.GetQuestion("Vorblatt_Normerzeugungsverfahren");

                if (ques2 != null)
                {
                    if (!String.IsNullOrEmpty(ques2.Value))
                    {
                        if (ques2.Value.Trim() != "")
                        {
                            result[0].Add(DocxBodyElements.ErlText(ques2.Value.Trim()));
                        }
                        else
                        {
                            result[0].Add(DocxBodyElements.ErlText("Keine"));
                        }
                    }
                    else
                    {
                        result[0].Add(DocxBodyElements.ErlText("Keine"));
                    }
                }
                else
                {
                    result[0].Add(DocxBodyElements.ErlText("Keine"));
                }

                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Datenschutz-Folgenabschätzung gem. Art 35 EU-Datenschutz-Grundverordnung:"));
                // The data protection item follows the same rule: fixed heading, the trimmed
                // answer if there is one, otherwise "Keine".
                ques2 = model.Wfa.Vorblatt.GetQuestion("Vorblatt_DatenschutzFolgenabschaetzung");

                if (ques2 != null)
                {
                    if (!String.IsNullOrEmpty(ques2.Value))
                    {
                        if (ques2.Value.Trim() != "")
                        {
                            result[0].Add(DocxBodyElements.ErlText(ques2.Value.Trim()));
                        }
                        else
                        {
                            result[0].Add(DocxBodyElements.ErlText("Keine"));
                        }
                    }
                    else
                    {
                        result[0].Add(DocxBodyElements.ErlText("Keine"));
                    }
                }
                else
                {
                    result[0].Add(DocxBodyElements.ErlText("Keine"));
                }


                // Ends the Vorblatt on its own page, so the main title below starts on a new page.
                result[0].Add(DocxBodyElements.WFAParagraphPageBreak());
            }
            #endregion

            // The two calculator kinds and the §58 kind get the "Antrag" title; every other kind,
            // including an empty one, gets the impact-assessment title. The match is exact, so a
            // kind string with extra spaces falls into the else branch.
            if (model.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" || model.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" || model.ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
            {
                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Antrag auf Einvernehmensherstellung"));
            }
            else
            {


                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Wirkungsorientierte Folgenabschätzung"));
            }

            // The bundling marker is a second title directly under the first, and it comes before
            // the project name.
            if (model.ProfilDesVorhabens.ArtWfa == ArtWfa.WfaBuendelung) 
            {
                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "BÜNDELUNG"));
            }
            // A blank project name adds neither its heading nor the spacing paragraph before it.
            // The spacing paragraph after it is added in every case.
            if (model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim() != "")
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("42UeberschrG1-", model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim()));
            }
            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            // Passing "-1" tells HeaderTable to leave out the Inkrafttreten row, so the §59 and
            // §60 calculator kinds show no entry-into-force year. Every other kind passes
            // JahrInkrafttretung as it is.
            if ("Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() || "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() )
            {
                result[0].Add(HeaderTable(model.ProfilDesVorhabens.EinbringendeStelle, model.ProfilDesVorhabens.Vorhabensart, model.ProfilDesVorhabens.LaufendesFinanzjahr, "-1", eurecht));
            }
            else
            {
                result[0].Add(HeaderTable(model.ProfilDesVorhabens.EinbringendeStelle, model.ProfilDesVorhabens.Vorhabensart, model.ProfilDesVorhabens.LaufendesFinanzjahr, model.ProfilDesVorhabens.JahrInkrafttretung, eurecht));
            }


            // Collects one sentence per usable contribution entry. The section heading is written
            // only if at least one sentence ends up here.
            List<string> wirkungssätze = new List<string>();

            // br records that some entry named an Untergliederung or Wirkungsziel. ba records that
            // at least one entry made a real contribution sentence. Together they decide whether
            // the "kein direkter Beitrag" sentence is added.
            int ba = 0;
            int br = 0;
            if (model.ProfilDesVorhabens.AngabenZurWirkungsorientierung != null)
            {

                if (model.ProfilDesVorhabens.AngabenZurWirkungsorientierung.Children.Count > 0)
                {



                    foreach (AngabeZurWirkungsorientierung ang in model.ProfilDesVorhabens.AngabenZurWirkungsorientierung.Children)
                    {

                        string strUntergliederung = "";
                        string strWirkungsziel = "";
                        string strMassnahme = "";

                        // Each field is "" when its question is missing, because GetQuestion
                        // sets the out arguments to "".
                        DocxBodyElements.GetQuestion(ang, "Untergliederung", out strUntergliederung);
                        // GetQuestion returns a bool, which is ignored here. The check below
                        // decides on the text values alone.
                        DocxBodyElements.GetQuestion(ang, "Wirkungsziel", out strWirkungsziel);
                        DocxBodyElements.GetQuestion(ang, "Massnahme", out strMassnahme);

                        // An entry needs an Untergliederung or a Wirkungsziel to count. An entry
                        // with both empty is skipped and does not set br.
                        if (strUntergliederung != "" || strWirkungsziel != "")
                        {
                            br = 1;

                            // "Kein Beitrag" in either field stops a sentence. Only one of the two
                            // needs to be filled, so Untergliederung "" with Wirkungsziel "Y"
                            // still gives a sentence, with an empty Untergliederung in it.
                            if (strUntergliederung != "Kein Beitrag" && strWirkungsziel != "Kein Beitrag")
                            {

                                ba = 1;
                                string strFinanzJahr = model.ProfilDesVorhabens.LaufendesFinanzjahr.ToString();

                                // The Massnahme only changes the sentence form. For example,
                                // Untergliederung "15", Wirkungsziel "Ziel A" and Massnahme "Kein
                                // Beitrag" take the else branch: "Das Vorhaben trägt dem
                                // Wirkungsziel "Ziel A" der Untergliederung 15 im
                                // Bundesvoranschlag des Jahres <Finanzjahr> bei."
                                if (strMassnahme != "" && strMassnahme != "Kein Beitrag")
                                {
                                    wirkungssätze.Add("Das Vorhaben trägt zur Maßnahme \"" + strMassnahme + "\" für das Wirkungsziel \"" + strWirkungsziel + "\" der Untergliederung " + strUntergliederung + " im Bundesvoranschlag des Jahres " + strFinanzJahr + " bei.");
                                }
                                else
                                {
                                    wirkungssätze.Add("Das Vorhaben trägt dem Wirkungsziel \"" + strWirkungsziel + "\" der Untergliederung " + strUntergliederung + " im Bundesvoranschlag des Jahres " + strFinanzJahr + " bei.");
                                }
                            }


                        }
                    }


                    // Added once, after all entries have been looked at. For example, two entries
                    // whose Untergliederung is "Kein Beitrag" set br to 1 but leave ba at 0, so
                    // this single sentence is the whole section. If no entry has any data, br
                    // stays 0 and nothing is added.
                    if (br > 0 && ba == 0)
                    {
                        wirkungssätze.Add("Das Vorhaben hat keinen direkten Beitrag zu einem Wirkungsziel.");
                    }
                }
            }
            
            // Without any sentence there is no heading either. A missing or empty
            // AngabenZurWirkungsorientierung therefore leaves this section out completely.
            if (wirkungssätze.Count > 0)
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Beitrag zu Wirkungsziel oder Maßnahme im Bundesvoranschlag"));
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                foreach (string s in wirkungssätze)
                {
                    result[0].Add(DocxBodyElements.ErlText(s));
                }
            }


            // The calculator kinds end here, after the header table and the contribution
            // sentences. The §58 kind is not in this check, so it goes on to the problem analysis
            // like the other kinds.
            if ("Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() ||  "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() )
            {
                return result;
            }

            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Problemanalyse"));

            

            // The "Problemanalyse" heading above is always written. Each subsection needs its text
            // to be non-blank after Trim.
            if (model.Wfa.Problemanalyse.Problemdefinition.Trim() != "")
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Problemdefinition"));
                result[0].Add(DocxBodyElements.ErlText(model.Wfa.Problemanalyse.Problemdefinition.Trim()));
            }

            if (model.Wfa.Problemanalyse.NullszenarioAlternativen.Trim() != "")
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Nullszenario und allfällige Alternativen"));
                result[0].Add(DocxBodyElements.ErlText(model.Wfa.Problemanalyse.NullszenarioAlternativen.Trim()));
            }

            // Unlike the two text fields above, this answer comes from a named question, so it is
            // checked for null before Trim.
            IQuestion iq2 = model.Wfa.Problemanalyse.GetQuestion("EU_Assessment");

            if (iq2 != null)
            {
                if (iq2.Value != null)
                {
                    if (iq2.Value.Trim() != "")
                    {
                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Vorhandene Studien/Folgenabschätzungen"));
                        result[0].Add(DocxBodyElements.ErlText(iq2.Value.Trim()));
                    }
                }
            }


            // The "Interne Evaluierung" heading is written even when neither the year nor the
            // planning answer is filled in.
            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Interne Evaluierung"));

            iq2 = model.Wfa.Problemanalyse.GetQuestion("Interne_Evaluierung_Jahr");

            string strText = "";


            if (iq2 != null)
            {
                if (iq2.Value != null)
                {
                    if (iq2.Value.Trim() != "")
                    {
                        strText = iq2.Value.Trim();
                    }
                }
            }
            // strText stays "" unless the year answer is present and non-blank. The label is only
            // added afterwards, so a blank year cannot produce a label with nothing after it.
            if (strText != "")
            {
                strText = "Zeitpunkt der internen Evaluierung: " + strText;
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.ErlText(strText));
            }

            iq2 = model.Wfa.Problemanalyse.GetQuestion("Interne_Evaluierung_Planung");


            if (iq2 != null)
            {
                if (iq2.Value != null)
                {
                    if (iq2.Value.Trim() != "")
                    {

                        // There is no spacing paragraph before this line. It follows the year
                        // line, or the heading directly when there is no year.
                        result[0].Add(DocxBodyElements.ErlText("Evaluierungsunterlagen und -methode: " + iq2.Value.Trim()));
                    }
                }
            }









            // Null, missing and empty goal lists all leave out the "Ziele" section. Null entries
            // inside the list are skipped one by one.
            if (model.Wfa.Ziele != null)
            {
                if (model.Wfa.Ziele.ZielListe != null)
                {
                    if (model.Wfa.Ziele.ZielListe.Count != 0)
                    {
                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Ziele"));

                        foreach (Ziel z in model.Wfa.Ziele.ZielListe)
                        {
                            if (z != null)
                            {
                                string strAnzeige = "";
                                // Builds the subsection title from three parts. A goal with Name
                                // "Ziel", Number 2 and Bezeichnung "Mehr Transparenz" gives "Ziel
                                // 2: Mehr Transparenz". A null Bezeichnung just adds nothing after
                                // the colon.
                                strAnzeige = z.Name + " " + z.Number + ": " + z.Bezeichnung;



                                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", strAnzeige));



                                // Reuses strAnzeige as the out target. The title is already added
                                // at this point, so overwriting it here does not change the
                                // heading. The description block appears only when GetQuestion
                                // returns true.
                                if (DocxBodyElements.GetQuestion(z, "Beschreibung", out strAnzeige))
                                {
                                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    result[0].Add(DocxBodyElements.ErlText("Beschreibung des Ziels:"));
                                    result[0].Add(DocxBodyElements.ErlText(strAnzeige.Trim()));
                                }



                                if (z.Erfolge != null)
                                {
                                    if (z.Erfolge.Count > 0)
                                    {


                                        // The table is shared across goals, so it is cleared
                                        // first. Otherwise one goal's success table would also
                                        // list the rows of every goal before it.
                                        tab.Rows.Clear();
                                        foreach (Erfolg eg in z.Erfolge)
                                        {
                                            if (eg != null)
                                            {
                                                if (eg.Ausgangswert != null)
                                                {
                                                    if (eg.Zielwert != null)
                                                    {
                                                        // A row needs both values to be non-null and at
                                                        // least one of them non-blank. Ausgangswert " " with
                                                        // Zielwert "5" becomes the row ("", "5"); if both
                                                        // are blank, no row is added.
                                                        if (eg.Ausgangswert.Trim() != "" || eg.Zielwert.Trim() != "")
                                                        {
                                                            DataRow dr = tab.NewRow();

                                                            dr[0] = eg.Ausgangswert.Trim();
                                                            dr[1] = eg.Zielwert.Trim();

                                                            tab.Rows.Add(dr);

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // If all success entries were filtered out, the intro
                                        // sentence and the table are left out together.
                                        if (tab.Rows.Count > 0)
                                        {

                                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                            result[0].Add(DocxBodyElements.ErlText("Wie sieht Erfolg aus:"));
                                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                            string[] strHeader = { "Ausgangszustand Zeitpunkt der WFA", "Zielzustand Evaluierungszeitpunkt" };
                                            result[0].Add(DocxBodyElements.EqualColWidthTable(strHeader, tab));

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            if (model.Wfa.Massnahmen != null)
            {
                if (model.Wfa.Massnahmen.MassnahmenListe != null)
                {
                    if (model.Wfa.Massnahmen.MassnahmenListe.Count != 0)
                    {
                        result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Maßnahmen"));

                        #region WFA-Tabelle

                        tab.Columns.Add("Massnahme", typeof(string));

                        #endregion WFA-Tabelle

                        foreach (Massnahme ma in model.Wfa.Massnahmen.MassnahmenListe)
                        {

                            string strAnzeige = "";

                            // Same title pattern as the goals: Name, Number, a colon and then
                            // Bezeichnung.
                            strAnzeige = ma.Name + " " + ma.Number + ": " + ma.Bezeichnung;


                            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", strAnzeige));
                            // Beschreibung is trimmed without a null check, so every measure is
                            // expected to carry a non-null description. There is no spacing
                            // paragraph before this text.
                            if (ma.Beschreibung.Trim() != "")
                            {

                                result[0].Add(DocxBodyElements.ErlText("Beschreibung der Maßnahme:"));
                                result[0].Add(DocxBodyElements.ErlText(ma.Beschreibung.Trim()));
                            }

                            if (ma.ListeDerZiele != null)
                            {
                                if (ma.ListeDerZiele.Count > 0)
                                {
                                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                                    string strZielliste = "";

                                    // Joins the numbers of the linked goals with ", ", adding the
                                    // separator before every number except the first. Goals 1 and
                                    // 3 give "Umsetzung von Ziel 1, 3". The order follows
                                    // ListeDerZiele, without sorting or removing duplicates.
                                    foreach (Ziel z in ma.ListeDerZiele)
                                    {
                                        if (strZielliste != "")
                                        {
                                            strZielliste = strZielliste + ", ";
                                        }
                                        strZielliste = strZielliste + z.Number.ToString();


                                    }

                                    strZielliste = "Umsetzung von Ziel " + strZielliste;
                                    result[0].Add(DocxBodyElements.ErlText(strZielliste));
                                }
                            }


                            if (ma.Erfolge != null)
                            {
                                if (ma.Erfolge.Count > 0)
                                {


                                    // Replaces the shared table with a new two-column one for each
                                    // measure that has success entries. Rows and columns left over
                                    // from the goals section or an earlier measure are therefore
                                    // never reused.
                                    tab = new DataTable();
                                    tab.Columns.Add("Ausgangszustand", typeof(string));
                                    tab.Columns.Add("Zielzustand", typeof(string));


                                    tab.Rows.Clear();
                                    foreach (MassnahmeErfolg eg in ma.Erfolge)
                                    {
                                        if (eg != null)
                                        {

                                            // If reading or adding one entry throws, only that
                                            // entry is left out, and the loop goes on with the
                                            // next one.
                                            try
                                            {

                                                if (eg.Ausgangswert != null)
                                                {
                                                    if (eg.Zielwert != null)
                                                    {
                                                        if (eg.Ausgangswert.Trim() != "" || eg.Zielwert.Trim() != "")
                                                        {
                                                            DataRow dr = tab.NewRow();

                                                            dr[0] = eg.Ausgangswert.Trim();
                                                            dr[1] = eg.Zielwert.Trim();

                                                            tab.Rows.Add(dr);

                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                    if (tab.Rows.Count > 0)
                                    {

                                        // Passes the measure's rows to the helper, which adds the
                                        // same intro text and column headers as the goal tables.
                                        MassnahmenTable(result[0], tab);

                                    }
                                }
                            }

                        }
                    }
                }
            }

            return result;
            #endregion new
        }


        /// <summary>
        /// Appends the "Wie sieht Erfolg aus:" intro, spacing and an equal-width table with fixed
        /// headers to b. An empty table adds nothing, so callers may pass one without checking
        /// first.
        /// </summary>
        private static void MassnahmenTable(List<OpenXmlElement> b, DataTable tab)
        {

            if (tab.Rows.Count > 0)
            {

                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText("Wie sieht Erfolg aus:"));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                string[] s = { "Ausgangszustand Zeitpunkt der WFA", "Zielzustand Evaluierungszeitpunkt" };

                b.Add(DocxBodyElements.EqualColWidthTable(s, tab));


            }
        }


        /// <summary>
        /// Builds the project header table as WordprocessingML text and parses it into a Table.
        /// Rows are added in this order: submitting body, kind, current finance year and entry into
        /// force. The body and kind rows are left out when blank, the finance year row is always
        /// there, and the entry-into-force row is left out when inkrafttreten is "-1". User text
        /// goes through XMLConv before it is put into the markup.
        /// </summary>
        private static DocumentFormat.OpenXml.Wordprocessing.Table HeaderTable(string einbringer, string vorhabensart, int finanzjahr, string inkrafttreten, bool eurecht)
        {

            StringBuilder strBuilder = new StringBuilder();

            // The fixed grid adds up to the table width: 2075 + 3419 + 1843 + 1303 = 8640 twips.
            // Cell widths below refer to these columns, so changing one column means changing tblW
            // and the cell widths too.
            strBuilder.Append("            <w:tblPr>");
            strBuilder.Append("                <w:tblW w:w=\"8640\" w:type=\"dxa\" />");
            strBuilder.Append("                <w:tblLayout w:type=\"fixed\" />");
            strBuilder.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            strBuilder.Append("            </w:tblPr>");
            strBuilder.Append("            <w:tblGrid>");
            strBuilder.Append("                <w:gridCol w:w=\"2075\" />");
            strBuilder.Append("                <w:gridCol w:w=\"3419\" />");
            strBuilder.Append("                <w:gridCol w:w=\"1843\" />");
            strBuilder.Append("                <w:gridCol w:w=\"1303\" />");
            strBuilder.Append("            </w:tblGrid>");
            // Trim means a whitespace-only body is treated as empty, and its row is left out.
            if (einbringer.Trim() != "")
            {
                strBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                strBuilder.Append("                <w:trPr>");
                strBuilder.Append("                    <w:trHeight w:val=\"300\" />");
                strBuilder.Append("                </w:trPr>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"2076\" w:type=\"dxa\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                // eurecht only swaps the label text; the value cell shows einbringer either way.
                if (!eurecht)
                {
                    strBuilder.Append("                            <w:t>Einbringende Stelle:</w:t>");
                }
                else
                {
                    strBuilder.Append("                            <w:t>Fachzuständiges, haushaltsleitendes Organ</w:t>");
                }
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"6565\" w:type=\"dxa\" />");
                // The value cell spans the last three grid columns: 3419 + 1843 + 1303 = 6565
                // twips, the tcW given here. The same width and span are used in the kind row
                // below.
                strBuilder.Append("                        <w:gridSpan w:val=\"3\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61TabText\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:t>" + DocxBodyElements.XMLConv(einbringer.Trim()) + "</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("            </w:tr>");
            }


            // The kind is shown exactly as the caller passes it, trimmed and escaped, so this row
            // repeats the string the callers compare against.
            if (vorhabensart.Trim() != "")
            {
                strBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                strBuilder.Append("                <w:trPr>");
                strBuilder.Append("                    <w:trHeight w:val=\"300\" />");
                strBuilder.Append("                </w:trPr>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"2076\" w:type=\"dxa\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:t>Vorhabensart:</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"6565\" w:type=\"dxa\" />");
                strBuilder.Append("                        <w:gridSpan w:val=\"3\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61TabText\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:t>" + DocxBodyElements.XMLConv(vorhabensart.Trim()) + "</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("            </w:tr>");
            }



            // This row is added in every case. Its value cell takes a single 3419-twip grid column
            // and has no span.
            strBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
            strBuilder.Append("                <w:trPr>");
            strBuilder.Append("                    <w:trHeight w:val=\"300\" />");
            strBuilder.Append("                </w:trPr>");
            strBuilder.Append("                <w:tc>");
            strBuilder.Append("                    <w:tcPr>");
            strBuilder.Append("                        <w:tcW w:w=\"2076\" w:type=\"dxa\" />");
            strBuilder.Append("                        <w:hideMark />");
            strBuilder.Append("                    </w:tcPr>");
            strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            strBuilder.Append("                        <w:pPr>");
            strBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
            strBuilder.Append("                        </w:pPr>");
            strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            strBuilder.Append("                            <w:t>Laufendes Finanzjahr:</w:t>");
            strBuilder.Append("                        </w:r>");
            strBuilder.Append("                    </w:p>");
            strBuilder.Append("                </w:tc>");
            strBuilder.Append("                <w:tc>");
            strBuilder.Append("                    <w:tcPr>");
            strBuilder.Append("                        <w:tcW w:w=\"3419\" w:type=\"dxa\" />");
            strBuilder.Append("                        <w:hideMark />");
            strBuilder.Append("                    </w:tcPr>");
            strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
            strBuilder.Append("                        <w:pPr>");
            strBuilder.Append("                            <w:pStyle w:val=\"61TabText\" />");
            strBuilder.Append("                        </w:pPr>");
            strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
            // finanzjahr is an int, so its text has only digits and a possible minus sign, and it
            // is added without XMLConv.
            strBuilder.Append("                            <w:t>" + finanzjahr.ToString() + "</w:t>");
            strBuilder.Append("                        </w:r>");
            strBuilder.Append("                    </w:p>");
            strBuilder.Append("                </w:tc>");
            strBuilder.Append("            </w:tr>");
            // "-1" is the only value that leaves this row out; an empty string still gets a row
            // with an empty value. The label is split over two lines by the w:br inside the second
            // run.
            if (inkrafttreten != "-1")
            {
                strBuilder.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                strBuilder.Append("                <w:trPr>");
                strBuilder.Append("                    <w:trHeight w:val=\"300\" />");
                strBuilder.Append("                </w:trPr>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"1843\" w:type=\"dxa\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:t>Inkrafttreten/</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:br />");
                strBuilder.Append("                            <w:t>Wirksamwerden:</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("                <w:tc>");
                strBuilder.Append("                    <w:tcPr>");
                strBuilder.Append("                        <w:tcW w:w=\"1303\" w:type=\"dxa\" />");
                strBuilder.Append("                        <w:hideMark />");
                strBuilder.Append("                    </w:tcPr>");
                strBuilder.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                strBuilder.Append("                        <w:pPr>");
                strBuilder.Append("                            <w:pStyle w:val=\"61TabText\" />");
                strBuilder.Append("                        </w:pPr>");
                strBuilder.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                strBuilder.Append("                            <w:t>" + DocxBodyElements.XMLConv(inkrafttreten) + "</w:t>");
                strBuilder.Append("                        </w:r>");
                strBuilder.Append("                    </w:p>");
                strBuilder.Append("                </w:tc>");
                strBuilder.Append("            </w:tr>");
            }




            // Setting InnerXml makes the SDK parse the built string into child elements. Markup
            // that is not well formed, for example from text that was not escaped, fails here and
            // not when the document is saved.
            DocumentFormat.OpenXml.Wordprocessing.Table d = new DocumentFormat.OpenXml.Wordprocessing.Table();
            d.InnerXml = strBuilder.ToString();
            return d;
        }

        /// <summary>
        /// Returns the markup for one caption/value row in a two-column table with columns of 2268
        /// and 6306 twips. Both caption and value are escaped with XMLConv, and the value is
        /// trimmed.
        /// </summary>
        private static string ProfilZeile(string caption, string text)
        {
            StringBuilder stb = new StringBuilder();

            // A blank value gives an empty string, so the caller can append the result without
            // checking and the row just does not appear.
            if (text.Trim() != "")
            {
                stb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00EB36D6\">");
                stb.Append("        <w:trPr>");
                stb.Append("          <w:trHeight w:val=\"230\"/>");
                stb.Append("        </w:trPr>");
                stb.Append("        <w:tc>");
                stb.Append("          <w:tcPr>");
                stb.Append("            <w:tcW w:w=\"2268\" w:type=\"dxa\"/>");
                stb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                stb.Append("          </w:tcPr>");
                stb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"006D23FA\">");
                stb.Append("            <w:pPr>");
                stb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                stb.Append("            </w:pPr>");
                stb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                stb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption) + "</w:t>");
                stb.Append("            </w:r>");
                stb.Append("          </w:p>");
                stb.Append("        </w:tc>");
                stb.Append("        <w:tc>");
                stb.Append("          <w:tcPr>");
                stb.Append("            <w:tcW w:w=\"6306\" w:type=\"dxa\"/>");
                stb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                stb.Append("          </w:tcPr>");
                stb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00EB36D6\" w:rsidP=\"006D23FA\">");
                stb.Append("            <w:pPr>");
                stb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                stb.Append("            </w:pPr>");
                stb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                stb.Append("              <w:t>" + DocxBodyElements.XMLConv(text.Trim()) + "</w:t>");
                stb.Append("            </w:r>");
                stb.Append("          </w:p>");
                stb.Append("        </w:tc>");
                stb.Append("      </w:tr>");
            }
            return stb.ToString();
        
        }



        /// <summary>
        /// Builds the simplified layout from the WfaLight questions instead of the full Wfa model.
        /// Titles and the header table come first, then problem, goals, measures, the contribution
        /// sentences, the shared Vorblatt elements, remarks, and for every kind except §58 the EU,
        /// procedure and data protection items. Each question section appears only when its
        /// GetQuestion call returns true.
        /// </summary>
        public static List<OpenXmlElement>[] GetDocumentPartsWFALight(BasisModel model)
        {

            #region declarations

            DataTable tab = new DataTable();

            string strT = "";

            List<OpenXmlElement>[] result;


            #endregion


            result = new List<OpenXmlElement>[1];

            result[0] = new List<OpenXmlElement>();
            #region new

            tab.Columns.Add("Name", typeof(string));
            tab.Columns.Add("Value", typeof(string));


            // Unlike the full layout, the project name comes before the main title here, and it is
            // followed by a spacing paragraph.
            if (model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim() != "")
            {
                result[0].Add(DocxBodyElements.WFAParagraph("42UeberschrG1-", model.ProfilDesVorhabens.Vorhabensbezeichnung.Trim()));
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }



            result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Vereinfachte wirkungsorientierte Folgenabschätzung"));
            result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            // eurecht is always false here, so the first header row is always labelled
            // "Einbringende Stelle:". The "-1" rule for the calculator kinds is the same as in the
            // full layout.
            if ("Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString()  || "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner" == model.ProfilDesVorhabens.Vorhabensart.ToString() )
            {
                result[0].Add(HeaderTable(model.ProfilDesVorhabens.EinbringendeStelle, model.ProfilDesVorhabens.Vorhabensart, model.ProfilDesVorhabens.LaufendesFinanzjahr, "-1", false));
            }
            else
            {
                result[0].Add(HeaderTable(model.ProfilDesVorhabens.EinbringendeStelle, model.ProfilDesVorhabens.Vorhabensart, model.ProfilDesVorhabens.LaufendesFinanzjahr, model.ProfilDesVorhabens.JahrInkrafttretung, false));
            }


            List<string> wirkungssätze = new List<string>();

            // Only the Vorblatt heading is written here. The light layout has no Vorblatt content
            // of its own at this point; the shared Vorblatt elements are appended further down.
            if (model.Wfa.Vorblatt.UserFriendlyName.ToUpper().Trim() == "VORBLATT")
            {
                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Vorblatt"));
            }




            // The "Antrag" heading comes after the Vorblatt heading and is preceded by spacing. It
            // is an extra title: the light document keeps its main title and does not replace it.
            if (model.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" || model.ProfilDesVorhabens.Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" || model.ProfilDesVorhabens.Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("41UeberschrG1", "Antrag auf Einvernehmensherstellung"));
            }


            #region Problemanalyse

            // strT is reused as the out target for every question below. Each block only reads it
            // when its own GetQuestion call returns true, so an earlier answer is never printed
            // under a later heading.
            if (DocxBodyElements.GetQuestion(model.WfaLight, "Problemanalyse", out strT))
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Problemanalyse"));
                result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
            }
            #endregion

            #region Ziele

            if (DocxBodyElements.GetQuestion(model.WfaLight, "Ziele", out strT))
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Ziel(e)"));
                result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
            }
            #endregion
            #region Maßnahmen

            // The fixed intro sentence and the user text are printed under the "Inhalt" heading.
            // There is no check that the answer is non-blank after Trim.
            if (DocxBodyElements.GetQuestion(model.WfaLight, "Massnahmen", out strT))
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Inhalt"));
                result[0].Add(DocxBodyElements.ErlText("Das Vorhaben umfasst hauptsächlich folgende Maßnahme(n):"));
                result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
            }
            #endregion Maßnahmen


            // Same rules as the contribution block in GetDocumentParts. The two copies are
            // separate, so a change to the wording or the "Kein Beitrag" handling has to be made
            // in both.
            int ba = 0;
            int br = 0;
            if (model.ProfilDesVorhabens.AngabenZurWirkungsorientierung != null)
            {

                if (model.ProfilDesVorhabens.AngabenZurWirkungsorientierung.Children.Count > 0)
                {



                    foreach (AngabeZurWirkungsorientierung ang in model.ProfilDesVorhabens.AngabenZurWirkungsorientierung.Children)
                    {

                        string strUntergliederung = "";
                        string strWirkungsziel = "";
                        string strMassnahme = "";

                        DocxBodyElements.GetQuestion(ang, "Untergliederung", out strUntergliederung);
                        DocxBodyElements.GetQuestion(ang, "Wirkungsziel", out strWirkungsziel);
                        DocxBodyElements.GetQuestion(ang, "Massnahme", out strMassnahme);

                        if (strUntergliederung != "" || strWirkungsziel != "")
                        {
                            br = 1;

                            if (strUntergliederung != "Kein Beitrag" && strWirkungsziel != "Kein Beitrag")
                            {
                                ba = 1;
                                string strFinanzJahr = model.ProfilDesVorhabens.LaufendesFinanzjahr.ToString();

                                if (strMassnahme != "" && strMassnahme != "Kein Beitrag")
                                {
                                    wirkungssätze.Add("Das Vorhaben trägt zur Maßnahme \"" + strMassnahme + "\" für das Wirkungsziel \"" + strWirkungsziel + "\" der Untergliederung " + strUntergliederung + " im Bundesvoranschlag des Jahres " + strFinanzJahr + " bei.");
                                }
                                else
                                {
                                    wirkungssätze.Add("Das Vorhaben trägt dem Wirkungsziel \"" + strWirkungsziel + "\" der Untergliederung " + strUntergliederung + " im Bundesvoranschlag des Jahres " + strFinanzJahr + " bei.");
                                }
                            }
                        }
                    }
                    // As in the full layout, the "kein direkter Beitrag" sentence is added only
                    // when some entry had data and none of them produced a contribution sentence.
                    if (br > 0 && ba == 0)
                    {
                        wirkungssätze.Add("Das Vorhaben hat keinen direkten Beitrag zu einem Wirkungsziel.");
                    }
                }
            }

            if (wirkungssätze.Count > 0)
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Beitrag zu Wirkungsziel oder Maßnahme im Bundesvoranschlag"));
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                foreach (string s in wirkungssätze)
                {
                    result[0].Add(DocxBodyElements.ErlText(s));
                }
            }
            #region Vorblatt
           
            

            // Here the shared elements are appended for every light document, after the
            // contribution sentences, and the list is then emptied so a later render starts
            // without them.
            if (Vorblatt.VorblattData != null)
            {


                if (Vorblatt.VorblattData.Count > 0)
                {


                    foreach (OpenXmlElement ele in Vorblatt.VorblattData)
                    {
                        result[0].Add(ele);
                    }
                }
                Vorblatt.VorblattData.RemoveAll(x => true);
            }

            #endregion Vorblatt
            #region ANMERKUNGEN-AUSWIRKUNGEN

            // The remarks subsection uses the lower heading style 82ErlUeberschrL and is written
            // for every kind, including §58.
            if (DocxBodyElements.GetQuestion(model.WfaLight, "AnmerkungenAuswirkungen", out strT))
            {
                result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                result[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Anmerkungen zu sonstigen, nicht wesentlichen Auswirkungen:"));
                result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
            }

            #endregion ANMERKUNGEN-AUSWIRKUNGEN

            // The §58 kind ends after the remarks. Every other kind, including the calculator
            // kinds, may still get the three closing items if their questions return true.
            if (model.ProfilDesVorhabens.Vorhabensart != "Vorhaben gemäß § 58 Abs. 2 BHG 2013")
            {

                #region RECHTSVORSCHRIFTEN-EU

                if (DocxBodyElements.GetQuestion(model.WfaLight, "RechtsvorschriftenEU", out strT))
                {
                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Verhältnis zu den Rechtsvorschriften der Europäischen Union"));
                    result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
                }
                #endregion RECHTSVORSCHRIFTEN-EU
                #region NORMERZEUGUNGSVERFAHREN

                if (DocxBodyElements.GetQuestion(model.WfaLight, "Normerzeugungsverfahren", out strT))
                {

                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Besonderheiten des Normerzeugungsverfahrens"));
                    result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
                }
                #endregion NORMERZEUGUNGSVERFAHREN
                #region DATENSCHUTZ-FOLGENABSCHAETZUNG

                if (DocxBodyElements.GetQuestion(model.WfaLight, "DatenschutzFolgenabschaetzung", out strT))
                {
                    result[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    result[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Datenschutz-Folgenabschätzung gem. Art 35 EU-Datenschutz-Grundverordnung"));
                    result[0].Add(DocxBodyElements.ErlText(strT.Trim()));
                }
                #endregion DATENSCHUTZ-FOLGENABSCHAETZUNG
            }



            #endregion new

            // Returns the same one-element array shape as GetDocumentParts, so callers can handle
            // both layouts the same way.
            return result;
        }
    }
}
