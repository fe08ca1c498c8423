/*
 * Keeps one year's row of AegMatrix2 for a Projekt or LaufendeAuswirkungen parent, and keeps its
 * expense total, income total and net result current. The constructor subscribes to the per-year
 * calculation events of five parent sub-models. Each handler copies the new amount into a field,
 * recomputes the matching total and then the net result. The net step raises this row's own
 * CalculationResultChangedEvent only when the net value actually changes. Availability flags per
 * AEG id go through AegMatrix2 and the parent's AegAuswahlListe. The representative-year setting
 * hides the investment and other columns by making their getters return 0.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using BetrieblicherSachaufwand = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using EoVT = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using PersonalaufwandNeu = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Transferaufwand = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Werkleistungen = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;


namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
  public class AegMatrix2Jahr : NumberedParentElement
  {
    /// <summary>
    /// Raised by UpdateNettoergebnis with the new net result and the id of the AEG whose change
    /// triggered it; UpdateJahr passes an empty id.
    /// </summary>
    public event CalculationResultChangedEventHandler CalculationResultChangedEvent;


    /// <summary>
    /// Afa und Verluste aus Investitionen
    /// </summary>
    public decimal AfaUndVerlusteAusInvestitionen
    {
      // Returns 0 while the investment column is absent but keeps the stored value, so switching
      // RepraesentativesJahr back restores the earlier amount; the setter compares against the raw
      // field, not the masked getter.
      get { return !DoInvestitionenExist ? 0 : afaUndVerlusteAusInvestitionen; }
      set
      {
        if (afaUndVerlusteAusInvestitionen != value)
        {
          afaUndVerlusteAusInvestitionen = value;
          // The field is always updated, but the notification is held back until
          // ReadyToRaiseModelPropertyChangedEvent is true.
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => AfaUndVerlusteAusInvestitionen);
        }
      }
    }

    public AegMatrix2 AegMatrix2
    {
      // Resolved through the parent on each access, so a null ProjektOrLaufendeAuswirkungen throws
      // NullReferenceException here.
      get { return ProjektOrLaufendeAuswirkungen.AegMatrix2; }
    }

    /// <summary>
    /// Die Spalte für Investitionen ist nur in der Matrix vorhanden, wenn es sich um ein Projekt oder nicht um ein repräsentatives Jahr handelt.
    /// </summary>
    public bool DoInvestitionenExist
    {
      get
      {
        // Uses an exact type comparison, so a subclass of Projekt counts as non-project and gets
        // the column only in a non-representative year. Example: a LaufendeAuswirkungen parent
        // with Yes gives false; with Undefined it gives true.
        return
          (ProjektOrLaufendeAuswirkungen.GetType() ==
           typeof (Projekt) || RepraesentativesJahr != YesNoUndefined.Yes)
            ? true
            : false;
      }
    }

    /// <summary>
    /// Die Spalte für Sonstiges (Aufwand, Ertrag) ist nur in der Matrix vorhanden, wenn es sich nicht um ein repräsentatives Jahr handelt.
    /// </summary>
    public bool DoSonstigeExist
    {
      // No and Undefined both count as non-representative; only an explicit Yes hides the column.
      get { return (RepraesentativesJahr != YesNoUndefined.Yes) ? true : false; }
    }

    public decimal BetrieblicherSachaufwand
    {
      get { return betrieblicherSachaufwand; }
      set
      {
        if (betrieblicherSachaufwand != value)
        {
          betrieblicherSachaufwand = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => BetrieblicherSachaufwand);
        }
      }
    }

    public decimal EoVT
    {
      get { return eoVT; }
      set
      {
        if (eoVT != value)
        {
          eoVT = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => EoVT);
        }
      }
    }

    /// <summary>
    /// Erträge aus Anlagenverkauf
    /// </summary>
    public decimal ErtraegeAusAnlagenVerkauf
    {
      // Masked like AfaUndVerlusteAusInvestitionen: it reads 0 when DoInvestitionenExist is false,
      // and UpdateSummeDerErtraege then adds 0.
      get { return !DoInvestitionenExist ? 0 : ertraegeAusAnlagenVerkauf; }
      set
      {
        if (ertraegeAusAnlagenVerkauf != value)
        {
          ertraegeAusAnlagenVerkauf = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => ErtraegeAusAnlagenVerkauf);
        }
      }
    }

    public bool IsBetrieblicherSachaufwandAvailable
    {
      get { return isBetrieblicherSachaufwandAvailable; }
      set
      {
        if (isBetrieblicherSachaufwandAvailable != value)
        {
          // Turning off asks AegMatrix2 to delete this year's entry, and the flag stays true if
          // DeleteAegJahr returns false. Turning on marks the AEG as selected in the parent's
          // AegAuswahlListe. The notification is raised in both outcomes, even when the flag ends
          // up unchanged.
          if (!value)
            value = !AegMatrix2.DeleteAegJahr("bSA", Jahr);
          else
            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("bSA", true);
          isBetrieblicherSachaufwandAvailable = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => IsBetrieblicherSachaufwandAvailable);
        }
      }
    }

    public bool IsEoVTAvailable
    {
      get { return isEoVTAvailable; }
      set
      {
        if (isEoVTAvailable != value)
        {
          // Same pattern as the bSA flag, with the id "EoVT".
          if (!value)
            value = !AegMatrix2.DeleteAegJahr("EoVT", Jahr);
          else
            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("EoVT", true);
          isEoVTAvailable = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => IsEoVTAvailable);
        }
      }
    }

    public bool IsPersonalaufwandAvailable
    {
      get { return isPersonalaufwandAvailable; }
      set
      {
        if (isPersonalaufwandAvailable != value)
        {
          // Same pattern as the bSA flag, with the id "Per".
          if (!value)
            value = !AegMatrix2.DeleteAegJahr("Per", Jahr);
          else
            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("Per", true);
          isPersonalaufwandAvailable = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => IsPersonalaufwandAvailable);
        }
      }
    }

    public bool IsTransferaufwandAvailable
    {
      get { return isTransferaufwandAvailable; }
      set
      {
        if (isTransferaufwandAvailable != value)
        {
          // Same pattern as the bSA flag, with the id "Tfa".
          if (!value)
            value = !AegMatrix2.DeleteAegJahr("Tfa", Jahr);
          else
            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("Tfa", true);
          isTransferaufwandAvailable = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => IsTransferaufwandAvailable);
        }
      }
    }

    public bool IsWerkleistungenAvailable
    {
      get { return isWerkleistungenAvailable; }
      set
      {
        if (isWerkleistungenAvailable != value)
        {
          // Same pattern as the bSA flag, with the id "Wkl".
          if (!value)
            value = !AegMatrix2.DeleteAegJahr("Wkl", Jahr);
          else
            ProjektOrLaufendeAuswirkungen.AegAuswahlListe.SetAeg("Wkl", true);
          isWerkleistungenAvailable = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => IsWerkleistungenAvailable);
        }
      }
    }

    public int Jahr
    {
      get { return jahr; }
      set
      {
        if (jahr != value)
        {
          // Jahr is the key passed to DeleteAegJahr; UpdateJahr pairs a change here with
          // recomputing both sums and the net result.
          jahr = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => Jahr);
        }
      }
    }

    /// <summary>
    /// Das Jahr oder der Text "repräsentativ / gesamt"
    /// </summary>
    public string Jahresbezeichnung
    {
      get
      {
        // A representative year shows AegMatrixGesamt for an exact Projekt parent and
        // AegMatrixRepraesentativ for any other parent; any other setting shows Jahr as digits.
        return (RepraesentativesJahr == YesNoUndefined.Yes) ? 
          ((ProjektOrLaufendeAuswirkungen.GetType()!=typeof(Projekt) ? Resources.AegMatrixRepraesentativ : Resources.AegMatrixGesamt)) :
          Jahr.ToString();
      }
    }

    public decimal Nettoergebnis
    {
      get { return nettoergebnis; }
      set
      {
        if (nettoergebnis != value)
        {
          nettoergebnis = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => Nettoergebnis);
        }
      }
    }

    public decimal Personalaufwand
    {
      get { return personalaufwand; }
      set
      {
        if (personalaufwand != value)
        {
          personalaufwand = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => Personalaufwand);
        }
      }
    }

    public decimal PersonalbedingterBetrieblicherSachaufwand
    {
      get
      {
        return personalbedingterBetrieblicherSachaufwand;
      }
      set
      {
        if (personalbedingterBetrieblicherSachaufwand != value)
        {
          personalbedingterBetrieblicherSachaufwand = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => PersonalbedingterBetrieblicherSachaufwand);
        }
      }
    }

    /// <summary>
    /// Die Instanz von LaufendeAuswirkungen, zu der diese Instanz von AegMatrix2Jahr
    /// gehört (ein Projekt oder ein Laufende Auswirkung)
    /// </summary>
    public LaufendeAuswirkungen ProjektOrLaufendeAuswirkungen { get; set; }

    /// <summary>
    /// Das repräsentative Jahr
    /// </summary>
    public YesNoUndefined RepraesentativesJahr
    {
      get { return repraesentativesJahr; }
      set
      {
        if (repraesentativesJahr != value)
        {
          // Also notifies every property whose getter depends on this value, so bound views
          // re-read the masked columns, the existence flags and the label; the stored sums are not
          // recalculated here.
          repraesentativesJahr = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => RepraesentativesJahr);
            RaisePropertyChanged(() => AfaUndVerlusteAusInvestitionen);
            RaisePropertyChanged(() => ErtraegeAusAnlagenVerkauf);
            RaisePropertyChanged(() => SonstigeAufwaende);
            RaisePropertyChanged(() => SonstigeErtraege);
            RaisePropertyChanged(() => DoInvestitionenExist);
            RaisePropertyChanged(() => DoSonstigeExist);
            RaisePropertyChanged(() => Jahresbezeichnung);
          }
        }
      }
    }

    public decimal SonstigeAufwaende
    {
      // Hidden in every representative year, whatever the parent type.
      get { return !DoSonstigeExist ? 0 : sonstigeAufwaende; }
      set
      {
        if (sonstigeAufwaende != value)
        {
          sonstigeAufwaende = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => SonstigeAufwaende);
        }
      }
    }

    public decimal SonstigeErtraege
    {
      get { return !DoSonstigeExist ? 0 : sonstigeErtraege; }
      set
      {
        if (sonstigeErtraege != value)
        {
          sonstigeErtraege = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => SonstigeErtraege);
        }
      }
    }

    public decimal SummeAufwendungen
    {
      get { return summeAufwendungen; }
      set
      {
        if (summeAufwendungen != value)
        {
          summeAufwendungen = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => SummeAufwendungen);
        }
      }
    }

    public decimal SummeErtraege
    {
      get { return summeErtraege; }
      set
      {
        if (summeErtraege != value)
        {
          summeErtraege = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => SummeErtraege);
        }
      }
    }

    public decimal Transferaufwand
    {
      get { return transferaufwand; }
      set
      {
        if (transferaufwand != value)
        {
          transferaufwand = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => Transferaufwand);
        }
      }
    }

    public decimal Werkleistungen
    {
      get { return werkleistungen; }
      set
      {
        if (werkleistungen != value)
        {
          werkleistungen = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
            RaisePropertyChanged(() => Werkleistungen);
        }
      }
    }

    public bool DoCopyEoVT
    {
      get { return doCopyEoVT; }
      set
      {
        if (doCopyEoVT != value)
        {
          doCopyEoVT = value;
          // The copy flags raise their notification without checking
          // ReadyToRaiseModelPropertyChangedEvent, unlike the other properties.
          RaisePropertyChanged(() => DoCopyEoVT);
        }
      }
    }
    public bool DoCopyPersonalaufwand
    {
      get { return doCopyPersonalaufwand; }
      set
      {
        if (doCopyPersonalaufwand != value)
        {
          doCopyPersonalaufwand = value;
          RaisePropertyChanged(() => DoCopyPersonalaufwand);
        }
      }
    }
    public bool DoCopySachaufwand
    {
      get { return doCopySachaufwand; }
      set
      {
        if (doCopySachaufwand != value)
        {
          doCopySachaufwand = value;
          RaisePropertyChanged(() => DoCopySachaufwand);
        }
      }
    }
    public bool DoCopyTransferaufwand
    {
      get { return doCopyTransferaufwand; }
      set
      {
        if (doCopyTransferaufwand != value)
        {
          doCopyTransferaufwand = value;
          RaisePropertyChanged(() => DoCopyTransferaufwand);
        }
      }
    }
    public bool DoCopyWerkleistungen
    {
      get { return doCopyWerkleistungen; }
      set
      {
        if (doCopyWerkleistungen != value)
        {
          doCopyWerkleistungen = value;
          RaisePropertyChanged(() => DoCopyWerkleistungen);
        }
      }
    }


    /// <summary>
    /// Backing fields; the masked getters return these raw values only while their column exists.
    /// </summary>
    private decimal afaUndVerlusteAusInvestitionen;
    private decimal betrieblicherSachaufwand;
    private decimal eoVT;
    private decimal ertraegeAusAnlagenVerkauf;
    private bool isBetrieblicherSachaufwandAvailable;
    private bool isEoVTAvailable;
    private bool isPersonalaufwandAvailable;
    private bool isTransferaufwandAvailable;
    private bool isWerkleistungenAvailable;
    private int jahr;
    private decimal nettoergebnis;
    private decimal personalaufwand;
    private decimal personalbedingterBetrieblicherSachaufwand;
    private YesNoUndefined repraesentativesJahr;
    private decimal sonstigeAufwaende;
    private decimal sonstigeErtraege;
    private decimal summeAufwendungen;
    private decimal summeErtraege;
    private decimal transferaufwand;
    private decimal werkleistungen;

    /// <summary>
    /// Every copy flag starts true for a new year row.
    /// </summary>
    private bool doCopyEoVT = true;
    private bool doCopyPersonalaufwand = true;
    private bool doCopySachaufwand = true;
    private bool doCopyTransferaufwand = true;
    private bool doCopyWerkleistungen = true;

    /// <summary>
    /// Der Konstruktor.
    /// </summary>
    /// <param name="projektOrLaufendeAuswirkungen">Projekt oder Laufende Auswirkung, die diese Instanz erzeugt</param>
    /// <param name="number">Die Jahresnummer</param>
    public AegMatrix2Jahr(LaufendeAuswirkungen projektOrLaufendeAuswirkungen, int number)
      : base(number)
    {
      // Set first, because the subscriptions below and every getter that tests the parent type
      // dereference it.
      ProjektOrLaufendeAuswirkungen = projektOrLaufendeAuswirkungen;
      // The row takes the parent's representative-year setting at creation.
      RepraesentativesJahr = projektOrLaufendeAuswirkungen.RepraesentativesJahr;
      // Subscribes to the year slot with index number in each of the five sub-models, so every
      // Jahre collection must already contain that index.
      ProjektOrLaufendeAuswirkungen.BetrieblicherSachaufwand.Jahre[number].
        CalculationResultChangedEvent += BetrieblicherSachaufwand_CalculationResultChangedEvent;
      ProjektOrLaufendeAuswirkungen.EoVT.Jahre[number].CalculationResultChangedEvent +=
        EoVT_CalculationResultChangedEvent;
      ProjektOrLaufendeAuswirkungen.Personalaufwand.Jahre[number].CalculationResultChangedEvent +=
        Personalaufwand_CalculationResultChangedEvent;
      ProjektOrLaufendeAuswirkungen.Transferaufwand.Jahre[number].CalculationResultChangedEvent +=
        Transferaufwand_CalculationResultChangedEvent;
      ProjektOrLaufendeAuswirkungen.Werkleistungen.Jahre[number].CalculationResultChangedEvent +=
        Werkleistungen_CalculationResultChangedEvent;

      // Wenn das Element angelegt wird, darf keine Anzeige erfolgen, durch neuen Wert muss erst eine AegID generiert werden
      IsEnabled = false;
    }

    private void BetrieblicherSachaufwand_CalculationResultChangedEvent(object sender,
      CalculationResultChangedEventArgs e)
    {
      // The type check filters out other senders. The field is updated before the expense total,
      // and the total before the net result, because the net result reads the freshly summed
      // SummeAufwendungen.
      var jahr = sender as BetrieblicherSachaufwand.Jahr;
      if (jahr != null)
      {
        BetrieblicherSachaufwand = e.Amount;
        UpdateSummeDerAufwendungen("bSA");
        UpdateNettoergebnis("bSA");
      }
    }

    private void EoVT_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
    {
      var jahr = sender as EoVT.Jahr;
      if (jahr != null)
      {
        EoVT = e.Amount;
        // EoVT is the only handler that feeds the income total rather than the expense total.
        UpdateSummeDerErtraege("EoVT");
        UpdateNettoergebnis("EoVT");
      }
    }

    private void Personalaufwand_CalculationResultChangedEvent(object sender,
      CalculationResultChangedEventArgs e)
    {
      var jahr = sender as PersonalaufwandNeu.Jahr;
      if (jahr != null)
      {
        // Ignores e.Amount and reads two separate totals from the parent's year slot. Personnel
        // costs and personnel-related operating costs land in their own fields, and both count
        // toward SummeAufwendungen.
        Personalaufwand = ((PersonalaufwandNeu.Jahr)ProjektOrLaufendeAuswirkungen.Personalaufwand.Jahre[Number]).
              SummePersonalaufwendungenEH;
          PersonalbedingterBetrieblicherSachaufwand = ((PersonalaufwandNeu.Jahr)ProjektOrLaufendeAuswirkungen.
              Personalaufwand.Jahre[Number]).
              SummePbbsaAufwendungenEH;
        UpdateSummeDerAufwendungen("Per");
        UpdateNettoergebnis("Per");
      }
    }

    private void Transferaufwand_CalculationResultChangedEvent(object sender,
      CalculationResultChangedEventArgs e)
    {
      var jahr = sender as Transferaufwand.Jahr;
      if (jahr != null)
      {
        Transferaufwand = e.Amount;
        UpdateSummeDerAufwendungen("Tfa");
        UpdateNettoergebnis("Tfa");
      }
    }

    private void Werkleistungen_CalculationResultChangedEvent(object sender,
      CalculationResultChangedEventArgs e)
    {
      var jahr = sender as Werkleistungen.Jahr;
      if (jahr != null)
      {
        Werkleistungen = e.Amount;
        UpdateSummeDerAufwendungen("Wkl");
        UpdateNettoergebnis("Wkl");
      }
    }


    /// <summary>
    /// Löscht die Eingabefelder aller AEGs aus der Matrix.
    /// </summary>
    public void Clear()
    {
      // Deletes each AEG's entry for this year, then clears its flag. If a flag was still true,
      // its setter calls DeleteAegJahr again and keeps the flag true when that call returns false.
      foreach (var aegId in GetAllAegIds())
      {
        AegMatrix2.DeleteAegJahr(aegId, Jahr);
        SetAegAvailability(aegId, false);
      }
    }


    private List<string> GetAllAegIds()
    {
      // These ids are the same strings used by AegMatrix2, AegAuswahlListe and the switch
      // statements here, so a new AEG has to be added to all of them.
      return new List<string>() { "bSA", "EoVT", "Per", "Tfa", "Wkl" };
    }

    public bool GetIsAegAvailable(string aegId)
    {
      switch (aegId)
      {
        case "bSA":
          return IsBetrieblicherSachaufwandAvailable;
        case "EoVT":
          return IsEoVTAvailable;
        case "Per":
          return IsPersonalaufwandAvailable;
        case "Tfa":
          return IsTransferaufwandAvailable;
        case "Wkl":
          return IsWerkleistungenAvailable;
      }
      // Unknown ids read as unavailable.
      return false;
    }

    protected virtual void OnCalculationResultChanged(CalculationResultChangedEventArgs e)
    {
      // Copying to a local makes the null check and the call see the same delegate, even if a
      // subscriber detaches in between.
      var handler = CalculationResultChangedEvent;
      if (handler != null) handler(this, e);
    }

    /// <summary>
    /// Setzt die Verfügbarkeit eines AEG.
    /// </summary>
    public void SetAegAvailability(string aegId, bool isAvailable)
    {
      // An unknown id matches no case and changes nothing after logging.
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
      switch (aegId)
      {
        case "bSA":
          IsBetrieblicherSachaufwandAvailable = isAvailable;
          break;
        case "EoVT":
          IsEoVTAvailable = isAvailable;
          break;
        case "Per":
          IsPersonalaufwandAvailable = isAvailable;
          break;
        case "Tfa":
          IsTransferaufwandAvailable = isAvailable;
          break;
        case "Wkl":
          IsWerkleistungenAvailable = isAvailable;
          break;
      }
    }

    /// <summary>
    /// Setzt das Jahr und berechnet die Summen und das Nettoergebnis neu.
    /// </summary>
    public void UpdateJahr(int neuesJahr)
    {
      LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
      Jahr = neuesJahr;
      // Both sums are recomputed before the net result, because UpdateNettoergebnis only subtracts
      // the stored totals.
      UpdateSummeDerAufwendungen();
      UpdateSummeDerErtraege();
      UpdateNettoergebnis();
    }


    internal void UpdateNettoergebnis(string originalSourceAegId = "")
    {
      var previousValue = Nettoergebnis;
      // Example: SummeErtraege 200 and SummeAufwendungen 170 give 30. The event fires only if the
      // stored net was not already 30, and it carries the source id.
      Nettoergebnis = SummeErtraege - SummeAufwendungen;
      if (Nettoergebnis != previousValue)
      {
        OnCalculationResultChanged(
          new CalculationResultChangedEventArgs(Nettoergebnis, originalSourceAegId));
      }
    }


    internal void UpdateSummeDerAufwendungen(string originalSourceAegId = "")
    {
      // Adds the stored expense fields and the masked columns, so AfA and other expenses add 0 in
      // a representative year. Example: 100 + 20 + 30 + 10 + 0 + 5 + 5 = 170.
      SummeAufwendungen = Personalaufwand + PersonalbedingterBetrieblicherSachaufwand + BetrieblicherSachaufwand +
                   Werkleistungen + Transferaufwand + AfaUndVerlusteAusInvestitionen + SonstigeAufwaende;
    }

    internal void UpdateSummeDerErtraege(string originalSourceAegId = "")
    {
      // A representative Projekt year counts EoVT and asset-sale income; a representative year of
      // any other parent counts only EoVT.
      SummeErtraege = EoVT + ErtraegeAusAnlagenVerkauf + SonstigeErtraege;
    }

    public bool IsPartAvailable(string aegUserFriendlyName)
    {
      // Same mapping as GetIsAegAvailable, but keyed by display names, which must match exactly,
      // including umlauts and punctuation; any other name yields false.
      switch (aegUserFriendlyName)
      {
        case "Betrieblicher Sachaufwand":
          return IsBetrieblicherSachaufwandAvailable;
        case "Erträge op. Tätigkeit u. Transfers":
          return IsEoVTAvailable;
        case "Personalaufwand":
          return IsPersonalaufwandAvailable;
        case "Transferaufwand":
          return IsTransferaufwandAvailable;
        case "Werkleistungen":
          return IsWerkleistungenAvailable;
      }
      return false ;
    }

    /// <summary>
    /// Nested delegate type, referenced from outside as
    /// AegMatrix2Jahr.CalculationResultChangedEventHandler.
    /// </summary>
    public delegate void CalculationResultChangedEventHandler(object sender, CalculationResultChangedEventArgs e);
  }
}
