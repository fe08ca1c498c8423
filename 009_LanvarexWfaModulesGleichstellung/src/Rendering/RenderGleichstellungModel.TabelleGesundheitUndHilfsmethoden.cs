/*
 * Turns questionnaire answers into Word content for the equality module, either as OpenXml
 * elements appended to a caller's list or as raw WordprocessingML cell strings. The two table
 * methods copy answer rows into ADO.NET DataTables, drop rows that carry no data, and pass the
 * tables to shared renderers in DocxBodyElements or RenderTabellenSteuer. The cell builders each
 * return one formatted w:tc fragment, and every one of them formats its value through
 * ConvertToCurrency. The remaining helpers add spacing paragraphs, explanation blocks for
 * low-impact criteria, blank-string checks, XML conversion and lookup of the area for an ÖNACE
 * designation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.RenderDocx;
using GVL = Lanvarex.Wfa.Modules.Gleichstellung.Util.Wertebereichslisten;
using WFA = Lanvarex.Wfa.RenderDocx.DocxBodyElements;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Rendering
{
    /// <summary>
    /// Client-seitiges Rendering eines Fragebogenabschnittes gemäß der OOXML Word Processing ML
    /// auf der Basis von OfficeOpenXML (OOXML)
    /// </summary>
    public static partial class RenderGleichstellungModel
    {
        /// <summary>
        /// Returns a three-column table (designation, count, source), or null when no detail row
        /// holds data, so callers must handle a null result.
        /// </summary>
        private static Table RenderTabelleGesundheitBereiche(GesundheitBereichTable gesundheitBereiche)
        {
            var tbl = new DataTable();
            tbl.Columns.Add("Bezeichnung", typeof(string));
            tbl.Columns.Add("Anzahl", typeof(long));
            tbl.Columns.Add("Quelle", typeof(string));
            // Walks Answer.Details by index; an empty Details list leaves the table empty and
            // leads to the null return below.
            for (int iv = 0; iv < gesundheitBereiche.Answer.Details.Count; iv++)
            {
                // A row counts as filled if its area or source has non-blank text or its count of
                // affected persons is not zero; a row with blank strings and a count of 0 is
                // skipped.
                if (StringCheck(gesundheitBereiche.Answer.Details[iv].Bereich) ||
                    StringCheck(gesundheitBereiche.Answer.Details[iv].Quelle) ||
                    gesundheitBereiche.Answer.Details[iv].AnzahlBetroffene != 0)
                {
                    DataRow row = tbl.NewRow();
                    // Values are written by column index: 0 is Bezeichnung, 1 is Anzahl (long) and
                    // 2 is Quelle, so the count must go to index 1.
                    row[0] = gesundheitBereiche.Answer.Details[iv].Bereich;
                    row[2] = gesundheitBereiche.Answer.Details[iv].Quelle;
                    row[1] = gesundheitBereiche.Answer.Details[iv].AnzahlBetroffene;
                    tbl.Rows.Add(row);
                }
            }

            // The null return tells the caller that there is nothing to render for this section.
            if (tbl.Rows.Count == 0) return null;

            // The three header texts come from the answer's own Bereich, Betroffene and Quelle
            // fields.
            return WFA.RenderTableFlexibleThreeColumn(tbl, gesundheitBereiche.Answer.Bereich, gesundheitBereiche.Answer.Betroffene,
                gesundheitBereiche.Answer.Quelle);
        }

        /// <summary>
        /// Builds two parallel tables from the tax answers, one with counts and shares and one with
        /// sums and averages, and appends them through RenderTabellenSteuer only if at least one
        /// row has data.
        /// </summary>
        private static void RenderSteuerTabelleVerteilung(List<OpenXmlElement> elements, SteuerAusnahmenTable steuer,
            string bereich)
        {
            var title = String.Empty;
            var caption = String.Empty;
            // Only the exact, case-sensitive value "Ausnahmen" selects the texts for tax
            // concessions; every other value, null included, gets the distribution captions.
            if (bereich == "Ausnahmen")
            {
                title = Lanvarex.Wfa.Modules.Gleichstellung.Properties.Resources.AuswirkungenSteuerBeguenstigteBetroffene;
                caption = Lanvarex.Wfa.Modules.Gleichstellung.Properties.Resources.AuswirkungenSteuerBeguenstigteBetrag;
            }
            else
            {
                title = Lanvarex.Wfa.Modules.Gleichstellung.Properties.Resources.SteuerVerteilungBetroffeneCaption;
                caption = Lanvarex.Wfa.Modules.Gleichstellung.Properties.Resources.SteuerVerteilungBetragCaption;
            }
            // The count table holds the total count and the counts and percentages for women and
            // men, one row per filled tax area.
            var tblCount = new DataTable();

            tblCount.Columns.Add("Steuern", typeof(string));
            tblCount.Columns.Add("Anzahl", typeof(long));
            tblCount.Columns.Add("FrauenAnzahl", typeof(long));
            tblCount.Columns.Add("FrauenProzent", typeof(long));
            tblCount.Columns.Add("MaennerAnzahl", typeof(long));
            tblCount.Columns.Add("MaennerProzent", typeof(long));

            // The sum table holds the total sum and per-person values for women and men plus the
            // women's share; its rows are built at the same time as the count rows.
            var tblSum = new DataTable();

            tblSum.Columns.Add("Steuern", typeof(string));
            tblSum.Columns.Add("Summe", typeof(long));
            tblSum.Columns.Add("SummePorKopf", typeof(long));
            tblSum.Columns.Add("FrauenSumme", typeof(long));
            tblSum.Columns.Add("FrauenPorKopf", typeof(long));
            tblSum.Columns.Add("MaennerAnzahl", typeof(long));
            tblSum.Columns.Add("MaennerPorKopf", typeof(long));
            tblSum.Columns.Add("Frauenanteil", typeof(long));
            foreach (var iv in steuer.Answer)
            {
                // The filled check looks at the area text and the counts, sums and women's share,
                // but not at percentages or averages, so a row where only those are set is
                // dropped.
                if (StringCheck(iv.Bereich) || iv.GesamtAnzahl != 0 || iv.GesamtSumme != 0 || iv.FrauenAnzahl != 0 ||
                    iv.FrauenSumme != 0 || iv.MaennerAnzahl != 0 || iv.MaennerSumme != 0 || iv.FrauenAnteilSchnitt != 0)
                {
                    DataRow rowtblCount = tblCount.NewRow();
                    rowtblCount[0] = iv.Bereich;
                    rowtblCount[1] = iv.GesamtAnzahl;
                    rowtblCount[2] = iv.FrauenAnzahl;
                    rowtblCount[3] = iv.FrauenProzent;
                    rowtblCount[4] = iv.MaennerAnzahl;
                    rowtblCount[5] = iv.MaennerProzent;
                    tblCount.Rows.Add(rowtblCount);

                    DataRow rowtblSum = tblSum.NewRow();
                    rowtblSum[0] = iv.Bereich;
                    rowtblSum[1] = iv.GesamtSumme;
                    rowtblSum[2] = iv.GesamtSchnitt;
                    rowtblSum[3] = iv.FrauenSumme;
                    rowtblSum[4] = iv.FrauenSchnitt;
                    rowtblSum[5] = iv.MaennerSumme;
                    rowtblSum[6] = iv.MaennerSchnitt;
                    rowtblSum[7] = iv.FrauenAnteilSchnitt;
                    tblSum.Rows.Add(rowtblSum);
                }
            }

            // Both tables receive rows under the same condition, so checking the count table also
            // decides whether the sum table has rows.
            if (tblCount.Rows.Count > 0)
            {
                RenderTabellenSteuer(elements, tblCount, title, tblSum, caption, steuer.SteuerTabCapt);
            }
        }

        /// <summary>
        /// The id parameter is placed into w:tcW as the cell width in dxa, and the cell has a thin
        /// single top border and a dashed bottom border.
        /// </summary>
        private static string AddTabelleZielgruppenValueColumn(string id, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"003439A3\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"003439A3\" w:rsidP=\"00945FAE\"><w:pPr><w:pStyle w:val=\"61TabText\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    id, ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// The width is given in dxa, and the 61aTabTextRechtsb paragraph style is applied to the
        /// value.
        /// </summary>
        private static string AddTabelleInanspruchnahmeValueColumn(string width, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"00B0540A\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00B0540A\" w:rsidP=\"00267B85\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    width, ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// The width is fixed at 1258 dxa, and the left and right cell margins are set to 68 dxa
        /// with no top or bottom margin.
        /// </summary>
        private static string AddTabelleNutzerValueColumn(object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"1258\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders><w:tcMar><w:top w:w=\"0\" w:type=\"dxa\"/><w:left w:w=\"68\" w:type=\"dxa\"/><w:bottom w:w=\"0\" w:type=\"dxa\"/><w:right w:w=\"68\" w:type=\"dxa\"/></w:tcMar></w:tcPr><w:p w:rsidR=\"00AB23AE\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00AB23AE\" w:rsidP=\"00267B85\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{0}</w:t></w:r></w:p></w:tc>",
                    ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// Unlike the neighbouring builders, this cell has only a top border and no dashed bottom
        /// border.
        /// </summary>
        private static string AddTabelleUnselbstaendigeValueColumn(string width, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"00AB23AE\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00AB23AE\" w:rsidP=\"00267B85\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    width, ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// Both branches produce a 1134 dxa wide cell and differ only in their borders.
        /// </summary>
        private static string AddTabelleSchultypenValueColumn(string width, object value, bool isRowDerzeit)
        {
            string result;
            // A "Derzeit" row gets a heavier single top border (sz 12) with a dashed bottom
            // border; other rows get only a dashed top border.
            if (isRowDerzeit)
            {
                result =
                    String.Format(
                        "<w:tc><w:tcPr><w:tcW w:w=\"1134\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"00267B85\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00267B85\" w:rsidP=\"00267B85\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                        width, ConvertToCurrency(value));
            }
            else
            {
                result =
                    String.Format(
                        "<w:tc><w:tcPr><w:tcW w:w=\"1134\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"00267B85\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00267B85\" w:rsidP=\"00267B85\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                        width, ConvertToCurrency(value));
            }
            return result;
        }

        /// <summary>
        /// The cell width is fixed at 1039 dxa, and only the value goes into the markup.
        /// </summary>
        private static string AddTabelleSteuerverteilungValueColumn(string width, object value)
        {
            string result;
            result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"1039\" w:type=\"dxa\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"00265345\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00265345\" w:rsidP=\"00265345\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{0}</w:t></w:r></w:p></w:tc>",
                    ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// Here the width uses type pct, where OOXML reads the number in fiftieths of a percent, so
        /// "5000" would be the full table width.
        /// </summary>
        private static string AddTabelleSteuerGesamtValueColumn(string width, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"pct\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"0055392A\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"0055392A\" w:rsidP=\"00217C49\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    width, ConvertToCurrency(value));
            return result;
        }

        private static string AddTabelleSteuerDetailValueColumn(string width, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"pct\"/><w:tcBorders><w:top w:val=\"single\" w:sz=\"2\" w:space=\"0\" w:color=\"auto\"/><w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/></w:tcBorders></w:tcPr><w:p w:rsidR=\"0055392A\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"0055392A\" w:rsidP=\"00217C49\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    width, ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// A percentage-width cell with no border settings, so it takes on the table's borders.
        /// </summary>
        private static string AddTabelleBeteiligungValueColumn(string width, object value)
        {
            string result =
                String.Format(
                    "<w:tc><w:tcPr><w:tcW w:w=\"{0}\" w:type=\"pct\"/></w:tcPr><w:p w:rsidR=\"00265345\" w:rsidRPr=\"009C57A4\" w:rsidRDefault=\"00265345\" w:rsidP=\"00265345\"><w:pPr><w:pStyle w:val=\"61aTabTextRechtsb\"/></w:pPr><w:r w:rsidRPr=\"009C57A4\"><w:t>{1}</w:t></w:r></w:p></w:tc>",
                    width, ConvertToCurrency(value));
            return result;
        }

        /// <summary>
        /// Appends one paragraph in style 09Abstand with no text, which serves as vertical spacing.
        /// </summary>
        private static void AddParagraphEmpty(List<OpenXmlElement> elements)
        {
            elements.Add(WFA.WFAParagraph("09Abstand", string.Empty));
        }

        /// <summary>
        /// Formats with group separators and no decimal places in the current culture, e.g. 1234567
        /// becomes "1,234,567" under en-US and "1.234.567" under de-DE; the pattern does not change
        /// strings, and null gives an empty string.
        /// </summary>
        private static string ConvertToCurrency(object value)
        {
            return String.Format("{0:#,##0}", value);
        }

        /// <summary>
        /// Adds output only when the criterion is marked as having no significant effects; the
        /// order is spacing, heading, optional text, optional explanation and a closing blank
        /// paragraph.
        /// </summary>
        private static void AddGeringeAuswirkungen(List<OpenXmlElement> elements,
            Lanvarex.Wfa.WfaModuleBase.Models.Pages.WesentlichkeitsKriterium kriterium, string caption = "", string text = "")
        {
            if (kriterium.IsKeineWesentlichenAuswirkungen)
            {
                elements.Add(WFA.WFAParagraphClearance("09Abstand"));
                // A blank caption falls back to the query of the first child, which must be an
                // EssentialCriterionSelectionQuestion; a null caption would throw on Trim.
                if (caption.Trim() == "")
                {
                    elements.Add(WFA.WFAParagraph("82ErlUeberschrL",
                        ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.EssentialCriterionSelectionQuestion)kriterium.Children[0]).Query));
                }
                else
                {
                    elements.Add(WFA.WFAParagraph("82ErlUeberschrL", caption));
                }
                // The second child must be a TextQuestion, so a criterion with fewer than two
                // children, or with other child types, throws here.
                var erlaeuterung = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextQuestion)kriterium.Children[1]).Answer;
                // The caller's extra text comes before the stored explanation and is rendered
                // through ErlText after its own spacing paragraph.
                if (text.Trim() != "")
                {
                    elements.Add(WFA.WFAParagraphClearance("09Abstand"));
                    elements.Add(WFA.ErlText(text));
                }
                // The explanation block (label "Erläuterung" plus the text in 83ErlText) appears
                // only when the answer holds non-whitespace text.
                if (!String.IsNullOrEmpty(erlaeuterung))
                {
                    if (erlaeuterung.Trim() != "")
                    {
                        elements.Add(WFA.WFAParagraphClearance("09Abstand"));
                        elements.Add(WFA.ErlText("Erläuterung"));
                        elements.Add(WFA.WFAParagraph("83ErlText", erlaeuterung));
                    }
                }
                AddParagraphEmpty(elements);
            }
        }

        /// <summary>
        /// Returns true only for a non-null string that still has characters after trimming; the
        /// row filters above use it.
        /// </summary>
        private static bool StringCheck(String str)
        {
            if (str == null)
            {
                return false;
            }
            if (str.Trim() == "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null becomes an empty string; any other object is converted with ToString, trimmed, and
        /// then passed to the shared XMLConv.
        /// </summary>
        private static string XMLConv(Object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return WFA.XMLConv(obj.ToString().Trim());
        }

        /// <summary>
        /// Looks up the designation in the ÖNACE value lists and returns its area, or "---" if the
        /// lookup finds no entry.
        /// </summary>
        private static string OenaceBereich(string bezeichnung)
        {
            string result = "---";
            DataStructures.Wertebereichslisten.Oenace oenace = GVL.GetOenaceJahr(bezeichnung);
            if (oenace != null)
            {
                result = oenace.Bereich;
            }
            return result;
        }
    }
}
