/*
 * Holds the figures for one budget year: a reference amount and administrative funds, whose sum is
 * kept in Gesamtmittel, plus three cover amounts. Setting Referenzbetrag or Verwaltungsmittel to a
 * different value recomputes Gesamtmittel at once, so 500 and 50 give 550. Every setter ignores an
 * unchanged value. All setters except Jahr raise their change only while
 * ReadyToRaiseModelPropertyChangedEvent is set, but the field is updated either way.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
  public class EUHaushaltJahr : ParentElement
  {
    private decimal bedeckungErhoehung;
    private decimal bedeckungFinanzrahmen;
    private decimal bedeckungUmschichtungen;
    private decimal gesamtmittel;
    private int jahr;
    private decimal referenzbetrag;
    private decimal verwaltungsmittel;

    /// <summary>
    /// The three cover amounts are only stored; none of them feeds Gesamtmittel.
    /// </summary>
    public decimal BedeckungErhoehung
    {
      get { return bedeckungErhoehung; }
      set
      {
        if (bedeckungErhoehung != value) {
          bedeckungErhoehung = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => BedeckungErhoehung);
          }
        }
      }
    }

    public decimal BedeckungFinanzrahmen
    {
      get { return bedeckungFinanzrahmen; }
      set
      {
        if (bedeckungFinanzrahmen != value) {
          bedeckungFinanzrahmen = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => BedeckungFinanzrahmen);
          }
        }
      }
    }

    public decimal BedeckungUmschichtungen
    {
      get { return bedeckungUmschichtungen; }
      set
      {
        if (bedeckungUmschichtungen != value) {
          bedeckungUmschichtungen = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => BedeckungUmschichtungen);
          }
        }
      }
    }

    public decimal Gesamtmittel
    {
      get { return gesamtmittel; }
      set
      {
        if (gesamtmittel != value) {
          gesamtmittel = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => Gesamtmittel);
          }
        }
      }
    }

    /// <summary>
    /// Raises its change without checking ReadyToRaiseModelPropertyChangedEvent, unlike the other
    /// setters here.
    /// </summary>
    public int Jahr
    {
      get { return jahr; }
      set
      {
        if (jahr != value) {
          jahr = value;
          RaisePropertyChanged(() => Jahr);
        }
      }
    }

    public decimal Referenzbetrag
    {
      get { return referenzbetrag; }
      set
      {
        if (referenzbetrag != value) {
          referenzbetrag = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => Referenzbetrag);
          }
          // Runs even while notifications are off, so Gesamtmittel always matches its two parts.
          CalculateGesamtmittel();
        }
      }
    }

    public decimal Verwaltungsmittel
    {
      get { return verwaltungsmittel; }
      set
      {
        if (verwaltungsmittel != value) {
          verwaltungsmittel = value;
          if (ReadyToRaiseModelPropertyChangedEvent) {
            RaisePropertyChanged(() => Verwaltungsmittel);
          }
          CalculateGesamtmittel();
        }
      }
    }

    /// <summary>
    /// Public, so callers can force a recomputation. It assigns through the setter, so no change is
    /// raised when the sum stays the same.
    /// </summary>
    public void CalculateGesamtmittel()
    {
      Gesamtmittel = Referenzbetrag + Verwaltungsmittel;
    }
  }
}
