/*
 * Models one numbered year as a questionnaire element whose children are the sections
 * Personalaufwand, Investitionen, WeitereAufwendungen and WeitereErtraege, their currency sum rows
 * and a few questions. The constructor adds the children in a fixed order, gives each section one
 * blank accepted row and subscribes to the section's PropertyChanged event. Each handler copies
 * the section's totals into its sum rows by child index and then recalculates the net result. The
 * net result is written both to the last sum row and to Nettoergebnis. UpdateLaufendesFinanzjahr
 * renumbers the year and passes the new year on to two of the sections.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert
{
  /// <summary>
  ///   Fachliche Bedeutung: Jahr
  ///   Datentyp: element
  /// </summary>
  public class Jahr : NumberedParentElement
  {
    public override bool IsEnabled
    {
      get { return isEnabled; }

      set
      {
        // An unchanged value returns here, so child availability and the notification only follow
        // a real change.
        if (isEnabled == value)
        {
          return;
        }

        isEnabled = value;
        // Enabling or disabling the year passes the same flag on to the children before notifying.
        SetChildrenAvailability(value);

        if (ReadyToRaiseModelPropertyChangedEvent)
        {
          RaisePropertyChanged(() => IsEnabled);
        }
      }
    }

    #region Public Properties

    public Investitionen Investitionen;
    public Personalaufwand Personalaufwand;
    public WeitereAufwendungen WeitereAufwendungen;
    public WeitereErtraege WeitereErtraege;

    /// <summary>
    /// Built from Number on each read, so after UpdateLaufendesFinanzjahr changes Number it yields
    /// the new year once Name's change is raised.
    /// </summary>
    public override string Name
    {
      get
      {
        return
          String.Format(
            Resources.Jahr,
            Number
            );
      }
    }

    public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
    {
      // Returns false for Nettoergebnis, so its frequent recalculation does not raise the
      // model-level event; because & does not short-circuit, the base check is still evaluated for
      // that name.
      return propertyName != GetPropertyName(() => Nettoergebnis) & base.DoRaiseModelPropertyChangedEvent(propertyName);
    }

    /// <summary>
    /// Backing field; writing it directly skips the notification in the setter.
    /// </summary>
    public decimal nettoergebnis;

    /// <summary>
    /// The setter has no equality check, so each SetNettoErgebnis call raises a change whenever
    /// raising is ready.
    /// </summary>
    public decimal Nettoergebnis
    {
      get { return nettoergebnis; }

      set
      {
        nettoergebnis = value;

        if (ReadyToRaiseModelPropertyChangedEvent)
        {
          RaisePropertyChanged(() => Nettoergebnis);
        }
      }
    }

    #endregion Public Properties

    #region Constructors

    /// <summary>
    /// The order of the Children.Add calls fixes the indexes the handlers cast: 0 Personalaufwand,
    /// 1 its sum, 2 Pbbsa_Prozentsatz, 3 Oe_Id, 4 Pbbsa_Erlaeuterung, 5 SummePBBPersonalaufwand, 6
    /// Investitionen, 7 and 8 its sums, 9 WeitereAufwendungen, 10 its sum, 11 WeitereErtraege, 12
    /// its sum, 13 Nettoergebnis. Inserting or reordering a child shifts these indexes.
    /// </summary>
    public Jahr(int number)
      : base(number)
    {
      ID = "Jahr" + number;
      UserFriendlyName = "Jahr " + number;

      Personalaufwand = new Personalaufwand(Number);
      // Each section starts with one blank row, and AcceptChanges marks it Unchanged so that it is
      // not pending as an added row.
      Personalaufwand.Table.Answer.Rows.Add(Personalaufwand.Table.Answer.NewRow());
      Personalaufwand.Table.Answer.AcceptChanges();

      Children.Add(Personalaufwand);
      Children.Add(new CurrencySumElement
      {
        ID = "SummePersonalaufwand",
        Sum = Personalaufwand.SummePersonalaufwand,
        Text = Resources.SummePersonalaufwandEH
      });

      // Subscribed only after both sum rows it writes to exist, at indexes 1 and 5.
      Personalaufwand.PropertyChanged += Personalaufwand_PropertyChanged;

      // The default is a resource string read with Decimal.Parse, which uses the current culture
      // and throws if the text is not a number.
      var Pbbsa_Prozentsatz = new DecimalQuestion(5, 2)
      {
        DefaultValue = Decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue),
        ErrorText = "Der Prozensatz muss größer als Null sein.",
        ID = "Pbbsa_Prozentsatz",
        Query = Resources.KumulierteAegsJahr_Prozentsatz,
        SqlValidationStatement = "x > 0",
        ValidInputDescription = "Der Prozensatz muss größer als Null sein."
      };
      Children.Add(Pbbsa_Prozentsatz);
      Pbbsa_Prozentsatz.PropertyChanged += Pbbsa_Prozentsatz_PropertyChanged;

      Children.Add(new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
      {
        ID = "Oe_Id",
        Query = Resources.Koerperschaft
      });

      Children.Add(new TextQuestion
      {
        ID = "Pbbsa_Erlaeuterung",
        MaxLength = 2000,
        Query = Resources.KumulierteAegsJahr_Pbbsa_Erlaeuterung,
        Rows = 2
      });

      Children.Add(new CurrencySumElement
      {
        ID = "SummePBBPersonalaufwand",
        Sum = Personalaufwand.SummePersonalaufwand,
        Text = Resources.SummePBBPersonalaufwand
      });

      Investitionen = new Investitionen(Number);
      Investitionen.Table.Answer.Rows.Add(Investitionen.Table.Answer.NewRow());
      Investitionen.Table.Answer.AcceptChanges();

      Children.Add(Investitionen);
      Children.Add(new CurrencySumElement
      {
        ID = "SummeAnschaffungskosten",
        Sum = Investitionen.SummeAnschaffungskosten,
        Text = Resources.SummeAnschaffungskosten
      });
      Children.Add(new CurrencySumElement
      {
        ID = "SummeAfaInvestitionen",
        Sum = Investitionen.SummeAfaInvestitionen,
        Text = Resources.SummeAfaInvestitionenEH
      });

      Investitionen.PropertyChanged += Investitionen_PropertyChanged;

      WeitereAufwendungen = new WeitereAufwendungen(Number);
      WeitereAufwendungen.Table.Answer.Rows.Add(WeitereAufwendungen.Table.Answer.NewRow());
      WeitereAufwendungen.Table.Answer.AcceptChanges();

      Children.Add(WeitereAufwendungen);
      Children.Add(new CurrencySumElement
      {
        ID = "SummeWeitereAufwendungen",
        Sum = WeitereAufwendungen.SummeWeitereAufwendungen,
        Text = Resources.SummeAufwendungenEH
      });

      WeitereAufwendungen.PropertyChanged += WeitereAufwendungen_PropertyChanged;

      WeitereErtraege = new WeitereErtraege(Number);
      WeitereErtraege.Table.Answer.Rows.Add(WeitereErtraege.Table.Answer.NewRow());
      WeitereErtraege.Table.Answer.AcceptChanges();

      Children.Add(WeitereErtraege);
      Children.Add(new CurrencySumElement
      {
        ID = "SummeWeitereErtraege",
        Sum = WeitereErtraege.SummeWeitereErtraege,
        Text = Resources.SummeErtraegeEH
      });

      WeitereErtraege.PropertyChanged += WeitereErtraege_PropertyChanged;

      // SetNettoErgebnis finds this row by index 13 and UpdateLaufendesFinanzjahr finds it by its
      // ID. Its Text embeds the year number.
      Children.Add(new CurrencySumElement
      {
        ID = "Nettoergebnis",
        Sum = WeitereErtraege.SummeWeitereErtraege,
        Text = String.Format(Resources.Nettoergebnis, Number.ToString())
      });
    }

    #endregion Constructors

    #region Private and Protected Methods

    /// <summary>
    /// Refreshes the two investment sum rows, then recalculates, because the AfA total feeds the
    /// net result.
    /// </summary>
    private void Investitionen_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ((CurrencySumElement) Children[7]).Sum =
        Investitionen.SummeAnschaffungskosten;
      ((CurrencySumElement) Children[8]).Sum = Investitionen.SummeAfaInvestitionen;

      SetNettoErgebnis();
    }

    private void Pbbsa_Prozentsatz_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Index 1 receives the section total and index 5 receives SummePbbsa.
    /// </summary>
    private void Personalaufwand_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ((CurrencySumElement) Children[1]).Sum =
       Personalaufwand.SummePersonalaufwand;
      ((CurrencySumElement) Children[5]).Sum = Personalaufwand.SummePbbsa;

      SetNettoErgebnis();
    }

    private void WeitereAufwendungen_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ((CurrencySumElement) Children[10]).Sum =
        WeitereAufwendungen.SummeWeitereAufwendungen;

      SetNettoErgebnis();
    }

    private void WeitereErtraege_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ((CurrencySumElement) Children[12]).Sum =
        WeitereErtraege.SummeWeitereErtraege;

      SetNettoErgebnis();
    }

    #endregion Private and Protected Methods

    #region Public Methods

    public decimal GetSummeAnschaffungskosten(string koerperschaft)
    {
      return Investitionen.GetSummeAnschaffungskosten(koerperschaft);
    }

    /// <summary>
    /// The net result is WeitereErtraege minus Personalaufwand, Pbbsa and WeitereAufwendungen, and
    /// the AfA is subtracted only while Investitionen is enabled. For example, 10000 − (4000 + 500
    /// + 1500) = 4000, which becomes 3000 with investments enabled and an AfA of 1000.
    /// </summary>
    protected void SetNettoErgebnis()
    {
      decimal NettoErgebnis = WeitereErtraege.SummeWeitereErtraege - (Personalaufwand.SummePersonalaufwand + Personalaufwand.SummePbbsa + WeitereAufwendungen.SummeWeitereAufwendungen);
      if ((bool) Investitionen.IsEnabled)
      {
        NettoErgebnis -= Investitionen.SummeAfaInvestitionen;
      }

      ((CurrencySumElement) Children[13]).Sum = NettoErgebnis;

      // The property takes its value back from the sum row, so both hold the same number.
      Nettoergebnis =
        ((CurrencySumElement) Children[13]).Sum;
    }

    /// <summary>
    /// Recomputes the net result without waiting for a section change.
    /// </summary>
    public void UpdateCalculations()
    {
      SetNettoErgebnis();
    }

    /// <summary>
    /// Logs the start, rewrites ID, Number, ShortName and UserFriendlyName, raises Name and
    /// ShortName, passes the year to Personalaufwand and Investitionen, and relabels the net result
    /// row. The method always returns an empty string.
    /// </summary>
    public string UpdateLaufendesFinanzjahr(int newYear)
    {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

      ID = "Jahr" + newYear;
      Number = newYear;

      ShortName = "Jahr " + newYear;
     
      UserFriendlyName = ShortName;
     
      RaisePropertyChanged(() => Name);
      RaisePropertyChanged(() => ShortName);
    
      Personalaufwand.UpdateLaufendesFinanzjahr(newYear);
      Investitionen.UpdateLaufendesFinanzjahr(newYear);

      // If no child has this ID, the label is left unchanged.
      var pe = Children.FirstOrDefault(item => item.ID == "Nettoergebnis") as CurrencySumElement;
      if (pe != null)
      {
        pe.Text = String.Format(Resources.Nettoergebnis, newYear.ToString());
      }

      return "";
    }

    #endregion Public Methods
  }
}
