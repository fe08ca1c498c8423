using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
  /// <summary>
  /// Base class for the different AEG pages.
  /// </summary>
  public class AegBase : ParentElement
  {
    #region Public Fields.

    /// <summary>
    /// The string representation of the ID of the AEG page to identify it.
    /// </summary>
    public string AegId;

    #endregion

    #region Protected Fields.

    /// <summary>
    /// Value containing the duration in years for which the AEG is calculated.
    /// </summary>
    protected int dauer;

    /// <summary>
    /// Marker defining if the AEG is used in the Project Page.
    /// </summary>
    private bool isInProject;

    /// <summary>
    /// The current financial year.
    /// </summary>
    protected int laufendesFinanzjahr;

    /// <summary>
    /// Marker defining if the aeg as representative year.
    /// </summary>
    private YesNoUndefined repraesentativesJahr;

    /// <summary>
    /// The current sum sum of the result of the matrix EH.
    /// </summary>
    private decimal summeErgebnisEH;

    #endregion

    #region Events

    /// <summary>
    /// Eventhandler for when the result of the calculation also changes in the matrix EH.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CalculationResultChangedEventHandler(object sender, CalculationResultChangedEventArgs e);

    /// <summary>
    /// Event fires when the result of the calculation also changes in the matrix EH.
    /// </summary>
    public event CalculationResultChangedEventHandler CalculationResultChangedEvent;

    #endregion

    #region Public properties.

    /// <summary>
    /// The duration in years for which the AEG is calculated.
    /// </summary>
    public int Dauer
    {
      get
      {
        return dauer;
      }
      set
      {
        if (dauer != value)
        {
          dauer = value;
          if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => Dauer);
        }
      }
    }

    /// <summary>
    /// Marker defining if the AEG is used in the Project Page.
    /// </summary>
    public bool IsInProject
    {
      get
      {
        return isInProject;
      }
      set
      {
        if (isInProject != value)
        {
          isInProject = value;
          if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsInProject);
        }
      }
    }

    /// <summary>
    /// List of all AEG years, with respective index.
    /// </summary>
    public ObservableCollection<AegJahrBase> Jahre { get; set; }

    /// <summary>
    /// The current financial year.
    /// </summary>
    public int LaufendesFinanzjahr
    {
      get
      {
        return laufendesFinanzjahr;
      }
      set
      {
        if (laufendesFinanzjahr != value)
        {
          laufendesFinanzjahr = value;
          if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => LaufendesFinanzjahr);
        }
      }
    }

    /// <summary>
    /// The enum to determine in which year in the AEG the representative year is.
    /// </summary>
    public YesNoUndefined RepraesentativesJahr
    {
      get
      {
        return repraesentativesJahr;
      }
      set
      {
        if (repraesentativesJahr != value)
        {
          repraesentativesJahr = value;
          if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => RepraesentativesJahr);
        }
      }
    }

    /// <summary>
    /// The current sum of the calculated year, for the matrix EH.
    /// </summary>
    public decimal SummeErgebnisEH
    {
      get
      {
        return summeErgebnisEH;
      }
      set
      {
        if (summeErgebnisEH != value)
        {
          summeErgebnisEH = value;
          if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummeErgebnisEH);
        }
      }
    }

    #endregion

    #region Protected methods.

    /// <summary>
    /// Protected method to trigger the CalculationResultChangedEvent.
    /// </summary>
    /// <param name="e">Event argument containing the summecolumns and body of the current calculated year.</param>
    protected virtual void OnCalculationResultChanged(CalculationResultChangedEventArgs e)
    {
      CalculationResultChangedEventHandler calculationResultChangedEvent = CalculationResultChangedEvent;

      if (calculationResultChangedEvent != null)
      {
        calculationResultChangedEvent(this, e);
      }
    }

    #endregion

    #region Public methods.

    /// <summary>
    /// Check if the AEG needs to have the default values for FH. To determine this, either kommunal or Landeskirchlich needs to be selected.
    /// </summary>
    /// <param name="koerperschaft">Currently selected Körperschaft.</param>
    /// <returns>False if none of the options are selected.</returns>
    public virtual bool CheckFHHasDefaultValues(string koerperschaft)
    {
      foreach (var jahr in Jahre)
      {
        if (!jahr.CheckFHHasDefaultValues(koerperschaft)) return false;
      }

      return true;
    }

    /// <summary>
    /// Resets the calculation values for the AEG-item on the given year.
    /// </summary>
    /// <param name="year">The given year for which the values need to be resetted.</param>
    public virtual void ClearYear(int year)
    {
      AegJahrBase jahrToClear = Jahre.FirstOrDefault(item => item.Number == year);
      jahrToClear.Clear();

      UpdateCalculations();
    }

    /// <summary>
    /// Creates a copy of the AEG-item for the given year.
    /// </summary>
    /// <param name="year">The given year for which has to be copied.</param>
    /// <returns></returns>
    public virtual AegJahrBase CopyYear(int year)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

      var copy = Jahre.FirstOrDefault(item => item.Number == year);

      AegJahrBase result = null;
      if (copy != null)
      {
        result = copy.DeepCopy();
      }

      return result;
    }

    /// <summary>
    /// Creates a filtered list with the sum of all AEG's for each year.
    /// </summary>
    /// <param name="koerperschaft">The current selected Körperschaft.</param>
    /// <param name="isGesamtberechnung">Flag to signal if the AEG is used in the Project-page.</param>
    /// <returns>Returns the sum of all AEG-items for the first year in the list (in case of the Project-page) or the AEG-item for the selected year.</returns>
    protected internal virtual decimal GetFilteredSum(string koerperschaft, bool isGesamtberechnung)
    {
      decimal result = 0m;

      foreach (var jahr in Jahre)
      {
        result += jahr.GetFilteredSum(koerperschaft);

        if(isGesamtberechnung)
        {
          break;
        }
      }
      return result;
    }


    /// <summary>
    /// Returns the sum of all negative AEG-items.
    /// </summary>
    /// <param name="jahr">The relevant year.</param>
    /// <param name="koerperschaft">The current selected Körperschaft.</param>
    /// <returns></returns>
    protected internal virtual decimal GetSummeNegativeAuszahlungen(int jahr, string koerperschaft)
    {
      var result = 0m;

      foreach (var aegJahr in Jahre)
      {

        if (!aegJahr.IsEnabled)
          continue;

        result += aegJahr.GetSummeNegativeAuszahlungen(jahr, koerperschaft);
      }

      return result;
    }

    /// <summary>
    /// Returns the sum of all negative Einzahlungen.
    /// </summary>
    /// <param name="jahr">The relevant year.</param>
    /// <param name="koerperschaft">The current selected Körperschaft.</param>
    /// <returns></returns>
    protected internal virtual decimal GetSummeNegativeEinzahlungen(int jahr, string koerperschaft)
    {
      var result = 0m;

      foreach (var aegJahr in Jahre)
      {
        if (!aegJahr.IsEnabled)
          continue;

        result += aegJahr.GetSummeNegativeEinzahlungen(jahr, koerperschaft);
      }

      return result;
    }

    /// <summary>
    /// Returns the sum of all positive AEG-items.
    /// </summary>
    /// <param name="jahr">The relevant year.</param>
    /// <param name="koerperschaft">The current selected Körperschaft.</param>
    /// <returns></returns>
    protected internal virtual decimal GetSummePositiveAuszahlungen(int jahr, string koerperschaft)
    {
      var result = 0m;

      foreach (var aegJahr in Jahre)
      {
        if (!aegJahr.IsEnabled)
          continue;

        result += aegJahr.GetSummePositiveAuszahlungen(jahr, koerperschaft);
      }

      return result;
    }

    /// <summary>
    /// Returns the sum of all positive Einzahlungen.
    /// </summary>
    /// <param name="jahr">The relevant year.</param>
    /// <param name="koerperschaft">The current selected Körperschaft.</param>
    /// <returns></returns>
    protected internal virtual decimal GetSummePositiveEinzahlungen(int jahr, string koerperschaft)
    {
      var result = 0m;

      foreach (var aegJahr in Jahre)
      {
        if (!aegJahr.IsEnabled)
          continue;

        result += aegJahr.GetSummePositiveEinzahlungen(jahr, koerperschaft);
      }

      return result;
    }

    protected internal virtual void SetJahrAvailability(int dauer, YesNoUndefined isRepresentativeYear)
    {
    }

    /// <summary>
    /// Updates the calculations of the AEG.
    /// </summary>
    protected internal virtual void UpdateCalculations()
    {

    }

    /// <summary>
    /// Creates the grouped datatable to be placed in the AEG's excel sheet.
    /// </summary>
    /// <returns>Returns a list of filled DataTables.</returns>
    public virtual List<DataTable> GetGroupedResults()
    {

      // Column count for the year columns: one column when the measure is on the project page with
      // a representative year, otherwise one per year of the duration.
      var termDuration = !IsInProject || RepraesentativesJahr != YesNoUndefined.Yes ? dauer : 1;

      var result = new List<DataTable>();

      var deviatingListOfYears = new List<AegJahrBase>();

      if (!IsEnabled)
        return result;

      List<AegItemBase> orderedList;

      // Outside the project page a representative year stands for every year of the term, so the
      // first year is deep-copied once per further year, numbered from the current financial year
      // onwards, and its items are shifted by the same offset. The copies are built only here and
      // do not change Jahre. Example: dauer 4 and current year 2020 give copies numbered 2021,
      // 2022 and 2023, next to Jahre[0].
      if (!IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
      {
        deviatingListOfYears.Add(Jahre[0]);
        for (var i = 1; i < termDuration; i++)
        {
          var newRepraesentativesYear = Jahre[0].DeepCopy();
          newRepraesentativesYear.Number = this.LaufendesFinanzjahr + i;
          newRepraesentativesYear.IsEnabled = true;
          // Each item's Jahr is moved by i so the later table code, which places values by Jahr
          // minus the current financial year, puts the copy in column i.
          newRepraesentativesYear.AegItems.ToList().ForEach(item =>
          {
            item.Jahr += i;
            item.UpdateCalculations();
          });
          deviatingListOfYears.Add(newRepraesentativesYear);
        }
      }
      
      // When deviatingListOfYears stays empty, GetAllAegItems falls back to Jahre, so the normal
      // case also goes through this call.
      orderedList = GetOrderedAegList(deviatingListOfYears);
      // Without any non-empty items no sheet tables are produced at all, not even the sum table.
      if (orderedList.Count == 0)
        return result;

      // PopulateDataTableNeu removes items from the list it is given, which leaves orderedList
      // empty afterwards.
      var datatable = GetInitializedDataTableNeu(this.Name);
      PopulateDataTableNeu(datatable, orderedList);
      result.Add(datatable);

      // The list is built again because the previous one was emptied by PopulateDataTableNeu; the
      // sum table needs all the items.
      orderedList = GetOrderedAegList(deviatingListOfYears);
      datatable = GetInitializedSumDataTableNeu(this.Name + "Summe");
      AddSumsToDataTableNeu(datatable, orderedList, "AufwendungenImErgebnishaushalt");
      result.Add(datatable);

      return result;
    }

    #endregion

    #region Overrideable methods for the annual statement generation (XLSX).

    /// <summary>
    /// Fills the sum columns into the table.
    /// </summary>
    /// <param name="table">DataTable where the sums need to be added. </param>
    /// <param name="orderedList">Ordered list of all aeg items.</param>
    /// <param name="firstRowID">First column for which the sum needs to be calculated.</param>
    /// <param name="ergebnishaushaltID">Identifier of the flag if the item needs to be calculated in the summary.</param>
    /// <param name="indexOfFirstSumColumn">Index of the first sum column.</param>
    protected virtual void AddSumsToDataTable(DataTable table,
      List<AegItemBase> orderedList,
      string firstRowID,
      string ergebnishaushaltID,
      int indexOfFirstSumColumn)
    {
      // Must match the column count from GetInitializedDataTable, because one sum cell is written
      // per year column.
      var termDuration = !IsInProject || RepraesentativesJahr != YesNoUndefined.Yes ? dauer : 1;


      var previousBezeichnung = string.Empty;

      var bezeichnung = string.Empty;

      DataRow newRow;

      var rowsToAdd = new Dictionary<int, DataRow>();

      // Reads row 0 without a check, so the table must hold at least one row.
      previousBezeichnung = table.Rows[0][0].ToString();

      for (var rowIndex = 0; rowIndex < table.Rows.Count; rowIndex++)
      {
        bezeichnung = table.Rows[rowIndex][0].ToString();

        // Rows sharing a Bezeichnung are expected to be next to each other, as GetOrderedAegList
        // groups them. A SUMME row is queued at the index where a new Bezeichnung starts.
        if (bezeichnung != previousBezeichnung)
        {
          var temparray = new DataRow[table.Rows.Count];
          table.Rows.CopyTo(temparray, 0);

          #region if statement to count the amount of orders, if it's only one there is no need to make a summary

          // A group of a single row gets no SUMME row.
          if (temparray.Count(item => item[0].ToString() == previousBezeichnung) > 1)
          {
            newRow = table.NewRow();
            rowsToAdd.Add(rowIndex, newRow);

            newRow[0] = "SUMME";

            for (var j = indexOfFirstSumColumn; j < indexOfFirstSumColumn + termDuration; j++)
            {
              var b = j;
              // The sum for column j takes the items of year LaufendesFinanzjahr + (j -
              // indexOfFirstSumColumn). Example: first sum column 4 and current year 2020 make
              // column 6 the sum for 2022.
              newRow[b] =
                orderedList.Where(
                  aegItem =>
                    ((AegItemBase) aegItem).Questions.Single(q => q.ID == firstRowID).Value ==
                    previousBezeichnung &&
                    aegItem.Jahr == LaufendesFinanzjahr + j - indexOfFirstSumColumn).Sum(
                      aegItem =>
                        decimal.Parse(
                          aegItem.Children.OfType<CurrencySumElement>()
                            .Single(c => c.ID == ergebnishaushaltID)
                            .Value));
            }
          }

          #endregion

          previousBezeichnung = bezeichnung;
        }
      }

      #region Also do the 'SUMMERow for the last found item.

      // The loop only writes a SUMME row when the Bezeichnung changes, so the last group is
      // handled here and placed at the end of the table.
      var tempArray2 = new DataRow[table.Rows.Count];
      table.Rows.CopyTo(tempArray2, 0);

      if (tempArray2.Count(item => item[0].ToString() == previousBezeichnung) > 1)
      {
        newRow = table.NewRow();
        rowsToAdd.Add(table.Rows.Count, newRow);

        newRow[0] = "SUMME";

        for (var j = indexOfFirstSumColumn; j < indexOfFirstSumColumn + termDuration; j++)
        {
          var b = j;
          newRow[b] =
            orderedList.Where(
              aegItem =>
                ((AegItemBase) aegItem).Questions.Single(q => q.ID == firstRowID).Value == previousBezeichnung &&
                aegItem.Jahr == LaufendesFinanzjahr + j - indexOfFirstSumColumn).Sum(
                  aegItem =>
                    decimal.Parse(
                      aegItem.Children.OfType<CurrencySumElement>()
                        .Single(c => c.ID == ergebnishaushaltID)
                        .Value));
        }
      }

      #endregion

      // Rows are inserted in ascending index order. Each earlier insert moves later rows down by
      // one, so every key is shifted by the number of rows already inserted. Example: keys 3 and 7
      // end up at 3 and 8.
      var i = 0;
      foreach (var row in rowsToAdd)
      {
        table.Rows.InsertAt(row.Value, row.Key + i);
        i++;
      }
    }

    /// <summary>
    /// Fills the summary row into the table.
    /// </summary>
    /// <param name="table">The table where the sums need to be added. </param>
    /// <param name="orderedList">An ordered list of all aeg items.</param>
    /// <param name="ergebnishaushaltID">Identifier of a flag if the item needs to be calculated in the summary.</param>
    /// <param name="indexOfFirstSumColumn">Index of the first sum column.</param>
    protected virtual void AddTotalSumToDataTable(DataTable table, List<AegItemBase> orderedList,
      string ergebnishaushaltID, int indexOfFirstSumColumn)
    {
      var termDuration = !IsInProject || RepraesentativesJahr != YesNoUndefined.Yes ? dauer : 1;

      DataRow newRow = table.NewRow();
      newRow[0] = "GESAMTSUMME";

      for (var j = indexOfFirstSumColumn; j < indexOfFirstSumColumn + termDuration; j++)
      {
        var b = j;
        newRow[j] =
          orderedList.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + b - indexOfFirstSumColumn)
            .Sum(
              aegItem =>
                decimal.Parse(
                  aegItem.Children.OfType<CurrencySumElement>()
                    .Single(c => c.ID == ergebnishaushaltID)
                    .Value));
      }

      table.Rows.Add(newRow);

      // A breakdown by Oe_Id is only added when more than one body is involved. Each "Davon" row
      // repeats that body's share of the grand total.
      var divisonResult =
        orderedList.GroupBy(
          aegItem => ((IQuestion) aegItem.Questions.Single(q => q.ID == "Oe_Id")).Value);

      if (divisonResult.Count() <= 1)
        return;

      foreach (var divisionSum in divisonResult)
      {
        newRow = table.NewRow();
        newRow[1] = "Davon " + divisionSum.Key;

        for (var j = indexOfFirstSumColumn; j < indexOfFirstSumColumn + termDuration; j++)
        {
          var b = j;
          newRow[j] =
            divisionSum.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + b - indexOfFirstSumColumn)
              .Sum(
                aegItem =>
                  decimal.Parse(
                    aegItem.Children.OfType<CurrencySumElement>()
                      .Single(c => c.ID == ergebnishaushaltID)
                      .Value));
        }

        table.Rows.Add(newRow);
      }
    }

    /// <summary>
    /// Method to clean up the empty and unused data after filling the datatable.
    /// </summary>
    /// <param name="table">The datatable to be cleanedup.</param>
    protected virtual void CleanupTable(DataTable table)
    {
      var termDuration = !IsInProject || RepraesentativesJahr != YesNoUndefined.Yes ? dauer : 1;


      DataRow datarijtje1, datarijtje0;
      var cellValue1 = "";
      var cellValue2 = "";

      // A label cell is blanked when it equals the nearest non-empty cell above it in the same
      // column, so a repeated group label is shown only once. The check stops at the first numeric
      // column or at the first cell that differs, so a column is only blanked while all the
      // columns to its left were blanked too.
      for (var indexRow = 1; indexRow < table.Rows.Count; indexRow++)
      {
        datarijtje0 = table.Rows[indexRow - 1];
        datarijtje1 = table.Rows[indexRow];

        for (var indexColumnPrief = 0; indexColumnPrief < table.Columns.Count - termDuration; indexColumnPrief++)
        {
          if (table.Columns[indexColumnPrief].DataType == typeof (decimal) ||
              table.Columns[indexColumnPrief].DataType == typeof (long))
            break;

          cellValue1 = datarijtje1[indexColumnPrief].ToString();

          cellValue2 = string.Empty;
          var iterator = 1;

          // A blanked cell reads as empty, so the search goes further up until it finds a
          // non-empty value or runs past row 0.
          while (cellValue2 == string.Empty)
          {
            if (indexRow - iterator < 0)
              break;
            cellValue2 = table.Rows[indexRow - iterator][indexColumnPrief].ToString();

            iterator++;
          }

          if (cellValue1 == cellValue2)
          {
            datarijtje1[indexColumnPrief] = "";
          }
          else
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Returns a List of all AegItems from all years.
    /// </summary>
    /// <param name="deviatingListOfYears">The list of yeadrs from which the items are retrieved.</param>
    /// <returns>Returns a list with all AegItems.</returns>
    protected virtual List<AegItemBase> GetAllAegItems(IEnumerable<AegJahrBase> deviatingListOfYears, System.Type aegItemType = null)
    {
      // An empty list stands for "use Jahre"; the representative-year copies are passed in only in
      // that case.
      var listOfYears = deviatingListOfYears.Count() != 0 ? deviatingListOfYears : Jahre;


      // Disabled years and empty items never reach the tables or the sums.
      List<AegItemBase> result = listOfYears
        .Where(jahr => jahr.IsEnabled)
        .SelectMany(jahr => jahr.AegItems)
        .Where(
          item =>
          !item.IsEmpty)
          .ToList();

      // only get those items in result, which have the same type as defined in parameter aegItemType
      if(result != null && (aegItemType != null))
      {
        result = result.Where(item => item.GetType() == aegItemType).ToList();
      }

      return result;
    }

    /// <summary>
    /// Gets the AegItems from al AegJahrBase and orders them by Bezeichnung and Oe_Id.
    /// </summary>
    /// <returns>Returns an ordered list of all AegItems.</returns>
    protected virtual List<AegItemBase> GetOrderedAegList(IEnumerable<AegJahrBase> deviatingListOfYears, System.Type aegItemType = null)
    {
      var orderedResult = new List<AegItemBase>();

      // Gets all the aeg's with their respective oeids, bezeichnungen and interneids.
      var allAegItems = GetAllAegItems(deviatingListOfYears, aegItemType);

      var aegSorted = new List<IGrouping<string, AegItemBase>>();

      // The result is grouped by Bezeichnung, then by Oe_Id, then by Betrag_Pro_Einheit. Each
      // group keeps the order in which its key first appears, so the items of one group end up
      // next to each other. The subtotal and row-merging code depends on this.
      var aegOrderedPerBezeichnung = allAegItems
        .GroupBy(item => item.Children.Single(c => c.ID == "Bezeichnung").Value);

      foreach (var axe in aegOrderedPerBezeichnung)
      {
        var aegOrderedPerOeId = axe
          .GroupBy(item => item.Children.Single(c => c.ID == "Oe_Id").Value);

        foreach (var ayx in aegOrderedPerOeId)
        {
          var aegGroupedPerBetragProEinheit = ayx.
            GroupBy(item => item.Children.Single(c => c.ID == "Betrag_Pro_Einheit").Value);

          foreach (var aeg in aegGroupedPerBetragProEinheit)
          {
            aegSorted.Add(aeg);
          }
        }
      }

      foreach (var aeg in aegSorted)
      {
        foreach (var aegItem in aeg)
        {
          orderedResult.Add(aegItem);
        }
      }

      return orderedResult;
    }

    /// <summary>
    /// Creates a new datatable with the default values.
    /// </summary>
    /// <param name="name">The name of the datatable.</param>
    /// <returns></returns>
    protected virtual DataTable GetInitializedDataTable(string name)
    {
      var datatable = new DataTable(name);

      DataColumn newColumn;
      var projectIsInd = IsInProject && RepraesentativesJahr == YesNoUndefined.Yes;
      var termDuration = projectIsInd ? 1 : dauer;

      newColumn = new DataColumn("Bezeichnung", typeof(string));
      datatable.Columns.Add(newColumn);

      newColumn = new DataColumn("Körperschaft", typeof(string));
      datatable.Columns.Add(newColumn);

      newColumn = new DataColumn("Menge", typeof(long));
      datatable.Columns.Add(newColumn);

      newColumn = new DataColumn("Preis", typeof(decimal));
      datatable.Columns.Add(newColumn);

      for (var i = 0; i < termDuration; ++i)
      {
        // In the representative-year project case the single value column is named
        // "Gesamtberechnung". Otherwise it is the number of the matching year, which needs Jahre
        // to hold at least dauer years.
        newColumn = new DataColumn(projectIsInd ? "Gesamtberechnung" : Jahre[i].Number.ToString(), typeof(decimal));
        datatable.Columns.Add(newColumn);
      }

      return datatable;
    }

    /// <summary>
    /// Fills a datatable with the values of all AEG-items.
    /// </summary>
    /// <param name="table">The datatable that needs to be filled.</param>
    /// <param name="orderedList">The ordered list with all AEG-items.</param>
    /// <param name="ergebnishaushaltID">Identifier if the item in maked in the summary or the cashflow.</param>
    protected virtual void PopulateDataTable(DataTable table, List<AegItemBase> orderedList, string ergebnishaushaltID)
    {
      DataRow datarow = null;

      var tempElementBezeichnung = string.Empty;
      var compareBezeichnung = string.Empty;
      var compareKoerperschaft = string.Empty;
      var compareEinheiten = string.Empty;
      var compareMenge = string.Empty;

      var tempElementKoerperschaftsId = string.Empty;
      var tempElementEinheiten = string.Empty;
      var tempElementBetragProEinheit = string.Empty;
      var tempItemSumToAdd = string.Empty;

      // Default indexOfFirstSumColumn is 4, 1st sum starts at 4 index.
      var columnIndexForValue = 4;

      foreach (var item in orderedList)
      {
        tempElementBezeichnung = ((IQuestion) item.Questions.Single(q => q.ID == "Bezeichnung")).Value;
        tempElementKoerperschaftsId = ((IQuestion) item.Questions.Single(q => q.ID == "Oe_Id")).Value;
        tempElementEinheiten = ((IQuestion) item.Questions.Single(q => q.ID == "Einheiten")).Value;
        tempElementBetragProEinheit = ((IQuestion) item.Questions.Single(q => q.ID == "Betrag_Pro_Einheit")).Value;
        tempItemSumToAdd = ((Element) item.Children.OfType<CurrencySumElement>().Single(c => c.ID == ergebnishaushaltID))
          .Value;

        if (IsInProject && RepraesentativesJahr == YesNoUndefined.Yes)
        {
          columnIndexForValue = 4;
        }
        else
        {
          // The year offset picks the value column. Example: Jahr 2022 with current year 2020 goes
          // to column 6.
          columnIndexForValue = (item.Jahr - item.LaufendesFinanzjahr) + 4;
        }

        // Items in a row are only merged while all four keys match the previous item. This depends
        // on the grouped order from GetOrderedAegList.
        if (((tempElementBezeichnung != compareBezeichnung) || (tempElementKoerperschaftsId != compareKoerperschaft)
             || (tempElementEinheiten != compareEinheiten))
            || (tempElementBetragProEinheit != compareMenge)) // new datarow 
        {
          datarow = table.NewRow();
          table.Rows.Add(datarow);
        }

        datarow[0] = tempElementBezeichnung;
        datarow[1] = tempElementKoerperschaftsId;
        datarow[2] = tempElementEinheiten;
        datarow[3] = tempElementBetragProEinheit;

        // if value is not yet set, prevent Parse error when parsing string "" to decimal, e.g. in decimal.Parse(datarow[index + 4].ToString()) 
        if (datarow[columnIndexForValue].ToString() == string.Empty)
        {
          datarow[columnIndexForValue] = "0";
        }

        // Items of the same row and year are added together. The sum is stored as a string and
        // converted by the decimal column.
        datarow[columnIndexForValue] =
          (decimal.Parse(datarow[columnIndexForValue].ToString()) + decimal.Parse(tempItemSumToAdd)).ToString();

        compareBezeichnung = tempElementBezeichnung;
        compareKoerperschaft = tempElementKoerperschaftsId;
        compareEinheiten = tempElementEinheiten;
        compareMenge = tempElementBetragProEinheit;
      }
    }

    protected virtual DataTable GetInitializedDataTableNeu(string name)
    {
      var datatable = new DataTable(name);

      DataColumn newColumn;

      newColumn = new DataColumn("Bezeichnung", typeof(string));
      datatable.Columns.Add(newColumn);

      newColumn = new DataColumn("Körperschaft", typeof(string));
      datatable.Columns.Add(newColumn);


      // Two columns per year, quantity and expense, so year offset k uses columns 2+2k and 3+2k.
      for (var i = 0; i < Dauer; ++i)
      {
        newColumn = new DataColumn(Jahre[i].Number.ToString() + " - Menge", typeof(long));
        datatable.Columns.Add(newColumn);

        newColumn = new DataColumn(Jahre[i].Number.ToString() + " - Aufwand", typeof(decimal));
        datatable.Columns.Add(newColumn);
      }

      return datatable;
    }

    protected void PopulateDataTableNeu(DataTable table, List<AegItemBase> orderedList)
    {
      var currentBezeichnung = string.Empty;
      var currentKoerperschaft = string.Empty;
      var usedYears = new List<int>();

      var item = orderedList.FirstOrDefault();

      // Each pass makes one row per Bezeichnung and Körperschaft pair. It takes at most one item
      // per year, and every item it takes is removed from the list. A second item of a year
      // already used for that pair starts a new row on a later pass.
      while (item != null)
      {
        currentBezeichnung = ((IQuestion)item.Questions.Single(q => q.ID == "Bezeichnung")).Value;
        currentKoerperschaft = ((IQuestion)item.Questions.Single(q => q.ID == "Oe_Id")).Value;
        usedYears.Add(item.Jahr);

        var row = table.NewRow();
        table.Rows.Add(row);

        row[0] = currentBezeichnung;
        row[1] = currentKoerperschaft;

        var tempElementBetragProEinheit = ((IQuestion)item.Questions.Single(q => q.ID == "Betrag_Pro_Einheit")).Value;
        var tempElementEinheiten = decimal.Parse(((IQuestion)item.Questions.Single(q => q.ID == "Einheiten")).Value);

        var tempIndex = item.Jahr - LaufendesFinanzjahr;

        // An empty cell is set to 0 first so that adding to it works.
        if (row[2 + (tempIndex * 2)].ToString() == string.Empty)
        {
          row[2 + (tempIndex * 2)] = 0;
        }

        row[2 + (tempIndex * 2)] = tempElementEinheiten + decimal.Parse(row[2 + (tempIndex * 2)].ToString());
        // The expense column gets the amount per unit as it is, not multiplied by the quantity.
        row[3 + (tempIndex * 2)] = tempElementBetragProEinheit;


        orderedList.Remove(item);
        var nextItem =
          orderedList.FirstOrDefault(item1 => item1.Questions.Single(q => q.ID == "Bezeichnung").Value == currentBezeichnung
                                          && item1.Questions.Single(q => q.ID == "Oe_Id").Value == currentKoerperschaft
                                          && !usedYears.Contains(item1.Jahr));

        while(nextItem != null)
        {
          usedYears.Add(nextItem.Jahr);

          tempElementBetragProEinheit = ((IQuestion) nextItem.Questions.Single(q => q.ID == "Betrag_Pro_Einheit")).Value;
          tempElementEinheiten = decimal.Parse(((IQuestion) nextItem.Questions.Single(q => q.ID == "Einheiten")).Value);

          tempIndex = nextItem.Jahr - LaufendesFinanzjahr;

          if (row[2 + (tempIndex * 2)].ToString() == string.Empty)
          {
            row[2 + (tempIndex * 2)] = 0;
          }

          row[2 + (tempIndex * 2)] = tempElementEinheiten + decimal.Parse(row[2 + (tempIndex * 2)].ToString());
          row[3 + (tempIndex * 2)] = tempElementBetragProEinheit;
          orderedList.Remove(nextItem);

          nextItem = orderedList.FirstOrDefault(
            item1 =>
             ((IElement) item1.Questions.Single(q => q.ID == "Bezeichnung")).Value == currentBezeichnung &&
                          ((IElement) item1.Questions.Single(q => q.ID == "Oe_Id")).Value == currentKoerperschaft &&
                          !usedYears.Contains(item1.Jahr));
        }

        item = orderedList.FirstOrDefault();

        // The used years apply to the current row only.
        usedYears.Clear();
      }
    }

    protected DataTable GetInitializedSumDataTableNeu(string name)
    {
      var datatable = new DataTable(name);

      DataColumn newColumn;

      newColumn = new DataColumn("Körperschaft", typeof(string));
      datatable.Columns.Add(newColumn);


      for (var i = 0; i < Dauer; ++i)
      {
        newColumn = new DataColumn(Jahre[i].Number.ToString(), typeof(decimal));
        datatable.Columns.Add(newColumn);
      }
      
      return datatable;
    }

    protected void AddSumsToDataTableNeu(DataTable table,
      List<AegItemBase> orderedList,
      string ergebnishaushaltID)
    {
      var groupedByKoerperschaft =
        orderedList.GroupBy(aegItem => ((IQuestion) aegItem.Questions.Single(q => q.ID == "Oe_Id")).Value);

      var tempTotalSum = new List<decimal>();

      DataRow newRow;

      foreach (var koerperschaft in groupedByKoerperschaft)
      {
        newRow = table.NewRow();
        newRow[0] = koerperschaft.Key;

        // Sums are rounded to two decimals per body and year before they go into the grand total,
        // so the grand total adds the rounded values.
        for (var i = 0; i < dauer; i++)
        {
          var tempSum =
            Math.Round(koerperschaft.Where(aegItem => aegItem.Jahr == LaufendesFinanzjahr + i)
              .Sum(
                aegItem =>
                  decimal.Parse(
                    aegItem.Children.OfType<CurrencySumElement>()
                      .Single(c => c.ID == ergebnishaushaltID)
                      .Value)), 2);

          newRow[i + 1] = tempSum;

          if (tempTotalSum.Count <= i)
          {
            tempTotalSum.Add(tempSum);
          }
          else
          {
            tempTotalSum[i] += tempSum;
          }
        }

        table.Rows.Add(newRow);
      }

      // A GESAMTSUMME row is only added when there is more than one body row.
      if (table.Rows.Count > 1)
      {
        newRow = table.NewRow();
        newRow[0] = "GESAMTSUMME";

        for (var i = 0; i < dauer; i++)
        {
          newRow[i + 1] = tempTotalSum[i];
        }

        table.Rows.Add(newRow);
      }
    }

    #endregion
  }
}
