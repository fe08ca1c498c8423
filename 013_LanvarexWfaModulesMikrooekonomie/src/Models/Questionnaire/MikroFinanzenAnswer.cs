/*
 * Holds the stored answer of a financial table: a header, five column titles and an observable
 * list of rows. Each row notifies on change and derives Spalte4 as Spalte2 times Spalte3. Each row
 * also reports whether it is blank or complete enough for validation.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models.Questionnaire
{
  public class MikroFinanzenAnswer
  {
    public string Header;
    public string Spalte1;
    public string Spalte2;
    public string Spalte3;
    public string Spalte4;
    public string Spalte5;
    public ObservableCollection<MikroFinanzenDetailAnswer> Details = new ObservableCollection<MikroFinanzenDetailAnswer>();
  }

  public class MikroFinanzenDetailAnswer : NotificationObject
  {
    private string spalte1;
    public string Spalte1
    {
      get { return spalte1; }
      set
      {
        if (spalte1 != value)
        {
          spalte1 = value;
          RaisePropertyChanged(() => Spalte1);
        }
      }
    }

    private long spalte2;
    public long Spalte2
    {
      get { return spalte2; }
      set
      {
        if (spalte2 != value)
        {
          spalte2 = value;
          RaisePropertyChanged(() => Spalte2);
          // Spalte4 is derived from this value, so bindings on it are told to refresh too.
          RaisePropertyChanged(() => Spalte4);
        }
      }
    }

    private long spalte3;
    public long Spalte3
    {
      get { return spalte3; }
      set
      {
        if (spalte3 != value)
        {
          spalte3 = value;
          RaisePropertyChanged(() => Spalte3);
          RaisePropertyChanged(() => Spalte4);
        }
      }
    }

    public long Spalte4
    {
      // The value is the product of the two inputs, e.g. 4 × 1500 = 6000. The setter ignores
      // assignments, so the value always follows Spalte2 and Spalte3.
      get { return Spalte2 * Spalte3; }
      set
      {
      }
    }
    
    private string spalte5;
    public string Spalte5
    {
      get { return spalte5; }
      set
      {
        if (spalte5 != value)
        {
          spalte5 = value;
          RaisePropertyChanged(() => Spalte5);
        }
      }
    }

    /// <summary>
    /// A row can be neither empty nor filled, e.g. text in Spalte1 with Spalte2 still 0; the table
    /// rejects such a row. IsFilled ignores Spalte5.
    /// </summary>
    public bool IsEmpty
    {
      get { return string.IsNullOrEmpty(Spalte1) && Spalte2 == 0 && Spalte3 == 0 && string.IsNullOrEmpty(Spalte5); }
    }

    public bool IsFilled
    {
      get { return !string.IsNullOrEmpty(Spalte1) && Spalte2 != 0 && Spalte3 != 0; }
    }
  }
}
