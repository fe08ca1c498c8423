/*
 * Converts the EU budget section, the per-body Gesamtberechnung tables and the long-term financial
 * effects section between the editable FinanzenModel and its FinanzenXmlModel form. EU data goes
 * out only when the EU budget is enabled. On the way back, XML years are matched to model years by
 * position and every derived total is recomputed, EU first, because the Austrian sums are built
 * from the EU per-year totals. Each Gesamtberechnung table keeps its year rows above two trailing
 * rows, and the row second from the end holds the "other" years. Export reads the year rows by
 * fixed row positions. Import inserts year rows in front of the trailing pair and then relabels
 * that "other" row.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Data
{
  using Lanvarex.Wfa.Modules.Finanzen.Models;
  using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
  using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
  using Lanvarex.Wfa.Modules.Finanzen.Models.LFinA;
  using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
  using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
  using Lanvarex.Wfa.Modules.Finanzen.Properties;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using System.Reflection;

  public partial class FinanzenDataTransformer : WfaModuleBase.Data.WfaModuleDataTransformer
  {
    /// <summary>
    /// Only the years in BearbeitbareJahre are exported. When the EU budget is disabled,
    /// EU_Haushalt and AT_Haushalt on the XML model are left as they were.
    /// </summary>
    public void EUBudgetModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      if (model.EUBudget.IsEnabled)
      {
        var euHaushalt = new XmlEUHaushalt();
        foreach (var jahr in model.EUBudget.EUHaushalt.BearbeitbareJahre)
        {
          var xmlJahr = new XmlEUHaushaltJahr();
          xmlJahr.Bedeckung_Erhoehung = jahr.BedeckungErhoehung;
          xmlJahr.Bedeckung_Finanzrahmen = jahr.BedeckungFinanzrahmen;
          xmlJahr.Bedeckung_Umschichtungen = jahr.BedeckungUmschichtungen;
          xmlJahr.Referenzbetrag = jahr.Referenzbetrag;
          xmlJahr.Verwaltungsmittel = jahr.Verwaltungsmittel;
          euHaushalt.Jahre.Add(xmlJahr);
        }
        // The explanation text is read from Children[0], so the section must have at least one
        // child or this line throws.
        euHaushalt.EU_Haushalt_Erlaeuterung = model.EUBudget.EUHaushalt.Children[0].Value;
        xmlModel.EU_Haushalt = euHaushalt;

        var atHaushalt = new XmlATHaushalt();
        foreach (var jahr in model.EUBudget.HaushaltOesterreich.BearbeitbareJahre)
        {
          var xmlJahr = new XmlATHaushaltJahr();
          // The model's KofinanzierungBund is written to the XML field AuszahlungenBund; the two
          // names differ but hold the same value.
          xmlJahr.AuszahlungenBund = jahr.KofinanzierungBund;
          xmlJahr.RueckfluesseBund = jahr.RueckfluesseBund;
          xmlJahr.RueckfluessePrivate = jahr.RueckfluessePrivate;
          atHaushalt.Jahre.Add(xmlJahr);
        }
        atHaushalt.AT_Haushalt_Erlaeuterung = model.EUBudget.HaushaltOesterreich.Children[0].Value;
        xmlModel.AT_Haushalt = atHaushalt;
      }
    }

    /// <summary>
    /// Import is driven by which XML sections are present (non-null), not by IsEnabled. XML year i
    /// is written into model Jahre[i] by position, so the model must already hold at least as many
    /// years as the XML; a longer XML list throws an index error.
    /// </summary>
    public void EUBudgetXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      var xmlEUHaushalt = xmlModel.EU_Haushalt;
      var xmlATHaushalt = xmlModel.AT_Haushalt;
      var euHaushalt = model.EUBudget.EUHaushalt;
      var atHaushalt = model.EUBudget.HaushaltOesterreich;

      if (xmlEUHaushalt != null)
      {
        for (int i = 0; i < xmlEUHaushalt.Jahre.Count; i++)
        {
          var jahr = euHaushalt.Jahre[i];
          var xmlJahr = xmlEUHaushalt.Jahre[i];

          jahr.BedeckungErhoehung = xmlJahr.Bedeckung_Erhoehung;
          jahr.BedeckungFinanzrahmen = xmlJahr.Bedeckung_Finanzrahmen;
          jahr.BedeckungUmschichtungen = xmlJahr.Bedeckung_Umschichtungen;
          jahr.Referenzbetrag = xmlJahr.Referenzbetrag;
          jahr.Verwaltungsmittel = xmlJahr.Verwaltungsmittel;
          // The year total is recomputed right after its five inputs are set. CalculateAllSums
          // below then adds up totals that are already current.
          jahr.CalculateGesamtmittel();
        }
        euHaushalt.CalculateAllSums();
        euHaushalt.Questions[0].SetAnswer(xmlEUHaushalt.EU_Haushalt_Erlaeuterung);
      }

      if (xmlATHaushalt != null)
      {
        for (int i = 0; i < xmlATHaushalt.Jahre.Count; i++)
        {
          var jahr = atHaushalt.Jahre[i];
          var xmlJahr = xmlATHaushalt.Jahre[i];

          jahr.KofinanzierungBund = xmlJahr.AuszahlungenBund;
          jahr.RueckfluesseBund = xmlJahr.RueckfluesseBund;
          jahr.RueckfluessePrivate = xmlJahr.RueckfluessePrivate;
          jahr.CalculateRueckfluesseGesamt();
        }
        // The Austrian sums need the EU per-year Gesamtmittel and BedeckungErhoehung. If the XML
        // had no EU section, these come from the model's existing EU years.
        atHaushalt.CalculateAllSums(euHaushalt.Jahre.ConvertAll(jahr => jahr.Gesamtmittel), euHaushalt.Jahre.ConvertAll(jahr => jahr.BedeckungErhoehung));
        atHaushalt.Questions[0].SetAnswer(xmlATHaushalt.AT_Haushalt_Erlaeuterung);
      }
    }

    #region Private Methods

    /// <summary>
    /// Column 0 is not read; the year label comes from the jahr argument instead. Only columns 1,
    /// 2, 3, 4, 6 and 8 are exported, and an empty (DBNull) cell becomes an empty string.
    /// </summary>
    private XmlAufteilungGesamtberechnung GesamtberechnungDataRowToXmlModel(DataRow row, string jahr, string koerperschaft)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      var zahlenAnXdM = new XmlAufteilungGesamtberechnung();
      zahlenAnXdM.Jahr_EH = jahr;
      zahlenAnXdM.Oe_Id = koerperschaft;
      zahlenAnXdM.Aufwand_o_Invest = row[1].ToString();
      zahlenAnXdM.Auszahlung_o_Invest = row[2].ToString();
      zahlenAnXdM.Ertrag_o_Invest = row[3].ToString();
      zahlenAnXdM.Einzahlung_o_Invest = row[4].ToString();
      zahlenAnXdM.Auszahlung_Invest = row[6].ToString();
      zahlenAnXdM.Einzahlung_Invest = row[8].ToString();
      return zahlenAnXdM;
    }

    /// <summary>
    /// Each enabled table exports Dauer year rows, starting at row 1 and skipping row 0. Each is
    /// labelled LaufendesFinanzjahr + i, and row Dauer + 1 is then exported as "other". For
    /// example, with Dauer 3 and LaufendesFinanzjahr Y, rows 1 to 3 become Y, Y+1 and Y+2, and row
    /// 4 becomes "other". Each enabled table needs at least Dauer + 2 rows. Entries are appended in
    /// a fixed body order: Bund, Länder, Gemeinden, then Sozialversicherungsträger.
    /// </summary>
    private void GesamtberechnungModelToXmlModel(Gesamtberechnung gesamtberechnung, FinanzenXmlModel xmlModel, int laufendesFinanzjahr)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      DataTable currentDataTable;

      if (gesamtberechnung.IsBundDataTableEnabled)
      {
        currentDataTable = gesamtberechnung.BundDataTable;
        for (int i = 0; i < gesamtberechnung.Dauer; i++)
        {
          xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[i + 1], (gesamtberechnung.LaufendesFinanzjahr + i).ToString(), "Bund"));
        }
        xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[gesamtberechnung.Dauer + 1], "other", "Bund"));
      }

      if (gesamtberechnung.IsLaenderDataTableEnabled)
      {
        currentDataTable = gesamtberechnung.LaenderDataTable;
        for (int i = 0; i < gesamtberechnung.Dauer; i++)
        {
          xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[i + 1], (gesamtberechnung.LaufendesFinanzjahr + i).ToString(), "Länder"));
        }
        xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[gesamtberechnung.Dauer + 1], "other", "Länder"));
      }

      if (gesamtberechnung.IsGemeindenDataTableEnabled)
      {
        currentDataTable = gesamtberechnung.GemeindenDataTable;
        for (int i = 0; i < gesamtberechnung.Dauer; i++)
        {
          xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[i + 1], (gesamtberechnung.LaufendesFinanzjahr + i).ToString(), "Gemeinden"));
        }
        xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[gesamtberechnung.Dauer + 1], "other", "Gemeinden"));
      }

      if (gesamtberechnung.IsSozialversicherungstraegerDataTableEnabled)
      {
        currentDataTable = gesamtberechnung.SozialversicherungstraegerDataTable;
        for (int i = 0; i < gesamtberechnung.Dauer; i++)
        {
          xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[i + 1], (gesamtberechnung.LaufendesFinanzjahr + i).ToString(), "Sozialversicherungsträger"));
        }
        xmlModel.Projekt_Gesamtberechnung.Add(GesamtberechnungDataRowToXmlModel(currentDataTable.Rows[gesamtberechnung.Dauer + 1], "other", "Sozialversicherungsträger"));
      }
    }

    private void GesamtberechnungXmlModelToModel(Gesamtberechnung gesamtberechnung, FinanzenXmlModel xmlModel, int laufendesFinanzjahr)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      string value;
      DataTable currentDataTable;
      DataRow currentDataRow;
      decimal parsedValue;

      foreach (var xml in xmlModel.Projekt_Gesamtberechnung)
      {
        value = xml.Oe_Id;
        // An entry whose Oe_Id matches none of the four body names is skipped entirely.
        switch (value)
        {
          case "Bund":
            currentDataTable = gesamtberechnung.BundDataTable;
            break;
          case "Länder":
            currentDataTable = gesamtberechnung.LaenderDataTable;
            break;
          case "Gemeinden":
            currentDataTable = gesamtberechnung.GemeindenDataTable;
            break;
          case "Sozialversicherungsträger":
            currentDataTable = gesamtberechnung.SozialversicherungstraegerDataTable;
            break;
          default:
            continue;
        }

        // Cells whose XML text is not a valid decimal are left at the new row's default value.
        // Columns 5 and 7 are never set from XML.
        currentDataRow = currentDataTable.NewRow();

        currentDataRow[0] = xml.Jahr_EH;

        if (decimal.TryParse(xml.Aufwand_o_Invest, out parsedValue))
        {
          currentDataRow[1] = parsedValue;
        }
        if (decimal.TryParse(xml.Auszahlung_o_Invest, out parsedValue))
        {
          currentDataRow[2] = parsedValue;
        }
        if (decimal.TryParse(xml.Ertrag_o_Invest, out parsedValue))
        {
          currentDataRow[3] = parsedValue;
        }
        if (decimal.TryParse(xml.Einzahlung_o_Invest, out parsedValue))
        {
          currentDataRow[4] = parsedValue;
        }
        if (decimal.TryParse(xml.Auszahlung_Invest, out parsedValue))
        {
          currentDataRow[6] = parsedValue;
        }
        if (decimal.TryParse(xml.Einzahlung_Invest, out parsedValue))
        {
          currentDataRow[8] = parsedValue;
        }

        // A year row is inserted at Count - 2, which puts it in front of the two trailing rows.
        // Inserted rows therefore keep their XML order. For example, with a table of two trailing
        // rows [other, last], the first year goes in at index 0, giving [y1, other, last]. The
        // next year goes in at index 1, giving [y1, y2, other, last].
        if (xml.Jahr_EH != "other")
        {
          currentDataTable.Rows.InsertAt(currentDataRow, currentDataTable.Rows.Count - 2);
        }
        else
        {
          // The "other" entry is copied cell by cell into the existing row at Count - 2, which
          // means column 0 briefly holds the literal text "other".
          for (int i = 0; i < currentDataRow.ItemArray.Count(); i++)
          {
            currentDataTable.Rows[currentDataTable.Rows.Count - 2][i] = currentDataRow[i];
          }
        }
      }

      // All four tables get their Count - 2 row relabelled with Resources.AndereJahre. This
      // overwrites any "other" marker copied in above and also applies to tables that had no XML
      // entries. Each table therefore needs at least two rows.
      gesamtberechnung.BundDataTable.Rows[gesamtberechnung.BundDataTable.Rows.Count - 2][0]
        = Resources.AndereJahre;
      gesamtberechnung.LaenderDataTable.Rows[gesamtberechnung.LaenderDataTable.Rows.Count - 2][0]
        = Resources.AndereJahre;
      gesamtberechnung.GemeindenDataTable.Rows[gesamtberechnung.GemeindenDataTable.Rows.Count - 2][0]
        = Resources.AndereJahre;
      gesamtberechnung.SozialversicherungstraegerDataTable.Rows[gesamtberechnung.SozialversicherungstraegerDataTable.Rows.Count - 2][0]
        = Resources.AndereJahre;
    }

    /// <summary>
    /// A null row counts as empty, and so does a row whose every cell has an empty ToString (which
    /// includes DBNull). A cell is skipped only when both its index and its string match an ignored
    /// pair. For example, with the pair (0, "x"), the row ["x", "", ""] is empty, but ["y", "", ""]
    /// is not.
    /// </summary>
    private bool IsEmptyRow(DataRow row, params KeyValuePair<int, string>[] ignoredColumnIndizesAndValues)
    {
      if (row == null)
      {
        return true;
      }

      for (int i = 0; i < row.ItemArray.Count(); i++)
      {
        if (ignoredColumnIndizesAndValues.Any(kvp => kvp.Key == i && row[i].ToString() == kvp.Value))
        {
          continue;
        }

        if (row[i].ToString() != "")
        {
          return false;
        }
      }

      return true;
    }

    private void LangfristigeFinanzielleAuswirkungenModelToXmlModel2(FinanzenModel model, FinanzenXmlModel xmlModel)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

      XmlLangfristigeFinanzielleAuswirkungenJahr lfaJahrXml;
      var lfaModel = model.LangfristigeFinanzielleAuswirkungen;

      // All three conditions must hold. Otherwise none of the long-term fields are written.
      if (model.LaufendeAuswirkungen.IsEnabled
        && model.LaufendeAuswirkungen.LangfristigeAuswirkungen == Util.YesNoUndefined.Yes
        && lfaModel.IsEnabled)
      {
        xmlModel.langfr_Ausw_5_Jahr_repr = lfaModel.FuenftesJahrIstRepraesentativ.ToString();
        
        if (lfaModel.FuenftesJahrIstRepraesentativ == true)
        {
          // Single throws if the ID is missing or appears more than once, and the cast throws if
          // the question is not a YesNoQuestion. Only one of Multiplikatoren or
          // ErlaeuterungBerechnungen is filled, depending on the answer; the other keeps its
          // previous XML value.
          WfaModuleBase.Models.Questionnaire.YesNoQuestion berechnungsargtFrage = (WfaModuleBase.Models.Questionnaire.YesNoQuestion)lfaModel.Questions.Single(q => q.ID == "Berechnungsart");
          if (berechnungsargtFrage.Answer)
          {
            xmlModel.Berechnung_durch_Tool = berechnungsargtFrage.Answer.ToString();
            xmlModel.Multiplikatoren = lfaModel.Questions.Single(q => q.ID == "Multiplikatoren").Value;
          }
          else if (!berechnungsargtFrage.Answer)
          {
            xmlModel.Berechnung_durch_Tool = berechnungsargtFrage.Answer.ToString();
            xmlModel.ErlaeuterungBerechnungen = lfaModel.Questions.Single(q => q.ID == "ErläuterungBerechnung").Value;
          }
          xmlModel.langfr_Ausw_Anmerkung = lfaModel.Questions.Single(q => q.ID == "Anmerkungen").Value;
        }
        else if (lfaModel.FuenftesJahrIstRepraesentativ == false)
        {
          // The flag is stored as its string. The method returns early only when that string is
          // empty, which skips the body flags, the years and the calculation method.
          xmlModel.langfr_Ausw_ext_Faktoren = lfaModel.HasExterneFaktoren.ToString();

          if (string.IsNullOrEmpty(xmlModel.langfr_Ausw_ext_Faktoren))
          {
            return;
          }
          xmlModel.langfr_Ausw_Bund = lfaModel.Questions.Single(q => q.ID == "ShowBund").Value;
          xmlModel.langfr_Ausw_Laender = lfaModel.Questions.Single(q => q.ID == "ShowLaender").Value;
          xmlModel.langfr_Ausw_Gemeinden = lfaModel.Questions.Single(q => q.ID == "ShowGemeinden").Value;
          xmlModel.langfr_Ausw_Sozialversicherungstraeger = lfaModel.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").Value;
          xmlModel.langfr_Ausw_Erlaeuterung = lfaModel.Questions.Single(q => q.ID == "Erlaeuterung").Value;

          // Year rows and Anmerkungen are exported only when there are no external factors.
          if (lfaModel.HasExterneFaktoren == false)
          {
            xmlModel.langfr_Ausw_Anmerkung = lfaModel.Questions.Single(q => q.ID == "Anmerkungen").Value;
            foreach (var jahr in lfaModel.Jahre)
            {
              // Only years that are neither empty nor read-only are exported, with every amount
              // written as its ToString text.
              if (!jahr.IsEmpty && !jahr.IsReadOnly)
              {
                lfaJahrXml = new XmlLangfristigeFinanzielleAuswirkungenJahr();
                lfaJahrXml.Jahr = jahr.Number.ToString();
                lfaJahrXml.BundAuszahlungen = jahr.BundAuszahlungen.ToString();
                lfaJahrXml.BundEinzahlungen = jahr.BundEinzahlungen.ToString();
                lfaJahrXml.GemeindenAuszahlungen = jahr.GemeindenAuszahlungen.ToString();
                lfaJahrXml.GemeindenEinzahlungen = jahr.GemeindenEinzahlungen.ToString();
                lfaJahrXml.LaenderAuszahlungen = jahr.LaenderAuszahlungen.ToString();
                lfaJahrXml.LaenderEinzahlungen = jahr.LaenderEinzahlungen.ToString();
                lfaJahrXml.SozialversicherungstraegerAuszahlungen = jahr.SozialversicherungstraegerAuszahlungen.ToString();
                lfaJahrXml.SozialversicherungstraegerEinzahlungen = jahr.SozialversicherungstraegerEinzahlungen.ToString();

                xmlModel.langfristige_finanzielle_Auswirkungen.Add(lfaJahrXml);
              }
            }
          }
          // The calculation-method fields are written last, whether or not there are external
          // factors, following the same true/false rule as the representative-fifth-year branch.
          WfaModuleBase.Models.Questionnaire.YesNoQuestion berechnungsargtFrage = (WfaModuleBase.Models.Questionnaire.YesNoQuestion)lfaModel.Questions.Single(q => q.ID == "Berechnungsart");
          if (berechnungsargtFrage.Answer)
          {
            xmlModel.Berechnung_durch_Tool = berechnungsargtFrage.Answer.ToString();
            xmlModel.Multiplikatoren = lfaModel.Questions.Single(q => q.ID == "Multiplikatoren").Value;
          }
          else if (!berechnungsargtFrage.Answer)
          {
            xmlModel.Berechnung_durch_Tool = berechnungsargtFrage.Answer.ToString();
            xmlModel.ErlaeuterungBerechnungen = lfaModel.Questions.Single(q => q.ID == "ErläuterungBerechnung").Value;
          }
        }
      }
    }

    #endregion
  }
}
