/*
 * Builds the Open XML body elements for the labour-market part of a macroeconomic report, plus
 * table and text helpers shared by the other parts of this partial class.
 * RenderArbeitsmarktAlleKapitel is the entry point. It appends to a caller-supplied element list
 * in order, so the order of calls fixes the order in the document. The year tables go through one
 * path: a DataTable with a label column and five value columns is filled by AddJahresZeile and
 * handed to RenderJahresTabelle. Free-text answers get a heading paragraph, the text and a spacer
 * only when StringCheck accepts the text. Flexible three-column answers become their own table
 * only when at least one detail row is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;

using IElement = Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
{
    #region namespace Lanvarex.Wfa.Modules.Makrooekonomie.Rendering
    #region RenderMakrooekonomieModel
    public static partial class RenderMakrooekonomieModel
    {

        #region 31 & 32 Arbeitsmarkt 
        /// <summary>
        /// Emits, in order: the women/men employment table (only when demand data is present), the
        /// foreign-workers text block, its three-column table, then chapters 3.1 and 3.2.
        /// </summary>
        public static void RenderArbeitsmarktAlleKapitel(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            // A trailing spacer is added only together with the employment table, so an empty
            // demand section leaves no gap.
            if (!model.Arbeitsmarkt.IsEmptyNachfrage)
            {
                RenderBeschaeftigungsEffekteMannFrau(elements, model);
                AddParagraphEmpty(elements);
            }

            string txt = model.Arbeitsmarkt.GetQuestion("AM_AnzahlAuslaenderText").Value;
            if (StringCheck(txt))
            {
                elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraph("82ErlUeberschrL", Properties.Resources.ArbeitsmarktAnzahlAuslaenderText));
                elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ErlText(txt));
                AddParagraphEmpty(elements);
            }
            // The question is cast straight to FlexibleThreeColumnTable, so this key must resolve
            // to that type or the cast throws; an empty answer still renders nothing.
            RenderFlexibleThreeColumn(elements, ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.FlexibleThreeColumnTable)model.Arbeitsmarkt.GetQuestion("AM_AuswirkungAuslaenderTabelle")).Answer);

            RenderArbeitsmarktKapitel31und32(elements, model);
        }

        /// <summary>
        /// Each chapter is gated twice. The decision question's value must read "TRUE" in any
        /// letter case, and the text question must be enabled. The heading and text appear only for
        /// non-blank text, but the table is still attempted whenever the text question is enabled.
        /// </summary>
        private static void RenderArbeitsmarktKapitel31und32(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {
            #region comment
            //Kapitel 3.1  final
            //"Auswirkungen auf das Verhältnis Vollzeit/Teilzeitarbeitsplätze oder Festanstellungen/freie Dienstverhältnisse oder Werkverträge
            //Kapitel 3.2  final
            //"Auswirkungen auf die Anzahl der arbeitslos gemeldeten Personen"
            #endregion

            string txt = string.Empty;
            // Reused for both chapters; each assignment replaces the previous answer before it is
            // rendered.
            FlexibleThreeColumnAnswer answer = null;

            // ToUpper makes "true", "True" and "TRUE" all match; any other value, including an
            // empty one, skips the chapter.
            if (model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannEntscheidung").Value.ToUpper() == "TRUE")
            {
                #region 3.1
                if (model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").IsEnabled)
                {
                    txt = model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannAnzahlText").Value;
                    if (StringCheck(txt))
                    {
                        elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf das Verhältnis Vollzeit/Teilzeitarbeitsplätze oder Festanstellungen/freie Dienstverhältnisse oder Werkverträge"));
                        elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ErlText(txt));
                        AddParagraphEmpty(elements);
                    }

                    // Rendered even when the text above was blank, so a chapter can appear as a
                    // table without a heading paragraph.
                    answer = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.FlexibleThreeColumnTable)model.Arbeitsmarkt.GetQuestion("AM_BeschaeftigungFrauMannAnzahlTabelle")).Answer;
                    RenderFlexibleThreeColumn(elements, answer);
                }
                #endregion
            }

            // Independent of chapter 3.1: either, both or neither chapter may be emitted.
            if (model.Arbeitsmarkt.GetQuestion("AM_ArbeitsloseEntscheidung").Value.ToUpper() == "TRUE")
            {
                #region 3.2
                if (model.Arbeitsmarkt.GetQuestion("AM_ArbeitsloseText").IsEnabled)
                {
                    txt = model.Arbeitsmarkt.GetQuestion("AM_ArbeitsloseText").Value;
                    if (StringCheck(txt))
                    {
                        elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraph("82ErlUeberschrL", "Auswirkungen auf die Anzahl der arbeitslos gemeldeten Personen"));
                        elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ErlText(txt));
                        AddParagraphEmpty(elements);
                    }
                    // Same pattern as chapter 3.1: the table depends only on the text question
                    // being enabled, not on the text being non-blank.
                    answer = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.FlexibleThreeColumnTable)model.Arbeitsmarkt.GetQuestion("AM_ArbeitsloseTabelle")).Answer;
                    RenderFlexibleThreeColumn(elements, answer);
                }
                #endregion
            }
        }
        #endregion


        #region methods
        /// <summary>
        /// The leading spacer separates this block from whatever the caller added before; the
        /// caption is plain text above the table, not the table header.
        /// </summary>
        public static void RenderBeschaeftigungsEffekteMannFrau(List<OpenXmlElement> elements, MakrooekonomieModel model)
        {

            AddParagraphEmpty(elements);

            elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ErlText("Quantitative Auswirkung auf die unselbständig Beschäftigten (in Jahresbeschäftigungsverhältnissen)"));
            elements.Add(RenderTableBeschaeftigungsEffekteMannFrau(model));
        }
        /// <summary>
        /// The table uses the model's current financial year as its first year and has three rows:
        /// women, men and total. Each cell is the multiplier effect for year offset 0 to 4, rounded
        /// to a whole number by ObjToInteger.
        /// </summary>
        private static Table RenderTableBeschaeftigungsEffekteMannFrau(MakrooekonomieModel model)
        {
            int jahr0 = model.AllgemeineDaten.LaufendesFinanzjahr;
            DataTable tab = new DataTable();
            // Six string columns named "0" to "5": one label column plus five year columns, which
            // AddJahresZeile fills by index.
            for (int i = 0; i < 6; i++)
            {
                tab.Columns.Add(i.ToString(), typeof(string));
            }
            AddJahresZeile(tab, "Frauen", i => ObjToInteger(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.UnselbstaendigeBeschaeftigungFrauen, jahr0, i)));
            AddJahresZeile(tab, "Männer", i => ObjToInteger(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.UnselbstaendigeBeschaeftigungMaenner, jahr0, i)));
            AddJahresZeile(tab, "Gesamt", i => ObjToInteger(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, jahr0, i)));
            // An empty header leaves the caption above the label column blank.
            return RenderJahresTabelle(tab, string.Empty, jahr0);
        }
        /// <summary>
        /// Unlike the employment table, this takes its first year from the answer's Jahr0 and its
        /// row labels and header from the answer. Value added and imports are shown with one
        /// decimal, the GDP share with two, and employment as a whole number.
        /// </summary>
        private static Table RenderTableGesamtwirtschaftlicheEffekte(MakrooekonomieModel model)
        {
            GesamtwirtschaftlicheEffekteAnswer effekte = model.GesamtwirtschaftlicheEffekte.Ausmass.Answer;
            DataTable tab = new DataTable();
            for (int i = 0; i < 6; i++)
            {
                tab.Columns.Add(i.ToString(), typeof(string));
            }
            AddJahresZeile(tab, effekte.WertschoepfungHeader, i => ConvertToValueWithOneKomma(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.Wertschoepfung, effekte.Jahr0, i)));
            // Computed once and indexed by year offset 0 to 4 in the row callback, so the list
            // needs at least five entries.
            IList<decimal> prozentBip = Util.Auswirkungen.WertschoepfungInProzentDesBIP(model, effekte.Jahr0);
            AddJahresZeile(tab, effekte.WertschoepfungProzBIPHeader, i => ConvertToValueWithTwoKommas(prozentBip[i]));
            // The " *)" suffix is appended to the import label only.
            AddJahresZeile(tab, effekte.ImporteHeader + " *)", i => ConvertToValueWithOneKomma(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.Import, effekte.Jahr0, i)));
            AddJahresZeile(tab, effekte.BeschaeftigungHeader, i => ObjToInteger(Util.Auswirkungen.MultiplikatorEffekte(model, Util.EnumMultiplikatoren.Beschaeftigung, effekte.Jahr0, i)));
            return RenderJahresTabelle(tab, effekte.Header, effekte.Jahr0);
        }
        /// <summary>
        /// Writes the label into column 0 and calls wert with offsets 0 to 4 into columns 1 to 5.
        /// The table must therefore have at least six columns, and wert decides formatting and
        /// rounding per cell.
        /// </summary>
        private static void AddJahresZeile(DataTable tab, string bezeichnung, Func<int, string> wert)
        {
            DataRow row = tab.NewRow();
            row[0] = bezeichnung;
            for (int i = 0; i < 5; i++)
            {
                row[i + 1] = wert(i);
            }
            tab.Rows.Add(row);
        }
        /// <summary>
        /// Captions run from jahr0 to jahr0 + 4, matching the five offsets used by AddJahresZeile;
        /// for a first year Y they read "°Y" to "°Y+4". The first width is larger to fit the row
        /// labels, and the other five are equal.
        /// </summary>
        private static Table RenderJahresTabelle(DataTable tab, string header, int jahr0)
        {
            string[] captions = new string[] { header, "°" + jahr0, "°" + (jahr0 + 1), "°" + (jahr0 + 2), "°" + (jahr0 + 3), "°" + (jahr0 + 4) };
            return Lanvarex.Wfa.RenderDocx.DocxBodyElements.SimpleTable(new int[] { 2640, 1200, 1200, 1200, 1200, 1200 }, captions, tab);
        }
        /// <summary>
        /// A spacer paragraph with the "09Abstand" style and no text, used between blocks.
        /// </summary>
        private static void AddParagraphEmpty(List<OpenXmlElement> elements)
        {
            elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.WFAParagraph("09Abstand", string.Empty));
        }
        /// <summary>
        /// Details marked IsEmpty are dropped. If none remain, nothing is emitted at all, not even
        /// the answer header. Otherwise the output is the trimmed header, a spacer, the table with
        /// the answer's three column captions, and a closing spacer.
        /// </summary>
        private static void RenderFlexibleThreeColumn(List<OpenXmlElement> elements, FlexibleThreeColumnAnswer answer)
        {
            DataTable tab = new DataTable();
            DataRow row = null;
            tab.Columns.Add("Bezeichnung", typeof(string));
            // The middle column is typed long, so Spalte2 values are stored as integers by the
            // DataTable.
            tab.Columns.Add("Anzahl", typeof(long));
            tab.Columns.Add("Quelle", typeof(string));

            // A null answer or a null detail list yields zero rows, which suppresses all output
            // below.
            if (answer != null && answer.Details != null)
            {
                for (int i = 0; i < answer.Details.Count; i++)
                {
                    if (!answer.Details[i].IsEmpty)
                    {
                        row = tab.NewRow();
                        row[0] = answer.Details[i].Spalte1;
                        row[1] = answer.Details[i].Spalte2;
                        row[2] = answer.Details[i].Spalte3;
                        tab.Rows.Add(row);
                    }
                }
            }

            // Dereferencing answer here is reached only when rows were added, which requires
            // answer to be non-null.
            if (tab.Rows.Count > 0)
            {
                elements.Add(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ErlText(answer.Header.Trim()));
                AddParagraphEmpty(elements);

                Table table = RenderTableFlexibleThreeColumn(tab, answer.Spalte1, answer.Spalte2, answer.Spalte3);
                elements.Add(table);

                AddParagraphEmpty(elements);
            }
        }
        /// <summary>
        /// Resolves the module service through the service locator, keeps the loaded module models
        /// whose TypeId equals typeId, and returns true if one of them shares model's BaseModule
        /// Guid. For example, two loaded modules of the requested type with different Guids, one
        /// matching model's, give true; no module of that type gives false.
        /// </summary>
        private static bool ExistModuleInVorhaben(IWfaModuleModel model, string typeId)
        {
            bool exist = false;
            IWfaModuleService moduleService = ServiceLocator.Current.GetInstance<IWfaModuleService>();
            IList<IWfaModuleModel> modules = moduleService.LoadedIWfaModuleModels.FindAll(m => m.TypeId == typeId);

            if ((modules != null) && (modules.Count > 0))
            {
                IWfaModuleModel modul = modules.FirstOrDefault(m => m.BaseModule.Guid == model.BaseModule.Guid);
                if (modul != null)
                {
                    exist = true;
                }
            }

            return exist;
        }
        /// <summary>
        /// Returns false for null, empty or whitespace-only text and true otherwise; the render
        /// methods use it to suppress headings for blank answers.
        /// </summary>
        private static bool StringCheck(string str)
        {
            if (str == null)
            {
                return false;
            }
            else if (str.Trim() == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Merges one investment answer into tab, keyed by the pair of category ("welche") and area
        /// ("bereich", either "Investitionen öffentlich" or "Investitionen privat"). The table
        /// needs those columns at positions 0 and 1 and the five yearly values in columns 2 to 6.
        /// </summary>
        private static void Investitionen(DataTable tab, AusmassBereicheJahreTable invest, bool oeffentlich)
        {
            DataRow row;
            DataRow[] arr;
            // The area text is built into both the Select filter and the stored label, so a filter
            // and its rows always use the same string.
            string bereich = oeffentlich ? "öffentlich" : "privat";

            // wohnbau
            if (invest.WohnbauJahr0 != decimal.Zero ||
                invest.WohnbauJahr1 != decimal.Zero ||
                invest.WohnbauJahr2 != decimal.Zero ||
                invest.WohnbauJahr3 != decimal.Zero ||
                invest.WohnbauJahr4 != decimal.Zero)
            {
                // A category is merged only when at least one of its five years is non-zero. If no
                // row matches, a new one is added; otherwise the yearly values are added to the
                // existing row. For example, Wohnbau year 0 of 10 and then 5 for the same area
                // gives one row with 15.
                arr = tab.Select("welche = 'Wohnbau' AND bereich = 'Investitionen " + bereich + "'");
                if (arr.Count() == 0)
                {
                    row = tab.NewRow();
                    row[0] = "Investitionen " + bereich;
                    row[1] = "Wohnbau";
                    row[2] = invest.WohnbauJahr0;
                    row[3] = invest.WohnbauJahr1;
                    row[4] = invest.WohnbauJahr2;
                    row[5] = invest.WohnbauJahr3;
                    row[6] = invest.WohnbauJahr4;
                    tab.Rows.Add(row);
                }
                else
                {
                    // Existing cells are unboxed as long before the addition, so the year columns
                    // are expected to hold long values.
                    row = arr[0];
                    row[2] = (long)row[2] + invest.WohnbauJahr0;
                    row[3] = (long)row[3] + invest.WohnbauJahr1;
                    row[4] = (long)row[4] + invest.WohnbauJahr2;
                    row[5] = (long)row[5] + invest.WohnbauJahr3;
                    row[6] = (long)row[6] + invest.WohnbauJahr4;
                }
            }

            // sonstiger bau
            if (invest.SonstigeBauInvestitionenJahr0 != decimal.Zero ||
                invest.SonstigeBauInvestitionenJahr1 != decimal.Zero ||
                invest.SonstigeBauInvestitionenJahr2 != decimal.Zero ||
                invest.SonstigeBauInvestitionenJahr3 != decimal.Zero ||
                invest.SonstigeBauInvestitionenJahr4 != decimal.Zero)
            {
                // Same merge rule as Wohnbau, for the "Sonstiger Bau" category.
                arr = tab.Select("welche = 'Sonstiger Bau' AND bereich = 'Investitionen " + bereich + "'");
                if (arr.Count() == 0)
                {
                    row = tab.NewRow();
                    row[0] = "Investitionen " + bereich;
                    row[1] = "Sonstiger Bau";
                    row[2] = invest.SonstigeBauInvestitionenJahr0;
                    row[3] = invest.SonstigeBauInvestitionenJahr1;
                    row[4] = invest.SonstigeBauInvestitionenJahr2;
                    row[5] = invest.SonstigeBauInvestitionenJahr3;
                    row[6] = invest.SonstigeBauInvestitionenJahr4;
                    tab.Rows.Add(row);
                }
                else
                {
                    row = arr[0];
                    row[2] = (long)row[2] + invest.SonstigeBauInvestitionenJahr0;
                    row[3] = (long)row[3] + invest.SonstigeBauInvestitionenJahr1;
                    row[4] = (long)row[4] + invest.SonstigeBauInvestitionenJahr2;
                    row[5] = (long)row[5] + invest.SonstigeBauInvestitionenJahr3;
                    row[6] = (long)row[6] + invest.SonstigeBauInvestitionenJahr4;
                }
            }

            // ausrüstung
            if (invest.AusruestungJahr0 != decimal.Zero ||
                invest.AusruestungJahr1 != decimal.Zero ||
                invest.AusruestungJahr2 != decimal.Zero ||
                invest.AusruestungJahr3 != decimal.Zero ||
                invest.AusruestungJahr4 != decimal.Zero)
            {
                // Same merge rule, for "Ausrüstung".
                arr = tab.Select("welche = 'Ausrüstung' AND bereich = 'Investitionen " + bereich + "'");
                if (arr.Count() == 0)
                {
                    row = tab.NewRow();
                    row[0] = "Investitionen " + bereich;
                    row[1] = "Ausrüstung";
                    row[2] = invest.AusruestungJahr0;
                    row[3] = invest.AusruestungJahr1;
                    row[4] = invest.AusruestungJahr2;
                    row[5] = invest.AusruestungJahr3;
                    row[6] = invest.AusruestungJahr4;
                    tab.Rows.Add(row);
                }
                else
                {
                    row = arr[0];
                    row[2] = (long)row[2] + invest.AusruestungJahr0;
                    row[3] = (long)row[3] + invest.AusruestungJahr1;
                    row[4] = (long)row[4] + invest.AusruestungJahr2;
                    row[5] = (long)row[5] + invest.AusruestungJahr3;
                    row[6] = (long)row[6] + invest.AusruestungJahr4;
                }
            }

            // fahrzeuge
            if (invest.FahrzeugeJahr0 != decimal.Zero ||
                invest.FahrzeugeJahr1 != decimal.Zero ||
                invest.FahrzeugeJahr2 != decimal.Zero ||
                invest.FahrzeugeJahr3 != decimal.Zero ||
                invest.FahrzeugeJahr4 != decimal.Zero)
            {
                // Same merge rule, for "Fahrzeuge".
                arr = tab.Select("welche = 'Fahrzeuge' AND bereich = 'Investitionen " + bereich + "'");
                if (arr.Count() == 0)
                {
                    row = tab.NewRow();
                    row[0] = "Investitionen " + bereich;
                    row[1] = "Fahrzeuge";
                    row[2] = invest.FahrzeugeJahr0;
                    row[3] = invest.FahrzeugeJahr1;
                    row[4] = invest.FahrzeugeJahr2;
                    row[5] = invest.FahrzeugeJahr3;
                    row[6] = invest.FahrzeugeJahr4;
                    tab.Rows.Add(row);
                }
                else
                {
                    row = arr[0];
                    row[2] = (long)row[2] + invest.FahrzeugeJahr0;
                    row[3] = (long)row[3] + invest.FahrzeugeJahr1;
                    row[4] = (long)row[4] + invest.FahrzeugeJahr2;
                    row[5] = (long)row[5] + invest.FahrzeugeJahr3;
                    row[6] = (long)row[6] + invest.FahrzeugeJahr4;
                }
            }

            // sonstige investitionen
            if (invest.SonstigeInvestitionenJahr0 != decimal.Zero ||
                invest.SonstigeInvestitionenJahr1 != decimal.Zero ||
                invest.SonstigeInvestitionenJahr2 != decimal.Zero ||
                invest.SonstigeInvestitionenJahr3 != decimal.Zero ||
                invest.SonstigeInvestitionenJahr4 != decimal.Zero)
            {
                // Same merge rule, for "Sonstige Investitionen".
                arr = tab.Select("welche = 'Sonstige Investitionen' AND bereich = 'Investitionen " + bereich + "'");
                if (arr.Count() == 0)
                {
                    row = tab.NewRow();
                    row[0] = "Investitionen " + bereich;
                    row[1] = "Sonstige Investitionen";
                    row[2] = invest.SonstigeInvestitionenJahr0;
                    row[3] = invest.SonstigeInvestitionenJahr1;
                    row[4] = invest.SonstigeInvestitionenJahr2;
                    row[5] = invest.SonstigeInvestitionenJahr3;
                    row[6] = invest.SonstigeInvestitionenJahr4;
                    tab.Rows.Add(row);
                }
                else
                {
                    row = arr[0];
                    row[2] = (long)row[2] + invest.SonstigeInvestitionenJahr0;
                    row[3] = (long)row[3] + invest.SonstigeInvestitionenJahr1;
                    row[4] = (long)row[4] + invest.SonstigeInvestitionenJahr2;
                    row[5] = (long)row[5] + invest.SonstigeInvestitionenJahr3;
                    row[6] = (long)row[6] + invest.SonstigeInvestitionenJahr4;
                }
            }
        }
        /// <summary>
        /// Turns a numeric value into a whole-number string with group separators. Text that is
        /// empty after ToString yields "".
        /// </summary>
        private static string ObjToInteger(object input, bool adjust = true)
        {
            string bruchteil = "";

            if (input.ToString() != "")
            {
                // Parsing and formatting both use the current culture.
                double wert = double.Parse(input.ToString());
                // Midpoints round away from zero, so 2.5 becomes 3 and -2.5 becomes -3.
                wert = Math.Round(wert, MidpointRounding.AwayFromZero);
                // The "n" format always adds two decimal places.
                bruchteil = string.Format("{0:n}", wert);

                // When the formatted text contains a comma, the last three characters (separator
                // and two decimals) are cut off. In a culture with a comma decimal separator,
                // 1234.5 rounds to 1235, formats as "1.235,00" and returns "1.235".
                if (bruchteil.Contains(","))
                {
                    bruchteil = bruchteil.Substring(0, bruchteil.Length - 3);
                }
                return bruchteil;
            }
            return "";
        }
        #endregion
    }
    #endregion
    #endregion
}
