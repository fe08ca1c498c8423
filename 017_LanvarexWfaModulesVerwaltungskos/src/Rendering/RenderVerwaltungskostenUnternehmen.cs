/*
 * Turns the questionnaire answers on administrative costs for businesses into WordprocessingML
 * elements for the result document. GetDocumentParts reads the materiality answer and picks one of
 * three layouts: nothing, a short statement with an explanation, or a summary table of the
 * information obligations followed by a detailed part. For that detailed part,
 * InformationsverpflichtungDetail is called once per obligation. It adds a parameter table and
 * explanatory sentences, and for each business grouping a cost table plus a small calculation
 * table written as raw table XML. Static helpers read trimmed answers and format numbers with the
 * current culture, and no state is shared between calls.
 */
namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Rendering
{
    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.RenderDocx;
    using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Wordprocessing;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using Modules.VerwaltungskostenUnternehmen.Models;
    using Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

    /// <summary>
    /// Nutzerdefinierte Rendering-Routinen
    /// </summary>
    internal class RenderVerwaltungskostenUnternehmen
    {
        /// <summary>
        /// Frage aus dem Fragebogen holen
        /// </summary>
        /// <param name="element">Fragenkomplex</param>
        /// <param name="ID">ID der Frage</param>
        /// <returns></returns>
        private static string GetQuestion(IParentElement element, string ID)
        {
            // Collapses both a missing question and a question without a value to the empty
            // string, so callers can compare the result with "" instead of testing for null. A
            // present value comes back trimmed, e.g. "  Art. 3 " becomes "Art. 3".
            IQuestion question = element.GetQuestion(ID);

            if (question == null)
            {
                return "";
            }
            else
            {
                if (question.Value != null)
                {
                    return question.Value.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Null-tolerant wrapper around DocxBodyElements.XMLConv: a null object yields the empty
        /// string, and anything else is converted with ToString, trimmed and handed to XMLConv.
        /// </summary>
        private static string XMLConf(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            else
            {
                return DocxBodyElements.XMLConv(obj.ToString().Trim());
            }
        }

        /// <summary>
        /// Objekt zu currency vorbereiten
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ObjToCurrency(object input)
        {
            // Parses the object's string form as a double and formats it with the "n" format of
            // the current culture, which groups thousands and keeps two decimals. An empty string
            // skips formatting and yields the fixed text "0,00". Parsing also follows the current
            // culture, so the input must be written the way that culture expects, otherwise
            // double.Parse throws a FormatException.
            double value;
            string Result = "";
            if (input.ToString() != "")
            {
                value = double.Parse(input.ToString());
                Result += string.Format("{0:n}", value);
                return Result;
            }
            else
            {
                return "0,00";
            }
        }

        /// <summary>
        /// Rounds to a whole number, with halves going away from zero, then formats it like
        /// ObjToCurrency. When the formatted text contains a comma, its last three characters are
        /// cut off; in a culture that writes a decimal comma these are the separator and the two
        /// decimals. Example in such a culture: 1234.5 rounds to 1235, formats as "1.235,00" and is
        /// returned as "1.235". Empty input gives "0".
        /// </summary>
        private static string ObjToInteger(object input)
        {
            if (input.ToString() != "")
            {
                string result;
                double value = double.Parse(input.ToString());
                value = Math.Round(value, MidpointRounding.AwayFromZero);
                result = string.Format("{0:n}", value);
                if (result.Contains(","))
                {
                    result = result.Substring(0, result.Length - 3);
                }
                return result;
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Modelspezifische Renderingroutine.
        /// </summary>
        /// <param name="Category">Ausgewählter Rendering-Typ</param>
        /// <param name="UnternehmerModel">DataContext-Modell</param>
        /// <returns>Abschnitte des Ergebnisdokuments</returns>
        public static List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category, VerwaltungskostenUnternehmenModel UnternehmerModel)
        {
            // Builds the result as an array of element lists, one per document section, and the
            // materiality answer decides how many there are. Element 0 holds the summary text.
            // Element 1 exists only for significant effects, carries the detailed calculation and
            // stays null when there are no obligation subpages, so callers must allow a null
            // entry.
            List<OpenXmlElement>[] TheParts = null;

            //Wesentlichkeitskriterium beachten
            string wesKrit = GetQuestion(UnternehmerModel.Auswirkungen, "Auswirkungen_Wes");
            // An empty answer is handled like the not-affected option: one section with an empty
            // list, so nothing is rendered for this module.
            if (wesKrit == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.NichtBetroffen] || wesKrit == "") // keine Angabe
            {
                TheParts = new List<OpenXmlElement>[1];
                TheParts[0] = new List<OpenXmlElement>();
            }
            else if (wesKrit == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.KeineWesentlichenAuswirkungen])
            {
                // Without significant effects there is still one section, but it is filled only
                // when an explanation text was entered; otherwise the list stays empty.
                TheParts = new List<OpenXmlElement>[1];
                TheParts[0] = new List<OpenXmlElement>();

                // Reads Auswirkungen_Txt directly rather than through GetQuestion, so here the
                // question and its value must exist. A null at either step would throw instead of
                // counting as empty.
                if (((ParentElement)UnternehmerModel.Auswirkungen).GetQuestion("Auswirkungen_Txt").Value.Trim() != "")
                {
                    // Seven elements are added in this order: heading, spacer, fixed statement,
                    // spacer, the "Erläuterung:" label, the explanation and a closing spacer.
                    // Because this is more than one, the cleanup at the end of the method leaves
                    // this part untouched.
                    TheParts[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Verwaltungskosten für Unternehmen"));
                    TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    TheParts[0].Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Verwaltungslasten für Unternehmen."));
                    TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    TheParts[0].Add(DocxBodyElements.ErlText("Erläuterung:"));
                    TheParts[0].Add(DocxBodyElements.ErlText(((ParentElement)UnternehmerModel.Auswirkungen).GetQuestion("Auswirkungen_Txt").Value.Trim()));
                    TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
            else if (wesKrit == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen])
            {
                // Significant effects produce two sections. The second starts as null and is only
                // created when there are obligation subpages to detail.
                TheParts = new List<OpenXmlElement>[2];
                TheParts[0] = new List<OpenXmlElement>();
                TheParts[1] = null;

                #region "Grundsatzparagraph"

                // The heading is added unconditionally; if nothing else ends up in part 0, the
                // final cleanup removes it again.
                TheParts[0].Add(
                    DocxBodyElements.WFAParagraph(
                        "82ErlUeberschrL",
                        "Auswirkungen auf die Verwaltungskosten für Unternehmen"
                    )
                );

                #endregion

                #region "Berechnung und Detailparagraph"

                #region "Berechnung"

                // ivps holds the information obligations. Its SubPages are iterated as
                // Informationsverpflichtung items both for the overview table and for the detail
                // section.
                Informationsverpflichtungen Informationsverpflichtungen = UnternehmerModel.ivps;

                #region "Verwaltungslasten Übersichtstabelle"

                // The overview table is gated on AnzahlIVPs, while the detail section further down
                // is gated on SubPages.Count(), so each check decides only its own block.
                if (Informationsverpflichtungen.AnzahlIVPs > 0)
                {
                    TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    #region "Tabelle der IVPs und Gesamtlasten"

                    // Widths for the four overview columns, 675 + 3 × 2693 = 8754 in total,
                    // matched by position with the four titles below.
                    int[] textwidths = { 675, 2693, 2693, 2693 };
                    string[] coltitles = { "IVP", "Kurzbezeichnung", "Fundstelle", "°Be-Entlastung (in Tsd. €)" };

                    // Spalten-/Zeilenvorbereitung
                    DataTable mytable = new DataTable();
                    // Columns are named "0" to "3" and typed as string, so every cell receives
                    // preformatted text, and SimpleTable gets the header texts separately through
                    // coltitles.
                    for (int i = 0; i < 4; i++)
                    {
                        mytable.Columns.Add(i.ToString(), typeof(string));
                    }
                    foreach (Informationsverpflichtung itm in Informationsverpflichtungen.SubPages)
                    {
                        DataRow row = mytable.NewRow();
                        // The load is round-tripped through its string form with the current
                        // culture before parsing, so its ToString output must parse back as a
                        // double.
                        double newvalue = Double.Parse(itm.VerwaltungslastenIVP.ToString());

                        row[0] = itm.Number.ToString();
                        row[1] = itm.Bezeichnung;
                        // An obligation without a Fundstelle answer gets an empty cell through
                        // GetQuestion rather than a null.
                        row[2] = GetQuestion(itm, "Fundstelle");
                        // The column is in thousands of euros, so the load is divided by 1000 and
                        // rounded to a whole number. For example, 2500 € gives 2.5, rounded away
                        // from zero to 3 and shown as "3"; 400 € gives 0.4 and shows "0".
                        row[3] = (ObjToInteger(newvalue / 1000));
                        mytable.Rows.Add(row);
                    }
                    // Appended right after the spacer, so the overview table sits directly under
                    // the heading and before any free text.
                    TheParts[0].Add(DocxBodyElements.SimpleTable(textwidths,
                                           coltitles,
                                           mytable,
                                           null,
                                           "61bTabTextZentriert"));

                    #endregion
                }

                #endregion

                #region "RE-Text"
                // Free text for the result document is read straight from the ivps page, so the
                // question Erlaeuterung_Ergebnisdokument_Txt must exist with a non-null value.
                // Only non-empty text is added, preceded by a spacer.
                string txt = ((ParentElement)UnternehmerModel.ivps).GetQuestion("Erlaeuterung_Ergebnisdokument_Txt").Value.Trim();
                if (txt != "")
                {
                    TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    TheParts[0].Add(DocxBodyElements.ErlText(txt));
                }
                #endregion

                #region "Detaillierte Darstellung"

                // The detail section is created here on demand; with no subpages TheParts[1]
                // remains null.
                if (Informationsverpflichtungen.SubPages.Count() > 0)
                {
                    // ivpcounter numbers the obligations from 1 in iteration order and becomes the
                    // number in each detail table's first header.
                    int ivpcounter = 0;
                    TheParts[1] = new List<OpenXmlElement>();

                    TheParts[1].Add(DocxBodyElements.WFAParagraph(
                                "81ErlUeberschrZ",
                                "Detaillierte Darstellung der Berechnung der Verwaltungskosten für Unternehmen"
                    ));

                    foreach (Informationsverpflichtung itm in Informationsverpflichtungen.SubPages)
                    {
                        // Besides adding the detail block to part 1, each obligation appends one
                        // spacer to part 0, so part 0 grows by one element per obligation.
                        ivpcounter++;
                        // Tabelle und Freitexte in jeder IVP extra beim Ersteller erstellen
                        TheParts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        TheParts[1].AddRange(InformationsverpflichtungDetail(itm, ivpcounter));
                    }
                }

                #endregion

                #endregion

                #endregion
            }

            // Entferne leere Parts

            if (TheParts[0].Count() == 1) { TheParts[0].Clear(); }
            // The preceding check clears part 0 when it holds exactly one element. That happens
            // when only the heading was added: no overview table, no free text and no subpages.
            // For example, significant effects with zero obligations and no text leave just the
            // heading, which is removed, giving an empty part 0 and a null part 1.
            return TheParts;
        }

        /// <summary>
        /// Builds the detailed block for one information obligation, numbered by the caller. The
        /// block starts with a spacer and a one-row parameter table, followed by the explanatory
        /// sentences. Then, for each grouping subpage, it adds a cost table, an optional
        /// calculation table and an optional calculation explanation, each preceded by a spacer.
        /// Explanatory sentences are first collected in erlPart so they can be placed after the
        /// table as one group.
        /// </summary>
        private static List<OpenXmlElement> InformationsverpflichtungDetail(
            Informationsverpflichtung ivp,
            int number
        )
        {
            StringBuilder sb = new StringBuilder();
            List<OpenXmlElement> descriptionPart = new List<OpenXmlElement>();
            List<OpenXmlElement> erlPart = new List<OpenXmlElement>();
            // The leading spacer separates this obligation's block from the heading or from the
            // previous obligation's block in part 1.
            descriptionPart.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            // Tabelle der wichtigsten Parameter für jede IVP

            int[] textwidths = { 3211, 1143, 1143, 1000, 2143 };
            // The first header carries the obligation's running number, e.g.
            // "Informationsverpflichtung 2" for the second one.
            string[] coltitles = { "Informationsverpflichtung " + number.ToString(), "Fundstelle", "Art", "Ursprung", "°Verwaltungslasten (in €)" };

            DataTable mytable = new DataTable();
            // Five string columns named "0" to "4". This table always gets exactly one data row
            // describing the obligation.
            for (int i = 0; i < 5; i++)
            {
                mytable.Columns.Add(i.ToString(), typeof(string));
            }

            DataRow row = mytable.NewRow();
            double newvalue = Double.Parse(ivp.VerwaltungslastenIVP.ToString());

            row[0] = ivp.Bezeichnung;
            row[1] = GetQuestion(ivp, "Fundstelle");
            row[2] = GetQuestion(ivp, "Art");
            row[3] = GetQuestion(ivp, "Ursprung");
            // The load is floored before ObjToInteger rounds it, so a positive fraction is dropped
            // rather than rounded up: 1234.9 becomes 1234 and is shown without decimals.
            row[4] = ObjToInteger(Math.Floor(newvalue));
            mytable.Rows.Add(row);

            descriptionPart.Add(DocxBodyElements.SimpleTable(textwidths,
                                                            coltitles,
                                                            mytable,
                                                            null,
                                                            "61TabText"));

            // Vereinfachung
            string txt;

            // txt is reused for every answer read below, so each block reads its own value before
            // testing it. A non-empty Beschreibung becomes the first sentence behind a fixed
            // lead-in.
            txt = GetQuestion(ivp, "Beschreibung");
            if (txt.Trim() != "")
            {
                erlPart.Add(DocxBodyElements.ErlText("Begründung für die Schaffung/Änderung der Informationsverpflichtung: " + txt));
            }

            // Only the string "true" in any casing selects the electronic branch; anything else,
            // including a missing answer read as "", leads to the non-electronic sentences.
            if (GetQuestion(ivp, "Elektronische_Abwicklung_Ent").ToUpper() != "TRUE")
            {
                txt = GetQuestion(ivp, "Meldepflicht_Ent");
                // When the Meldepflicht_Ent answer begins with "keinen", it is appended verbatim
                // to the lead-in sentence. Any other answer, including an empty one, yields the
                // fixed statement that no electronic implementation is planned, optionally
                // followed by Meldepflicht_Txt after a space.
                if (txt.StartsWith("keinen"))
                {
                    erlPart.Add(DocxBodyElements.ErlText("Die Informationsverpflichtungen enthalten " + txt));
                }
                else
                {
                    string value = "Eine elektronische Umsetzung der Informationsverpflichtung ist nicht vorgesehen.";
                    txt = GetQuestion(ivp, "Meldepflicht_Txt");
                    if (txt != "")
                    {
                        value += " " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }
            }
            else
            {
                // The electronic branch always adds three sentences: portal, identification and
                // signature, in that order. Each follows the same pattern. "TRUE" in any casing
                // picks the Ja sentence and its _Txt answer; anything else picks the Nein sentence
                // and the No…_Txt answer. A non-empty answer is appended after ". ".
                txt = GetQuestion(ivp, "Portal_Ent").ToUpper();
                if (txt == "TRUE")
                {
                    string value = "Einbindung des eGovernment-Verfahrens in ein bestehendes Internet-Portal: Ja";
                    txt = GetQuestion(ivp, "Portal_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }
                else
                {
                    string value = "Einbindung des eGovernment-Verfahrens in ein bestehendes Internet-Portal: Nein";
                    txt = GetQuestion(ivp, "NoPortal_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }

                // Identifizierung ja, nein
                txt = GetQuestion(ivp, "Identifizierung_Ent").ToUpper();
                // The Ja and Nein branches read different follow-up questions, Identifizierung_Txt
                // versus NoIdentifizierung_Txt, so each answer only shows with its matching
                // decision.
                if (txt == "TRUE")
                {
                    string value = "Elektronische Identifikation der Antragstellerin/des Antragstellers: Ja";
                    txt = GetQuestion(ivp, "Identifizierung_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }
                else
                {
                    string value = "Elektronische Identifikation der Antragstellerin/des Antragstellers: Nein";
                    txt = GetQuestion(ivp, "NoIdentifizierung_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }

                // Signatur ja, nein
                txt = GetQuestion(ivp, "Signatur_Ent").ToUpper();
                // Same pattern for the signature, using Signatur_Txt or NoSignatur_Txt depending
                // on the decision.
                if (txt == "TRUE")
                {
                    string value = "Elektronisches Signieren durch Antragstellerin/Antragsteller: Ja";
                    txt = GetQuestion(ivp, "Signatur_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }
                else
                {
                    string value = "Elektronisches Signieren durch Antragstellerin/Antragsteller: Nein";
                    txt = GetQuestion(ivp, "NoSignatur_Txt");
                    if (txt != "")
                    {
                        value += ". " + txt;
                    }
                    erlPart.Add(DocxBodyElements.ErlText(value));
                }
            }

            // Nur hinzufügen wenn es einen Erläuterungstext gibt
            if (erlPart.Count() > 0)
            {
                // The explanations follow the parameter table, with one spacer between the table
                // and the first sentence.
                descriptionPart.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                descriptionPart.AddRange(erlPart);
            }

            // unternehmensgruppeCounter numbers the groupings from 1 within this obligation and
            // restarts with the next obligation, because it is local to this call.
            if (ivp.SubPages.Count > 0)
            {
                int unternehmensgruppeCounter = 0;
                foreach (Gruppierung itmGruppierung in ivp.SubPages)
                {
                    unternehmensgruppeCounter += 1;
                    Gruppierung gruppierung = (Gruppierung)itmGruppierung;
                    descriptionPart.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                    // The seven widths sum to 8636. The first column holds the activity label, and
                    // the other six hold the values set in the row built below.
                    textwidths = new int[7] { 2800, 1053, 1053, 850, 720, 1008, 1152 };
                    // The first header embeds the grouping's running number and its
                    // Bezeichnung_Txt answer passed through XMLConv, e.g. "Unternehmensgruppierung
                    // 1: " followed by the converted name.
                    coltitles = new string[7] { "Unternehmensgruppierung " + unternehmensgruppeCounter.ToString() + ": " + DocxBodyElements.XMLConv(GetQuestion(gruppierung, "Bezeichnung_Txt")), "°Zeit (hh:mm)", "°Gehalt/h in €", "°Externe Kosten", "°Afa", "°Kosten (in €)", "°Lasten (in €)", };
                    // textwidths, coltitles and mytable are reassigned for every grouping, so no
                    // rows carry over from the parameter table or from an earlier grouping.
                    mytable = new DataTable();
                    for (int i = 0; i < 7; i++)
                    {
                        mytable.Columns.Add(i.ToString(), typeof(string));
                    }

                    // The cost table is added whenever the answer list is non-empty. This holds
                    // even if the filter below skips every answer, in which case the table has no
                    // data rows.
                    if (gruppierung.verwaltungskostenTable.Answer.Count > 0)
                    {
                        int takCounter = 0;
                        foreach (Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire.VerwaltungskostenAnswer answer in gruppierung.verwaltungskostenTable.Answer)
                        {
                            // An answer is shown only if it has a salary group, a time entry whose
                            // text is neither empty nor "00:00", or non-zero external or
                            // acquisition costs. Skipped answers do not advance takCounter, so the
                            // activity numbers stay consecutive.
                            bool anzeigen = false;

                            if (answer.Gehaltsgruppe != null)
                                anzeigen = true;

                            if (answer.Zeitaufwand.ToString().Trim() != "" && answer.Zeitaufwand.ToString().Trim() != "00:00")
                                anzeigen = true;

                            if (answer.ExterneKosten != 0)
                                anzeigen = true;

                            if (answer.Anschaffungskosten != 0)
                                anzeigen = true;

                            if (anzeigen)
                            {
                                takCounter = takCounter + 1;

                                row = mytable.NewRow();
                                // Activities are labelled with their running number and the
                                // Taetigkeit text, e.g. "Verwaltungstätigkeit 2: " followed by
                                // that text.
                                row[0] = "Verwaltungstätigkeit " + takCounter.ToString() + ": " + answer.Taetigkeit;

                                // The time text goes through NoBreakHyphonZeit before it is placed
                                // in the cell.
                                row[1] = DocxBodyElements.NoBreakHyphonZeit(answer.Zeitaufwand.ToString());

                                // Without a salary group the salary cell stays empty and the
                                // hourly rate counts as 0, so the time then adds nothing to the
                                // costs.
                                string gehaltBer = "";
                                double gehaltBerDbl = 0;
                                if (answer.Gehaltsgruppe != null)
                                {
                                    // The displayed rate uses DocxBodyElements.ObjToInteger with
                                    // false as its second argument. The calculation uses the
                                    // unformatted Stundensatz converted to double.
                                    gehaltBer = DocxBodyElements.ObjToInteger(answer.Stundensatz, false);
                                    gehaltBerDbl = Convert.ToDouble(answer.Stundensatz);
                                }

                                //Gehalt
                                row[2] = gehaltBer;

                                //Externe Kosten
                                row[3] = ObjToCurrency(answer.ExterneKosten);

                                //Afa
                                row[4] = ObjToInteger(answer.Anschaffungskosten);

                                //Kosten=Zeit*Gehaltprostunde + externe Kosten + AfA
                                double kost = gehaltBerDbl * answer.Zeitaufwand.TotalHours + Convert.ToDouble(answer.ExterneKosten) + Convert.ToDouble(answer.Anschaffungskosten);
                                // Example: a rate of 40, a time of 1:30 (TotalHours 1.5), external
                                // costs of 10 and Afa of 5 give 40 × 1.5 + 10 + 5 = 75, shown as
                                // "75".
                                row[5] = ObjToInteger(kost);

                                //Lasten=Kosten - SowiesoKostenAnteil
                                kost = kost * (100 - Convert.ToDouble(gruppierung.verwaltungskostenSummary.SowiesoKostenAnteil)) / 100;
                                // With a SowiesoKostenAnteil of 20, the 75 from above becomes 75 ×
                                // (100 − 20) / 100 = 60. A share of 0 leaves the costs unchanged,
                                // and 100 reduces them to 0. The share comes from the grouping's
                                // summary, so it is the same for every row of this table.
                                row[6] = ObjToInteger(kost);

                                mytable.Rows.Add(row);
                            }
                        }
                        descriptionPart.Add(DocxBodyElements.SimpleTable(textwidths,
                                                    coltitles,
                                                    mytable,
                                                    null,
                                                    "61TabText"));
                    }
                    // Decides whether to add the small calculation table. The Berechnungsart
                    // answer chooses between a case-count layout and a layout with company count
                    // and frequency. A non-zero Sowieso share forces the table in both layouts.
                    bool anzeigeBerechnungstabelle = false;

                    // A method whose value starts with "Fallzahl" uses the yearly case count;
                    // every other value uses company count and yearly frequency. The same prefix
                    // test is repeated when the rows are written, so both places must stay in
                    // step.
                    if (!gruppierung.Berechnungsart.Value.StartsWith("Fallzahl"))
                    {
                        // Either a non-zero company count or a frequency answer that is non-empty
                        // and not the text "0" is enough. The nested checks rule out a missing
                        // question, a null value and an empty answer before the comparison.
                        if (gruppierung.Unternehmenszahl != 0)
                        {
                            anzeigeBerechnungstabelle = true;
                        }

                        if (gruppierung.GetQuestion("Frequenz_pro_Jahr") != null)
                        {
                            if (gruppierung.GetQuestion("Frequenz_pro_Jahr").Value != null)
                            {
                                if (gruppierung.GetQuestion("Frequenz_pro_Jahr").Value.Trim() != "")
                                {
                                    if (gruppierung.GetQuestion("Frequenz_pro_Jahr").Value.Trim() != "0")
                                    {
                                        anzeigeBerechnungstabelle = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the case-count layout only Fallzahl_pro_Jahr counts, with the same
                        // missing, null, empty and "0" checks as for the frequency.
                        if (gruppierung.GetQuestion("Fallzahl_pro_Jahr") != null)
                        {
                            if (gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value != null)
                            {
                                if (gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value.Trim() != "")
                                {
                                    if (gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value.Trim() != "0")
                                    {
                                        anzeigeBerechnungstabelle = true;
                                    }
                                }
                            }
                        }
                    }

                    if (gruppierung.verwaltungskostenSummary.SowiesoKostenAnteil != 0)
                    {
                        anzeigeBerechnungstabelle = true;
                    }

                    if (anzeigeBerechnungstabelle)
                    {
                        // The calculation table is written as raw WordprocessingML text:
                        // properties, a two-column grid and then the rows. The string is assigned
                        // as the Table's InnerXml further down, so every appended fragment must
                        // keep the element nesting balanced.
                        sb = new StringBuilder();

                        sb.Append("            <w:tblPr>");
                        // The table width of 3900 equals the grid columns 2836 + 1064, and the
                        // cell widths of 2835 and 1063 used in the rows stay within them.
                        sb.Append("                <w:tblW w:w=\"3900\" w:type=\"dxa\" />");
                        sb.Append("                <w:tblLayout w:type=\"fixed\" />");
                        sb.Append("                <w:tblCellMar>");
                        sb.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
                        sb.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
                        sb.Append("                </w:tblCellMar>");
                        sb.Append("                <w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\" />");
                        sb.Append("            </w:tblPr>");
                        sb.Append("            <w:tblGrid>");
                        sb.Append("                <w:gridCol w:w=\"2836\" />");
                        sb.Append("                <w:gridCol w:w=\"1064\" />");
                        sb.Append("            </w:tblGrid>");

                        // Same prefix test as above. This branch writes two rows,
                        // Unternehmensanzahl and Frequenz; the else branch writes a single
                        // Fallzahl row.
                        if (!gruppierung.Berechnungsart.Value.StartsWith("Fallzahl"))
                        {
                            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                            sb.Append("                <w:trPr>");
                            sb.Append("                    <w:trHeight w:val=\"284\" />");
                            sb.Append("                </w:trPr>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"2835\" w:type=\"dxa\" />");
                            sb.Append("                        <w:noWrap />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            sb.Append("                            <w:t xml:space=\"preserve\">Unternehmensanzahl</w:t>");
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"1063\" w:type=\"dxa\" />");
                            sb.Append("                        <w:noWrap />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            // The company count is inserted as text produced by ObjToInteger, so
                            // it is rounded to a whole number.
                            sb.Append("                            <w:t>" + ObjToInteger(gruppierung.Unternehmenszahl) + "</w:t>");
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("            </w:tr>");
                            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                            sb.Append("                <w:trPr>");
                            sb.Append("                    <w:trHeight w:val=\"284\" />");
                            sb.Append("                </w:trPr>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"2835\" w:type=\"dxa\" />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            sb.Append("                            <w:t xml:space=\"preserve\">Frequenz</w:t>");
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"1063\" w:type=\"dxa\" />");
                            sb.Append("                        <w:noWrap />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            // The frequency cell gets a text element only when the answer exists
                            // and is non-empty; otherwise the run stays empty and the cell shows
                            // nothing. The value is parsed with the current culture and written
                            // back with double's default ToString, so it is not rounded. For
                            // example, "12,50" in a comma-decimal culture is shown as 12,5.
                            if (gruppierung.GetQuestion("Frequenz_pro_Jahr") != null)
                            {
                                if (gruppierung.GetQuestion("Frequenz_pro_Jahr").Value != null)
                                {
                                    if (gruppierung.GetQuestion("Frequenz_pro_Jahr").Value.Trim() != "")
                                    {
                                        sb.Append("                            <w:t>" + double.Parse(gruppierung.GetQuestion("Frequenz_pro_Jahr").Value).ToString() + "</w:t>");
                                    }
                                }
                            }
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("            </w:tr>");
                        }
                        else
                        {
                            sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                            sb.Append("                <w:trPr>");
                            sb.Append("                    <w:trHeight w:val=\"284\" />");
                            sb.Append("                </w:trPr>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"2835\" w:type=\"dxa\" />");
                            sb.Append("                        <w:noWrap />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            sb.Append("                            <w:t xml:space=\"preserve\">Fallzahl</w:t>");
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("                <w:tc>");
                            sb.Append("                    <w:tcPr>");
                            sb.Append("                        <w:tcW w:w=\"1063\" w:type=\"dxa\" />");
                            sb.Append("                        <w:noWrap />");
                            sb.Append("                        <w:hideMark />");
                            sb.Append("                    </w:tcPr>");
                            sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                            sb.Append("                        <w:pPr>");
                            sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                            sb.Append("                        </w:pPr>");
                            sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                            if (gruppierung.GetQuestion("Fallzahl_pro_Jahr") != null)
                            {
                                if (gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value != null)
                                {
                                    if (gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value.Trim() != "")
                                    {
                                        // The case count passes the same existence checks as the
                                        // frequency, but is shown through ObjToInteger, so a
                                        // fractional count is rounded to a whole number.
                                        sb.Append("                            <w:t>" + ObjToInteger(gruppierung.GetQuestion("Fallzahl_pro_Jahr").Value) + "</w:t>");
                                    }
                                }
                            }
                            sb.Append("                        </w:r>");
                            sb.Append("                    </w:p>");
                            sb.Append("                </w:tc>");
                            sb.Append("            </w:tr>");
                        }

                        // The Sowieso row closes the table in both layouts, even when the share is
                        // 0, because the table may have been triggered by a count or frequency
                        // alone.
                        sb.Append("            <w:tr w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidTr=\"00B316C4\">");
                        sb.Append("                <w:trPr>");
                        sb.Append("                    <w:trHeight w:val=\"284\" />");
                        sb.Append("                </w:trPr>");
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"2835\" w:type=\"dxa\" />");
                        sb.Append("                        <w:hideMark />");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                        sb.Append("                            <w:t>Sowieso-Kosten in %</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"1063\" w:type=\"dxa\" />");
                        sb.Append("                        <w:hideMark />");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"00B316C4\" w:rsidRPr=\"00030A04\" w:rsidRDefault=\"00B316C4\">");
                        sb.Append("                        <w:pPr>");
                        sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00030A04\">");
                        sb.Append("                            <w:t>" + ObjToInteger(gruppierung.verwaltungskostenSummary.SowiesoKostenAnteil) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                        sb.Append("            </w:tr>");

                        Table ttable = new Table();
                        // The assembled string becomes the Table's inner XML. The table is then
                        // appended after a spacer, following the cost table of the same grouping.
                        ttable.InnerXml = sb.ToString();
                        descriptionPart.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        descriptionPart.Add(ttable);
                    }

                    // The calculation explanation is read directly from the grouping page, guarded
                    // against a missing question, a null value and empty text. When present it
                    // adds a spacer, a fixed lead-in paragraph and the trimmed text as its own
                    // paragraph.
                    var kALErl = ((ParentElement)gruppierung).GetQuestion("KalkulationsErlaeuterung_Txt");
                    if (kALErl != null)
                    {
                        if (kALErl.Value != null)
                        {
                            if (kALErl.Value.Trim() != "")
                            {
                                descriptionPart.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                                descriptionPart.Add(DocxBodyElements.ErlText("Erläuterung der Kalkulation und der getroffenen Annahmen: "));
                                descriptionPart.Add(DocxBodyElements.ErlText(kALErl.Value.Trim()));
                            }
                        }
                    }
                }
            }
            // The list always begins with the leading spacer and the parameter table, so it is
            // never empty; GetDocumentParts appends it whole to part 1.
            return descriptionPart;
        }
    }
}
