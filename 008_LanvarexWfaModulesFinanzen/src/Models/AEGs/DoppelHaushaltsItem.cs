/*
 * Holds one year's column of a DoppelHaushalt: the labels and amounts for increase and decrease,
 * plus the year. DoppelHaushalt.InitializeData creates one item per table column, subscribes to
 * PropertyChanged and forwards each change under the same property name; CopyValues copies the two
 * amounts and Jahr. Setters raise a notification only after a real change and only when
 * ReadyToRaiseModelPropertyChangedEvent is set.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
  public class DoppelHaushaltsItem : Element
  {

    #region Dependency Properties

    private string bezeichnungErhoehung;
    public string BezeichnungErhoehung
    {
      get
      {
        return this.bezeichnungErhoehung;
      }
      set
      {
        if (this.bezeichnungErhoehung != value)
        {
          this.bezeichnungErhoehung = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => BezeichnungErhoehung);
          }
        }
      }
    }

    private string bezeichnungVerringerung;
    public string BezeichnungVerringerung
    {
      get
      {
        return this.bezeichnungVerringerung;
      }
      set
      {
        if (this.bezeichnungVerringerung != value)
        {
          this.bezeichnungVerringerung = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => BezeichnungVerringerung);
          }
        }
      }
    }

    private decimal erhoehungsBetrag;
    public decimal ErhoehungsBetrag
    {
      get
      {
        return this.erhoehungsBetrag;
      }
      set
      {
        if (this.erhoehungsBetrag != value)
        {
          this.erhoehungsBetrag = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => ErhoehungsBetrag);
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other properties, Jahr raises no change notification, so shifting years through
    /// DoppelHaushalt.UpdateLaufendesFinanzjahr reaches no listener.
    /// </summary>
    private int jahr;
    public int Jahr
    {
      get { return this.jahr; }
      set
      {
        if (this.jahr != value)
        {
          this.jahr = value;
        }
      }
    }

    private decimal verringerungsBetrag;
    public decimal VerringerungsBetrag
    {
      get
      {
        return this.verringerungsBetrag;
      }
      set
      {
        if (this.verringerungsBetrag != value)
        {
          this.verringerungsBetrag = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => VerringerungsBetrag);
          }
        }
      }
    }

    #endregion Dependency Properties

  }
}
