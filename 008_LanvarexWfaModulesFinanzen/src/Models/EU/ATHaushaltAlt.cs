/*
 * Keeps a table of eight yearly columns with five input rows, two for cofinancing and three for
 * return flows, and derives per-year lists and totals from it. Editing a cell raises RowChanged,
 * and Data_RowChanged routes it by row position. The row's own total is recomputed first, then the
 * combined per-column list, and then the net positions that depend on that list. Per-year amounts
 * also arrive through UpdateGesamtmittel and UpdateBedeckungFinanzrahmenerhoehung, where each is
 * multiplied by a fixed contribution rate of 0.024. The per-year lists are filled in place, so
 * every calculation that writes list elements raises that list's change itself while
 * ReadyToRaiseModelPropertyChangedEvent is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
  public class ATHaushaltAlt : ParentElement
  {
    /// <summary>
    /// Number of year columns. It must agree with the eight Jahr columns of Data, the eight-element
    /// lists and every loop bounded by ColumnCount, so changing it alone would put the lists and
    /// the table out of step.
    /// </summary>
    private int ColumnCount = 8;
    /// <summary>
    /// Per-year share of contribution, computed as Beitragsquote times the Gesamtmittel passed in.
    /// Both net positions subtract it.
    /// </summary>
    private List<decimal> anteiligerBeitrag;
    /// <summary>
    /// Per-year contribution on the cover of the funding-frame increase. Unlike anteiligerBeitrag,
    /// it feeds no net position.
    /// </summary>
    private List<decimal> beitragFinanzrahmenerhoehung;
    /// <summary>
    /// Per-year contribution rate as a fraction, filled with 0.024 for each year by
    /// GetBeitragsquoten.
    /// </summary>
    private List<decimal> beitragsquote;

    /// <summary>
    ///   Summe der Kofinanzierung für 1..ColumnCount
    /// </summary>
    private List<decimal> kofinanzierungGesamt;

    /// <summary>
    /// First year of the eight-year range. Year arguments become column indices by subtracting it.
    /// </summary>
    private int laufendesFinanzjahr;

    /// <summary>
    ///   Nettoposition für Kofinanzierung für 1..ColumnCount
    /// </summary>
    private List<decimal> nettopositionKofinanzierung;

    /// <summary>
    ///   Nettoposition für Kommission für 1..ColumnCount
    /// </summary>
    private List<decimal> nettopositionKommission;

    /// <summary>
    ///   Summe der Rückflüsse für 1..ColumnCount
    /// </summary>
    private List<decimal> rueckfluesseGesamt;

    /// <summary>
    /// Totals across all eight years, each set through its property by the matching Calculate
    /// method.
    /// </summary>
    private decimal summeAnteiligerBeitrag;
    private decimal summeBeitragFinanzrahmenerhoehung;
    private decimal summeKofinanzierungBund;
    private decimal summeKofinanzierungGesamt;
    private decimal summeKofinanzierungLaender;

    /// <summary>
    ///   Gesamtsumme der Nettoposition für Kofinanzierung
    /// </summary>
    private decimal summeNettopositionKofinanzierung;

    /// <summary>
    ///   Gesamtsumme der Nettoposition für Kommission
    /// </summary>
    private decimal summeNettopositionKommission;

    /// <summary>
    /// Totals of the three return-flow rows (2, 3 and 4) and of their per-year sum.
    /// </summary>
    private decimal summeRueckfluesseBund;
    private decimal summeRueckfluesseGesamt;
    private decimal summeRueckfluesseLaender;
    private decimal summeRueckfluessePrivate;

    public override string Name
    {
      get { return Properties.Resources.HaushaltOesterreich; }
    }

    /// <summary>
    ///   Anteiliger Beitrag für 1..ColumnCount
    /// </summary>
    public List<decimal> AnteiligerBeitrag
    {
      get { return anteiligerBeitrag; }
      set
      {
        // This is a reference comparison. Writing elements of the current list never passes
        // through the setter, so the Calculate methods raise the change themselves after updating
        // elements.
        if (anteiligerBeitrag != value) {
          anteiligerBeitrag = value;
          RaisePropertyChanged(() => AnteiligerBeitrag);
        }
      }
    }

    /// <summary>
    ///   Beitrag aus Finanzrahmenerhöhung für 1..ColumnCount
    /// </summary>
    public List<decimal> BeitragFinanzrahmenerhoehung
    {
      get { return beitragFinanzrahmenerhoehung; }
      set
      {
        if (beitragFinanzrahmenerhoehung != value) {
          beitragFinanzrahmenerhoehung = value;
          RaisePropertyChanged(() => BeitragFinanzrahmenerhoehung);
        }
      }
    }

    /// <summary>
    ///   Beitragsquote für 1..ColumnCount
    /// </summary>
    public List<decimal> Beitragsquote
    {
      get { return beitragsquote; }
      set
      {
        if (beitragsquote != value) {
          beitragsquote = value;
          RaisePropertyChanged(() => Beitragsquote);
        }
      }
    }


    /// <summary>
    ///   Datacontext
    /// </summary>
    public DataTable Data { get; set; }

    public string Erlaeuterung
    {
      get { return Questions[0].Value; }
    }

    /// <summary>
    ///   Jahre 1..ColumnCount
    /// </summary>
    public ObservableCollection<int> Jahre { get; set; }

    /// <summary>
    ///   Summe der Kofinanzierung für 1..ColumnCount
    /// </summary>
    public List<decimal> KofinanzierungGesamt
    {
      get { return kofinanzierungGesamt; }
      set
      {
        if (kofinanzierungGesamt != value) {
          kofinanzierungGesamt = value;
          RaisePropertyChanged(() => KofinanzierungGesamt);
        }
      }
    }

    /// <summary>
    ///   Laufendes Finanzjahr für die Datentabelle
    /// </summary>
    public int LaufendesFinanzjahr
    {
      get { return laufendesFinanzjahr; }
      set
      {
        if (laufendesFinanzjahr != value) {
          laufendesFinanzjahr = value;
          RaisePropertyChanged(() => LaufendesFinanzjahr);
        }
      }
    }

    /// <summary>
    ///   Nettoposition für Kofinanzierung für 1..ColumnCount
    /// </summary>
    public List<decimal> NettopositionKofinanzierung
    {
      get { return nettopositionKofinanzierung; }
      set
      {
        if (nettopositionKofinanzierung != value) {
          nettopositionKofinanzierung = value;
          RaisePropertyChanged(() => NettopositionKofinanzierung);
        }
      }
    }

    /// <summary>
    ///   Nettoposition für Kommission für 1..ColumnCount
    /// </summary>
    public List<decimal> NettopositionKommission
    {
      get { return nettopositionKommission; }
      set
      {
        if (nettopositionKommission != value) {
          nettopositionKommission = value;
          RaisePropertyChanged(() => NettopositionKommission);
        }
      }
    }

    /// <summary>
    ///   Summe der Rückflüsse für 1..ColumnCount
    /// </summary>
    public List<decimal> RueckfluesseGesamt
    {
      get { return rueckfluesseGesamt; }
      set
      {
        if (rueckfluesseGesamt != value) {
          rueckfluesseGesamt = value;
          RaisePropertyChanged(() => RueckfluesseGesamt);
        }
      }
    }

    public decimal SummeAnteiligerBeitrag
    {
      get { return summeAnteiligerBeitrag; }
      set
      {
        if (summeAnteiligerBeitrag != value) {
          summeAnteiligerBeitrag = value;
          RaisePropertyChanged(() => SummeAnteiligerBeitrag);
        }
      }
    }

    public decimal SummeBeitragFinanzrahmenerhoehung
    {
      get { return summeBeitragFinanzrahmenerhoehung; }
      set
      {
        if (summeBeitragFinanzrahmenerhoehung != value) {
          summeBeitragFinanzrahmenerhoehung = value;
          RaisePropertyChanged(() => SummeBeitragFinanzrahmenerhoehung);
        }
      }
    }

    public decimal SummeKofinanzierungBund
    {
      get { return summeKofinanzierungBund; }
      set
      {
        if (summeKofinanzierungBund != value) {
          summeKofinanzierungBund = value;
          RaisePropertyChanged(() => SummeKofinanzierungBund);
        }
      }
    }

    public decimal SummeKofinanzierungGesamt
    {
      get { return summeKofinanzierungGesamt; }
      set
      {
        if (summeKofinanzierungGesamt != value) {
          summeKofinanzierungGesamt = value;
          RaisePropertyChanged(() => SummeKofinanzierungGesamt);
        }
      }
    }

    public decimal SummeKofinanzierungLaender
    {
      get { return summeKofinanzierungLaender; }
      set
      {
        if (summeKofinanzierungLaender != value) {
          summeKofinanzierungLaender = value;
          RaisePropertyChanged(() => SummeKofinanzierungLaender);
        }
      }
    }

    public decimal SummeNettopositionKofinanzierung
    {
      get { return summeNettopositionKofinanzierung; }
      set
      {
        if (summeNettopositionKofinanzierung != value) {
          summeNettopositionKofinanzierung = value;
          RaisePropertyChanged(() => SummeNettopositionKofinanzierung);
        }
      }
    }

    public decimal SummeNettopositionKommission
    {
      get { return summeNettopositionKommission; }
      set
      {
        if (summeNettopositionKommission != value) {
          summeNettopositionKommission = value;
          RaisePropertyChanged(() => SummeNettopositionKommission);
        }
      }
    }

    public decimal SummeRueckfluesseBund
    {
      get { return summeRueckfluesseBund; }
      set
      {
        if (summeRueckfluesseBund != value) {
          summeRueckfluesseBund = value;
          RaisePropertyChanged(() => SummeRueckfluesseBund);
        }
      }
    }

    public decimal SummeRueckfluesseGesamt
    {
      get { return summeRueckfluesseGesamt; }
      set
      {
        if (summeRueckfluesseGesamt != value) {
          summeRueckfluesseGesamt = value;
          RaisePropertyChanged(() => SummeRueckfluesseGesamt);
        }
      }
    }

    public decimal SummeRueckfluesseLaender
    {
      get { return summeRueckfluesseLaender; }
      set
      {
        if (summeRueckfluesseLaender != value) {
          summeRueckfluesseLaender = value;
          RaisePropertyChanged(() => SummeRueckfluesseLaender);
        }
      }
    }

    public decimal SummeRueckfluessePrivate
    {
      get { return summeRueckfluessePrivate; }
      set
      {
        if (summeRueckfluessePrivate != value) {
          summeRueckfluessePrivate = value;
          RaisePropertyChanged(() => SummeRueckfluessePrivate);
        }
      }
    }

    /// <summary>
    /// Builds Jahre as eight consecutive years starting at laufendesFinanzjahr, so a start Y gives
    /// Y to Y+7. It then zeroes every per-year list and creates the five-row input table.
    /// </summary>
    public ATHaushaltAlt(int laufendesFinanzjahr)
    {
      Jahre = new ObservableCollection<int>();
      for (int i = 0; i < ColumnCount; i++) {
        Jahre.Add(laufendesFinanzjahr + i);
      }

      LaufendesFinanzjahr = laufendesFinanzjahr;

      AnteiligerBeitrag = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};
      BeitragFinanzrahmenerhoehung = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};

      // The rates must be in place before CalculateSummeAnteiligerBeitrag or
      // CalculateSummeBeitragFinanzrahmenerhoehung multiplies by them.
      Beitragsquote = GetBeitragsquoten();

      // Zeilen zum Eintragen erstellen
      Data = new DataTable();
      // Eight decimal columns Jahr1 to Jahr8; column i belongs to the year LaufendesFinanzjahr +
      // i.
      var dataColumn = new DataColumn("Jahr1", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr2", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr3", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr4", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr5", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr6", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr7", typeof (decimal));
      Data.Columns.Add(dataColumn);
      dataColumn = new DataColumn("Jahr8", typeof (decimal));
      Data.Columns.Add(dataColumn);

      // Creates five rows in a fixed order: 0 Bund cofinancing, 1 Länder cofinancing, 2 Bund
      // returns, 3 Länder returns, 4 private returns. Data_RowChanged and the Index constants
      // depend on this order.
      for (int i = 0; i < 5; i++) {
        Data.Rows.Add(new object[] {0, 0, 0, 0, 0, 0, 0, 0});
      }

      // These lists must exist before the handler is attached, because any row change writes into
      // them by index.
      KofinanzierungGesamt = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};
      NettopositionKofinanzierung = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};
      NettopositionKommission = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};
      RueckfluesseGesamt = new List<decimal> {0, 0, 0, 0, 0, 0, 0, 0};

      // Attached after the rows are added, so creating the initial zero rows triggers no
      // recalculation.
      Data.RowChanged += Data_RowChanged;

      // Adds a single free-text explanation question, limited to 1000 characters over three rows.
      Children.Add(new TextQuestion {
                                      ID = "AT_Haushalt_Erlaeuterung",
                                      MaxLength = 1000,
                                      Query = Properties.Resources.HaushaltOesterreich_Erlaeuterung,
                                      Rows = 3
                                    });
    }

    /// <summary>
    /// For example, an edit in row 3 updates SummeRueckfluesseLaender, then RueckfluesseGesamt from
    /// rows 2 to 4, then both net positions. Any other index, such as -1 from IndexOf, does
    /// nothing.
    /// </summary>
    private void Data_RowChanged(object sender, DataRowChangeEventArgs e)
    {
      int index = Data.Rows.IndexOf(e.Row);
      switch (index) {
        case 0:
          CalculateSummeKofinanzierungBund();
          CalculateSummeKofinanzierungGesamt();
          break;
        case 1:
          CalculateSummeKofinanzierungLaender();
          CalculateSummeKofinanzierungGesamt();
          break;
        case 2:
          CalculateSummeRueckfluesseBund();
          CalculateSummeRueckfluesseGesamt();
          break;
        case 3:
          CalculateSummeRueckfluesseLaender();
          CalculateSummeRueckfluesseGesamt();
          break;
        case 4:
          CalculateSummeRueckfluessePrivate();
          CalculateSummeRueckfluesseGesamt();
          break;
      }
    }

    /// <summary>
    /// Fills AnteiligerBeitrag in place, so gesamtmittel needs at least ColumnCount entries. For
    /// example, a rate of 0.024 and 1000 in a year give 24 for that year. The net positions are not
    /// refreshed here; UpdateGesamtmittel does that afterwards.
    /// </summary>
    private void CalculateSummeAnteiligerBeitrag(List<decimal> gesamtmittel)
    {
      for (int i = 0; i < ColumnCount; i++) {
        AnteiligerBeitrag[i] = Beitragsquote[i]*gesamtmittel[i];
      }

      // Goes through the setter, which raises only when the total actually changes.
      SummeAnteiligerBeitrag = AnteiligerBeitrag.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => AnteiligerBeitrag);
      }
    }

    /// <summary>
    /// Same pattern as CalculateSummeAnteiligerBeitrag, applied to the cover of the funding-frame
    /// increase. No other figure reads the result, so nothing further is recomputed.
    /// </summary>
    private void CalculateSummeBeitragFinanzrahmenerhoehung(List<decimal> bedeckungErhoehungFinanzrahmen)
    {
      for (int i = 0; i < ColumnCount; i++) {
        BeitragFinanzrahmenerhoehung[i] = Beitragsquote[i]*bedeckungErhoehungFinanzrahmen[i];
      }

      SummeBeitragFinanzrahmenerhoehung = BeitragFinanzrahmenerhoehung.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => BeitragFinanzrahmenerhoehung);
      }
    }

    /// <summary>
    /// Adds all eight year cells of row 0.
    /// </summary>
    private void CalculateSummeKofinanzierungBund()
    {
      SummeKofinanzierungBund = Data.Rows[0].ItemArray.Cast<decimal>().Sum();
    }

    /// <summary>
    /// Per column, row 0 plus row 1, so 30 and 20 give 50. The loop runs to
    /// KofinanzierungGesamt.Count, so the list may not be longer than the table has columns.
    /// </summary>
    private void CalculateSummeKofinanzierungGesamt()
    {
      for (int i = 0; i < KofinanzierungGesamt.Count; i++) {
        KofinanzierungGesamt[i] = (decimal) Data.Rows[0][i] + (decimal) Data.Rows[1][i];
      }

      SummeKofinanzierungGesamt = KofinanzierungGesamt.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => KofinanzierungGesamt);
      }
      // Only the cofinancing net position reads KofinanzierungGesamt; the Kommission net position
      // does not, so it is left as it is.
      CalculateSummeNettopositionKofinanzierung();
    }

    private void CalculateSummeKofinanzierungLaender()
    {
      SummeKofinanzierungLaender = Data.Rows[1].ItemArray.Cast<decimal>().Sum();
    }

    /// <summary>
    /// Per year: returns minus share of contribution minus total cofinancing, so 100 - 24 - 50 =
    /// 26. It reads the three lists as they stand, so they must already be current.
    /// </summary>
    private void CalculateSummeNettopositionKofinanzierung()
    {
      for (int i = 0; i < NettopositionKofinanzierung.Count; i++) {
        NettopositionKofinanzierung[i] = RueckfluesseGesamt[i] - AnteiligerBeitrag[i] - KofinanzierungGesamt[i];
      }

      SummeNettopositionKofinanzierung = NettopositionKofinanzierung.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => NettopositionKofinanzierung);
      }
    }

    /// <summary>
    /// Per year: returns minus share of contribution, so 100 - 24 = 76.
    /// </summary>
    private void CalculateSummeNettopositionKommission()
    {
      for (int i = 0; i < NettopositionKommission.Count; i++) {
        NettopositionKommission[i] = RueckfluesseGesamt[i] - AnteiligerBeitrag[i];
      }

      SummeNettopositionKommission = NettopositionKommission.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => NettopositionKommission);
      }
    }

    /// <summary>
    /// Adds all eight year cells of row 2; the Länder and private methods below do the same for
    /// rows 3 and 4.
    /// </summary>
    private void CalculateSummeRueckfluesseBund()
    {
      SummeRueckfluesseBund = Data.Rows[2].ItemArray.Cast<decimal>().Sum();
    }

    /// <summary>
    /// Per column, the sum of rows 2, 3 and 4, so 60 + 30 + 10 = 100.
    /// </summary>
    private void CalculateSummeRueckfluesseGesamt()
    {
      for (int i = 0; i < RueckfluesseGesamt.Count; i++) {
        RueckfluesseGesamt[i] = (decimal) Data.Rows[2][i] + (decimal) Data.Rows[3][i] + (decimal) Data.Rows[4][i];
      }

      SummeRueckfluesseGesamt = RueckfluesseGesamt.Sum();

      if (ReadyToRaiseModelPropertyChangedEvent) {
        RaisePropertyChanged(() => RueckfluesseGesamt);
      }

      // Both net positions subtract from the returns, so both are refreshed after the list is
      // updated.
      CalculateSummeNettopositionKommission();
      CalculateSummeNettopositionKofinanzierung();
    }

    private void CalculateSummeRueckfluesseLaender()
    {
      SummeRueckfluesseLaender = Data.Rows[3].ItemArray.Cast<decimal>().Sum();
    }

    private void CalculateSummeRueckfluessePrivate()
    {
      SummeRueckfluessePrivate = Data.Rows[4].ItemArray.Cast<decimal>().Sum();
    }

    /// <summary>
    /// Gives a fixed rate of 2.4 / 100 = 0.024 for each of the eight years.
    /// </summary>
    private List<decimal> GetBeitragsquoten()
    {
      return new List<decimal> {2.4M/100, 2.4M/100, 2.4M/100, 2.4M/100, 2.4M/100, 2.4M/100, 2.4M/100, 2.4M/100};
    }

    /// <summary>
    /// Row positions in Data, matching the order the constructor creates and Data_RowChanged
    /// switches on.
    /// </summary>
    internal const int IndexKofinanzierungBund = 0;
    internal const int IndexKofinanzierungLaender = 1;
    internal const int IndexRueckfluesseBund = 2;
    internal const int IndexRueckfluesseLaender = 3;
    internal const int IndexRueckfluessePrivate = 4;

    /// <summary>
    /// Maps a year to its column. With LaufendesFinanzjahr Y, year Y+3 reads column 3 (Jahr4); a
    /// year outside Y to Y+7 has no column.
    /// </summary>
    internal decimal GetKofinanzierungBund(int jahr)
    {
      int index = jahr - LaufendesFinanzjahr;

      return (decimal)Data.Rows[IndexKofinanzierungBund][index];
    }

    /// <summary>
    /// Same mapping as GetKofinanzierungBund, reading the Länder cofinancing row.
    /// </summary>
    internal decimal GetKofinanzierungLaender(int jahr)
    {
      int index = jahr - LaufendesFinanzjahr;

      return (decimal)Data.Rows[IndexKofinanzierungLaender][index];
    }

    /// <summary>
    /// Entry point for the per-year cover of the funding-frame increase; it needs at least
    /// ColumnCount values.
    /// </summary>
    internal void UpdateBedeckungFinanzrahmenerhoehung(List<decimal> bedeckungFinanzrahmenerhoehung)
    {
      CalculateSummeBeitragFinanzrahmenerhoehung(bedeckungFinanzrahmenerhoehung);
    }

    /// <summary>
    /// Order matters here. The share of contribution must be recomputed before the two net
    /// positions that subtract it.
    /// </summary>
    internal void UpdateGesamtmittel(List<decimal> gesamtmittel)
    {
      CalculateSummeAnteiligerBeitrag(gesamtmittel);
      CalculateSummeNettopositionKommission();
      CalculateSummeNettopositionKofinanzierung();
    }

    /// <summary>
    /// Shifts every entry in Jahre by the difference, so moving from Y to Y+2 adds 2 to each. The
    /// values in Data and in the derived lists stay in their columns, so column i now belongs to
    /// the new start year plus i.
    /// </summary>
    internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
    {
      int jahrDifferenz = neuesLaufendesFinanzjahr - LaufendesFinanzjahr;

      for (int i = 0; i < ColumnCount; i++) {
        Jahre[i] = Jahre[i] + jahrDifferenz;
      }

      // Set after the shift, because the difference is taken from the old value.
      LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
    }
  }
}
