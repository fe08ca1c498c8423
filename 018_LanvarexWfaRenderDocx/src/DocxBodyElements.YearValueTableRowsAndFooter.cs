/*
 * Builds Word tables of values per year as WordprocessingML strings, in two phases. Row methods
 * called without generate add a tagged DataRow to the shared tmpTab: the description, a style tag,
 * then one value per year. They return no XML in that case. YearValueTableFooter then reads tmpTab
 * back, splits its year columns into tables of five, and calls the same row methods with generate
 * set to emit the XML. The footer expects a header in tmpTab row 0, and after rendering it clears
 * tmpTab, tausend, tabheader and tabdescription; HaushaltDetail runs this sequence three times and
 * wraps each result in a Table element.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Linq;
using System.Text;
using System.Data;

namespace Lanvarex.Wfa.RenderDocx
{
	public static partial class DocxBodyElements 
	{
		/// <summary>
		/// With generate false, an all-zero row is dropped: it returns "" and records nothing.
		/// Otherwise, when tmpTab exists, the row is stored with the tag "single" and its values in
		/// columns 2 onward, so tmpTab needs at least TableValues.Length + 2 columns. With generate
		/// false and no tmpTab, the XML is built directly; vbae only changes how numbers are
		/// formatted.
		/// </summary>
		public static string YearValueTableRow(string Description, double[] TableValues, bool generate=false,bool vbae=false)
		{
			StringBuilder b;
			int zahl = TableValues.Count();
			bool valueexists = false;
			double hilf;

			foreach (double wert in TableValues)
			{
				if (wert != 0d)
				{
					valueexists = true;
				}
			}
			if (!valueexists)
			{
				if (!generate) return "";
			}

			b = new StringBuilder();

			if ((!generate) && (tmpTab != null))
			{
				DataRow row = tmpTab.NewRow();
				row[0] = Description;
				row[1] = "single";
				for (int i = 0; i < TableValues.Count(); i++)
				{
					row[i+2] = TableValues[i];
				}
				tmpTab.Rows.Add(row);
				return "";
			}


			// The description cell is 2535 twips wide and each value cell 1200, so five values
			// give 2535 + 5 × 1200 = 8535 twips. The single top border and dashed bottom border
			// frame every plain row.
			b.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
			b.Append("        <w:trPr>");
			b.Append("          <w:trHeight w:val=\"284\"/>");
			b.Append("        </w:trPr>");
			b.Append("        <w:tc>");
			b.Append("          <w:tcPr>");
			b.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
			b.Append("            <w:tcBorders>");
			b.Append("              <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
			b.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
			b.Append("            </w:tcBorders>");
			b.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
			b.Append("            <w:noWrap/>");
			b.Append("          </w:tcPr>");
			b.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
			b.Append("            <w:pPr>");
			b.Append("              <w:pStyle w:val=\"61TabText\"/>");
			b.Append("            </w:pPr>");
			b.Append("            <w:r w:rsidRPr=\"00CF3168\">");
			b.Append("              <w:t>" + XMLConv(Description) + "</w:t>");
			b.Append("            </w:r>");
			b.Append("          </w:p>");
			b.Append("        </w:tc>");

			for (int i = 0; i < zahl; i++)
			{
				b.Append("        <w:tc>");
				b.Append("          <w:tcPr>");
				b.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
				b.Append("            <w:tcBorders>");
				b.Append("              <w:top w:val=\"single\" w:sz=\"12\" w:space=\"0\" w:color=\"auto\"/>");
				b.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
				b.Append("            </w:tcBorders>");
				b.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
				b.Append("            <w:noWrap/>");
				b.Append("          </w:tcPr>");
				b.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
				b.Append("            <w:pPr>");
				b.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
				b.Append("            </w:pPr>");
				b.Append("            <w:r w:rsidRPr=\"00CF3168\">");
				// Without vbae, the shared tausend flag picks whole numbers through ObjToInteger;
				// otherwise the value is shown with two decimals through ObjToCurrency.
				if (!vbae)
				{
					if (!tausend)
						b.Append("              <w:t>" + ObjToCurrency(TableValues[i],2) + "</w:t>");
					else
						b.Append("              <w:t>" + ObjToInteger(TableValues[i], false) + "</w:t>");
				}
				else
				{
					// In vbae mode the value is rounded half away from zero to cents before
					// formatting, whatever tausend says; for example 2.125 becomes 212.5, then
					// 213, then 2.13.
					hilf = Math.Round(TableValues[i]*100d,MidpointRounding.AwayFromZero)/100d;
					string hilf2 = ObjToCurrency(hilf, 2);
					b.Append("              <w:t>" + hilf2 + "</w:t>");
				}
				b.Append("            </w:r>");
				b.Append("          </w:p>");
				b.Append("        </w:tc>");
			}
			b.Append("      </w:tr>");
			return b.ToString();
		}

		/// <summary>
		/// Renders a row in the 993Fett character style and formats numbers by tausend alone, with
		/// no vbae mode. With nulltestrequired false the zero check is skipped, so an all-zero bold
		/// row is still recorded or rendered.
		/// </summary>
		public static string YearValueTableRowBold(string Description1, double[] TableValues, bool generate = false, bool nulltestrequired = true)
		{
			StringBuilder b;
			int zahl = TableValues.Count();
			bool valueexists = false;
			string Description2 = Description1;

			if (nulltestrequired)
			{
				foreach (double wert in TableValues)
				{
					if (wert != 0d)
					{
						valueexists = true;
					}
				}
			}
			else
			{
				valueexists = true;
			}

			if (!valueexists)
			{
				if (!generate) return "";
			}

		
			b = new StringBuilder();

			// The tag in column 1 is what the footer later uses to send this row back to the bold
			// renderer instead of the plain one.
			if ((!generate) && (tmpTab != null))
			{
				DataRow row = tmpTab.NewRow();
				row[0] = Description2;
				if (!valueexists)
					row[1] = "bold+null";
				else
					row[1] = "bold";
				for (int i = 0; i < TableValues.Count(); i++)
				{
					row[i + 2] = TableValues[i];
				}
				tmpTab.Rows.Add(row);
				return "";
			}

			// Unlike the plain row, these cells have only the dashed bottom border, and the
			// description cell lacks noWrap, so its text may wrap.
			b.Append("      <w:tr w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidTr=\"002B4E93\">");
			b.Append("        <w:trPr>");
			b.Append("          <w:trHeight w:val=\"284\"/>");
			b.Append("        </w:trPr>");
			b.Append("        <w:tc>");
			b.Append("          <w:tcPr>");
			b.Append("            <w:tcW w:w=\"2535\" w:type=\"dxa\"/>");
			b.Append("            <w:tcBorders>");
			b.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
			b.Append("            </w:tcBorders>");
			b.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
			b.Append("          </w:tcPr>");
			b.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00CF3168\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
			b.Append("            <w:pPr>");
			b.Append("              <w:pStyle w:val=\"61TabText\"/>");
			b.Append("            </w:pPr>");
			b.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
			b.Append("              <w:rPr>");
			b.Append("                <w:rStyle w:val=\"993Fett\"/>");
			b.Append("              </w:rPr>");
			b.Append("              <w:t>" + XMLConv(Description2) + "</w:t>");
			b.Append("            </w:r>");
			b.Append("          </w:p>");
			b.Append("        </w:tc>");

			for (int i = 0; i < zahl; i++)
			{
				b.Append("        <w:tc>");
				b.Append("          <w:tcPr>");
				b.Append("            <w:tcW w:w=\"1200\" w:type=\"dxa\"/>");
				b.Append("            <w:tcBorders>");
				b.Append("              <w:bottom w:val=\"dashSmallGap\" w:sz=\"4\" w:space=\"0\" w:color=\"auto\"/>");
				b.Append("            </w:tcBorders>");
				b.Append("            <w:shd w:val=\"clear\" w:color=\"auto\" w:fill=\"auto\"/>");
				b.Append("            <w:noWrap/>");
				b.Append("          </w:tcPr>");
				b.Append("          <w:p w:rsidR=\"006B328B\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"006B328B\" w:rsidP=\"00DD1385\">");
				b.Append("            <w:pPr>");
				b.Append("              <w:pStyle w:val=\"61aTabTextRechtsb\"/>");
				b.Append("              <w:rPr>");
				b.Append("                <w:rStyle w:val=\"993Fett\"/>");
				b.Append("              </w:rPr>");
				b.Append("            </w:pPr>");
				b.Append("            <w:r w:rsidRPr=\"00D93F8E\">");
				b.Append("              <w:rPr>");
				b.Append("                <w:rStyle w:val=\"993Fett\"/>");
				b.Append("              </w:rPr>");
				if (!tausend)
					b.Append("              <w:t>" + ObjToCurrency(TableValues[i],2) + "</w:t>");
				else
					b.Append("              <w:t>" + ObjToInteger(TableValues[i], false) + "</w:t>");
				b.Append("            </w:r>");
				b.Append("          </w:p>");
				b.Append("        </w:tc>");
			}
			b.Append("      </w:tr>");
			return b.ToString();
		}

		/// <summary>
		/// Turns the collected tmpTab into the final XML. Row 0 is the header, holding int years or
		/// strings for book values, and rows 1 onward are data tagged in column 1. headerrechtsb is
		/// passed on to the header builder; gesamt appends a total column, vbae switches the
		/// rounding of rows and totals, and auffuellen allows padding to five years. tmpTab must
		/// not be null here.
		/// </summary>
		public static string YearValueTableFooter(bool headerrechtsb=true,bool gesamt=false,bool vbae = false ,bool auffuellen = true)
		{
			StringBuilder b;
			int blocks;
			bool buchwert = false;
			bool valueexists = false;
			// The limit counts the description and tag columns plus five year columns. With
			// gesamt, only four years are padded, so the total column added below still completes
			// one block of five.
			int numberofcolumnsmax = 7;
			if (gesamt) numberofcolumnsmax = 6;
			anderejahre=false;
			// Add automatically right 0s in End Column

			if ((tmpTab.Columns.Count < numberofcolumnsmax) && (tabdescription.Trim() == "") && auffuellen)
			{
				// Each added column is filled with 0 in every row, and its header cell becomes the
				// previous header year plus one. For example, years 2024 to 2026 (five columns)
				// gain 2027 and 2028. The previous header cell must therefore parse as an int.
				for (int i = tmpTab.Columns.Count; i < numberofcolumnsmax; i++)
				{
					tmpTab.Columns.Add("Value" + (tmpTab.Columns.Count - 1).ToString(), typeof(double));
					foreach (DataRow row in tmpTab.Rows)
					{
						row[i] = 0;
					}
					tmpTab.Rows[0][i] = int.Parse(tmpTab.Rows[0][i-1].ToString()) + 1;
				}
			}
			// Add automatically "Gesamt" in End Column
			if (gesamt)
			{
				// The total column gets -1 as its header marker. Row 0 is skipped when summing,
				// and the new column itself is left out by the loop bound.
				tmpTab.Columns.Add("Value" + (tmpTab.Columns.Count - 1).ToString(), typeof(double));
				tmpTab.Rows[0][tmpTab.Columns.Count - 1] = -1;
				bool first = true;

				foreach (DataRow row in tmpTab.Rows)
				{
					if (first)
					{
						first = false;
					}
					else 
					{
						double gesamtwert = 0d;
						// Sums each year rounded as its cell shows it, to whole units with tausend and
						// to cents otherwise; in vbae mode each value is scaled by 10, rounded and
						// divided back, keeping one decimal, for example 1.24 + 2.36 becomes
						// (12 + 24) / 10 = 3.6.
						for (int i = 2; i < tmpTab.Columns.Count-1; i++)
						{
							if (!vbae)
								gesamtwert = gesamtwert + (tausend ? Math.Round(double.Parse(row[i].ToString()),MidpointRounding.AwayFromZero) : Math.Round(double.Parse(row[i].ToString()), 2, MidpointRounding.AwayFromZero));
							else
								gesamtwert = gesamtwert + Math.Round(double.Parse(row[i].ToString()) * 10d, MidpointRounding.AwayFromZero);
						}
						if (!vbae)
							row[tmpTab.Columns.Count-1] = gesamtwert;
						else
							row[tmpTab.Columns.Count-1] = gesamtwert / 10d;
					}
				}
			}

			if (tmpTab.Rows.Count > 1)
			{
				// A row tagged bold+null does not count as content. If every data row has that
				// tag, the footer returns "" and leaves tmpTab and the flags unchanged.
				for (int i = 1; i < tmpTab.Rows.Count; i++)
				{
					if (tmpTab.Rows[i][1].ToString() != "bold+null")
						valueexists = true;
				}

				if (!valueexists)
					return "";
				else
				{
					// Counts the full tables of five year columns. For example, 12 value columns
					// give 12 / 5 = 2 blocks, and the remaining 2 columns go to the partial block
					// below.
					blocks = (tmpTab.Columns.Count - 2) / 5;
					b = new StringBuilder();
					
					for (int i = 0; i < blocks; i++)
					{
						// The type of the block's first header cell decides for the whole block. A
						// string means book-value headers and data cells stored as text to parse;
						// anything else means int years and data cells that must hold boxed
						// doubles.
						if (tmpTab.Rows[0][i * 5 + 2].GetType() == typeof(string))
							buchwert = true;
						else
							buchwert = false;
						Int32[] hilf = new Int32[5];
						string[] hilf2 = new string[5];
						for (int j = 0; j < 5; j++)
						{
							if (buchwert)
								hilf2[j] = tmpTab.Rows[0][j + i * 5 + 2].ToString();
							else
								hilf[j] = int.Parse(tmpTab.Rows[0][j + i*5+2].ToString());
						}
						// The marker headersingle in the header row's description cell selects the
						// single-line header, and the collected years are then not used.
						if (tmpTab.Rows[0][0].ToString() == "headersingle")
						{
							b.Append(YearValueTableHeaderSingle("", "", true));
						}
						else
						{
							if (buchwert)
								b.Append(YearValueTableHeader(hilf2, "", true, headerrechtsb,false));
							else
								b.Append(YearValueTableHeader(hilf, "", true, headerrechtsb, false,false));
						}

						// Every data row appears in each block. Rows are rendered with generate
						// true, so all-zero rows are kept here. The tag picks the bold row, the
						// empty bold row, or the plain row for anything else, including bold+null.
						for (int m = 1; m < tmpTab.Rows.Count; m++)
						{
							double[] hilf3 = new Double[5];
							for (int j = 0; j < 5; j++)
							{
								if (buchwert)
									hilf3[j] = double.Parse(tmpTab.Rows[m][j + i * 5 + 2].ToString());
								else
									hilf3[j] = (double)tmpTab.Rows[m][j + i*5+2];
							}
							if (tmpTab.Rows[m][1].ToString() == "bold")
							{
								b.Append(YearValueTableRowBold(tmpTab.Rows[m][0].ToString(), hilf3, true,true));
							}
							else if (tmpTab.Rows[m][1].ToString() == "emptybold")
							{
								b.Append(YearValueTableEmptyRow(tmpTab.Rows[m][0].ToString(),5, true));
							}
							else
							{
								b.Append(YearValueTableRow(tmpTab.Rows[m][0].ToString(), hilf3, true,vbae));
							}
						}
						// Closes this block's table. A 09Abstand spacing paragraph separates it
						// from the next full block, but none follows the last one, because the
						// partial block adds its own.
						b.Append("    </w:tbl>");
						if (i<(blocks-1))
						{
							b.Append("	  <w:p w:rsidR=\"00464F3A\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"00464F3A\" w:rsidP=\"00464F3A\">");
							b.Append("	      <w:pPr>");
							b.Append("	        <w:pStyle w:val=\"09Abstand\"/>");
							b.Append("	        <w:rPr>");
							b.Append("	          <w:rStyle w:val=\"993Fett\"/>");
							b.Append("	        </w:rPr>");
							b.Append("	      </w:pPr>");
							b.Append("	  </w:p>");
						}
					}
					// Trailing partial block, for example 7 year columns give one block of five
					// and a table of two. It is preceded by a spacing paragraph and switches to
					// book-value mode like a full block.
					if ((blocks * 5) < (tmpTab.Columns.Count - 2))
					{
						b.Append("	  <w:p w:rsidR=\"00464F3A\" w:rsidRPr=\"00D93F8E\" w:rsidRDefault=\"00464F3A\" w:rsidP=\"00464F3A\">");
						b.Append("	      <w:pPr>");
						b.Append("	        <w:pStyle w:val=\"09Abstand\"/>");
						b.Append("	        <w:rPr>");
						b.Append("	          <w:rStyle w:val=\"993Fett\"/>");
						b.Append("	        </w:rPr>");
						b.Append("	      </w:pPr>");
						b.Append("	  </w:p>");
						int[] hilf = new Int32[tmpTab.Columns.Count - 2-blocks*5];
						string[] hilf4 = new string[hilf.Length];
						buchwert = tmpTab.Rows[0][blocks * 5 + 2].GetType() == typeof(string);
						for (int j = 0; j < tmpTab.Columns.Count - 2 - blocks * 5; j++)
						{
							if (buchwert)
								hilf4[j] = tmpTab.Rows[0][j + blocks * 5 + 2].ToString();
							else
								hilf[j] = int.Parse(tmpTab.Rows[0][j + blocks * 5 + 2].ToString());
						}

						if (tmpTab.Rows[0][0].ToString() == "headersingle")
						{
							b.Append(YearValueTableHeaderSingle("", "", true));
						}
						else
						{
							if (buchwert)
								b.Append(YearValueTableHeader(hilf4, "", true, headerrechtsb, false));
							else
								b.Append(YearValueTableHeader(hilf, "", true, headerrechtsb, false,false));
						}

						for (int m = 1; m < tmpTab.Rows.Count; m++)
						{
							double[] hilf2 = new Double[tmpTab.Columns.Count - 2 - blocks * 5];
							for (int j = 0; j < tmpTab.Columns.Count - 2 - blocks * 5; j++)
							{
								if (buchwert)
									hilf2[j] = double.Parse(tmpTab.Rows[m][j + blocks * 5 + 2].ToString());
								else
									hilf2[j] = (double)tmpTab.Rows[m][j + blocks * 5 + 2];
							}
							if (tmpTab.Rows[m][1].ToString() == "bold")
							{
								b.Append(YearValueTableRowBold(tmpTab.Rows[m][0].ToString(), hilf2, true, true));
							}
							else if (tmpTab.Rows[m][1].ToString() == "emptybold")
							{
								// The empty bold row gets the remainder width instead of 5, so it
								// lines up with this shorter table.
								b.Append(YearValueTableEmptyRow(tmpTab.Rows[m][0].ToString(), tmpTab.Columns.Count - 2 - blocks * 5, true));
							}
							else
							{
								b.Append(YearValueTableRow(tmpTab.Rows[m][0].ToString(), hilf2, true, vbae));
							}
						}
						b.Append("    </w:tbl>");
					}
					// Clearing the shared state means no later table inherits these rows or the
					// thousands mode.
					tmpTab = null;
					tausend = false;
					tabheader = "";
					tabdescription = "";
					return b.ToString();
				}


			}
			else
			{
				// Only the header row is present, meaning every row was dropped as all-zero. The
				// state is cleared and nothing is rendered.
				tmpTab = null;
				tausend = false;
				tabheader = "";
				tabdescription = "";
				return "";
			}

		}

		/// <summary>
		/// Adds up to three sections to b, from ergebnishaushalt, finanzierungshaushalt and
		/// vermoegenshaushalt in turn. Each row of those tables holds a year in column 0 and two
		/// amounts in columns 1 and 2. Each section is a spacing paragraph, an explanatory text,
		/// another spacing paragraph and the table, and it is added only when its table has
		/// content.
		/// </summary>
		public static void HaushaltDetail(
            List<OpenXmlElement> b,
			DataTable ergebnishaushalt,
			DataTable finanzierungshaushalt,
			DataTable vermoegenshaushalt)
		{
            double[] lhEVI;
            double[] lhEVO;
			int[] vJahr;
			int idx;
			String hzeitr;

			// One array entry per row: the years feed the header, and columns 1 and 2 feed the two
			// value rows. The unboxing casts need column 0 to be int and columns 1 and 2 to be
			// double.
			lhEVI = new double[ergebnishaushalt.Rows.Count];
			lhEVO = new double[ergebnishaushalt.Rows.Count];
			vJahr = new int[ergebnishaushalt.Rows.Count];
			idx = -1;
			foreach (DataRow orgedr in ergebnishaushalt.Rows)
			{
				idx = idx + 1;
				vJahr[idx] = (int)orgedr[0];
				lhEVI[idx] = (double)orgedr[1];
				lhEVO[idx] = (double)orgedr[2];
			}

			// Header and rows are called with generate false, so they only collect into tmpTab and
			// their return values are ignored; an all-zero row is dropped at this point.
			YearValueTableHeader(vJahr, "in €", false, true, false, false);
			YearValueTableRow("Erträge", lhEVI,false,false);
			YearValueTableRow("Aufwendungen", lhEVO,false,false);
			
			// Renders with right-aligned headers, no total, vbae rounding and no padding. For
			// example, three years give 5 columns, so blocks is 0 and the partial-block path
			// builds a single three-column table.
			hzeitr = YearValueTableFooter(true,false,true,false);
			// An empty string means neither row was kept, so the heading and table are left out.
			// Otherwise the XML string becomes the content of a new Table through InnerXml.
			if (hzeitr!="") {
                b.Add(WFAParagraphClearance("09Abstand"));
                b.Add(ErlText("Auswirkungen im Ergebnishaushalt"));
                b.Add(WFAParagraphClearance("09Abstand"));
				Table hzeit = new Table();
				hzeit.InnerXml = hzeitr;
                b.Add(hzeit);
			}

			// The same collect-and-render sequence as above, for finanzierungshaushalt, with the
			// same column types required.
			lhEVI = new double[finanzierungshaushalt.Rows.Count];
			lhEVO = new double[finanzierungshaushalt.Rows.Count];
			vJahr = new int[finanzierungshaushalt.Rows.Count];
			idx = -1;
			foreach (DataRow orgedr in finanzierungshaushalt.Rows)
			{
				idx = idx + 1;
				vJahr[idx] = (int)orgedr[0];
				lhEVI[idx] = (double)orgedr[1];
				lhEVO[idx] = (double)orgedr[2];
			}
			YearValueTableHeader(vJahr, "in €", false, true, false, false);
			YearValueTableRow("Einzahlungen", lhEVI, false, false);
			YearValueTableRow("Auszahlungen", lhEVO, false, false);
			hzeitr = YearValueTableFooter(true,false,true,false);
			if (hzeitr!="") {
                b.Add(WFAParagraphClearance("09Abstand"));
                b.Add(ErlText("Auswirkungen im Finanzierungshaushalt"));
                b.Add(WFAParagraphClearance("09Abstand"));
				Table hzeit = new Table();
				hzeit.InnerXml = hzeitr;
                b.Add(hzeit);
			}

			// The same sequence for vermoegenshaushalt; its section is added last.
			lhEVI = new double[vermoegenshaushalt.Rows.Count];
			lhEVO = new double[vermoegenshaushalt.Rows.Count];
			vJahr = new int[vermoegenshaushalt.Rows.Count];
			idx = -1;
			foreach (DataRow orgedr in vermoegenshaushalt.Rows)
			{
				idx = idx + 1;
				vJahr[idx] = (int)orgedr[0];
				lhEVI[idx] = (double)orgedr[1];
				lhEVO[idx] = (double)orgedr[2];
			}
			YearValueTableHeader(vJahr, "in €", false, true, false, false);
			YearValueTableRow("Erhöhung", lhEVI, false, false);
			YearValueTableRow("Verringerung", lhEVO, false, false);
			hzeitr = YearValueTableFooter(true,false,true,false);
			if (hzeitr!="") {
                b.Add(WFAParagraphClearance("09Abstand"));
                b.Add(ErlText("Auswirkungen im Vermögenshaushalt"));
                b.Add(WFAParagraphClearance("09Abstand"));
				Table hzeit = new Table();
				hzeit.InnerXml = hzeitr;
                b.Add(hzeit);
			}
		}
	}
}
