/*
 * Builds the WordprocessingML content for the EU-law part of a financial impact report from a
 * FinanzenModel. RenderEURecht is the entry point. It reads the project profile, the EU budget
 * figures and the Austrian national figures into temporary DataTables or double arrays, then turns
 * each into table rows by calling the private row builders. Those builders return XML fragments as
 * strings; the fragments are joined in a StringBuilder and assigned as InnerXml of a new Table, so
 * every row has to fit the column grid of the header it sits under. GenerateFootnotes supplies
 * footnotes with ids 2000 to 2004 that rows can reference, and Finanzierungshaushalt renders one
 * income, expense and net block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Data;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.DataStructures;


namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    public static class RenderFinanzenEURecht
    {
        private const string ZellBreite = "300";

        /// <summary>
        /// Total width in twentieths of a point (dxa) shared by the value columns of the wide
        /// tables. Each user divides it by the number of value columns with integer division, so 6
        /// columns get 9951 / 6 = 1658 each and the remainder of 3 is dropped.
        /// </summary>
        private const Int32 BreiteNeu = 9951;      

        /// <summary>
        /// Returns the tblPr and tblGrid for the tables of sections 1 and 2: two label columns of
        /// 792 and 2762 dxa, then anzahl + 1 value columns of BreiteNeu / (anzahl + 1). The extra
        /// column holds the Summe total, so for 5 years the grid has 8 columns and 6 of them are
        /// 1658 wide. Rows built by AuswirkungenEUHaushaltJahre and AuswirkungenEUHaushaltZeile for
        /// the same year count fill exactly this grid.
        /// </summary>
        private static string TableHeader(Int32 anzahl)
        {
            
            StringBuilder sb = new StringBuilder();

            Int32 breite = BreiteNeu / (anzahl + 1);

            sb.Append("      <w:tblPr>");
            sb.Append("        <w:tblW w:w=\"13605\" w:type=\"dxa\"/>");
            // Fixed layout makes Word keep the given column widths instead of resizing the columns
            // to their content.
            sb.Append("          <w:tblLayout w:type=\"fixed\"/>");
            sb.Append("        <w:tblCellMar>");
            sb.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        </w:tblCellMar>");
            sb.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
            sb.Append("      </w:tblPr>");
            sb.Append("      <w:tblGrid>");
            sb.Append("        <w:gridCol w:w=\"792\"/>");
            sb.Append("        <w:gridCol w:w=\"2762\"/>");
            // The bound is inclusive, which gives anzahl + 1 columns: one per year plus the sum
            // column.
            for (Int32 i = 0; i <= anzahl; i++)
            {
                sb.Append("        <w:gridCol w:w=\"" + breite.ToString() + "\"/>");
            }
            sb.Append("      </w:tblGrid>");

            return sb.ToString();
        }

        #region Teil 2
        
        /// <summary>
        /// Returns table properties, grid and a first header row for the section 2.3 table. jahre
        /// holds the column labels including a trailing Summe label, so each label gets one column
        /// of BreiteNeu / jahre.Count() dxa. The header row puts caption into a cell spanning both
        /// label columns, followed by one right-aligned label per column, all with a thick bottom
        /// rule.
        /// </summary>
        private static string SmallTableheader(String caption, String[] jahre)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("      <w:tblPr>");
            sb.Append("        <w:tblW w:w=\"13605\" w:type=\"dxa\"/>");
            sb.Append("        <w:tblLayout w:type=\"fixed\"/>");
            sb.Append("        <w:tblCellMar>");
            sb.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        </w:tblCellMar>");
            sb.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
            sb.Append("      </w:tblPr>");
            sb.Append("      <w:tblGrid>");
            sb.Append("        <w:gridCol w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("        <w:gridCol w:w=\"2762\" w:type=\"dxa\"/>");
            foreach (string jahr in jahre)
            {
                sb.Append("        <w:gridCol w:w=\"" + (BreiteNeu / jahre.Count()).ToString() + "\" w:type=\"dxa\"/>");
            }
            sb.Append("      </w:tblGrid>");
            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"255\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"792\" w:type=\"dxa\"/>");
            // The caption cell spans both label columns; its tcW states only the first column's
            // width.
            sb.Append("            <w:gridSpan w:val=\"2\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");

            foreach (string jahr in jahre)
            {
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"" + (BreiteNeu / jahre.Count()).ToString()+"\" w:type=\"dxa\" />");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"FFFFFF\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"center\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                // Labels are trimmed before conversion, so padded year strings still align right.
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(jahr.Trim()) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
            }

            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a single full-width row whose one cell spans anzahljahre + 3 grid columns: the
        /// two label columns plus anzahljahre + 1 value columns. Finanzierungshaushalt passes
        /// ein.Length - 1, so 6 values (5 years and a sum) give a span of 8. That matches the grid
        /// SmallTableheader builds for 6 labels.
        /// </summary>
        private static string SmallTableCaptionLine(string caption, Int32 anzahljahre)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"255\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"13605\" w:type=\"dxa\"/>");
            sb.Append("            <w:gridSpan w:val=\"" + (anzahljahre + 3).ToString() + "\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            // Outer spaces are trimmed away; xml:space preserve keeps the runs of inner spaces in
            // the text as written.
            sb.Append("              <w:t xml:space=\"preserve\">"+DocxBodyElements.XMLConv(caption.Trim())+"</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            return sb.ToString();
        }
        
        /// <summary>
        /// Turns the Bedeckung table sideways: each input row becomes an output column of type
        /// long, and input columns 3, 4 and 5 become output rows 0, 1 and 2. With 3 input rows the
        /// result has 3 columns, and dt.Rows[1][2] holds Bedeckung.Rows[2][4]. The values in input
        /// columns 3 to 5 must be DBNull or convertible to long, or the assignment throws.
        /// </summary>
        private static string BedeckungNichtBund(String koerperschaft, DataTable Bedeckung, Boolean summe)
        {
            StringBuilder sb = new StringBuilder();

            DataTable dt = new DataTable();
            DataRow row;

            for (int i = 0; i < Bedeckung.Rows.Count; i++)
            {
                dt.Columns.Add(i.ToString(), typeof(long));
            }

            row = dt.NewRow();

            for (int i = 0; i < Bedeckung.Rows.Count; i++)
            {
                row[i] = Bedeckung.Rows[i][3];
            }
            dt.Rows.Add(row);

            row = dt.NewRow();
            for (int i = 0; i < Bedeckung.Rows.Count; i++)
            {
                row[i] = Bedeckung.Rows[i][4];
            }
            dt.Rows.Add(row);

            row = dt.NewRow();
            for (int i = 0; i < Bedeckung.Rows.Count; i++)
            {
                row[i] = Bedeckung.Rows[i][5];
            }
            dt.Rows.Add(row);

    
                if (summe)
                {

                }
                else
                {
                    // The span passed is the number of input rows; SmallTableCaptionLine adds the
                    // 3 for the label columns and the sum column.
                    sb.Append(SmallTableCaptionLine("Bedeckung " + koerperschaft, dt.Columns.Count));
                    sb.Append(SmallTableCaptionLine("Die Bedeckung erfolgt durch...", dt.Columns.Count));
                    sb.Append(SmallTableRow2("vorhandene Ressourcen", dt.Rows[1], true));
                    sb.Append(SmallTableRow2("zusätzliche finanzielle Ausgaben", dt.Rows[2], true));
                }
            
            return sb.ToString();
        }

        /// <summary>
        /// Returns one row: a caption cell spanning two grid columns, then one 2762-wide cell per
        /// column of the row's table. Each value is formatted by DocxBodyElements.ObjToCurrency
        /// with the argument 2. With firstcol false the loop starts at column 1, so column 0 is
        /// left out and the row has one cell fewer.
        /// </summary>
        private static string SmallTableRow2(String caption, DataRow row, Boolean firstcol = true)
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"255\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"992\" w:type=\"dxa\"/>");
            sb.Append("            <w:gridSpan w:val=\"2\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            int startcell = 0;
            if (!firstcol) { startcell = 1; }
            for(int i=startcell; i<row.Table.Columns.Count;i++)
            {
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"2762\" w:type=\"dxa\"/>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"FFFFFF\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"center\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                sb.Append("              <w:t>" + DocxBodyElements.ObjToCurrency(row[i],2) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
            }
            
            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns one data row made of a short label cell (caption1, a formula letter such as o or
        /// q=o-p), a description cell (caption2), and one right-aligned cell per array element from
        /// start on. When nullcheck is set and RenderFinanzenHelper.AllesNull reports the array,
        /// the whole row is dropped by returning an empty string. color switches every run and
        /// paragraph mark to the 993Fett character style. inMio prints the values with three
        /// decimals instead of calling ObjToCurrency.
        /// </summary>
        private static string SmallTableRow(String caption1, String caption2, double[] row, Boolean color = false, Boolean firstcol = false,Boolean nullcheck=true, Boolean inMio = false)
        {
            StringBuilder sb = new StringBuilder();

            if (nullcheck)
            {
                if (RenderFinanzenHelper.AllesNull(row))
                {
                    return "";
                }
            }
            
            // stylein is used for the two label cells and styleout for the value cells. When color
            // is set, both carry the bold run style inside pPr, so the paragraph marks match the
            // bold runs.
            string stylein = "              <w:pStyle w:val=\"61TabText\"/>";
            string styleout = "              <w:pStyle w:val=\"61aTabTextRechtsb\"/>";
            if (color)
            {
                stylein += "              <w:rPr>";
                stylein += "                <w:rStyle w:val=\"993Fett\"/>";
                stylein += "              </w:rPr>";

                styleout += "              <w:rPr>";
                styleout += "                <w:rStyle w:val=\"993Fett\"/>";
                styleout += "              </w:rPr>";
            }
            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"255\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append(stylein);
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            if(color){
            sb.Append("              <w:rPr>");
            sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
            sb.Append("              </w:rPr>");}
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption1.Trim()) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"2762\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("            </w:tcBorders>");
            sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sb.Append("            <w:noWrap/>");
            sb.Append("            <w:vAlign w:val=\"center\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append(stylein);
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            if (color)
            {
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                sb.Append("              </w:rPr>");
            }
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption2.Trim()) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");

            // When firstcol is false, element 0 of row is skipped. Finanzierungshaushalt always
            // passes true, so every element, including a trailing sum, is printed.
            int start;
            if (firstcol) { start = 0; }
            else { start = 1;}

            for (Int32 i = start; i < row.Count(); i++)
            {
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                // With 6 values each cell is 9951 / 6 = 1658 dxa, the width SmallTableheader gives
                // a grid of 6 labels, so the cells line up with that grid.
                sb.Append("            <w:tcW w:w=\"" + (BreiteNeu/row.Count()).ToString()+"\" w:type=\"dxa\" />");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"center\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append(styleout);
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                if (color)
                {
                    sb.Append("              <w:rPr>");
                    sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                    sb.Append("              </w:rPr>");
                }
                // {0:n3} gives three decimals with the group and decimal separators of the current
                // culture, so 1234.5 becomes 1,234.500 under en-US and 1.234,500 under de-DE.
                if (inMio)
                { sb.Append("              <w:t>" + string.Format("{0:n3}", row[i]) + "</w:t>"); }
                else
                {
                    sb.Append("              <w:t>" + DocxBodyElements.ObjToCurrency(row[i], 2) + "</w:t>");
                }
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
            }
            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns one bordered row of three cells: an empty 1134-wide cell, the caption in a
        /// 4536-wide cell, and the trimmed text in a shaded cell spanning five grid columns, seven
        /// grid columns in all. Text that is blank after trimming produces no row. text must not be
        /// null, because Trim is called on it first.
        /// </summary>
        private static string SmallTableErlaeuterung(string caption, string text)
        {
            StringBuilder sb = new StringBuilder();
            if (text.Trim() == "")
            {
                return "";
            }
            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00D24CA5\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"255\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"1134\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:left w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"4536\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:left w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("            </w:tcBorders>");
            sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sb.Append("            <w:vAlign w:val=\"center\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            // The text cell spans five grid columns; together with the two single cells before it,
            // the row covers seven.
            sb.Append("            <w:gridSpan w:val=\"5\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:left w:val=\"nil\"/>");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"single\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("            </w:tcBorders>");
            sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"F2F2F2\" w:themeFill=\"background1\" w:themeFillShade=\"F2\"/>");
            sb.Append("            <w:noWrap/>");
            sb.Append("            <w:vAlign w:val=\"center\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00DA1882\" w:rsidP=\"00A918D0\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text.Trim()) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            return sb.ToString();
        }
        
        /// <summary>
        /// Reports whether a table holds no nonzero number. It returns true for a null table, and
        /// otherwise stays true unless the text of some cell parses as a nonzero double. Empty
        /// cells, DBNull and text that does not parse all count as zero, so a table holding only
        /// "abc" and "0" yields true and one holding "3" yields false.
        /// </summary>
        private static Boolean NullCheck(DataTable tab)
        {
            Boolean nullcheck = true;
            if (tab == null)
                return true;

            foreach (DataRow row in tab.Rows)
            {
                for (int i = 0; i < tab.Columns.Count; i++)
                {
                    if (row[i] != null)
                    {
                        if (row[i].ToString() != "")
                        {
                            double d = 0;
                            // On a parse failure TryParse sets d to 0, which is why non-numeric
                            // text is treated like zero.
                            double.TryParse(row[i].ToString(), out d);
                            if (d != 0) nullcheck = false; 
                        }
                    }
                }
            }
            return nullcheck;
        }

        /// <summary>
        /// The same zero test for a single row: true for null, or when the text of no cell parses
        /// as a nonzero double. DBNull cells give empty text and are skipped by the inner check.
        /// </summary>
        private static Boolean NullCheck(DataRow row)
        {
            Boolean nullcheck = true;
            if (row == null)
                return true;


                    for (int i = 0; i < row.Table.Columns.Count; i++)
                    {
                        if (row[i].ToString() != "")
                        {
                            double d = 0;
                            double.TryParse(row[i].ToString(), out d);
                            if (d != 0) nullcheck = false;
                        }
                    }
                

            return nullcheck;
        }

        /// <summary>
        /// Adds every column of the row as a double parsed from its text and returns the total
        /// rounded to three decimals in {0:n3} form. Every column must hold text that Double.Parse
        /// accepts in the current culture. DBNull gives empty text, which Parse rejects with an
        /// exception, so a row shown with a sum needs a value in each column.
        /// </summary>
        private static string SummeZeile(DataRow tab, Int32 row)
        {
            double summe = 0;
            for (int i = 0; i < tab.Table.Columns.Count; i++)
            {
                summe += Double.Parse(tab[i].ToString());
            }
            // Adds 0.5 and then floors, so halves round up toward positive infinity: 0.5625 gives
            // 562.5 + 0.5 = 563, then 0.563; -0.5625 gives -562.5 + 0.5 = -562, then -0.562.
            summe = Math.Floor( 1000 *summe + 0.5)/1000;
            return string.Format("{0:n3}", summe);
        }
        #endregion

        #region Profil

        /// <summary>
        /// Wraps one answer text in a single-cell, auto-width table with one grid column of 8574
        /// dxa, indented by 70 dxa, and returns it as a Table element ready to add to the output
        /// list. RenderEURecht uses it for the free-text positioning, goal and contribution
        /// answers.
        /// </summary>
        private static Table AnswerTable(string answer)
        {
            Table table = new Table();
            StringBuilder sb = new StringBuilder();

            sb.Append("      <w:tblPr>");
            sb.Append("        <w:tblW w:w=\"0\" w:type=\"auto\"/>");
            sb.Append("        <w:tblInd w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        <w:tblCellMar>");
            sb.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        </w:tblCellMar>");
            sb.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
            sb.Append("      </w:tblPr>");
            sb.Append("      <w:tblGrid>");
            sb.Append("        <w:gridCol w:w=\"8574\"/>");
            sb.Append("      </w:tblGrid>");
            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidTr=\"009A2C9C\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"230\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"8574\" w:type=\"dxa\"/>");
            sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"00A00E6F\" w:rsidRDefault=\"00EB36D6\" w:rsidP=\"00A00E6F\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"00A00E6F\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(answer) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            table.InnerXml = sb.ToString();
            return table;
        }

        /// <summary>
        /// Returns one two-cell row with the caption in a 4600-wide cell and the trimmed text in a
        /// 4000-wide cell, matching the grid RenderEURecht writes for the profile table. When the
        /// text is blank after trimming, nothing is returned, so unanswered profile fields leave no
        /// row. text must not be null.
        /// </summary>
        private static string ProfilZeile(string caption, string text)
        {
            StringBuilder sb = new StringBuilder();

            if (text.Trim() != "")
            {
                sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00EB36D6\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"230\"/>");
                sb.Append("        </w:trPr>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"4600\" w:type=\"dxa\"/>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"006D23FA\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(caption) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"4000\" w:type=\"dxa\"/>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00EB36D6\" w:rsidP=\"006D23FA\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text.Trim()) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("      </w:tr>");
            }
            return sb.ToString();
        }
        #endregion

        #region Teil 1
        /// <summary>
        /// Returns the header rows of a section 1 or 2 table. If text2 is not blank, a first row
        /// leaves the two label columns empty and spans text2 over all Jahre.Count() + 1 value
        /// columns. The second row puts text across the two label columns, then one cell per year
        /// and a final Summe cell, each BreiteNeu / (Jahre.Count() + 1) wide, all with a thick
        /// bottom rule. For 5 years the text2 cell spans 6 columns and the second row covers 2 + 5
        /// + 1 = 8, matching TableHeader(5).
        /// </summary>
        private static string AuswirkungenEUHaushaltJahre(string text, string text2, Int32[] Jahre)
        {
            StringBuilder sb = new StringBuilder();
            Int32 breite = BreiteNeu / (Jahre.Count()+1);

            if (text2.Trim() != "")
            {
                sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidTr=\"00236499\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"268\"/>");
                sb.Append("        </w:trPr>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"792\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"nil\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"000334EA\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:lang w:val=\"de-DE\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("            </w:pPr>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"2762\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"nil\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"000334EA\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:lang w:val=\"de-DE\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("            </w:pPr>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"9951\" w:type=\"dxa\"/>");
                // The span covers every year column plus the sum column.
                sb.Append("            <w:gridSpan w:val=\"" + (Jahre.Count()+1).ToString()+ "\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"nil\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00A918D0\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"003F6B58\">");
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text2) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("      </w:tr>");
            }

            sb.Append("      <w:tr w:rsidR=\"00236499\" w:rsidRPr=\"002D28F5\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"268\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("            <w:gridSpan w:val=\"2\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");

            foreach (Int32 jahr in Jahre)
            {
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"" + breite.ToString() + "\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
                // Years are integers, so their text goes into w:t directly without XMLConv.
                sb.Append("              <w:t>" + jahr.ToString() + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
            }
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"" + breite.ToString() + "\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"61TabText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            sb.Append("              <w:t>Summe</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns one data row of a section 1 or 2 table: label text1, description text2, one cell
        /// per column of the row's table formatted with {0:n3}, and a final sum cell. The cell
        /// width uses the table's column count + 1, so it matches TableHeader for the same number
        /// of years. color makes every run bold. A non-empty fusznoteid adds a footnote reference
        /// after the description. summe false leaves the last cell empty instead of calling
        /// SummeZeile.
        /// </summary>
        private static string AuswirkungenEUHaushaltZeile(string text1, string text2, DataRow row, Boolean color = false,string fusznoteid="",Boolean summe=true)
        {
            StringBuilder sb = new StringBuilder();
            // For 6 year columns the width is 9951 / 7 = 1421 dxa, one share each for the years
            // and the sum.
            Int32 breite = BreiteNeu / (row.Table.Columns.Count + 1);
            string styleout = "              <w:pStyle w:val=\"61aTabTextRechtsb\"/>";
            if (color)
            {
                styleout += "              <w:rPr>";
                styleout += "                <w:rStyle w:val=\"993Fett\"/>";
                styleout += "              </w:rPr>";
            }
            string stylein = "              <w:pStyle w:val=\"61TabText\"/>";
            if (color)
            {
                stylein += "              <w:rPr>";
                stylein += "                <w:rStyle w:val=\"993Fett\"/>";
                stylein += "              </w:rPr>";
            }
            sb.Append("      <w:tr w:rsidR=\"00236499\" w:rsidRPr=\"002D28F5\" w:rsidTr=\"00FC63FA\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"268\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"nil\" />");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append(stylein);
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            if (color)
            {
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                sb.Append("              </w:rPr>");
            }
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text1) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"2762\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("            <w:noWrap/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append(stylein);
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            if (color)
            {
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                sb.Append("              </w:rPr>");
            }

            // This one description is split over two paragraphs in the same cell, breaking after
            // "der", so the long label wraps at a fixed place. Any other text, even with slightly
            // different wording, goes out as a single paragraph.
            if (text2 == "Nettoposition unter Berücksichtigung der Kofinanzierungserfordernisse")
            {
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv("Nettoposition unter Berücksichtigung der") + "</w:t>");
                sb.Append("            </w:r>");

                sb.Append("          </w:p>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
                sb.Append("            <w:pPr>");
                sb.Append(stylein);
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
                if (color)
                {
                    sb.Append("              <w:rPr>");
                    sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                    sb.Append("              </w:rPr>");
                }
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv("Kofinanzierungserfordernisse") + "</w:t>");
            }
            else
            {
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text2) + "</w:t>");
            }
            sb.Append("            </w:r>");
            // The reference resolves only if the document's footnotes part holds a footnote with
            // the same id, such as the ids 2000 to 2004 from GenerateFootnotes. The id is inserted
            // as given.
            if (fusznoteid != "")
            {
                sb.Append("            <w:r w:rsidRPr=\"000334EA\">");
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"66FNZeichen\"/>");
                sb.Append("              </w:rPr>");
                sb.Append("              <w:footnoteReference w:id=\"" + fusznoteid + "\"/>");
                sb.Append("            </w:r>");
            }
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");

            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"" + breite.ToString() + "\" w:type=\"dxa\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"center\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00FC63FA\" w:rsidP=\"00FC63FA\">");
                sb.Append("            <w:pPr>");
                sb.Append(styleout);
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
                if (color)
                {
                    sb.Append("              <w:rPr>");
                    sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                    sb.Append("              </w:rPr>");
                }
                // DataTable cells that were never filled hold DBNull, which formats as empty text
                // here, so those years show a blank cell rather than 0.000.
                sb.Append("              <w:t>" + string.Format("{0:n3}", row[i]) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
            }
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"" + breite.ToString() + "\" w:type=\"dxa\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("            <w:vAlign w:val=\"center\"/>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append(styleout);
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            if (color)
            {
                sb.Append("              <w:rPr>");
                sb.Append("                <w:rStyle w:val=\"993Fett\"/>");
                sb.Append("              </w:rPr>");
            }
            // SummeZeile parses every column, so a row rendered with summe true needs a parsable
            // value in each year column.
            if (summe)
            {
                sb.Append("              <w:t>" + SummeZeile(row, 0) + "</w:t>");
            }
            else 
            {
                sb.Append("              <w:t></w:t>");
            }
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a sub-heading row whose single cell spans anzahljahre + 3 grid columns: the two
        /// label columns, the years and the sum column. It has a dashed bottom rule like the data
        /// rows.
        /// </summary>
        private static string AuswirkungenEUHaushaltUeberschriftZeile(String text, Int32 anzahljahre)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidTr=\"00236499\">");
            sb.Append("        <w:trPr>");
            sb.Append("          <w:trHeight w:val=\"268\"/>");
            sb.Append("        </w:trPr>");
            sb.Append("        <w:tc>");
            sb.Append("          <w:tcPr>");
            sb.Append("            <w:tcW w:w=\"13605\" w:type=\"dxa\"/>");
            sb.Append("            <w:gridSpan w:val=\"" + (anzahljahre + 3).ToString() + "\"/>");
            sb.Append("            <w:tcBorders>");
            sb.Append("              <w:top w:val=\"nil\" />");
            sb.Append("              <w:left w:val=\"nil\" />");
            sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
            sb.Append("              <w:right w:val=\"nil\" />");
            sb.Append("            </w:tcBorders>");
            sb.Append("          </w:tcPr>");
            sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
            sb.Append("            <w:pPr>");
            sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
            sb.Append("            </w:pPr>");
            sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
            sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text) + "</w:t>");
            sb.Append("            </w:r>");
            sb.Append("          </w:p>");
            sb.Append("        </w:tc>");
            sb.Append("      </w:tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a two-cell explanation row whose widths are in fiftieths of a percent: 2010 for
        /// the label and 2990 for the shaded text, 5000 together, which is the full table width.
        /// The cells span 2 and 8 grid columns, so the row fits a grid of ten columns, such as
        /// TableHeader(7). Blank text yields an empty string, and a blank text1 falls back to the
        /// label Erläuterung.
        /// </summary>
        private static string ErlaeuterungZeile(string text, string text1 = "")
        {
            StringBuilder sb = new StringBuilder();
            if (text.Trim() != "")
            {
                sb.Append("      <w:tr w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidTr=\"00FC63FA\">");
                sb.Append("        <w:trPr>");
                sb.Append("          <w:trHeight w:val=\"268\"/>");
                sb.Append("        </w:trPr>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"2010\" w:type=\"pct\"/>");
                sb.Append("            <w:gridSpan w:val=\"2\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00B9426B\" w:rsidP=\"00B9426B\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
                if (text1.Trim() == "")
                { sb.Append("              <w:t>Erläuterung</w:t>"); }
                else
                { sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text1) + "</w:t>"); }
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("        <w:tc>");
                sb.Append("          <w:tcPr>");
                sb.Append("            <w:tcW w:w=\"2990\" w:type=\"pct\"/>");
                sb.Append("            <w:gridSpan w:val=\"8\"/>");
                sb.Append("            <w:tcBorders>");
                sb.Append("              <w:top w:val=\"nil\" />");
                sb.Append("              <w:left w:val=\"nil\" />");
                sb.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\" />");
                sb.Append("              <w:right w:val=\"nil\" />");
                sb.Append("            </w:tcBorders>");
                sb.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"F2F2F2\" w:themeFill=\"background1\" w:themeFillShade=\"F2\"/>");
                sb.Append("            <w:noWrap/>");
                sb.Append("            <w:vAlign w:val=\"center\"/>");
                sb.Append("          </w:tcPr>");
                sb.Append("          <w:p w:rsidR=\"00B9426B\" w:rsidRPr=\"002D28F5\" w:rsidRDefault=\"00FC63FA\" w:rsidP=\"00B9426B\">");
                sb.Append("            <w:pPr>");
                sb.Append("              <w:pStyle w:val=\"83ErlText\"/>");
                sb.Append("            </w:pPr>");
                sb.Append("            <w:r w:rsidRPr=\"002D28F5\">");
                sb.Append("              <w:t>" + DocxBodyElements.XMLConv(text.Trim()) + "</w:t>");
                sb.Append("            </w:r>");
                sb.Append("          </w:p>");
                sb.Append("        </w:tc>");
                sb.Append("      </w:tr>");
            }
            return sb.ToString();
        }
        #endregion
        /// <summary>
        /// Builds five fixed footnotes with ids 2000 to 2004 and returns them for the caller to
        /// place in the document's footnotes part. Each has one paragraph in style 65FNText,
        /// starting with a footnoteRef run that Word renders as the footnote's number, followed by
        /// the explanatory text. These ids are the values AuswirkungenEUHaushaltZeile expects in
        /// fusznoteid, so a new footnote needs an id not already taken.
        /// </summary>
        public static List<OpenXmlElement> GenerateFootnotes()
        {
            List<OpenXmlElement> b = new List<OpenXmlElement>();

            DocumentFormat.OpenXml.Wordprocessing.Footnote f;
            StringBuilder sb = new StringBuilder();

#region Fusnote 2000
            f = new DocumentFormat.OpenXml.Wordprocessing.Footnote();
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).Id = ((DocumentFormat.OpenXml.IntegerValue)(2000));
            // One builder serves all five footnotes, so it is cleared before each one; without the
            // Clear, the previous footnote's text would be carried into the next.
            sb.Clear();
            sb.Append("    <w:p w:rsidR=\"00FB2CD7\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00FB2CD7\" w:rsidP=\"00B9426B\">");
            sb.Append("      <w:pPr>");
            sb.Append("        <w:pStyle w:val=\"65FNText\"/>");
            sb.Append("      </w:pPr>");
            sb.Append("      <w:r w:rsidRPr=\"000334EA\">");
            sb.Append("        <w:rPr>");
            sb.Append("           <w:rStyle w:val=\"Funotenzeichen\"/>");
            sb.Append("        </w:rPr>");
            sb.Append("        <w:footnoteRef/>");
            sb.Append("      </w:r>");
            sb.Append("      <w:r w:rsidRPr=\"003F6B58\">");
            // xml:space preserve keeps the leading space that separates the text from the footnote
            // number.
            sb.Append("        <w:t xml:space=\"preserve\">");
            sb.Append(" Beitragsquote ergibt sich aus dem Anteil Österreichs an der Finanzierung des EU -Haushaltes, ");
            sb.Append("ersichtlich im jährlichen Finanzbericht der EK zum EU – Haushalt, zum Zeitpunkt der Erstellung dieser Verordnung, ");
            sb.Append("http://ec.europa.eu/budget/library/publications/fin_reports/fin_report_09_de.</w:t>");
            sb.Append("      </w:r>");
            sb.Append("    </w:p>");
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).InnerXml = sb.ToString();
            b.Add(f);
#endregion 
#region Fusnote 2001
            f = new DocumentFormat.OpenXml.Wordprocessing.Footnote();
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).Id = ((DocumentFormat.OpenXml.IntegerValue)(2001));
            sb.Clear();
            sb.Append("    <w:p w:rsidR=\"00FB2CD7\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00FB2CD7\" w:rsidP=\"00B9426B\">");
            sb.Append("      <w:pPr>");
            sb.Append("        <w:pStyle w:val=\"65FNText\"/>");
            sb.Append("      </w:pPr>");
            sb.Append("      <w:r w:rsidRPr=\"000334EA\">");
            sb.Append("        <w:rPr>");
            sb.Append("           <w:rStyle w:val=\"Funotenzeichen\"/>");
            sb.Append("        </w:rPr>");
            sb.Append("        <w:footnoteRef/>");
            sb.Append("      </w:r>");
            sb.Append("      <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("        <w:t xml:space=\"preserve\">");
            sb.Append(" Überweisungen, ersichtlich in UG 16 DB 01.04</w:t>");
            sb.Append("      </w:r>");
            sb.Append("    </w:p>");
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).InnerXml = sb.ToString();
            b.Add(f);
#endregion
#region Fusnote 2002
            f = new DocumentFormat.OpenXml.Wordprocessing.Footnote();
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).Id = ((DocumentFormat.OpenXml.IntegerValue)(2002));
            sb.Clear();
            sb.Append("    <w:p w:rsidR=\"00FB2CD7\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00FB2CD7\" w:rsidP=\"00B9426B\">");
            sb.Append("      <w:pPr>");
            sb.Append("        <w:pStyle w:val=\"65FNText\"/>");
            sb.Append("      </w:pPr>");
            sb.Append("      <w:r w:rsidRPr=\"000334EA\">");
            sb.Append("        <w:rPr>");
            sb.Append("           <w:rStyle w:val=\"Funotenzeichen\"/>");
            sb.Append("        </w:rPr>");
            sb.Append("        <w:footnoteRef/>");
            sb.Append("      </w:r>");
            sb.Append("      <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("        <w:t xml:space=\"preserve\">");
            sb.Append(" ersichtlich beim jeweiligen Ressort z.B. UG 20 DB 01.02 (ESF), UG 42 DB 02.01 (ELER),  UG 33 DB  01.01 (EFRE), UG 21 DB 04.01 (ESF), UG 42 DB 02.01 (Ländliche ");
            sb.Append("Entwicklung),  UG 42 DB 02.02 (Marktordnung und Fischerei), UG 34 DB 01.03 (EFRE), UG40 DB 02.01 (EFRE)</w:t>");
            sb.Append("      </w:r>");
            sb.Append("    </w:p>");
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).InnerXml = sb.ToString();
            b.Add(f);
#endregion
#region Fusnote 2003
            f = new DocumentFormat.OpenXml.Wordprocessing.Footnote();
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).Id = ((DocumentFormat.OpenXml.IntegerValue)(2003));
            sb.Clear();
            sb.Append("    <w:p w:rsidR=\"00FB2CD7\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00FB2CD7\" w:rsidP=\"00B9426B\">");
            sb.Append("      <w:pPr>");
            sb.Append("        <w:pStyle w:val=\"65FNText\"/>");
            sb.Append("      </w:pPr>");
            sb.Append("      <w:r w:rsidRPr=\"000334EA\">");
            sb.Append("        <w:rPr>");
            sb.Append("           <w:rStyle w:val=\"Funotenzeichen\"/>");
            sb.Append("        </w:rPr>");
            sb.Append("        <w:footnoteRef/>");
            sb.Append("      </w:r>");
            sb.Append("      <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("        <w:t xml:space=\"preserve\">");
            sb.Append(" ersichtlich großteils bei UG 51 DB 01.04 (ELER, EGFL-Garantie, EU-Fischereifonds, EU-Strukturfonds, EU-Globalisierungsfonds, EU-Solidaritätsfonds); die restlichen Rückflüsse in ");
            sb.Append("den Bundeshaushalt finden sich in den Detailbudgets der Ressorts</w:t>");
            sb.Append("      </w:r>");
            sb.Append("    </w:p>");
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).InnerXml = sb.ToString();
            b.Add(f);
#endregion
#region Fusnote 2004
            f = new DocumentFormat.OpenXml.Wordprocessing.Footnote();
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).Id = ((DocumentFormat.OpenXml.IntegerValue)(2004));
            sb.Clear();
            sb.Append("    <w:p w:rsidR=\"00FB2CD7\" w:rsidRPr=\"003F6B58\" w:rsidRDefault=\"00FB2CD7\" w:rsidP=\"00B9426B\">");
            sb.Append("      <w:pPr>");
            sb.Append("        <w:pStyle w:val=\"65FNText\"/>");
            sb.Append("      </w:pPr>");
            sb.Append("      <w:r w:rsidRPr=\"000334EA\">");
            sb.Append("        <w:rPr>");
            sb.Append("           <w:rStyle w:val=\"Funotenzeichen\"/>");
            sb.Append("        </w:rPr>");
            sb.Append("        <w:footnoteRef/>");
            sb.Append("      </w:r>");
            sb.Append("      <w:r w:rsidRPr=\"003F6B58\">");
            sb.Append("        <w:t xml:space=\"preserve\">");
            sb.Append(" ersichtlich in UG 51 DB 01.04");
            sb.Append("</w:t>");
            sb.Append("      </w:r>");
            sb.Append("    </w:p>");
            ((DocumentFormat.OpenXml.Wordprocessing.FootnoteEndnoteType)f).InnerXml = sb.ToString();
            b.Add(f);
#endregion

            return b;
        }

        /// <summary>
        /// Builds four rows for one level of government: a caption line, the income row (caption2,
        /// Einzahlungen), the expense row (caption1, Auszahlungen) and the bold net row (caption3,
        /// Nettofinanzierung). The net row is computed here as ein[i] - aus[i]. Called with o, p
        /// and q=o-p and values 5.0 and 3.5, the q cell shows 1.500. aus sets the length of the net
        /// array, and ein must have at least as many elements. Every row uses firstcol and inMio,
        /// so all elements, including a trailing sum, are printed with three decimals.
        /// </summary>
        public static string Finanzierungshaushalt(string caption1, string caption2, string caption3, double[] ein, double[] aus, string caption,Boolean nullcheck = true)
        {
            StringBuilder stb = new StringBuilder();
            stb.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            // ein.Length - 1 is the number of years without the sum slot; the caption line adds 3
            // for the two label columns and the sum column.
            stb.Append(SmallTableCaptionLine(caption, ein.Length - 1));
            stb.Append(SmallTableRow(caption2, "Einzahlungen", ein, false, true, nullcheck, true));
            stb.Append(SmallTableRow(caption1, "Auszahlungen", aus, false, true, nullcheck, true));
            double[] summe = new double[aus.Count()];
            for (int i = 0; i < summe.Count(); i++)
            {
                summe[i] = ein[i] - aus[i];
            }
            stb.Append(SmallTableRow(caption3, "Nettofinanzierung", summe, true, true, nullcheck, true));
            return stb.ToString();
        }

        /// <summary>
        /// Builds the Werkleistungen table when running effects exist and the Werkleistungen option
        /// is selected. It first has RenderFinanzenModel.RenderFinanzenGrosz render into a separate
        /// list. Then it collects the non-empty Werkleistung entries of every year in
        /// RenderFinanzenHelper.jahre into one DataTable with four describing text columns and one
        /// text column per year. Entries for the same item end up in one row with a value per year,
        /// and the table is added to b only if it has rows.
        /// </summary>
        private static void Test(List<OpenXmlElement> b, FinanzenModel finanzModel)
        {
            if (finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists &&
                finanzModel.LaufendeAuswirkungen.AegAuswahlListe.WerkleistungenIsChecked)
            {
                List<OpenXmlElement> erszeilen = new List<OpenXmlElement>();
                // RenderFinanzenGrosz writes into erszeilen, a list separate from b.
                RenderFinanzenModel.RenderFinanzenGrosz(null, erszeilen, RenderDocxCategory.Landesvorhaben, finanzModel, true);
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Werkleistungen"));
                DataTable wtab = new DataTable();
                wtab.Columns.Add("Bezeichnung", typeof(string));
                wtab.Columns.Add("Koerperschaft", typeof(string));
                wtab.Columns.Add("Menge", typeof(string));
                wtab.Columns.Add("Preis", typeof(string));
                // Header labels for AEGTabelle; their order matches the four leading DataTable
                // columns.
                string[] spalten = new string[] { "Bezeichnung", "Körperschaft", "°Menge", "°Aufwand (€)" };
                string[] jahre = new string[RenderFinanzenHelper.jahre.Count()];

                // One text column per year is named by the year number and follows the four
                // describing columns; jahre keeps the same labels for the table header.
                for (int i = 0; i < RenderFinanzenHelper.jahre.Count(); i++)
                {
                    wtab.Columns.Add(RenderFinanzenHelper.jahre[i].Year.ToString(), typeof(string));
                    jahre[i] = RenderFinanzenHelper.jahre[i].Year.ToString();
                }
                foreach (Jahr jahr in RenderFinanzenHelper.jahre)
                {
                    if (jahr.WerkleistungLfd.Count() > 0)
                    {
                            foreach (Werkleistung wl in jahr.WerkleistungLfd)
                            {
                                DataRow wrow = wtab.NewRow();
                                string oeid = RenderFinanzenHelper.GetQuestionValue("Oe_Id", wl);
                                string bez = RenderFinanzenHelper.GetQuestionValue("Bezeichnung", wl);
                                string einheiten = RenderFinanzenHelper.GetQuestionValue("Einheiten", wl);
                                string betrag = RenderFinanzenHelper.GetQuestionValue("Betrag_Pro_Einheit", wl);
                                string aufwand = RenderFinanzenHelper.GetQuestionValue("AufwendungenImErgebnishaushalt", wl);
                                // Entries flagged IsEmpty are skipped before any lookup.
                                if(!wl.IsEmpty)
                                {

                                    // Looks for an existing row to merge into. SUMME and
                                    // GESAMTSUMME rows are matched by name alone; all other rows
                                    // must agree on name, Oe_Id, units and price together, so the
                                    // same item with a different price gets its own row.
                                    wrow = null;
                                    foreach (DataRow drow in wtab.Rows)
                                    {
                                        if (bez == "SUMME")
                                        {
                                            if (drow[0].ToString() == bez)
                                            {
                                                wrow = drow;
                                                break;
                                            }
                                        }
                                        else if (bez == "GESAMTSUMME")
                                        {
                                            if (drow[0].ToString() == bez)
                                            {
                                                wrow = drow;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            if (drow[0].ToString() == bez)
                                                if (drow[1].ToString() == oeid)
                                                    if (drow[2].ToString() == einheiten)
                                                        if (drow[3].ToString() == betrag)
                                                            {
                                                            wrow = drow;
                                                            break;
                                                            }
                                        }
                                    }
                                    if (wrow == null)
                                    {
                                        wrow = wtab.NewRow();
                                        wrow[0] = bez;
                                        wrow[1] = oeid;
                                        wrow[2] = einheiten;
                                        wrow[3] = betrag;
                                        // The year column is found by its offset from the current
                                        // financial year: with LaufendesFinanzjahr Y and an entry
                                        // for year Y + 2, the index is 4 + 2 = 6, the third year
                                        // column. This works only if RenderFinanzenHelper.jahre
                                        // starts at LaufendesFinanzjahr and goes up in steps of
                                        // one year; a year outside the added columns makes the
                                        // index fail.
                                        wrow[(4 + (jahr.Year-finanzModel.LaufendesFinanzjahr))] = aufwand;
                                        wtab.Rows.Add(wrow);
                                    }
                                    else
                                    {
                                        // A matched row only receives this year's value, so a
                                        // second entry for the same item and year overwrites the
                                        // first.
                                        wrow[(4 + (jahr.Year-finanzModel.LaufendesFinanzjahr))] = aufwand;

                                    }
                                }
                            }
                    }
                }
                if (wtab.Rows.Count > 0)
                {
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.AddRange(AEGTabellenNeu.AEGTabelle(spalten, jahre,new int[] { 30,20,20,30},2, wtab, 2, false, false,false));
                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                }
            }
        }

        /// <summary>
        /// Returns the elements of the whole EU-law report in reading order. It writes the profile
        /// (title, profile table, positioning, goals, success table, budget contribution), then a
        /// section break. After that come section 1 with the EU budget table, section 2 with the
        /// Austrian contribution and returns table, section 2.3 with the financing tables per level
        /// of government, and section 3 with the overall net financing. Parts without content are
        /// left out by the checks along the way.
        /// </summary>
        public static List<OpenXmlElement> RenderEURecht(RenderDocxCategory Category, FinanzenModel finanzModel)
        {

            List<OpenXmlElement> b = new List<OpenXmlElement>();
            StringBuilder sb = new StringBuilder();
            Table table;
            Paragraph para;
            double[] schnittmenge = null;

            string jahresString = "";

            #region Dimensionen

            jahresString = finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre.Count().ToString();
            // Profile fields are read by their position in ProfilDesVorhabens.Children, so
            // reordering those children changes which value lands in which profile row. The
            // Vorhabensart row uses the named property instead. Each Value must be non-null,
            // because the texts are trimmed later.
            string budgetlinie = finanzModel.ProfilDesVorhabens.Children[1].Value;
            string haushaltsmittel = finanzModel.ProfilDesVorhabens.Children[3].Value;
            string referenzzahl = finanzModel.ProfilDesVorhabens.Children[4].Value;
            string datum = finanzModel.ProfilDesVorhabens.Children[7].Value;
            string datumeu = finanzModel.ProfilDesVorhabens.Children[11].Value;
            string positionierung = finanzModel.ProfilDesVorhabens.Children[8].Value;
            string vorhabensart = finanzModel.ProfilDesVorhabens.Children[9].Value;
            string vorhabensAK = finanzModel.ProfilDesVorhabens.Vorhabensart;
            // Only the part before the first space is kept, so a value stored as a date followed
            // by a time shows just the first part.
            datum = datum.Trim(); if (datum.Contains(" ")) datum = datum.Split(' ')[0];
            datumeu = datumeu.Trim(); if (datumeu.Contains(" ")) datumeu = datumeu.Split(' ')[0];
            #endregion
            #region Profil
            // The title heading is written only when a title exists; the spacing paragraph after
            // it is always written.
            if (finanzModel.ProfilDesVorhabens.Vorhabensbezeichnung.Trim() != "")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("42UeberschrG1-", finanzModel.ProfilDesVorhabens.Vorhabensbezeichnung.Trim()));
            }
            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            // Grid of the profile table: 4600 and 4000 dxa, the same widths ProfilZeile gives its
            // two cells.
            sb.Append("      <w:tblPr>");
            sb.Append("        <w:tblW w:w=\"0\" w:type=\"auto\"/>");
            sb.Append("        <w:tblInd w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        <w:tblCellMar>");
            sb.Append("          <w:left w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("          <w:right w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("        </w:tblCellMar>");
            sb.Append("        <w:tblLook w:val=\"0000\" w:firstRow=\"0\" w:lastRow=\"0\" w:firstColumn=\"0\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"0\"/>");
            sb.Append("      </w:tblPr>");
            sb.Append("      <w:tblGrid>");
            sb.Append("        <w:gridCol w:w=\"4600\"/>");
            sb.Append("        <w:gridCol w:w=\"4000\"/>");
            sb.Append("      </w:tblGrid>");

            // ProfilZeile returns nothing for a blank value, so the table can end up with fewer
            // rows than are listed here.
            sb.Append(ProfilZeile("Bezeichnung und Nummer der EU-Haushaltslinie(n):", budgetlinie)); //budgetlinie
            sb.Append(ProfilZeile("Vorhabensart:", vorhabensAK));
            sb.Append(ProfilZeile("Gesamte EU-Haushaltsmittel in operativen Rubriken in Mio. EUR Verpflichtungsermächtigungen:", haushaltsmittel));
            sb.Append(ProfilZeile("Datum des EK-Vorschlags:", datumeu)); //datum EK
            sb.Append(ProfilZeile("Fachzuständiges haushaltsleitendes Organ:", referenzzahl));
            
            sb.Append(ProfilZeile("Aktuelles Datum:", datum)); //Aktuelles Datum
            // The fragment is parsed into the Table's children, and sb is cleared right after so
            // the next block starts from an empty builder.
            table = new Table();
            table.InnerXml = sb.ToString();
            sb.Clear();
            b.Add(table);

            //inhaltliche Positionierung
            if (finanzModel.Abschluss != null)
            {
                string inhaltlichePositionierung = "";
                string finanzieelleauswirkungen = "";
                // The positioning text and the financial-effects table are gathered first;
                // together they decide whether the heading below appears.
                Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion question = finanzModel.Abschluss.GetQuestion("InhaltlichePositionierung");
                    if (question != null && question.Value != null && question.Value.Trim() != "")
                    {
                        inhaltlichePositionierung = question.Value.Trim();
                    }
                    #region Tabellen Finanzielle Auswirkungen
                    if (finanzModel.Abschluss.FinanzielleAuswirkungen != null && finanzModel.Abschluss.FinanzielleAuswirkungen.Count() > 0)
                    {
                    // The effects table always has five year columns starting at
                    // LaufendesFinanzjahr, whatever the EU budget year range used later.
                    Int32[] auswirkungsJahre = new Int32[5];
                    for (int j = 0; j < 5; j++)
                    {
                        auswirkungsJahre[j] = (finanzModel.LaufendesFinanzjahr + j);
                    }


                    // The table text is taken from YearValueTableFooter, which is called after
                    // this header call and one YearValueTableRow call per effect.
                    DocxBodyElements.YearValueTableHeader(auswirkungsJahre, "Maßnahme", false, true, false, false);

                    foreach (Lanvarex.Wfa.Modules.Finanzen.Models.FinanzielleAuswirkung auswirkung in finanzModel.Abschluss.FinanzielleAuswirkungen)
                    {
                        Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q = auswirkung.GetQuestion("Beschreibung");
                        string wtext = "";
                        double[] dbl = new double[5];

                        if (q != null && q.Value != null && q.Value.Trim() != "")
                        {
                            wtext = q.Value.Trim();
                        }

                        // Questions Betrag0 to Betrag4 hold the five yearly amounts. Missing or
                        // blank ones stay 0; any others must parse with Double.Parse in the
                        // current culture, or an exception ends the rendering.
                        for (int betragIndex = 0; betragIndex < 5; betragIndex++)
                        {
                            dbl[betragIndex] = 0;
                            q = auswirkung.GetQuestion("Betrag" + betragIndex.ToString());
                            if (q != null && q.Value != null && q.Value.Trim() != "")
                            {
                                dbl[betragIndex] = Double.Parse(q.Value.Trim());
                            }
                        }
                        DocxBodyElements.YearValueTableRow(wtext, dbl, false, false);
                    }
                    finanzieelleauswirkungen = DocxBodyElements.YearValueTableFooter(true, false, false, true);
                }
                    #endregion
                    // The heading appears when at least one of the two parts has content, and each
                    // part is then added only if it exists itself.
                    if (!(string.IsNullOrEmpty(finanzieelleauswirkungen) && inhaltlichePositionierung == ""))
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.WFAParagraph("45UeberschrPara", "Vorgeschlagene inhaltliche Positionierung Österreichs"));
                        if (inhaltlichePositionierung.Trim() != "")
                        {
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    b.Add(AnswerTable(inhaltlichePositionierung));
                        }
                        if (!string.IsNullOrEmpty(finanzieelleauswirkungen))
                        {
                            Table table2 = new Table();
                            table2.InnerXml = finanzieelleauswirkungen;

                            string caption = finanzModel.Abschluss.TitleFinanzielleAuswirkungen;
                            if (caption != null && caption.Trim() != null)
                            {
                                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                b.Add(DocxBodyElements.ErlText(caption));
                            }
                            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            b.Add(table2);
                        }
                    }
                }

            // positionierung comes from profile child 8 and gets its own heading when not blank.
            if (positionierung.Trim() != "")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraph("45UeberschrPara", "Ziele aus österreichischer Perspektive"));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(AnswerTable(positionierung));
            }

            //Wie sieht Erfolg aus
            sb.Clear();
            // Success rows are gathered into a two-column DataTable, which is rendered only if at
            // least one Erfolg element has a start or target value.
            DataTable wiesiehterfolgaus = new DataTable();
            wiesiehterfolgaus.Columns.Add("Ausgangszustand", typeof(string));
            wiesiehterfolgaus.Columns.Add("Zielzustand", typeof(string));

            ObservableCollection<IParentElement> erfolg = finanzModel.ProfilDesVorhabens.ChildIParentElements;
            if (erfolg != null)
            {
                if (erfolg.Count > 0)
                {
                    foreach (IParentElement element in erfolg)
                    {
                        
                        // The exact runtime type is compared, so elements of a type derived from
                        // Erfolg are not included.
                        if (element.GetType() == typeof(Erfolg))
                        {
                            ObservableCollection<IElement> erfolgzeile = element.Children;
                            // Every Erfolg element must have children with the IDs Ausgangswert
                            // and Zielwert whose values are not null. Otherwise FirstOrDefault
                            // returns null, or Trim meets a null value, and an exception is
                            // thrown.
                            string ausgangswert = erfolgzeile.FirstOrDefault(item => item.ID == "Ausgangswert").Value.Trim();
                            string zielwert = erfolgzeile.FirstOrDefault(item => item.ID == "Zielwert").Value.Trim();
                            if (ausgangswert != "" || zielwert != "")
                            {
                                DataRow erfolgRow = wiesiehterfolgaus.NewRow();
                                erfolgRow[0] = ausgangswert.Trim();
                                erfolgRow[1] = zielwert.Trim();
                                wiesiehterfolgaus.Rows.Add(erfolgRow);
                            }
                        }
                    }
                    if (wiesiehterfolgaus.Rows.Count != 0)
                    {
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        b.Add(DocxBodyElements.ErlText("Wie sieht Erfolg aus:"));
                        b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        string[] spalten = new string[] { "Ausgangszustand", "Zielzustand sechs Jahre nach Verabschiedung der Rechtsgrundlage (2. Soll-Ist Analyse)" };
                        b.Add(DocxBodyElements.EqualColWidthTable(spalten, wiesiehterfolgaus));
                    }
                }
            }
            // vorhabensart comes from profile child 9; the contribution block is shown only when
            // it is not blank.
            if (vorhabensart.Trim() != "")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText("Beitrag zu Wirkungsziel oder Maßnahme im Bundesvoranschlag:"));
                b.Add(AnswerTable(vorhabensart));
            }
            #endregion
            #region Auswirkungen
            // A paragraph whose properties contain sectPr ends a section. The page size of 11906
            // by 16838 and the column spacing given here apply to everything before it, the
            // profile part, while the wide tables that follow fall into the next section.
            sb.Append("      <w:pPr ");
            sb.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
            sb.Append("        <w:pStyle w:val=\"09Abstand\"/>");
            sb.Append("        <w:sectPr>");
            sb.Append("          <w:pgSz w:w=\"11906\" w:h=\"16838\" w:code=\"9\"/>");
            sb.Append("          <w:cols w:space=\"708\"/>");
            sb.Append("          <w:docGrid w:linePitch=\"360\"/>");
            sb.Append("        </w:sectPr>");
            sb.Append("      </w:pPr>");
            para = new Paragraph();
            para.InnerXml = sb.ToString();
            sb.Clear();
            b.Add(para);
            #region InEintragen

            sb.Clear();
            

            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "1. Auswirkungen auf den EU-Haushalt"));

            // Section 1 data: one double column per editable EU budget year, named Jahr plus the
            // year. Six rows are filled in order: Referenzbetrag, Verwaltungsmittel, Gesamtmittel,
            // BedeckungFinanzrahmen, BedeckungUmschichtungen and BedeckungErhoehung. The rendering
            // below addresses these rows by their indexes 0 to 5.
            DataTable datatable = new DataTable();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr jahr in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                datatable.Columns.Add("Jahr" + jahr.Jahr.ToString(), typeof(double));
            }

            // jahre collects the year numbers for the header. Every loop below writes the same
            // years again, so the array is already complete after the first loop.
            int[] jahre = new int[finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre.Count()];
            int i = -1;
            DataRow row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.Referenzbetrag;
            }
            datatable.Rows.Add(row);
            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.Verwaltungsmittel;
            }
            datatable.Rows.Add(row);
            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.Gesamtmittel;
            }
            datatable.Rows.Add(row);

            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.BedeckungFinanzrahmen;
            }
            datatable.Rows.Add(row);
            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.BedeckungUmschichtungen;
            }
            datatable.Rows.Add(row);
            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.EUHaushaltJahr werte in finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre)
            {
                i++;
                jahre[i] = werte.Jahr;
                row[i] = werte.BedeckungErhoehung;
            }
            datatable.Rows.Add(row);





            // Grid, header rows and data rows all use the same year count, so their cells line up.
            sb.Append(TableHeader(finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre.Count()));

            sb.Append(AuswirkungenEUHaushaltJahre("1.1. Auswirkungen auf den EU-Haushalt (in Mio EUR Verpflichtungsermächtigungen)", "EU-Finanzrahmen bzw. Planung", jahre));
            sb.Append(AuswirkungenEUHaushaltZeile("a", "Gesamte EU-Haushaltsmittel in operativen Rubriken ", datatable.Rows[0]));
            sb.Append(AuswirkungenEUHaushaltZeile("b", "Geplante Verwaltungsmittel in Rubrik 7", datatable.Rows[1]));
            // Row c is bold; its values come from Gesamtmittel as stored, and the label a+b is not
            // computed here.
            sb.Append(AuswirkungenEUHaushaltZeile("c=a+b", "Geplante Gesamtmittel", datatable.Rows[2],true));
            // The heading row spans the year count + 3 columns, the same grid as the rows around
            // it.
            sb.Append(AuswirkungenEUHaushaltUeberschriftZeile("1.2. Bedeckung im EU-Haushalt", finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre.Count()));
            sb.Append(AuswirkungenEUHaushaltZeile("", "Ohne Änderung des Finanzrahmens", datatable.Rows[3]));
            sb.Append(AuswirkungenEUHaushaltZeile("", "Änderung des Finanzrahmens (durch Umschichtungen zwischen Rubriken)", datatable.Rows[4]));
            sb.Append(AuswirkungenEUHaushaltZeile("d", "Änderung des Finanzrahmens (durch Änderung Gesamtobergrenze)", datatable.Rows[5]));

            table = new Table();
            table.InnerXml = sb.ToString();

            sb.Clear();
            b.Add(table);
            string erlaeuterung = "";
            // The explanation paragraph is added only when GetQuestion returns true, with the text
            // trimmed.
            if (DocxBodyElements.GetQuestion(finanzModel.EUBudget.EUHaushalt, "EU_Haushalt_Erlaeuterung", out erlaeuterung))
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText(erlaeuterung.Trim()));
            }
            #endregion

            #region Auswirkungen auf nationaler Ebene

            sb.Clear();

            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            b.Add(DocxBodyElements.WFAParagraph("82ErlUeberschrL", "2. Auswirkungen auf nationaler Ebene"));

            b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

            #region eintragen

            // Clearing the rows keeps the Jahr columns of section 1, so section 2 reuses the EU
            // year columns. HaushaltOesterreich.BearbeitbareJahre must not have more entries than
            // there are columns, or row[i] fails.
            datatable.Rows.Clear();
            
            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                // Multiplied by 100 for the percentage line: 0.028 becomes 2.8 and is printed as
                // 2.800.
                row[i] = werte.Beitragsquote * 100;
            }
            datatable.Rows.Add(row);
            i = -1;
            row = datatable.NewRow();
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.AnteiligerBeitrag;
            }
            datatable.Rows.Add(row);
            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.BeitragFinanzrahmenerhoehung;
            }
            datatable.Rows.Add(row);
            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.KofinanzierungBund;
            }
            datatable.Rows.Add(row);

            // The rows at index 4 and 5 get no values. They keep the later rows at indexes 6 to
            // 10, which the rendering below relies on.
            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.RueckfluesseBund;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.RueckfluessePrivate;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.RueckfluesseGesamt;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.NettopositionKommission;
            }
            datatable.Rows.Add(row);

            row = datatable.NewRow();
            i = -1;
            foreach (Lanvarex.Wfa.Modules.Finanzen.Models.EU.ATHaushaltJahr werte in finanzModel.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
            {
                i++;
                row[i] = werte.NettopositionKofinanzierung;
            }
            datatable.Rows.Add(row);
            #endregion

            // The year list from section 1 sets the grid and the header, so both tables have the
            // same columns.
            sb.Append(TableHeader(jahre.Count()));
            sb.Append(AuswirkungenEUHaushaltJahre("2.1. Auswirkungen auf den österr. EU-Beitrag (in Mio EUR)", "",jahre));
            // Rows 0 to 3 and 6 to 10 are rendered. Labels such as f=cxe and n-f-h name the
            // formula letters of the printed form; the values themselves are taken as stored.
            sb.Append(AuswirkungenEUHaushaltZeile("e", "Österr. Beitragsquote zum EU-Haushalt in %", datatable.Rows[0]));
            sb.Append(AuswirkungenEUHaushaltZeile("f=cxe", "anteiliger österr. Beitrag zu den Gesamtmitteln", datatable.Rows[1]));
            sb.Append(AuswirkungenEUHaushaltZeile("g=exd", "davon zusätzlich aufgrund Finanzrahmenerhöhung", datatable.Rows[2]));
            // This heading takes its span from the EU year count, while the grid uses jahre, which
            // was filled from the same list, so the spans agree.
            sb.Append(AuswirkungenEUHaushaltUeberschriftZeile("2.2. Kofinanzierung und Rückflüsse (in Mio EUR)", finanzModel.EUBudget.EUHaushalt.BearbeitbareJahre.Count()));
            sb.Append(AuswirkungenEUHaushaltZeile("h", "Auszahlungen für nationale Kofinanzierung", datatable.Rows[3]));
            sb.Append(AuswirkungenEUHaushaltZeile("k", "Rückflüsse an öffentliche Haushalte", datatable.Rows[6]));
            sb.Append(AuswirkungenEUHaushaltZeile("m", "Rückflüsse an Private", datatable.Rows[7]));
            // Rows n and n-f-h are bold, and row n passes the default footnote and sum arguments
            // explicitly.
            sb.Append(AuswirkungenEUHaushaltZeile("n=(k+m)", "Rückflüsse gesamt", datatable.Rows[8],true,"",true));
            sb.Append(AuswirkungenEUHaushaltZeile("n-f", "Nettoposition ohne Kofinanzierung", datatable.Rows[9]));
            sb.Append(AuswirkungenEUHaushaltZeile("n-f-h", "Nettoposition unter Berücksichtigung der Kofinanzierungserfordernisse", datatable.Rows[10],true));


            table = new Table();
            table.InnerXml = sb.ToString();

            sb.Clear();
            b.Add(table);
            // The returns explanation comes from a property rather than a question; it is shown
            // untrimmed after the label "Erläuterung der Rückflüsse: ".
            erlaeuterung = finanzModel.EUBudget.HaushaltOesterreich.Erlaeuterung;
            if (erlaeuterung != null && erlaeuterung.Trim() != "")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText("Erläuterung der Rückflüsse: "+erlaeuterung));
            }
            #endregion

            #region Auswirkungen auf nationaler Ebene - Teil 2
            // Section 2.3 runs only when BedeckungErlaeuterungen exists. It is also the only place
            // that fills schnittmenge, so section 3 depends on it.
            if (finanzModel.BedeckungErlaeuterungen != null)
            {
                // Each array has one slot per year plus a last slot for the total: Dauer 4 gives 5
                // slots, years at indexes 0 to 3 and the total at 4.
                Int32 anzahljahre = finanzModel.LaufendeAuswirkungen.Dauer + 1;
                double[] einzlbund = new double[anzahljahre];
                double[] auszlbund = new double[einzlbund.Count()];
                double[] einzllaender = new double[einzlbund.Count()];
                double[] auszllaender = new double[einzlbund.Count()];
                double[] einzlgemeinden = new double[einzlbund.Count()];
                double[] auszlgemeinden = new double[einzlbund.Count()];
                double[] einzlsozialv = new double[einzlbund.Count()];
                double[] auszlsozialv = new double[einzlbund.Count()];
                schnittmenge = new double[einzlbund.Count()];

                // The sum slots start at 0; new double arrays already hold 0, so these lines make
                // the starting value explicit.
                einzlbund[anzahljahre - 1] = 0;
                einzllaender[anzahljahre - 1] = 0;
                einzlgemeinden[anzahljahre - 1] = 0;
                einzlsozialv[anzahljahre - 1] = 0;
                auszlbund[anzahljahre - 1] = 0;
                auszllaender[anzahljahre - 1] = 0;
                auszlgemeinden[anzahljahre - 1] = 0;
                auszlsozialv[anzahljahre - 1] = 0;
                schnittmenge[anzahljahre - 1] = 0;

                int l = -1;
                foreach (FinanzierungshaushaltGesamtJahr fin in finanzModel.BedeckungErlaeuterungen.FinanzierungshaushaltGesamt.Jahre)
                {
                    l++;
                    // Years beyond the Dauer count are ignored, so the totals cover only the first
                    // Dauer years.
                    if (l < anzahljahre - 1)
                    {
                        einzlbund[l] = (double)fin.EinzahlungenBund;
                        einzllaender[l] = (double)fin.EinzahlungenLaender;
                        einzlgemeinden[l] = (double)fin.EinzahlungenGemeinden;
                        einzlsozialv[l] = (double)fin.EinzahlungenSozialversicherungstraeger;
                        auszlbund[l] = (double)fin.AuszahlungenBund;
                        auszllaender[l] = (double)fin.AuszahlungenLaender;
                        auszlgemeinden[l] = (double)fin.AuszahlungenGemeinden;
                        auszlsozialv[l] = (double)fin.AuszahlungenSozialversicherungstraeger;

                        // The EU net financing is divided by 1000 when it is read. The other
                        // arrays are scaled later, after the zero test.
                        schnittmenge[l] = (double)fin.NettoFinanzierungGesamtEU / 1000.0;
                        einzlbund[anzahljahre - 1] += einzlbund[l];
                        einzllaender[anzahljahre - 1] += einzllaender[l];
                        einzlgemeinden[anzahljahre - 1] += einzlgemeinden[l];
                        einzlsozialv[anzahljahre - 1] += einzlsozialv[l];
                        auszlbund[anzahljahre - 1] += auszlbund[l];
                        auszllaender[anzahljahre - 1] += auszllaender[l];
                        auszlgemeinden[anzahljahre - 1] += auszlgemeinden[l];
                        auszlsozialv[anzahljahre - 1] += auszlsozialv[l];
                        schnittmenge[anzahljahre - 1] += schnittmenge[l];
                    }
                }
                // The zero test runs on the unscaled values. Dividing by 1000 does not change
                // which arrays count as empty, so the order has no effect on the result.
                Boolean nullcheck = true;
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzlbund));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszlbund));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzllaender));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszllaender));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzlgemeinden));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszlgemeinden));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzlsozialv));
                nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszlsozialv));
                // All eight arrays, totals included, are divided by 1000: an entry of 2500 becomes
                // 2.5 and is printed as 2.500.
                for (l = 0; l < einzlbund.Length; l++)
                {
                    einzlbund[l] = einzlbund[l] / 1000;
                    auszlbund[l] = auszlbund[l] / 1000;
                    einzllaender[l] = einzllaender[l] / 1000;
                    auszllaender[l] = auszllaender[l] / 1000;
                    einzlgemeinden[l] = einzlgemeinden[l] / 1000;
                    auszlgemeinden[l] = auszlgemeinden[l] / 1000;
                    einzlsozialv[l] = einzlsozialv[l] / 1000;
                    auszlsozialv[l] = auszlsozialv[l] / 1000;
                }

                if (!nullcheck)
                {
                    string[] spaltenJahre;

                    // The column labels are the Dauer years counted up from LaufendesFinanzjahr,
                    // plus Summe. That is the same count as the arrays, so SmallTableheader's grid
                    // fits the rows from Finanzierungshaushalt.
                    spaltenJahre = new string[anzahljahre];
                    for (int j = 0; j < anzahljahre - 1; j++)
                    {
                        spaltenJahre[j] = (finanzModel.LaufendesFinanzjahr + j).ToString();
                    }
                    spaltenJahre[anzahljahre - 1] = "Summe";

                    b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    sb.Append(SmallTableheader("2.3. Sonstige finanzielle Auswirkungen in Österr. (in Mio EUR)", spaltenJahre));
                   
                    // The federal and state blocks are appended whenever this table is shown.
                    // Because nullcheck false is passed on, their rows appear even when all their
                    // values are zero.
                    nullcheck = false;
                    if (!nullcheck)
                    {
                        sb.Append(Finanzierungshaushalt("p", "o", "q=o-p", einzlbund, auszlbund, "Finanzierungshaushalt – Bund", false));
                    }
                    nullcheck = false;
                    if (!nullcheck)
                    {
                        sb.Append(Finanzierungshaushalt("s", "r", "t=r-s", einzllaender, auszllaender, "Finanzierungshaushalt – Länder", false));
                    }
                    // The municipal block is appended only if its income or expense array holds a
                    // nonzero value.
                    nullcheck = true;
                    nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzlgemeinden));
                    nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszlgemeinden));

                    if (!nullcheck)
                    {
                        sb.Append(Finanzierungshaushalt("v", "u", "w=u-v", einzlgemeinden, auszlgemeinden, "Finanzierungshaushalt – Gemeinden", false));
                    }
                    nullcheck = true;
                    nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(einzlsozialv));
                    nullcheck = nullcheck && (RenderFinanzenHelper.AllesNull(auszlsozialv));

                    nullcheck = false;
                    if (!nullcheck)
                    {
                    }

                    // The header from SmallTableheader and all appended caption lines and rows
                    // become a single table.
                    table = new Table();
                    table.InnerXml = sb.ToString();

                    sb.Clear();
                    b.Add(table);
                }
            }
            #endregion
            #region Sonstige finanzielle

            // When BedeckungErlaeuterungen is null, no explanation is read.
            Lanvarex.Wfa.Interfaces.Models.Questionnaire.IQuestion q1 = finanzModel.BedeckungErlaeuterungen != null ? finanzModel.BedeckungErlaeuterungen.GetQuestion("FinanzierungshaushaltGesamtErlaeuterung") : null;
            erlaeuterung = "";
            if (q1 != null && q1.Value != null && q1.Value.Trim() != "")
            {
                erlaeuterung = q1.Value.Trim();
            }
            // The explanation is shown only when the question exists and holds non-blank text.
            if (erlaeuterung != null && erlaeuterung.Trim() != "")
            {
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText(erlaeuterung.Trim()));
            }
            #endregion
            #region gesamt
            string[] gesamt;
            // Section 3 appears only when section 2.3 filled schnittmenge and AllesNull does not
            // report it.
            if (schnittmenge != null && !RenderFinanzenHelper.AllesNull(schnittmenge))
            {
                // The labels are built like spaltenJahre above: the Dauer years from
                // LaufendesFinanzjahr and a closing Summe, matching the length of schnittmenge.
                int werte = finanzModel.LaufendeAuswirkungen.Dauer + 1;
                gesamt = new string[werte];
                for (int k = 0; k < werte - 1; k++)
                {
                    gesamt[k] = (finanzModel.LaufendesFinanzjahr + k).ToString();
                }
                gesamt[werte - 1] = "Summe";

                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.WFAParagraphAbschaetzungBoldText("3. Finanzielle Auswirkungen auf Österreich gesamt (in Mio EUR)"));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));

                b.Add(NettofinanzierungGesamt(b, gesamt, schnittmenge));
            }
            #endregion
            #endregion
            jahresString = finanzModel.ProfilDesVorhabens.Vorhabensart;
            List<OpenXmlElement> schonta = new List<OpenXmlElement>();
            if (schonta.Count() > 0)
            {
                b.AddRange(schonta);
            }

            return b;
        }

        /// <summary>
        /// Builds the section 3 table. Its grid has two label columns and one column per label in
        /// jahre. A header row puts "(in Mio EUR)" across both label columns, followed by centered
        /// labels. One bold row follows with the formula label, Nettofinanzierung gesamt, and one
        /// {0:n3} value per element of werte. werte needs as many elements as jahre for the value
        /// row to fill the grid; RenderEURecht sizes both from Dauer + 1.
        /// </summary>
        private static Table NettofinanzierungGesamt(List<OpenXmlElement> b, string[] jahre, double[] werte)
        {
            Table table = new Table();
            StringBuilder sb = new StringBuilder();
            // breite holds the attribute tail that is appended after "<w:gridCol" or "<w:tcW" and
            // closes the element; with 5 labels each column is 9951 / 5 = 1990 dxa.
            string breite = " w:w=\"" + (BreiteNeu / jahre.Count()).ToString() + "\" w:type=\"dxa\"/>";
            string breiteg = "  w:w=\"" + (13605).ToString() + "\" w:type=\"dxa\"/>";

            sb.Append("			<w:tblPr>");
            sb.Append("              <w:tblW w:w=\"13605\" w:type=\"dxa\"/>");
            sb.Append("				<w:tblLayout w:type=\"fixed\"/>");
            sb.Append("				<w:tblCellMar>");
            sb.Append("					<w:left w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("					<w:right w:w=\"70\" w:type=\"dxa\"/>");
            sb.Append("				</w:tblCellMar>");
            sb.Append("				<w:tblLook w:val=\"04A0\" w:firstRow=\"1\" w:lastRow=\"0\" w:firstColumn=\"1\" w:lastColumn=\"0\" w:noHBand=\"0\" w:noVBand=\"1\"/>");
            sb.Append("			</w:tblPr>");
            sb.Append("			<w:tblGrid>");
            sb.Append("				<w:gridCol w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("				<w:gridCol w:w=\"2762\" w:type=\"dxa\"/>");
            for (int i = 0; i < jahre.Count(); i++)
            { sb.Append("				<w:gridCol" + breite); }
            sb.Append("			</w:tblGrid>");
            // Überschrift Tabelle
            sb.Append("			<w:tr w:rsidR=\"00CC3ED0\" w:rsidTr=\"00584BC9\">");
            sb.Append("				<w:trPr>");
            sb.Append("					<w:trHeight w:val=\"268\"/>");
            sb.Append("				</w:trPr>");
            sb.Append("				<w:tc>");
            sb.Append("					<w:tcPr>");
            // 3554 dxa is the two label column widths, 792 and 2762, taken together.
            sb.Append("						<w:tcW w:w=\"3554\" w:type=\"dxa\"/>");
            sb.Append("						<w:gridSpan w:val=\"2\"/>");
            sb.Append("						<w:tcBorders>");
            sb.Append("							<w:top w:val=\"nil\"/>");
            sb.Append("							<w:left w:val=\"nil\"/>");
            sb.Append("							<w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("							<w:right w:val=\"nil\"/>");
            sb.Append("						</w:tcBorders>");
            sb.Append("						<w:hideMark/>");
            sb.Append("					</w:tcPr>");
            sb.Append("					<w:p w:rsidR=\"00CC3ED0\" w:rsidRDefault=\"00CC3ED0\" w:rsidP=\"00584BC9\">");
            sb.Append("						<w:pPr>");
            sb.Append("							<w:pStyle w:val=\"61TabText\"/>");
            sb.Append("						</w:pPr>");
            sb.Append("						<w:r>");
            // The unit text is split into three runs, with Mio inside a spellStart/spellEnd
            // proofing range. The preserved spaces keep "(in " and " EUR)" apart from it.
            sb.Append("							<w:t xml:space=\"preserve\">(in </w:t>");
            sb.Append("						</w:r>");
            sb.Append("						<w:proofErr w:type=\"spellStart\"/>");
            sb.Append("						<w:r>");
            sb.Append("							<w:t>Mio</w:t>");
            sb.Append("						</w:r>");
            sb.Append("						<w:proofErr w:type=\"spellEnd\"/>");
            sb.Append("						<w:r>");
            sb.Append("							<w:t xml:space=\"preserve\"> EUR)</w:t>");
            sb.Append("						</w:r>");
            sb.Append("					</w:p>");
            sb.Append("				</w:tc>");

            for (int i = 0; i < jahre.Count(); i++)
            {
                sb.Append("				<w:tc>");
                sb.Append("					<w:tcPr>");
                sb.Append("						<w:tcW" + breite);
                sb.Append("						<w:tcBorders>");
                sb.Append("							<w:top w:val=\"nil\"/>");
                sb.Append("							<w:left w:val=\"nil\"/>");
                sb.Append("							<w:bottom w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("							<w:right w:val=\"nil\"/>");
                sb.Append("						</w:tcBorders>");
                sb.Append("						<w:noWrap/>");
                sb.Append("						<w:vAlign w:val=\"bottom\"/>");
                sb.Append("						<w:hideMark/>");
                sb.Append("					</w:tcPr>");
                sb.Append("					<w:p w:rsidR=\"00CC3ED0\" w:rsidRDefault=\"00CC3ED0\" w:rsidP=\"00584BC9\">");
                sb.Append("						<w:pPr>");
                sb.Append("							<w:pStyle w:val=\"61bTabTextZentriert\"/>");
                sb.Append("						</w:pPr>");
                sb.Append("						<w:r>");
                // Labels are inserted without XMLConv; as RenderEURecht builds them, they are year
                // numbers and Summe.
                sb.Append("							<w:t>" + jahre[i] + "</w:t>");
                sb.Append("						</w:r>");
                sb.Append("					</w:p>");
                sb.Append("				</w:tc>");
            }

            sb.Append("			</w:tr>");
            //Zusatzzeile Tabelle
            sb.Append("			<w:tr w:rsidR=\"00CC3ED0\" w:rsidTr=\"00584BC9\">");
            sb.Append("				<w:trPr>");
            sb.Append("					<w:trHeight w:val=\"268\"/>");
            sb.Append("				</w:trPr>");
            sb.Append("				<w:tc>");
            sb.Append("					<w:tcPr>");
            sb.Append("						<w:tcW w:w=\"792\" w:type=\"dxa\"/>");
            sb.Append("						<w:tcBorders>");
            sb.Append("							<w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("							<w:left w:val=\"nil\"/>");
            sb.Append("							<w:bottom w:val=\"nil\"/>");
            sb.Append("							<w:right w:val=\"nil\"/>");
            sb.Append("						</w:tcBorders>");
            sb.Append("						<w:hideMark/>");
            sb.Append("					</w:tcPr>");
            sb.Append("					<w:p w:rsidR=\"00CC3ED0\" w:rsidRDefault=\"00CC3ED0\" w:rsidP=\"00584BC9\">");
            sb.Append("						<w:pPr>");
            sb.Append("							<w:pStyle w:val=\"61TabText\"/>");
            sb.Append("							<w:rPr>");
            sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
            sb.Append("							</w:rPr>");
            sb.Append("						</w:pPr>");
            sb.Append("						<w:r>");
            sb.Append("							<w:rPr>");
            sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
            sb.Append("							</w:rPr>");
            // The formula label is fixed text in bold runs and does not depend on the data.
            sb.Append("							<w:t>x=</w:t>");
            sb.Append("						</w:r>");
            sb.Append("						<w:proofErr w:type=\"spellStart\"/>");
            sb.Append("						<w:r>");
            sb.Append("							<w:rPr>");
            sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
            sb.Append("							</w:rPr>");
            sb.Append("							<w:t>n-f-j+q+t+w</w:t>");
            sb.Append("						</w:r>");
            sb.Append("						<w:proofErr w:type=\"spellEnd\"/>");
            sb.Append("					</w:p>");
            sb.Append("				</w:tc>");
            sb.Append("				<w:tc>");
            sb.Append("					<w:tcPr>");
            sb.Append("						<w:tcW w:w=\"2762\" w:type=\"dxa\"/>");
            sb.Append("						<w:tcBorders>");
            sb.Append("							<w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
            sb.Append("							<w:left w:val=\"nil\"/>");
            sb.Append("							<w:bottom w:val=\"nil\"/>");
            sb.Append("							<w:right w:val=\"nil\"/>");
            sb.Append("						</w:tcBorders>");
            sb.Append("						<w:noWrap/>");
            sb.Append("						<w:hideMark/>");
            sb.Append("					</w:tcPr>");
            sb.Append("					<w:p w:rsidR=\"00CC3ED0\" w:rsidRDefault=\"00CC3ED0\" w:rsidP=\"00584BC9\">");
            sb.Append("						<w:pPr>");
            sb.Append("							<w:pStyle w:val=\"61TabText\"/>");
            sb.Append("							<w:rPr>");
            sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
            sb.Append("							</w:rPr>");
            sb.Append("						</w:pPr>");
            sb.Append("						<w:r>");
            sb.Append("							<w:rPr>");
            sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
            sb.Append("							</w:rPr>");
            sb.Append("							<w:t>Nettofinanzierung gesamt</w:t>");
            sb.Append("						</w:r>");
            sb.Append("					</w:p>");
            sb.Append("				</w:tc>");

            // Summen der jeweiligen Zeilen
            for (int i = 0; i < werte.Count(); i++)
            {
                sb.Append("				<w:tc>");
                sb.Append("					<w:tcPr>");
                sb.Append("						<w:tcW" + breite);
                sb.Append("						<w:tcBorders>");
                sb.Append("							<w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
                sb.Append("							<w:left w:val=\"nil\"/>");
                sb.Append("							<w:bottom w:val=\"nil\"/>");
                sb.Append("							<w:right w:val=\"nil\"/>");
                sb.Append("						</w:tcBorders>");
                sb.Append("						<w:noWrap/>");
                sb.Append("						<w:hideMark/>");
                sb.Append("					</w:tcPr>");
                sb.Append("					<w:p w:rsidR=\"00CC3ED0\" w:rsidRDefault=\"00CC3ED0\" w:rsidP=\"00584BC9\">");
                sb.Append("						<w:pPr>");
                sb.Append("							<w:pStyle w:val=\"61aTabTextRechtsb\"/>");
                sb.Append("							<w:rPr>");
                sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
                sb.Append("							</w:rPr>");
                sb.Append("						</w:pPr>");
                sb.Append("						<w:r>");
                sb.Append("							<w:rPr>");
                sb.Append("								<w:rStyle w:val=\"993Fett\"/>");
                sb.Append("							</w:rPr>");
                // Values use {0:n3} like the other tables, so 1.5 prints as 1.500 under en-US and
                // 1,500 under de-DE.
                sb.Append("							<w:t>"+ string.Format("{0:n3}",werte[i]) +"</w:t>");
                sb.Append("						</w:r>");
                sb.Append("					</w:p>");
                sb.Append("				</w:tc>");
            }
            sb.Append("			</w:tr>");

            table.InnerXml = sb.ToString();
            return table;
        }
    }
}
