/*
 * Question whose answer is a MikroFinanzenAnswer. It exposes the header, five column titles and
 * row list for binding, and lets rows be added and removed through IExtendableCollection. Title
 * getters fill a null stored value with a default before returning it, so reading a title also
 * writes it into the answer. Validation walks the rows: a partly filled row always fails, and a
 * mandatory table also needs at least one fully filled row. HasDefaultValue tells whether anything
 * differs from the untouched state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models.Questionnaire
{
  public class MikroFinanzenTable : Question<MikroFinanzenAnswer>, IExtendableCollection
  {
    public string Header
    {
      get
      {
        // A null stored title is replaced and kept, so later reads and HasDefaultValue compare
        // against the same text. The other title properties follow the same pattern.
        if (Answer.Header == null) Answer.Header = HeaderDefault;
        return Answer.Header;
      }
      set
      {
        if (Answer.Header != value)
        {
          Answer.Header = value;
          // The stored value changes even when notification is suppressed; only the event is held
          // back.
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Header);
          }
        }
      }
    }

    public string Spalte1
    {
      get
      {
        if (Answer.Spalte1 == null) Answer.Spalte1 = Spalte1Default;
        return Answer.Spalte1;
      }
      set
      {
        if (Answer.Spalte1 != value)
        {
          Answer.Spalte1 = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Spalte1);
          }
        }
      }
    }

    public string Spalte2
    {
      get
      {
        if (Answer.Spalte2 == null) Answer.Spalte2 = Spalte2Default;
        return Answer.Spalte2;
      }
      set
      {
        if (Answer.Spalte2 != value)
        {
          Answer.Spalte2 = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Spalte2);
          }
        }
      }
    }

    public string Spalte3
    {
      get
      {
        if (Answer.Spalte3 == null) Answer.Spalte3 = Spalte3Default;
        return Answer.Spalte3;
      }
      set
      {
        if (Answer.Spalte3 != value)
        {
          Answer.Spalte3 = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Spalte3);
          }
        }
      }
    }

    public string Spalte4
    {
      get
      {
        if (Answer.Spalte4 == null) Answer.Spalte4 = Spalte4Default;
        return Answer.Spalte4;
      }
      set
      {
        if (Answer.Spalte4 != value)
        {
          Answer.Spalte4 = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Spalte4);
          }
        }
      }
    }

    public string Spalte5
    {
      get
      {
        if (Answer.Spalte5 == null) Answer.Spalte5 = Spalte5Default;
        return Answer.Spalte5;
      }
      set
      {
        if (Answer.Spalte5 != value)
        {
          Answer.Spalte5 = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Spalte5);
          }
        }
      }
    }

    public ObservableCollection<MikroFinanzenDetailAnswer> Details
    {
      get
      {
        // Guarantees at least one row: an empty list gets a blank row appended, so reading Details
        // alters the answer.
        if (Answer.Details == null) Answer.Details = new ObservableCollection<MikroFinanzenDetailAnswer>();
        if (Answer.Details.Count == 0) Answer.Details.Add(new MikroFinanzenDetailAnswer());
        return Answer.Details;
      }
      set
      {
        if (Answer.Details != value)
        {
          Answer.Details = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Details);
          }
        }
      }
    }

    public override string Query
    {
      get
      {
        // Loaded from resources on first read when unset, with an empty fallback; Remark below
        // works the same way.
        if (query == null) base.Query = GetResource("Query", "");
        return base.Query;
      }
      set
      {
        base.Query = value;
      }
    }

    public override string Remark
    {
      get
      {
        if (remark == null) base.Remark = GetResource("Remark", "");
        return base.Remark;
      }
      set
      {
        base.Remark = value;
      }
    }

    /// <summary>
    /// Choices offered for the first three column titles. The first entries of the first two lists
    /// serve as their defaults.
    /// </summary>
    readonly IList<string> spalte1PossibleValues = new[] { "Betroffene Gruppe", "Betroffene Maßnahme" };
    readonly IList<string> spalte2PossibleValues = new[] { "Anzahl der Fälle", "Betroffene Unternehmen" };
    readonly IList<string> spalte3PossibleValues = new[] { "Be-/Entlastung pro Fall", "Be-/Entlastung pro Unternehmen" };

    public IList<string> Spalte1PossibleValues
    {
      get { return spalte1PossibleValues; }
    }
    public IList<string> Spalte2PossibleValues
    {
      get { return spalte2PossibleValues; }
    }
    public IList<string> Spalte3PossibleValues
    {
      get { return spalte3PossibleValues; }
    }
    
    public MikroFinanzenTable()
    {
      Answer = new MikroFinanzenAnswer();
    }


    public object AddElement()
    {
      var newAnswer = new MikroFinanzenDetailAnswer();
      Answer.Details.Add(newAnswer);
      return newAnswer;
    }

    public int DeleteElement(object row)
    {
      // The index is read before removal, so callers learn the row's former position. A non-row
      // argument or a row not in the list yields -1.
      var i = -1;
      var d = row as MikroFinanzenDetailAnswer;
      if (d != null)
      {
        i = Answer.Details.IndexOf(d);
        Answer.Details.Remove(d);
      }
      return i;
    }

    private string HeaderDefault
    {
      get { return GetResource("Header", "Quantitative Auswirkungen auf die Kosten- und Erlösstruktur von Unternehmen"); }
    }

    private string Spalte1Default
    {
      get { return Spalte1PossibleValues[0]; }
    }

    private string Spalte2Default
    {
      get { return Spalte2PossibleValues[0]; }
    }

    private string Spalte3Default
    {
      // This default is not one of Spalte3PossibleValues; it combines both choices into one label.
      get { return "Be-/Entlastung pro Fall/Unternehmen"; }
    }

    private string Spalte4Default
    {
      get { return "Gesamt"; }
    }

    private string Spalte5Default
    {
      get { return "Erläuterung"; }
    }

    public override bool HasDefaultValue
    {
      get
      {
        // Reading the title properties first fills null titles with their defaults, so an
        // untouched table compares equal. Rows are read from Answer.Details directly, which avoids
        // the getter's added blank row. An empty list and a list of only empty rows both count as
        // default.
        return
          Spalte1 == Spalte1Default &&
          Spalte2 == Spalte2Default &&
          Spalte3 == Spalte3Default &&
          Spalte4 == Spalte4Default &&
          Spalte5 == Spalte5Default &&
          (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
      }
    }

    public override bool IsConsistent
    {
      get
      {
        var oneLineFilled = false;
        foreach (var row in Answer.Details)
        {
          // A row with some but not all of Spalte1, Spalte2 and Spalte3 set stops validation at
          // once, e.g. a name with a zero count.
          if (!row.IsEmpty && !row.IsFilled)
          {
            ErrorText = Resources.FlexibleTableColumnMissing;
            base.IsConsistent = false;
            return base.IsConsistent;
          }
          // Filled rows are tracked only for mandatory tables, since a non-mandatory table needs
          // none.
          if (!oneLineFilled && IsMandatory && row.IsFilled) oneLineFilled = true;
        }
        // Example: a mandatory table whose rows are all empty ends with oneLineFilled false and
        // fails with the mandatory-field message; a non-mandatory one passes.
        base.IsConsistent = !IsMandatory || oneLineFilled;
        if (!base.IsConsistent)
        {
          ErrorText = Resources.MandatoryField;
        }
        return base.IsConsistent;
      }
      set
      {
        base.IsConsistent = value;
      }
    }
  }
}
