/*
 * Collects the user's other expense and income entries (SonstigerAufwandOderErtrag) and keeps
 * three totals tables, for Ergebnis-, Finanzierungs- and Vermögenshaushalt, whose rows hold
 * per-year sums over all entries. Entries arrive and leave through the Children collection, and
 * HandleChildrenCollectionChanged mirrors them into GetaetigteAufwendungenUndErtraege. It also
 * raises the count event and subscribes to each entry's PropertyChanged, so an entry reporting
 * "EH", "FH" or "VH" triggers recomputation of just that table. The Haushalte list holds the same
 * three tables so the year-enabling loops can treat them uniformly, while the FH sum queries and
 * the default-value check read the entries directly.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Data;
  using System.Reflection;
  using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
  using Lanvarex.Wfa.DataStructures.CustomAttributes;
  using Lanvarex.Wfa.Modules.Finanzen.Events;
  using Lanvarex.Wfa.Modules.Finanzen.Util;
  using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
  using Lanvarex.Wfa.Modules.Finanzen.Properties;
  using System.Diagnostics;

  [DefaultAddableElement(typeof(SonstigerAufwandOderErtrag), DisplayName = "Eintrag")]
  public class Sonstige : AegBase
  {
    /// <summary>
    /// Signature for the event that reports how many entries the list holds after an entry was
    /// added or removed.
    /// </summary>
    public delegate void AegItemBaseCountChangedEventHandler(object sender, AegItemBaseCountChangedEventArgs e);
    /// <summary>
    /// Raised through OnAegItemBaseAdded with the new count, both after an addition and after a
    /// removal.
    /// </summary>
    public event AegItemBaseCountChangedEventHandler AegItemBaseCountChangedEvent;

    /// <summary>
    /// Totals table whose row amounts UpdateErgebnishaushalt overwrites with the sums over all
    /// entries, so values written here directly are replaced on the next recomputation; the two
    /// fields below work the same way for their tables.
    /// </summary>
    public DoppelHaushalt Ergebnishaushalt;
    public DoppelHaushalt Finanzierungshaushalt;
    public DoppelHaushalt Vermoegenshaushalt;
    /// <summary>
    /// Mirror of the SonstigerAufwandOderErtrag children, kept in step by
    /// HandleChildrenCollectionChanged; every summing method iterates this list, not Children.
    /// </summary>
    public ObservableCollection<SonstigerAufwandOderErtrag> GetaetigteAufwendungenUndErtraege { get; set; }
    /// <summary>
    /// Holds the same three tables as the public fields, in EH, FH, VH order, so the year-enabling
    /// loops can iterate them.
    /// </summary>
    private ObservableCollection<DoppelHaushalt> Haushalte;

    public Sonstige(int laufendesFinanzjahr, int dauer, bool isInProject)
    {
      this.AegId = "Son";
      this.GetaetigteAufwendungenUndErtraege = new ObservableCollection<SonstigerAufwandOderErtrag>();
      this.Dauer = dauer;
      this.Haushalte = new ObservableCollection<DoppelHaushalt>();
      this.IsInProject = isInProject;
      this.LaufendesFinanzjahr = laufendesFinanzjahr;

      this.ID = "Sonstige";
      this.UserFriendlyName = "Sonstige";

      // Initialize Questions
      this.Children.Add(new TextQuestionTextTop {ID = "Erlaeuterung", IsMandatory = true, MaxLength = 50000, Query = Resources.ErlaeuterungAEGsSonstige, Rows = 8});

      // Initialize the Haushaltstabellen
      this.Ergebnishaushalt = this.CreateHaushaltsDataTable(Resources.AuswirkungenImErgebnishaushalt, this.LaufendesFinanzjahr, this.IsInProject, Resources.Ertraege, Resources.Aufwendungen);
      // Each table goes into Children for display and into Haushalte for the enabling loops;
      // Children ends up as explanation question, EH, FH, VH.
      this.Children.Add(Ergebnishaushalt);
      this.Haushalte.Add(Ergebnishaushalt);

      this.Finanzierungshaushalt = this.CreateHaushaltsDataTable(Resources.AuswirkungenImFinanzierungshaushalt, this.LaufendesFinanzjahr, this.IsInProject, Resources.Einzahlungen, Resources.Auszahlungen);
      this.Children.Add(Finanzierungshaushalt);
      this.Haushalte.Add(Finanzierungshaushalt);

      this.Vermoegenshaushalt = this.CreateHaushaltsDataTable(Resources.VeraenderungImVermoegenshaushalt, this.laufendesFinanzjahr, this.IsInProject, Resources.Erhoehungen, Resources.Verminderungen);
      this.Children.Add(Vermoegenshaushalt);
      this.Haushalte.Add(Vermoegenshaushalt);

      // The element starts disabled; users may add child entries, which come back through
      // HandleChildrenCollectionChanged.
      this.IsEnabled = false;
      this.UserMayAddChildIParentElements = true;
    }

    /// <summary>
    /// Recomputes only the table named by the changed property; any property name other than "EH",
    /// "FH" or "VH" is ignored.
    /// </summary>
    private void GetaetigteAufwendungenUndErtraege_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "EH":
          UpdateErgebnishaushalt();
          break;

        case "FH":
          UpdateFinanzierungshaushalt();
          break;

        case "VH":
          UpdateVermoegenshaushalt();
          break;
      }
    }

    /// <summary>
    /// The method handles additions and deletions in the Childrens-collection. 
    /// </summary>
    /// <param name="sender">The childrens collection</param>
    /// <param name="e">The collection changes arguments</param>
    protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The base handling runs before the entry list is mirrored.
      base.HandleChildrenCollectionChanged(sender, e);

      SonstigerAufwandOderErtrag aegItemBase;
      if ((e.NewItems != null) && (e.NewItems.Count > 0))
      {
        foreach (var item in e.NewItems)
        {
          aegItemBase = item as SonstigerAufwandOderErtrag;
          if (aegItemBase != null)
          {
            // Save the new aegItemBase only once in the collection
            if (!this.GetaetigteAufwendungenUndErtraege.Contains(aegItemBase))
            {
              this.GetaetigteAufwendungenUndErtraege.Add(aegItemBase);
              this.OnAegItemBaseAdded(new AegItemBaseCountChangedEventArgs(this.GetaetigteAufwendungenUndErtraege.Count));
            }

            // Additions don't recompute the totals here; the new entry's later EH, FH or VH
            // notification does.
            aegItemBase.PropertyChanged += GetaetigteAufwendungenUndErtraege_PropertyChanged;
          }
        }
      }

      if ((e.OldItems != null) && (e.OldItems.Count > 0))
      {
        foreach (var item in e.OldItems)
        {
          aegItemBase = item as SonstigerAufwandOderErtrag;
          if (aegItemBase != null)
          {
            if (this.GetaetigteAufwendungenUndErtraege.Contains(aegItemBase))
            {
              this.GetaetigteAufwendungenUndErtraege.Remove(aegItemBase);
              // The count event is raised again after a removal, carrying the reduced count.
              this.OnAegItemBaseAdded(new AegItemBaseCountChangedEventArgs(this.GetaetigteAufwendungenUndErtraege.Count));
            }

            // Detaching stops a removed entry from driving recomputation; the full recalculation
            // then drops its amounts from all three tables, once per removed entry.
            aegItemBase.PropertyChanged -= GetaetigteAufwendungenUndErtraege_PropertyChanged;
            UpdateCalculations();
          }
        }
      }
    }

    /// <summary>
    /// Checks the consistency of the entire module
    /// </summary>
    /// <returns>A string explaining where the problem is</returns>
    public override string CheckConsistency()
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);

      // When RepraesentativesJahr is Yes the check returns an empty string for both values of
      // IsInProject; for No or Undefined the base check decides.
      if (this.IsInProject == false && this.RepraesentativesJahr == YesNoUndefined.Yes) return "";
      if (this.IsInProject && this.RepraesentativesJahr == YesNoUndefined.Yes) return "";
      return base.CheckConsistency();
    }

    public override bool CheckFHHasDefaultValues(string koerperschaft)
    {
      // Only entries of the given Koerperschaft are checked; the first one without default FH
      // values returns false, and an empty list or no match returns true.
      foreach (var targetAuszahlung in this.GetaetigteAufwendungenUndErtraege)
      {
        if (targetAuszahlung.Koerperschaft != koerperschaft) continue;
        if (targetAuszahlung.CheckFHHasDefaultValues() == false) return false;
      }

      return true;
    }

    public DoppelHaushalt CreateHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject, string bezeichnungErhoehung, string bezeichnungVerringerung)
    {
      // Fixed span of following years: 30 in a project, 35 otherwise, independent of Dauer.
      int laufzeit = isInProject ? 30 : 35;
      var hhTable = new DoppelHaushalt(name, this.Dauer);

      // Columns are named by year: first the current year, then laufzeit following ones, e.g. 2024
      // in a project gives columns 2024 to 2054, 31 decimal columns.
      var column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
      hhTable.Columns.Add(column);
      for (int i = 1; i <= laufzeit; i++)
      {
        column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
        hhTable.Columns.Add(column);
      }

      // Two rows, each zeroed in every column, are added before InitializeData receives the
      // increase and decrease labels.
      DataRow row = hhTable.NewRow();
      for (int i = 0; i < hhTable.Columns.Count; i++)
      {
        row[i] = 0m;
      }

      hhTable.Rows.Add(row);

      row = hhTable.NewRow();
      for (int i = 0; i < hhTable.Columns.Count; i++)
      {
        row[i] = 0m;
      }

      hhTable.Rows.Add(row);

      hhTable.InitializeData(bezeichnungErhoehung, bezeichnungVerringerung, true);

      return hhTable;
    }

    public override List<DataTable> GetGroupedResults()
    {
      // Returns an empty list; this module contributes no grouped result tables.
      var resultTables = new List<DataTable>();
      return resultTables;
    }

    protected internal override decimal GetSummeNegativeAuszahlungen(int jahr, string koerperschaft)
    {
      // Sums each entry's negative FH payments for the given year and Koerperschaft; an empty list
      // gives 0. The three sibling methods below follow the same pattern for their amounts.
      decimal result = 0;
      foreach (var item in this.GetaetigteAufwendungenUndErtraege)
      {
        result += item.GetNegativeAuszahlungenFH(jahr, koerperschaft);
      }

      return result;
    }
    protected internal override decimal GetSummeNegativeEinzahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var item in this.GetaetigteAufwendungenUndErtraege)
      {
        result += item.GetNegativeEinzahlungenFH(jahr, koerperschaft);
      }

      return result;
    }

    protected internal override decimal GetSummePositiveAuszahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var item in this.GetaetigteAufwendungenUndErtraege)
      {
        result += item.GetPositiveAuszahlungenFH(jahr, koerperschaft);
      }

      return result;
    }
    protected internal override decimal GetSummePositiveEinzahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var item in this.GetaetigteAufwendungenUndErtraege)
      {
        result += item.GetPositiveEinzahlungenFH(jahr, koerperschaft);
      }

      return result;
    }

    protected virtual void OnAegItemBaseAdded(AegItemBaseCountChangedEventArgs e)
    {
      // Copying the delegate to a local before the null check means a handler that unsubscribes
      // between check and call can't cause a null invocation.
      AegItemBaseCountChangedEventHandler handler = this.AegItemBaseCountChangedEvent;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Clears the sonstigen Aufwes/Ertraege-Collection
    /// </summary>
    public void Clear()
    {
      // Removes the last entry from Children on each pass; the loop only ends because
      // HandleChildrenCollectionChanged also removes it from this list, dropping Count by one.
      while (this.GetaetigteAufwendungenUndErtraege.Count > 0)
      {
        int pos = this.GetaetigteAufwendungenUndErtraege.Count;
        AegItemBase item = this.GetaetigteAufwendungenUndErtraege[pos - 1];
        this.Children.Remove(item);
      }

      // The tables are rewritten from the now empty list, so every row within the Dauer range
      // becomes zero.
      this.UpdateCalculations();
    }

    public override string Name
    {
      get
      {
        return Resources.Sonstige;
      }
    }

    /// <summary>
    /// Updates the Ergebnishaushalt based on all Sonstigen Aufwendungen/Ertraege
    /// </summary>
    private void UpdateErgebnishaushalt()
    {
      decimal erhoehung = 0;
      decimal verringerung = 0;
      // Only the first min(Dauer, Data.Count) rows are rewritten and later rows stay untouched;
      // each entry's table must have at least that many rows. E.g. Dauer 3 with two entries of 100
      // and 250 increase in row 0 gives 350 in row 0.
      for (int i = 0; i < Math.Min(this.Dauer, this.Ergebnishaushalt.Data.Count); i++)
      {
        erhoehung = 0;
        verringerung = 0;
        foreach (var sonstigerAufwandOderErtrag in this.GetaetigteAufwendungenUndErtraege)
        {
          erhoehung += sonstigerAufwandOderErtrag.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
          verringerung += sonstigerAufwandOderErtrag.Ergebnishaushalt.Data[i].VerringerungsBetrag;
        }

        this.Ergebnishaushalt.Data[i].ErhoehungsBetrag = erhoehung;
        this.Ergebnishaushalt.Data[i].VerringerungsBetrag = verringerung;
      }

      // Only this table's update raises CalculationResultChanged; the FH and VH updates don't.
      OnCalculationResultChanged(new CalculationResultChangedEventArgs(0, this));
    }

    private void UpdateFinanzierungshaushalt()
    {
      // Same summation as UpdateErgebnishaushalt, over each entry's Finanzierungshaushalt and
      // limited to min(Dauer, Data.Count) rows.
      decimal erhoehung = 0;
      decimal verringerung = 0;
      for (int i = 0; i < Math.Min(this.Dauer, this.Finanzierungshaushalt.Data.Count); i++)
      {
        erhoehung = 0;
        verringerung = 0;
        foreach (var sonstigerAufwandOderErtrag in this.GetaetigteAufwendungenUndErtraege)
        {
          erhoehung += sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
          verringerung += sonstigerAufwandOderErtrag.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
        }

        this.Finanzierungshaushalt.Data[i].ErhoehungsBetrag = erhoehung;
        this.Finanzierungshaushalt.Data[i].VerringerungsBetrag = verringerung;
      }
    }

    /// <summary>
    /// Updates the rows for the aktuelle Finanzdaten and/or fortgeschriebene Daten
    /// </summary>
    protected string UpdateHaushalte(int difference)
    {
      // Shifts all three tables by difference years; the returned string is always empty.
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);
      this.Ergebnishaushalt.UpdateLaufendesFinanzjahr(difference);
      this.Vermoegenshaushalt.UpdateLaufendesFinanzjahr(difference);
      this.Finanzierungshaushalt.UpdateLaufendesFinanzjahr(difference);

      return "";
    }

    protected internal void UpdateHaushaltsJahre(int dauer, YesNoUndefined isRepresentativeYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);
      foreach (var haushalt in Haushalte)
      {
        foreach (DoppelHaushaltsItem item in haushalt.Data)
        {
          // A year is enabled when it lies before LaufendesFinanzjahr + dauer; e.g. 2024 with
          // dauer 3 enables 2024 to 2026 and disables 2027 onward.
          if (this.LaufendesFinanzjahr + dauer > item.Jahr)
          {
            item.IsEnabled = true;
          }
          else
          {
            item.IsEnabled = false;
          }
        }
      }
    }

    protected internal override void SetJahrAvailability(int dauer, YesNoUndefined isRepresentativeYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);
      // Dauer and the flag are stored before branching, so later summations use the new Dauer in
      // every branch.
      this.Dauer = dauer;
      this.RepraesentativesJahr = isRepresentativeYear;

      // For Yes nothing is updated or re-enabled; only No updates the entries and year flags, and
      // Undefined only writes a debug message.
      if (this.RepraesentativesJahr == YesNoUndefined.Yes)
      {
      }
      else if (this.RepraesentativesJahr == YesNoUndefined.No)
      {
        foreach (SonstigerAufwandOderErtrag jahr in this.GetaetigteAufwendungenUndErtraege)
        {
          // Each entry adjusts its own years first, then this element's tables get the same enable
          // rule as UpdateHaushaltsJahre applies.
          jahr.UpdateAegItem(dauer, isRepresentativeYear);
        }

        foreach (var haushalt in Haushalte)
        {
          foreach (DoppelHaushaltsItem item in haushalt.Data)
          {
            if (this.LaufendesFinanzjahr + dauer > item.Jahr)
            {
              item.IsEnabled = true;
            }
            else
            {
              item.IsEnabled = false;
            }
          }
        }

        this.UpdateHaushaltsJahre(dauer, isRepresentativeYear);
      }
      else
      {
        Debug.Print("überhaupt möglich?");
      }
    }

    protected internal override void UpdateCalculations()
    {
      // Recomputes the three tables in fixed order; only the EH update notifies listeners.
      UpdateErgebnishaushalt();
      UpdateFinanzierungshaushalt();
      UpdateVermoegenshaushalt();
    }

    public string UpdateLaufendesFinanzjahr(int newYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);
      string message = "";
      string submessage = "";
      // The difference is taken before LaufendesFinanzjahr is overwritten; e.g. moving from 2024
      // to 2026 gives 2.
      int difference = newYear - this.LaufendesFinanzjahr;
      this.LaufendesFinanzjahr = newYear;
      for (int i = 0; i < this.GetaetigteAufwendungenUndErtraege.Count; i++)
      {
        SonstigerAufwandOderErtrag item = this.GetaetigteAufwendungenUndErtraege[i];
        // Each entry moves to the new year; its non-empty messages are joined, each followed by a
        // newline.
        submessage = item.UpdateLaufendesFinanzjahr(newYear);
        if (!string.IsNullOrEmpty(submessage))
        {
          message += submessage + Environment.NewLine;
        }
      }

      // The own tables are shifted after the entries, and the returned text holds only the
      // entries' messages.
      this.UpdateHaushalte(difference);
      return message;
    }

    private void UpdateVermoegenshaushalt()
    {
      decimal erhoehung = 0;
      decimal verringerung = 0;
      // Same summation over each entry's Vermoegenshaushalt, limited to min(Dauer, Data.Count)
      // rows.
      for (int i = 0; i < Math.Min(this.Dauer, this.Vermoegenshaushalt.Data.Count); i++)
      {
        erhoehung = 0;
        verringerung = 0;
        foreach (var sonstigerAufwandOderErtrag in this.GetaetigteAufwendungenUndErtraege)
        {
          erhoehung += sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data[i].ErhoehungsBetrag;
          verringerung += sonstigerAufwandOderErtrag.Vermoegenshaushalt.Data[i].VerringerungsBetrag;
        }

        this.Vermoegenshaushalt.Data[i].ErhoehungsBetrag = erhoehung;
        this.Vermoegenshaushalt.Data[i].VerringerungsBetrag = verringerung;
      }
    }
  }
}
