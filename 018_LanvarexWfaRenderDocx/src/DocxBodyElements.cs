/*
 * Builds WordprocessingML paragraphs and tables for the Open XML SDK. It mostly does this by
 * formatting markup strings and assigning them to InnerXml, rather than by composing typed
 * elements. Text placed in that markup goes through XMLConv, which escapes XML special characters
 * and turns line breaks into w:br elements by closing and reopening the surrounding w:t.
 * NoBreakHyphonEinheit and NoBreakHyphonZeit rewrite negative values into ready-made run markup
 * marked by a leading '\0' character; SimpleTable recognises that marker and inserts the rest of
 * the cell value verbatim instead of escaping it. The table builders return null when the content
 * they would show is blank, so callers have to check before adding the result to a document body.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Lanvarex.Wfa.RenderDocx
{
    /// <summary>
    /// Bibliotheksmethoden für das Erstellen von Wordprocessingobjekten
    /// </summary>
    public static partial class DocxBodyElements
    {
        private static DocumentFormat.OpenXml.Wordprocessing.Table TextTable;
        /// <summary>
        /// NoBreakHyphon in Einheiten bei negativen Werten aufnehmen
        /// </summary>
        /// <param name="text">String der zu bearbeiten ist</param>
        /// <returns>bearbeiteter String</returns>
        public static string NoBreakHyphonEinheit(string text)
        {

            // The parsed number is used only for the sign test; the text written out keeps the
            // caller's own digits. For example, "-1,50 m" stays "1,50" and is not reformatted to
            // "1.5".
            double result = 0;

            // A null text throws here, because Trim is called before any check.
            string txt = text.Trim();
            // Erkennung von Wertangaben
            string num = "";
            string einheit = "";

            // The value is split at the first space only. "-12,5 kg" gives num "-12,5" and einheit
            // "kg", while "-3 m pro s" gives einheit "m pro s", further spaces included.
            if (text.Trim().Contains(" "))
            {
                num = txt.Substring(0, txt.IndexOf(" "));
                // Count() on a string counts its characters, so the unit starts one character
                // after the space that ended num.
                einheit = txt.Substring(num.Count() + 1);
            }
            else
            {
                // Without a space, the whole trimmed text is tried as a number and the unit stays
                // empty.
                num = txt;
                einheit = "";
            }
            // TryParse uses the current culture, so whether "12,5" or "12.5" is accepted depends
            // on the thread culture. Text that does not parse, such as "ca. 5", falls through and
            // is returned unchanged.
            if (Double.TryParse(num, out result) == true)
            {
                // Only a parsed value below zero is rewritten. The default number styles of
                // Double.TryParse accept only a leading sign, so for a negative value the sign is
                // the first character of num.
                if (result < 0)
                {
                    // Drops the sign character; it is replaced by a w:noBreakHyphen element, which
                    // keeps Word from breaking the line between the minus and the digits.
                    num = num.Substring(1);
                    // The leading '\0' marks the string as finished run content rather than plain
                    // text. Tracing "-12,5 kg" gives '\0' followed by <w:noBreakHyphen/><w:t
                    // xml:space="preserve">12,5 kg</w:t>. Only the unit is escaped, since the
                    // numeric part was accepted by the number parser.
                    txt = '\0' + "<w:noBreakHyphen/><w:t xml:space=\"preserve\">" + num + " " + XMLConv(einheit) + "</w:t>";
                }
            }

            // Non-negative or non-numeric input comes back trimmed but unescaped and without the
            // marker, so whoever embeds it still has to escape it; SimpleTable does so for values
            // without the marker.
            return txt;
        }
        /// <summary>
        /// NoBreakHyphon in Zeitangaben bei negativen Werten aufnehmen
        /// </summary>
        /// <param name="text">String der zu bearbeiten ist</param>
        /// <returns>bearbeiteter String</returns>
        public static string NoBreakHyphonZeit(string text)
        {
            double result = 0;
            // A null text throws here, as in NoBreakHyphonEinheit.
            string txt = text.Trim();
            // Erkennung von Wertangaben
            string num = "";
            string einheit = "";

            // The value is split at the first colon, so only the part before it is tested for a
            // sign. "-2:30" gives num "-2" and einheit "30", while "-1:30:00" gives einheit
            // "30:00".
            if (text.Trim().Contains(":"))
            {
                num = txt.Substring(0, txt.IndexOf(":"));
                // Count() is the length of num, so the remainder starts just after the colon.
                einheit = txt.Substring(num.Count() + 1);
            }
            else
            {
                num = txt;
                einheit = "";
            }
            // The hour part is parsed with the current culture; anything that is not a number is
            // returned as trimmed text.
            if (Double.TryParse(num, out result) == true)
            {
                if (result < 0)
                {
                    // Removes the leading sign of the hour part so that it can be written as a
                    // non-breaking hyphen instead.
                    num = num.Substring(1);
                    // The colon removed by the split is put back between hours and remainder.
                    // Tracing "-2:30" gives '\0' followed by <w:noBreakHyphen/><w:t
                    // xml:space="preserve">2:30</w:t>, which SimpleTable inserts verbatim inside a
                    // run.
                    txt = '\0' + "<w:noBreakHyphen/><w:t xml:space=\"preserve\">" + num + ":" + XMLConv(einheit) + "</w:t>";
                }
            }

            // As with NoBreakHyphonEinheit, unchanged results are not escaped here.
            return txt;
        }
        /// <summary>
        /// Umwandeln von Sonderzeichen, Spezielzeichen, ASCII-Zeichen in XML-Syntax.
        /// Zeilenumbrüche werden bearbeitet in </w:t><w:br/><w:t>
        /// </summary>
        /// <param name="txt">zu konvertierender String</param>
        /// <returns>konvertierter String</returns>
        public static string XMLConv(string txt)
        {
            // The XmlTextWriter writes into this StringBuilder, so the escaped text can be read
            // back from the builder afterwards.
            var builder = new StringBuilder();
            var writer = new StringWriter(builder);
            XmlTextWriter textWriter = new XmlTextWriter(writer);

            // WriteString escapes characters such as & and < as entities, so the result can sit
            // inside a w:t element without breaking the surrounding markup.
            textWriter.WriteString(txt);
            string xml = builder.ToString();


            // Each line break closes the current w:t, inserts a w:br and opens a new w:t, so the
            // result is only well formed when the caller wraps it in <w:t>…</w:t> inside a run.
            // For example, "A & B\nC" becomes "A &amp; B</w:t>   <w:br/>   <w:t>C". The spaces
            // between the tags are whitespace between elements, not text.
            xml = xml.Replace(System.Environment.NewLine, "</w:t>   <w:br/>   <w:t>");
            // Replacing the platform newline first means that, where it is CR LF, the pair yields
            // one break instead of a break plus a leftover CR; any bare \n left over is then
            // converted here.
            xml = xml.Replace("\n", "</w:t>   <w:br/>   <w:t>");
            return xml;
        }
        /// <summary>
        /// Zeichenkette in XML konvertieren ohne Absatze (Wie Label)
        /// </summary>
        /// <param name="txt">Zu konvertierende Zeichenkette</param>
        /// <returns>Writer</returns>
        public static string XMLConvNoParagraphs(string txt)
        {
            var builder = new StringBuilder();
            var writer = new StringWriter(builder);
            XmlTextWriter textWriter = new XmlTextWriter(writer);

            // Escapes text the same way as XMLConv.
            textWriter.WriteString(txt);
            string xml = builder.ToString();


            // Unlike XMLConv, the break is inserted without closing and reopening w:t, so the
            // caller's surrounding markup must allow a w:br directly at that spot.
            xml = xml.Replace(System.Environment.NewLine, "<w:br/>");
            xml = xml.Replace("\n", "<w:br/>");

            return xml;
        }

        #region Paragraph processing 
        /// <summary>
        /// Paragraph StyleID aufnehmen
        /// </summary>
        /// <param name="style"> Zu verwendendes StyleID</param>
        /// <returns>ParagraphProperties</returns>
        public static ParagraphProperties GetParagraphStyle(string style)
        {
            // Each call creates a new properties element. The SDK refuses to insert an element
            // that already has a parent, so one returned instance can be given to only one
            // paragraph.
            ParagraphProperties paraProps = new ParagraphProperties();
            paraProps.ParagraphStyleId = new ParagraphStyleId
            {
                Val = style
            };
            return paraProps;
        }
        /// <summary>
        /// Paragraph mit PageIndex
        /// </summary>
        /// <returns>Paragraph mit Pageindex</returns>
        public static Paragraph WFAParagraphPageBreak()
        {
            // These properties serve only as the source of the style id that is cloned below; they
            // are never attached to the paragraph.
            ParagraphProperties styleProps = new ParagraphProperties
            {
                ParagraphStyleId = new ParagraphStyleId() { Val = "09Abstand" }
            };
            // The paragraph keeps only these properties: page break before plus the cloned style
            // id.
            ParagraphProperties pageBreakProps = new ParagraphProperties
            {
                PageBreakBefore = new PageBreakBefore()
            };
            // The style of the style properties is copied as ParagraphStyleId onto the page-break
            // properties, so both are set on the same object.
            pageBreakProps.ParagraphStyleId = (ParagraphStyleId)styleProps.ParagraphStyleId.CloneNode(true);

            // The paragraph has no run. Its only effect is to start a new page with the spacing of
            // style "09Abstand".
            Paragraph para = new Paragraph
            {
                ParagraphProperties = pageBreakProps
            };


            return para;
        }
        /// <summary>
        /// Run StyleID aufnehmen
        /// </summary>
        /// <param name="style"> Zu verwendendes StyleID</param>
        /// <returns>ParagraphProperties</returns>
        public static RunProperties GetRunStyle(string style)
        {
            // A new RunProperties is built per call for the same reason as in GetParagraphStyle:
            // an element can belong to only one run.
            RunProperties runStilProps = new RunProperties
            {
                RunStyle = new RunStyle()
            };
            runStilProps.RunStyle.Val = style;
            return runStilProps;
        }



        #endregion

        #region Paragraph erzeugen

        /// <summary>
        /// Inner Paragraph erzeugen
        /// </summary>
        /// <param name="stylename">Verwendetesformat nach WFA Standard</param>
        /// <param name="txt">Inhalt</param>
        /// <returns>Paragraph oder Fehler</returns>
        public static Paragraph WFAParagraph(string stylename, string txt)
        {

            // Placeholder {0} receives the escaped text and {1} the style name; both are filled by
            // string.Format below.
            Paragraph para = new Paragraph();
            StringBuilder sb = new StringBuilder();
            sb.Append("<w:pPr>");
            // The same stylename is written three times: as the paragraph style, in the run
            // properties of the paragraph mark, and as the style of the text run.
            sb.Append("     <w:pStyle w:val=\"{1}\"/>");
            sb.Append("     <w:rPr>");
            sb.Append("         <w:rStyle w:val=\"{1}\"/>");
            sb.Append("     </w:rPr>");
            sb.Append("</w:pPr>");
            sb.Append("<w:r w:rsidRPr=\"00D93F8E\">");
            sb.Append("     <w:rPr>");
            sb.Append("         <w:rStyle w:val=\"{1}\"/>");
            sb.Append("     </w:rPr>");
            // XMLConv may close this w:t and open new ones around w:br elements, so a multi-line
            // txt ends up as several text elements within this single run.
            sb.Append("     <w:t>{0}</w:t>");
            sb.Append("</w:r>");
            // Because the converted text is a format argument rather than part of the format
            // string, braces in txt are copied literally instead of being read as placeholders.
            para.InnerXml = (string.Format(sb.ToString(), XMLConv(txt), stylename));
            return para;
        }

        /// <summary>
        /// Paragraph Clearance
        /// </summary>
        /// <param name="style1">Verwendetesformat nach WFA Standard</param>
        /// <param name="style2">Verwendetesformat nach WFA Standard des Run</param>
        /// <returns>P0aragraph</returns>
        public static Paragraph WFAParagraphClearanceBold(string style1, string style2)
        {
            // Builds a paragraph with one run holding an empty Text, using style1 for the
            // paragraph and style2 for the run.
            Paragraph para = new Paragraph();
            Run run = new Run
            {
                RunProperties = GetRunStyle(style2)
            };
            Text t = new Text();
            run.Append(t);
            para.Append(run);
            // The properties are set after the run was appended; the SDK's typed
            // ParagraphProperties setter still places pPr in its schema position ahead of the run.
            para.ParagraphProperties = GetParagraphStyle(style1);
            return para;
        }

        /// <summary>
        /// Paragraph Clearance
        /// </summary>
        /// <param name="style1">Verwendetesformat nach WFA Standard</param>
        /// <returns>Paragraph</returns>
        public static Paragraph WFAParagraphClearance(string style1)
        {
            // Same structure as WFAParagraphClearanceBold, but the run carries no properties of
            // its own and takes its formatting from style1.
            Paragraph para = new Paragraph();
            Run run = new Run();
            Text t = new Text();
            run.Append(t);
            para.Append(run);
            para.ParagraphProperties = GetParagraphStyle(style1);
            return para;
        }

        /// <summary>
        /// Paragraph Erzeugen
        /// </summary>
        /// <param name="input">Paragrapfhtext</param>
        /// <returns>Paragraph</returns>
        public static Paragraph WFAParagraph(string input)
        {
            Paragraph para = new Paragraph();
            // Fixed variant of the two-argument overload: the paragraph uses "83ErlText", while
            // the paragraph mark and the run use the run style "996Gesperrt". The input is escaped
            // and its line breaks become w:br.
            para.InnerXml = (string.Format("<w:pPr>         <w:pStyle w:val=\"83ErlText\"/>         <w:rPr>           <w:rStyle w:val=\"996Gesperrt\"/>         </w:rPr>       </w:pPr>       <w:r w:rsidRPr=\"00D93F8E\">         <w:rPr>           <w:rStyle w:val=\"996Gesperrt\"/>         </w:rPr>         <w:t>{0}</w:t>       </w:r>", XMLConv(input)));
            return para;
        }

        /// <summary>
        /// Paragraph AbschaetzungBoldtext Erzeugen
        /// </summary>
        /// <param name="input">Paragrapfhtext</param>
        /// <returns>Paragraph</returns>
        public static Paragraph WFAParagraphAbschaetzungBoldText(string input)
        {
            Paragraph para = new Paragraph();
            // Same layout as the one-argument WFAParagraph, but the run style is "993Fett".
            para.InnerXml = (string.Format("  <w:pPr>     <w:pStyle w:val=\"83ErlText\"/>     <w:rPr>       <w:rStyle w:val=\"993Fett\"/>     </w:rPr>   </w:pPr>   <w:r w:rsidRPr=\"00D93F8E\">     <w:rPr>       <w:rStyle w:val=\"993Fett\"/>     </w:rPr>     <w:t>{0}</w:t>   </w:r>", XMLConv(input)));
            return para;
        }

        #endregion

        #region Table processing methods
        /// <summary>
        /// Tabelle für Merkmale aufbereiten
        /// </summary>
        /// <param name="properties">DataTable properties</param>
        public static Table PropertiesTable(DataTable properties)
        {
            // The DataTable is read positionally: column 0 holds the label and column 1 the value,
            // so it needs at least two columns.
            Table tbl = null;
            StringBuilder sb = null;
            bool isEmptyTable = true;
            // A pre-scan decides whether any value cell has content. DBNull converts to an empty
            // string, so null values count as blank.
            foreach (DataRow dr in properties.Rows)
            {
                if (dr[1].ToString().Trim() != "")
                {
                    isEmptyTable = false;
                    break;
                }
            }
            // A table without rows, or with only blank values, yields null instead of an empty
            // table.
            if (isEmptyTable) return null;         
            tbl = new Table();
            sb = new StringBuilder();
            sb.Append("            <w:tblPr>");
            // Widths are in dxa (twentieths of a point), so 8635 is 431.75 pt.
            sb.Append("                <w:tblW w:w=\"8635\" w:type=\"dxa\" />");
            sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sb.Append("            </w:tblPr>");
            sb.Append("            <w:tblGrid>");
            sb.Append("                <w:gridCol w:w=\"2093\" />");
            sb.Append("                <w:gridCol w:w=\"6622\" />");
            sb.Append("            </w:tblGrid>");

            foreach (DataRow dr in properties.Rows)
            {
                // Rows with a blank value are left out even when their label is filled.
                if (dr[1].ToString().Trim() != "")
                {
                    sb.Append("            <w:tr w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"00870DD2\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"300\" />");
                    sb.Append("                </w:trPr>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"2093\" w:type=\"dxa\" />");
                    sb.Append("                    </w:tcPr>");
                    // The label cell uses paragraph style "61aTabTextRechtsb" and the value cell
                    // "61TabText".
                    sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"00945FAE\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61aTabTextRechtsb\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
                    // The label is escaped; line breaks in it become w:br within the cell.
                    sb.Append("                            <w:t>" + XMLConv(dr[0].ToString()) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("                <w:tc>");
                    sb.Append("                    <w:tcPr>");
                    sb.Append("                        <w:tcW w:w=\"6622\" w:type=\"dxa\" />");
                    sb.Append("                    </w:tcPr>");
                    sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"0026412C\">");
                    sb.Append("                        <w:pPr>");
                    sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                    sb.Append("                        </w:pPr>");
                    sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
                    // Line breaks in the value also become w:br, so a multi-line value stays
                    // within one cell.
                    sb.Append("                            <w:t>" + XMLConv(dr[1].ToString()) + "</w:t>");
                    sb.Append("                        </w:r>");
                    sb.Append("                    </w:p>");
                    sb.Append("                </w:tc>");
                    sb.Append("            </w:tr>");
                }
            }

            // The whole table body, properties, grid and rows, is parsed from the assembled string
            // in one step.
            tbl.InnerXml = (sb.ToString());
            return tbl;
        }


        /// <summary>
        /// Tabelle mit einfacher Zeilen-Spaltenstruktur
        /// </summary>
        /// <param name="colwidth"> Spaltenbreite (Breite wird bei Überschneiden nicht DIN ISI 216) doch DEFAULT</param>
        /// <param name="captions">Kopfspalten(9 Zeichen)</param>
        /// <param name="styles">Styles</param>
        /// <param name="entries">Eintragungen</param>
        /// <param name="captionstyle">Bei der Captionzeile (Überschrift) kann das Prinzip nicht geändert werden.</param>
        public static Table SimpleTable(int[] colwidth, string[] captions, DataTable entries, string[] styles = null, string captionstyle = "61TabText")
        {
            // Expects colwidth to have at least as many entries as entries has columns and
            // captions has elements, because both are used as indexes into it.
            Table tbl = null;
            StringBuilder sb = null;
            bool isEmptyTable = true;
            // Index of the column whose header carried the "²" marker; -1 means no data cell gets
            // the special hyphenation below.
            int pos = -1;
            // Stylearray schreiben
            string[] laststyle = new string[(colwidth.Count())];
            for (int i = 0; i < laststyle.Count(); i++)
            {
                if (styles == null)
                {
                    // Without a styles array, every column gets the default "61TabText".
                    laststyle[i] = "61TabText";
                }
                else
                {
                    // An empty entry in styles falls back to the default for that column only.
                    if (styles[i] != "")
                    {
                        laststyle[i] = styles[i];
                    }
                    else
                    {
                        laststyle[i] = "61TabText";
                    }
                }
            }

            //Style-Anpassung win
            for (int i = 0; i < captions.Count(); i++)
            {
                // Styleanpassung wingroup
                if (captions[i].StartsWith("°"))
                {
                    // Strips the "°" marker in the caller's captions array itself, so a second
                    // call with the same array no longer sees the marker.
                    captions[i] = captions[i].Substring(1);
                    // Overrides the column's data style, including one set through styles. For
                    // example, "°²Wert" loses its "°" here and is then handled as a "²" caption in
                    // the header loop.
                    laststyle[i] = "61aTabTextRechtsb";
                }

            }            

            // Pre-scan: the inner break stops at the first non-blank cell of a row, and the flag
            // is never reset, so one filled cell anywhere is enough to build the table.
            foreach (DataRow dr in entries.Rows)
            {
                for (int i = 0; i < entries.Columns.Count; i++)
                {
                    if (dr[i].ToString().Trim() != "")
                    {
                        isEmptyTable = false;
                        break;
                    }
                }
            }
            // No rows, or rows with only blank cells, give null instead of a table with only a
            // header.
            if (isEmptyTable) return null;

            tbl = new Table();
            sb = new StringBuilder();

            // Total table width is the sum of colwidth, capped at 8640 dxa (432 pt). For example,
            // {2000, 3000, 4000} gives 9000, which is written as 8640, while the grid columns keep
            // their given widths.
            int tw = 0;
            for (int i = 0; i < colwidth.Count(); i++)
            {
                tw = tw + colwidth[i];
            }
            if (tw > 8640)
            {
                tw = 8640;
            }
            sb.Append("            <w:tblPr>");
            sb.Append("                <w:tblW w:w=\"" + tw.ToString() + "\" w:type=\"dxa\" />");
            // A fixed layout makes Word use the given widths instead of resizing columns to their
            // content.
            sb.Append("                <w:tblLayout w:type=\"fixed\" />");
            sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sb.Append("            </w:tblPr>");
            sb.Append("            <w:tblGrid>");

            // One grid column per DataTable column, taking its width from colwidth by position.
            for (int i = 0; i < entries.Columns.Count; i++)
            {
                sb.Append("                <w:gridCol w:w=\"" + colwidth[i].ToString() + "\" />");
            }
            sb.Append("            </w:tblGrid>");

            // The header row has one cell per caption, which need not equal the number of data
            // columns.
            sb.Append("            <w:tr w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"0026412C\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"300\" />");
            sb.Append("                </w:trPr>");

            //Anfang TH
            tw = -1;
            // tw now serves as a running column index, starting at -1 so that the first caption
            // gets index 0.
            foreach (string caption in captions)
            {
                tw = tw + 1;
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"" + colwidth[tw].ToString() + "\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                // Header cells get a solid bottom border; sz is in eighths of a point, so 12 is
                // 1.5 pt.
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"00945FAE\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"" + captionstyle + "\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
                // A "²" caption marks its column for the hyphenation of the data cells below; if
                // several captions carry it, the last one wins.
                if (caption.StartsWith("²"))
                {
                    pos = tw;
                    if (caption.ToUpper().Trim() == "KÖRPERSCHAFT")
                    {
                        sb.Append("                            <w:t>Körper</w:t></w:r><w:r><w:softHyphen/><w:t>schaft</w:t>");
                    }
                    else
                    {
                        // The marker is removed and the rest of the caption escaped;
                        // xml:space="preserve" keeps leading and trailing spaces in the text.
                        sb.Append("                            <w:t xml:space=\"preserve\">" + XMLConv(caption.Substring(1)) + "</w:t>");
                    }
                }
                else
                {
                    sb.Append("                            <w:t xml:space=\"preserve\">" + XMLConv(caption) + "</w:t>");
                }
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
            }
            sb.Append("            </w:tr>");
            //Ende TH

            foreach (DataRow dr in entries.Rows)
            {
                // Each row is checked again on its own, so rows whose cells are all blank are
                // skipped while the others are written.
                isEmptyTable = true;

                for (int i = 0; i < entries.Columns.Count; i++)
                {
                    if (dr[i].ToString().Trim() != "")
                    {
                        isEmptyTable = false;
                        break;
                    }
                }
                if (!isEmptyTable)
                {
                    sb.Append("            <w:tr w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"0026412C\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"300\" />");
                    sb.Append("                </w:trPr>");
                    //Anfang TR
                    for (int i = 0; i < entries.Columns.Count; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        // Data cells take their width from colwidth by the DataTable column index.
                        sb.Append("                        <w:tcW w:w=\"" + colwidth[i].ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        // Each data cell has a 1.5 pt solid top border and a thin dashed bottom
                        // border (sz 4, half a point).
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"00870DD2\">");
                        sb.Append("                        <w:pPr>");
                        // Style chosen earlier from styles, the default or a "°" caption.
                        sb.Append("                            <w:pStyle w:val=\"" + laststyle[i] + "\" />");
                        sb.Append("                        </w:pPr>");

                        //Wert Sozialversicherungsträger (ohne weiteres Zeichen)
                        //Wert ²Sozialversicherungsträger (mit weiterem Zeichen am Anfang)
                        //Allgemein bei anderen Zeichen
                        if (i == pos && dr[i].ToString().Trim().ToUpper() == "SOZIALVERSICHERUNGSTRÄGER")
                        {
                            // In the marked column, this value is written as three runs joined by
                            // soft hyphens, so Word may break the word only at those points. These
                            // runs carry no run properties of their own.
                            sb.Append("<w:r>");
                            sb.Append("\t<w:t>Sozial</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>versicherungs</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>träger</w:t>");
                            sb.Append("</w:r>");
                        }
                        else if (i == pos && dr[i].ToString().Trim().ToUpper() == "²SOZIALVERSICHERUNGSTRÄGER")
                        {
                            // A value that itself starts with "²" gets soft hyphens at every
                            // syllable, giving more break points for narrower columns; the "²" is
                            // not written.
                            sb.Append("<w:r>");
                            sb.Append("\t<w:t>Sozial</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>ver</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>si</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>che</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>rungs</w:t>");
                            sb.Append("</w:r>");
                            sb.Append("<w:r>");
                            sb.Append("\t<w:softHyphen/>");
                            sb.Append("\t<w:t>träger</w:t>");
                            sb.Append("</w:r>");
                        }
                        else
                        {
                            // General case: a single run, filled either with prepared markup or
                            // with escaped text.
                            sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
                            #region -> XMLConv(dr[i].ToString()) = 
                            // Trim does not remove '\0' because it is not whitespace, so the
                            // marker set by NoBreakHyphonEinheit or NoBreakHyphonZeit survives.
                            // The ordinal comparison checks for exactly that character.
                            if (dr[i].ToString().Trim().StartsWith('\0'.ToString(), StringComparison.Ordinal))
                            {
                                // Everything after the marker is inserted without escaping. A
                                // value built from "-12,5 kg" therefore becomes
                                // <w:r><w:noBreakHyphen/><w:t xml:space="preserve">12,5
                                // kg</w:t></w:r>.
                                string s = dr[i].ToString().Trim().Substring(1);
                                sb.Append(s);
                            }
                            else
                            {
                                // Plain values are trimmed and escaped, and their line breaks
                                // become w:br inside the run.
                                sb.Append("                            <w:t xml:space=\"preserve\">" + XMLConv(dr[i].ToString().Trim()) + "</w:t>");
                            }
                            #endregion
                            sb.Append("                        </w:r>");
                        }
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }
                    //Ende TR
                    sb.Append("            </w:tr>");
                }
            }

            // The string is parsed into the table's children in one step.
            tbl.InnerXml = (sb.ToString());
            return tbl;
        }

        /// <summary>
        /// Tabelle mit einfacher Zeilen-Spaltenstruktur und einheitlicher Spaltenbreite
        /// </summary>
        /// <param name="captions">Kopfspalten(9 Zeichen)</param>
        /// <param name="entries">Eintragungen</param>
        public static Table EqualColWidthTable(string[] captions, DataTable entries)
        {
            Table tbl = null;
            StringBuilder sb = null;
            bool isEmptyTable = true;

            // Same pre-scan as in SimpleTable: one non-blank cell anywhere is enough to build the
            // table.
            foreach (DataRow dr in entries.Rows)
            {
                for (int i = 0; i < entries.Columns.Count; i++)
                {
                    if (dr[i].ToString().Trim() != "")
                    {
                        isEmptyTable = false;
                        break;
                    }
                }
            }
            // A DataTable without columns never clears the flag and returns here, so the division
            // below is not reached with zero.
            if (isEmptyTable) return null;

            tbl = new Table();
            sb = new StringBuilder();
            // Integer division spreads 8635 dxa over the columns. For example, 4 columns give 2158
            // each, 8632 in total, and the remainder is dropped.
            int colwidth = (int)8635 / entries.Columns.Count;

            sb.Append("            <w:tblPr>");
            sb.Append("                <w:tblW w:w=\"8635\" w:type=\"dxa\" />");
            sb.Append("                <w:tblLayout w:type=\"fixed\"/>");
            sb.Append("                <w:tblLook w:val=\"01E0\" w:firstRow=\"1\" w:lastRow=\"1\" w:firstColumn=\"1\" w:lastColumn=\"1\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sb.Append("            </w:tblPr>");
            sb.Append("            <w:tblGrid>");
            // Every grid column gets the same width; there is no per-column width or style here.
            for (int i = 0; i < entries.Columns.Count; i++)
            {
                sb.Append("                <w:gridCol w:w=\"" + colwidth.ToString() + "\" />");
            }
            sb.Append("            </w:tblGrid>");
            sb.Append("            <w:tr w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"0026412C\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"300\" />");
            sb.Append("                </w:trPr>");
            //Anfang TH

            foreach (string caption in captions)
            {
                // Header cells are written for each caption, independent of the number of data
                // columns.
                sb.Append("                <w:tc>");
                sb.Append("                    <w:tcPr>");
                sb.Append("                        <w:tcW w:w=\"" + colwidth.ToString() + "\" w:type=\"dxa\" />");
                sb.Append("                        <w:tcBorders>");
                sb.Append("                            <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("                        </w:tcBorders>");
                sb.Append("                        <w:vAlign w:val=\"center\" />");
                sb.Append("                    </w:tcPr>");
                sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"00945FAE\">");
                sb.Append("                        <w:pPr>");
                sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                sb.Append("                        </w:pPr>");
                sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
                // Captions are escaped; no "°" or "²" markers are interpreted in this table.
                sb.Append("                            <w:t>" + XMLConv(caption) + "</w:t>");
                sb.Append("                        </w:r>");
                sb.Append("                    </w:p>");
                sb.Append("                </w:tc>");
            }
            sb.Append("            </w:tr>");
            //Ende TH

            foreach (DataRow dr in entries.Rows)
            {
                #region foreach (..)
                // A row whose cells are all blank is skipped; the others are written in full.
                isEmptyTable = true;

                for (int i = 0; i < entries.Columns.Count; i++)
                {
                    if (dr[i].ToString().Trim() != "")
                    {
                        isEmptyTable = false;
                        break;
                    }
                }
                #endregion
                if (!isEmptyTable)
                {
                    sb.Append("            <w:tr w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"0026412C\">");
                    sb.Append("                <w:trPr>");
                    sb.Append("                    <w:trHeight w:val=\"300\" />");
                    sb.Append("                </w:trPr>");
                    //Anfang TR
                    for (int i = 0; i < entries.Columns.Count; i++)
                    {
                        sb.Append("                <w:tc>");
                        sb.Append("                    <w:tcPr>");
                        sb.Append("                        <w:tcW w:w=\"" + colwidth.ToString() + "\" w:type=\"dxa\" />");
                        sb.Append("                        <w:tcBorders>");
                        sb.Append("                            <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                            <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                        sb.Append("                        </w:tcBorders>");
                        sb.Append("                    </w:tcPr>");
                        sb.Append("                    <w:p w:rsidR=\"0026412C\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"0026412C\" w:rsidP=\"00870DD2\">");
                        sb.Append("                        <w:pPr>");
                        // Every data cell uses "61TabText"; there is no per-column style.
                        sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
                        sb.Append("                        </w:pPr>");
                        sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");

                        // Values are always escaped. The '\0' convention of SimpleTable is not
                        // recognised here, so prepared markup would not be inserted as run
                        // content.
                        sb.Append("                            <w:t xml:space=\"preserve\">" + XMLConv(dr[i].ToString().Trim()) + "</w:t>");
                        sb.Append("                        </w:r>");
                        sb.Append("                    </w:p>");
                        sb.Append("                </w:tc>");
                    }
                    //Ende TR
                    sb.Append("            </w:tr>");
                }
            }

            // Table properties, grid and all rows are parsed from the assembled string.
            tbl.InnerXml = sb.ToString();
            return tbl;
        }
        #endregion

        #region Erläuterung processing methods
        /// <summary>
        /// Erstelle Tabelle mit Erläuterung
        /// </summary>
        /// <param name="text">Text</param>
        /// <returns>ErlTable</returns>
        public static Table ErlTable(string text)
        {
            // Uses the default caption "Erläuterung" and the text style "83ErlText"; like the full
            // overload, it returns null for blank text.
            return ErlTable("Erläuterung", text, "83ErlText");
        }

        /// <summary>
        /// Erstelle Tabelle mit Erläuterung mit überschriebener Caption und überschriebenem Style
        /// </summary>
        /// <param name="caption">Überschrift</param>
        /// <returns>ErlTable</returns>
        public static Table ErlTable(string caption, string text, string style)
        {
            // Blank or whitespace-only text yields null, so callers must skip appending; a null
            // text throws here.
            if (text.Trim() == "")
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("            <w:tblPr>");
            sb.Append("                <w:tblW w:w=\"8635\" w:type=\"dxa\" />");
            // Cell margins of 70 dxa (3.5 pt) on the left and right.
            sb.Append("                <w:tblCellMar>");
            sb.Append("                    <w:left w:w=\"70\" w:type=\"dxa\" />");
            sb.Append("                    <w:right w:w=\"70\" w:type=\"dxa\" />");
            sb.Append("                </w:tblCellMar>");
            // All tblLook flags are zero, so no conditional first-row or first-column formatting
            // applies.
            sb.Append("                <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\" />");
            sb.Append("            </w:tblPr>");
            sb.Append("            <w:tblGrid>");
            sb.Append("                <w:gridCol w:w=\"3255\" />");
            sb.Append("                <w:gridCol w:w=\"5460\" />");
            sb.Append("            </w:tblGrid>");
            sb.Append("            <w:tr w:rsidR=\"009D3852\" w:rsidRPr=\"00EB614A\" w:rsidTr=\"0034195C\">");
            sb.Append("                <w:trPr>");
            sb.Append("                    <w:trHeight w:val=\"284\" />");
            sb.Append("                </w:trPr>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            // The caption cell has an automatic width (w 0, type auto), while the text cell is
            // fixed at 5460 dxa.
            sb.Append("                        <w:tcW w:w=\"0\" w:type=\"auto\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"009D3852\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"009D3852\" w:rsidP=\"00662425\">");
            sb.Append("                        <w:pPr>");
            // The caption always uses "61TabText"; the style parameter applies only to the text
            // cell.
            sb.Append("                            <w:pStyle w:val=\"61TabText\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
            // The caption is escaped like any other text.
            sb.Append("                            <w:t>" + XMLConv(caption) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("                <w:tc>");
            sb.Append("                    <w:tcPr>");
            sb.Append("                        <w:tcW w:w=\"5460\" w:type=\"dxa\" />");
            sb.Append("                    </w:tcPr>");
            sb.Append("                    <w:p w:rsidR=\"009D3852\" w:rsidRPr=\"00EB614A\" w:rsidRDefault=\"009D3852\" w:rsidP=\"00662425\">");
            sb.Append("                        <w:pPr>");
            // The caller's style is inserted into the attribute as given.
            sb.Append("                            <w:pStyle w:val=\"" + style + "\" />");
            sb.Append("                        </w:pPr>");
            sb.Append("                        <w:r w:rsidRPr=\"00EB614A\">");
            // Line breaks in the explanation become w:br, so multi-line text stays within the one
            // text cell.
            sb.Append("                            <w:t>" + XMLConv(text) + "</w:t>");
            sb.Append("                        </w:r>");
            sb.Append("                    </w:p>");
            sb.Append("                </w:tc>");
            sb.Append("            </w:tr>");

            Table tbl = new Table();
            // The single row is parsed together with the table properties and grid.
            tbl.InnerXml = sb.ToString();
            return tbl;
        }
        #endregion
    }
}
