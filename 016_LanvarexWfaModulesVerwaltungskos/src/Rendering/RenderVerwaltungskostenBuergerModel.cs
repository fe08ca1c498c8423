/*
 * Turns a VerwaltungskostenBuergerModel into lists of Open XML Word body elements for the section
 * headed "Auswirkungen auf die Verwaltungskosten für Bürger/innen". GetDocumentParts reads the
 * Auswirkungen_Wes answer and picks one of three layouts. In the layout for significant impacts it
 * writes a heading, a summary table and an explanation into the first list. It also fills a second
 * list with a detailed section, calling InformationsverpflichtungDetail once per obligation with a
 * running number. The detail method builds a table for each obligation, paragraphs on electronic
 * handling, and a table for each person group with per-activity rows. Small helpers read trimmed
 * answers by ID and format numbers with the current culture's "n" format.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;
using System;
using System.Text;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Rendering
{
    /// <summary>
    /// Holds only static members and keeps no state, so each call to GetDocumentParts builds its
    /// element lists from the model passed in.
    /// </summary>
    internal class RenderVerwaltungskostenBuergerModel
    {
        /// <summary>
        /// Reads an answer and always returns a string, never null: a missing question or a null
        /// value both give "". Otherwise the value comes back trimmed, so callers can test for ""
        /// to mean "not answered".
        /// </summary>
        static private string GetQuestion(IParentElement element, string ID)
        {
            IQuestion q = element.GetQuestion(ID);
            if (q == null)
            {
                return "";
            }
            if (q.Value != null)
            {
                return q.Value.Trim();
            }
            return "";
        }

        static private string XMLConf(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return DocxBodyElements.XMLConv(obj.ToString().Trim());
        }

        /// <summary>
        /// Parses the input's string form as a double and formats it with "{0:n}", which uses the
        /// current culture and two decimals. For example, 1234.5 gives "1.234,50" under de-DE. An
        /// empty string gives the fixed literal "0,00". The input must not be null, because
        /// ToString is called on it before any check, and text that does not parse throws a
        /// FormatException.
        /// </summary>
        static public string ObjToCurrency(object input)
        {
            double cur;
            string output = "";
            if (input.ToString() != "")
            {
                cur = double.Parse(input.ToString());
                output += string.Format("{0:n}", cur);
                return output;
            }
            else
            {
                return "0,00";
            }
        }

        /// <summary>
        /// Rounds to a whole number, with halves away from zero, and formats it with the culture's
        /// "n" pattern. For example, 2.5 becomes 3 and then "3,00" under de-DE, and 1234.4 becomes
        /// "1.234,00". Like ObjToCurrency, it needs a non-null input and gives "0" for an empty
        /// string.
        /// </summary>
        static private string ObjToInteger(object input)
        {
            if (input.ToString() != "")
            {
                string output;
                double num = double.Parse(input.ToString());
                num = Math.Round(num, MidpointRounding.AwayFromZero);
                output = string.Format("{0:n}", num);
                // "n" always adds two decimals after the separator, so cutting the last three
                // characters removes ",00": "1.234,00" becomes "1.234". The cut happens only when
                // the output contains a comma.
                if (output.Contains(","))
                {
                    output = output.Substring(0, output.Length - 3);
                }
                return output;
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Returns an array of element lists that the caller places in the document. Index 0 holds
        /// the summary text. Index 1 exists only when impacts are significant, and it is null
        /// unless the model has obligation subpages. Which branch runs depends on the exact option
        /// text returned for Auswirkungen_Wes, compared against
        /// WesentlichkeitsKriterium.OptionTypeText.
        /// </summary>
        static public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category, VerwaltungskostenBuergerModel UnternehmerModel)
        {
            List<OpenXmlElement>[] doc = null;
            // GetQuestion returns a trimmed value or "", so an unanswered question lands in the
            // first branch together with "not affected".
            string checkko = GetQuestion(UnternehmerModel.Auswirkungen, "Auswirkungen_Wes");

            if (checkko == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.NichtBetroffen] || checkko == "")
            {
                // Not affected or unanswered: a single empty list, so nothing is rendered for this
                // section.
                doc = new List<OpenXmlElement>[1];
                doc[0] = new List<OpenXmlElement>();
            }
            else if (checkko == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.KeineWesentlichenAuswirkungen])
            {
                doc = new List<OpenXmlElement>[1];
                doc[0] = new List<OpenXmlElement>();
                // No significant impacts: the heading, the fixed statement and the explanation are
                // written only when an explanation text was entered. Otherwise doc[0] stays empty.
                if (UnternehmerModel.Auswirkungen.GetQuestion("Auswirkungen_Txt").Value.Trim() != "")
                {
                    doc[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Verwaltungskosten für Bürger/innen"));
                    doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    doc[0].Add(DocxBodyElements.ErlText("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Verwaltungslasten für Bürger/innen."));
                    doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    doc[0].Add(DocxBodyElements.ErlText("Erläuterung:"));
                    doc[0].Add(DocxBodyElements.ErlText(UnternehmerModel.Auswirkungen.GetQuestion("Auswirkungen_Txt").Value.Trim()));
                    doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }

            }
            else if (checkko == WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen])
            {
                // Significant impacts use two slots: doc[0] for the summary and doc[1] for the
                // detailed calculation. doc[1] stays null until at least one obligation subpage is
                // found below.
                doc = new List<OpenXmlElement>[2];
                doc[0] = new List<OpenXmlElement>();
                doc[1] = null;

                doc[0].Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Verwaltungskosten für Bürger/innen"));
                Informationsverpflichtungen uivps = UnternehmerModel.ivps;

                // The summary table is built only when AnzahlIVPs is positive. The rows themselves
                // come from SubPages, so both must agree for the table to match the detail
                // section.
                if (uivps.AnzahlIVPs > 0)
                {
                    doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    // Column widths for the five summary columns, in the same order as the headers
                    // on the next line.
                    int[] TabelleTabpos = { 668, 2522, 1702, 1560, 2128 };
                    string[] TabelleColumns = { "IVP", "Kurzbezeichnung", "Fundstelle", "°Zeit (in h)", "°Kosten (in Tsd. €)" };
                    // Every column is typed as string because each cell holds text that is already
                    // formatted. The columns are named "0" to "4" and filled by index.
                    DataTable IVPSumTable = new DataTable();
                    for (int i = 0; i < 5; i++)
                    {
                        IVPSumTable.Columns.Add(i.ToString(), typeof(string));
                    }
                    // One row per obligation: its number, its designation, its Fundstelle answer,
                    // its rounded time and its cost in thousands.
                    foreach (Informationsverpflichtung ivp in uivps.SubPages)
                    {
                        DataRow datarow = IVPSumTable.NewRow();
                        datarow[0] = ivp.Number.ToString();
                        datarow[1] = ivp.Bezeichnung;
                        datarow[2] = GetQuestion(ivp, "Fundstelle");
                        // The direct costs are divided by 1000 and rounded before formatting, so
                        // 12499 becomes 12.499, then 12, then "12". A value of 12500 rounds away
                        // from zero to 13.
                        double val = Convert.ToDouble(ivp.DirekteKostenIVP);
                        datarow[4] = ObjToInteger(Math.Round(val / 1000.0, MidpointRounding.AwayFromZero));
                        // The time is rounded to whole hours here, and ObjToInteger rounds again,
                        // which changes nothing for a value that is already whole.
                        datarow[3] = ObjToInteger(Math.Round(ivp.ZeitaufwandIVP, MidpointRounding.AwayFromZero));
                        IVPSumTable.Rows.Add(datarow);
                    }
                    doc[0].Add(DocxBodyElements.SimpleTable(TabelleTabpos, TabelleColumns, IVPSumTable, null, "61bTabTextZentriert"));
                }

                 // The result-document explanation is read directly from the question's Value,
                 // without the null-safe helper, and is added after a spacer only when it is
                 // non-empty.
                 string text = uivps.GetQuestion("Erlaeuterung_Ergebnisdokument_Txt").Value.Trim();
                if (text != "")
                {
                    doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    doc[0].Add(DocxBodyElements.ErlText(text));
                }

                // The detailed section gets its own heading and then one block per obligation.
                // count numbers the obligations from 1 in SubPages order, and that number goes
                // into each detail table's first header.
                if (uivps.SubPages.Count() > 0)
                {
                    int count = 0;
                    doc[1] = new List<OpenXmlElement>();
                    doc[1].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Detaillierte Darstellung der Berechnung der Verwaltungskosten für Bürger/innen"));
                    foreach (Informationsverpflichtung ivp in uivps.SubPages)
                    {
                        count++;
                        // Each obligation also adds one spacer paragraph to doc[0]. As a result,
                        // doc[0] has more than just the heading whenever obligations exist.
                        doc[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        doc[1].AddRange(InformationsverpflichtungDetail(ivp, count));
                    }
                }
            }
            // A list that holds only the section heading, with no table, text or spacers, is
            // emptied so that no heading appears without content. In the significant-impacts case
            // this happens only when there is no table, no explanation and no obligation.
            if (doc[0].Count() == 1)
            { // Only the heading
                doc[0].Clear();
            }
            return doc;
        }

        /// <summary>
        /// Builds the detail block for one obligation. It contains a spacer and a six-column
        /// overview table, then explanatory paragraphs if any apply, then the blocks for its person
        /// groups. number is the obligation's running number from GetDocumentParts and appears in
        /// the table header.
        /// </summary>
        static private List<OpenXmlElement> InformationsverpflichtungDetail(Informationsverpflichtung ivp, int number)
        {
            StringBuilder sb = new StringBuilder();
            List<OpenXmlElement> export = new List<OpenXmlElement>();
            List<OpenXmlElement> other = new List<OpenXmlElement>();
            DataTable ivpdata;
            DataRow datarow;
            double zeit;
            string text;

            // Each obligation block starts with a spacer, so consecutive blocks in doc[1] are
            // separated.
            export.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            // Widths for the six overview columns. The first column is the widest because it
            // carries the obligation's designation.
            int[] TabellenTabpos = { 3211, 1143, 1143, 1000, 1143, 1000 };
            string[] TabellenColumns = { "Informationsverpflichtung " + number.ToString(), "Fundstelle", "Art", "Ursprung", "°Zeit (in h)", "°Kosten (in €)" };
            ivpdata = new DataTable();
            for (int i = 0; i < 6; i++)
            {
                ivpdata.Columns.Add(i.ToString(), typeof(string));
            }
            // The overview table has exactly one data row. Fundstelle, Art and Ursprung come
            // through GetQuestion, so missing answers show as empty cells.
            datarow = ivpdata.NewRow();
            datarow[0] = ivp.Bezeichnung;
            datarow[1] = GetQuestion(ivp, "Fundstelle");
            datarow[2] = GetQuestion(ivp, "Art");
            datarow[3] = GetQuestion(ivp, "Ursprung");
            zeit = ivp.ZeitaufwandIVP;
            // The time is rounded to whole hours. For example, 12.5 gives 13.
            datarow[4] = ObjToInteger(Math.Round(zeit, MidpointRounding.AwayFromZero));
            // Unlike the summary table, the costs here stay in euros and are not divided by 1000.
            // The variable zeit is reused for the cost value.
            zeit = Convert.ToDouble(ivp.DirekteKostenIVP);
            datarow[5] = ObjToInteger(Math.Round(zeit, MidpointRounding.AwayFromZero));
            ivpdata.Rows.Add(datarow);
            export.Add(DocxBodyElements.SimpleTable(TabellenTabpos, TabellenColumns, ivpdata, null, "61TabText"));

            // Paragraphs are first gathered in other, so that a spacer is added only when at least
            // one paragraph exists.
            text = GetQuestion(ivp, "Beschreibung");
            if (text.Trim() != "")
            {
                other.Add(DocxBodyElements.ErlText("Begründung für die Schaffung/Änderung der Informationsverpflichtung: " + text));
            }

            // The yes/no answers are compared after ToUpper, so "true", "True" and "TRUE" all
            // count as yes. A missing answer gives "", which counts as no.
            if (GetQuestion(ivp, "Elektronische_Abwicklung_Ent").ToUpper() != "TRUE")
            {
                text = GetQuestion(ivp, "Meldepflicht_Ent");
                // If the Meldepflicht_Ent answer starts with "keinen", it is used as the end of a
                // sentence that begins "Die Informationsverpflichtungen enthalten". Any other
                // value leads to the fixed "not planned" sentence.
                if (text.StartsWith("keinen"))
                {
                    other.Add(DocxBodyElements.ErlText("Die Informationsverpflichtungen enthalten " + text));
                }
                else
                {
                    // The optional Meldepflicht_Txt is appended after a single space, because the
                    // fixed sentence already ends with a full stop.
                    string ff = "Eine elektronische Umsetzung der Informationsverpflichtung ist nicht vorgesehen.";
                    text = GetQuestion(ivp, "Meldepflicht_Txt");
                    if (text != "")
                    {
                        ff += ' ' + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
            }
            else
            {

                // When electronic handling is chosen, three yes/no questions follow: portal,
                // identification and signature. Each writes a line ending in "Ja" or "Nein". The
                // optional explanation for a yes comes from a *_Txt question, and for a no from a
                // separate No*_Txt question. The explanation is appended after ". ".
                text = GetQuestion(ivp, "Portal_Ent").ToUpper();
                if (text == "TRUE")
                {
                    string ff = "Einbindung des eGovernment-Verfahrens in ein bestehendes Internet-Portal: Ja";
                    text = GetQuestion(ivp, "Portal_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
                else
                {
                    string ff = "Einbindung des eGovernment-Verfahrens in ein bestehendes Internet-Portal: Nein";
                    text = GetQuestion(ivp, "NoPortal_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
                // Electronic identification works the same way as the portal line: yes reads
                // Identifizierung_Txt, and any other answer reads NoIdentifizierung_Txt.
                text = GetQuestion(ivp, "Identifizierung_Ent").ToUpper();
                if (text == "TRUE")
                {
                    string ff = "Elektronische Identifikation der Antragstellerin/des Antragstellers: Ja";
                    text = GetQuestion(ivp, "Identifizierung_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
                else
                {
                    string ff = "Elektronische Identifikation der Antragstellerin/des Antragstellers: Nein";
                    text = GetQuestion(ivp, "NoIdentifizierung_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
                // Electronic signature works the same way: yes reads Signatur_Txt, and any other
                // answer reads NoSignatur_Txt.
                text = GetQuestion(ivp, "Signatur_Ent").ToUpper();
                if (text == "TRUE")
                {
                    string ff = "Elektronisches Signieren durch Antragstellerin/Antragsteller: Ja";
                    text = GetQuestion(ivp, "Signatur_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
                else
                {
                    string ff = "Elektronisches Signieren durch Antragstellerin/Antragsteller: Nein";
                    text = GetQuestion(ivp, "NoSignatur_Txt");
                    if (text != "")
                    {
                        ff += ". " + text;
                    }
                    other.Add(DocxBodyElements.ErlText(ff));
                }
            }
            // Adds the spacer before the gathered paragraphs only when there are any, so an
            // obligation with no explanations adds no empty spacing.
            if (other.Count() > 0)
            {
                export.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                export.AddRange(other);
            }
            // Each subpage of an obligation is treated as a Gruppierung, that is, a person group,
            // and gets a numbered block starting at 1.
            if (ivp.SubPages.Count > 0)
            {
                int count = 0;
                foreach (Gruppierung gr in ivp.SubPages)
                {
                    count++;
                    export.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    int[] TabellenTabpos2 = { 3212, 1143, 1119, 1023, 1132, 1011 };
                    // The header of the first column carries the group number and its
                    // Bezeichnung_Txt, passed through XMLConv. The other headers are fixed.
                    string[] TabellenColumns2 = { "Personengruppe " + count.ToString() + ": " + DocxBodyElements.XMLConv(GetQuestion(gr, "Bezeichnung_Txt")), "Fallzahl", "°Zeit pro Fall (hh:mm)", "°Kosten pro Fall €", "°Zeit (in h)", "°Kosten (in €)" };
                    DataTable gruppdata = new DataTable();
                    for (int i = 0; i < 6; i++)
                    {
                        gruppdata.Columns.Add(i.ToString(), typeof(string));
                    }
                    // A group table is added only when the group has at least one answer row. If
                    // every row is filtered out below, the table still appears, with headers only.
                    if (gr.verwaltungskostenTable.Answer.Count > 0)
                    {
                        int count2 = 0;
                        foreach (VerwaltungskostenAnswer vkaw in gr.verwaltungskostenTable.Answer)
                        {
                            // An activity row is shown only if it has a time other than empty or
                            // "00:00", or a non-zero direct cost. For example, one answer with
                            // 00:00 and 0 € is skipped.
                            bool Teilhaben = false;

                            if (vkaw.Zeitaufwand.ToString().Trim() != "" && vkaw.Zeitaufwand.ToString().Trim() != "00:00")
                            {//Zeit-Werte angegeben
                                Teilhaben = true;
                            }
                            if (vkaw.DirekteKosten != 0.0m)
                            {
                                Teilhaben = true;
                            }
                            if (Teilhaben)
                            {
                                // count2 counts only the rows that are shown, so the activity
                                // numbers run 1, 2, 3 without gaps even when some answers are
                                // skipped.
                                count2++;
                                datarow = gruppdata.NewRow();
                                datarow[0] = "Verwaltungstätigkeit " + count2.ToString() + ": " + vkaw.Taetigkeit;
                                // Every row repeats the group's case count (Fallzahl), rounded to
                                // a whole number.
                                datarow[1] = ObjToInteger(gr.Fallzahl);
                                // The time per case is shown in its own string form, passed
                                // through NoBreakHyphonZeit, and is not converted to hours.
                                datarow[2] = DocxBodyElements.NoBreakHyphonZeit(vkaw.Zeitaufwand.ToString());
                                datarow[3] = ObjToCurrency(vkaw.DirekteKosten);
                                // Total hours = hours per case × case count. For example, a time
                                // with TotalHours 1.5 and a case count of 200 gives 300, shown as
                                // "300".
                                datarow[4] = ObjToInteger(vkaw.Zeitaufwand.TotalHours * Convert.ToDouble(gr.Fallzahl));
                                // Total costs = case count × direct cost per case. For example,
                                // 200 × 12.50 gives 2500, shown as "2.500" under de-DE. The
                                // decimal cost is converted to double before the multiplication.
                                datarow[5] = ObjToInteger(Convert.ToDouble(gr.Fallzahl) * Convert.ToDouble(vkaw.DirekteKosten));
                                gruppdata.Rows.Add(datarow);
                            }
                        }
                        // The table is added after the loop, so all shown activities of the group
                        // are in one table under the group header.
                        export.Add(DocxBodyElements.SimpleTable(TabellenTabpos2, TabellenColumns2, gruppdata, null, "61TabText"));
                    }
                    sb = new StringBuilder();
                    sb.Append("            <w:tblPr>");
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
                    sb.Append("                            <w:t>" + ObjToInteger(gr.Fallzahl) + "</w:t>");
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
                    sb.Append("                        <w:noWrap />");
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
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("            </w:tr>");
                    Table t = new Table();
                    t.InnerXml = sb.ToString();
                    bool NotPerPerson = false;
                    // GetQuestion is called on the group directly here, not through the helper.
                    // That is why null and empty are checked by hand before the value is trimmed.
                    IQuestion quellenquestion = gr.GetQuestion("Quellenangaben_Txt");
                    // When a source for the case count is given, it gets a spacer and its own
                    // paragraph. The flag records that a spacer has already been written for this
                    // group.
                    if (quellenquestion != null && quellenquestion.Value != null && quellenquestion.Value.Trim() != "")
                    {
                        NotPerPerson = true;
                        export.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        export.Add(DocxBodyElements.ErlText("Quelle für Fallzahl: " + quellenquestion.Value.Trim()));
                    }

                    // The question variable is reused for the calculation explanation, which is
                    // rendered only when it is non-empty.
                    quellenquestion = gr.GetQuestion("KalkulationsErlaeuterung_Txt");
                    if (quellenquestion != null && quellenquestion.Value != null && quellenquestion.Value.Trim() != "")
                    {
                        // A spacer is added only if the source paragraph did not already add one,
                        // so two spacers never appear in a row between the group table and the
                        // explanation.
                        if (!NotPerPerson)
                        {
                            export.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                        export.Add(DocxBodyElements.ErlText("Erläuterung der Kalkulation und der getroffenen Annahmen: " + quellenquestion.Value.Trim()));
                    }
                }
            }
            // The list holds the spacer, the overview table, the optional paragraphs and the group
            // blocks, in that order. GetDocumentParts appends it to doc[1] unchanged.
            return export;
        }
    }
}
