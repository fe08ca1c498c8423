/*
 * Models one numbered year of an AEG as a parent element whose children are two text questions
 * plus any number of AegItemBase entries. HandleChildrenCollectionChanged rebuilds AegItems from
 * the AegItemBase children, subscribes to each item's CalculationResultChangedEvent and calls the
 * virtual UpdateCalculations, a no-op here. Setting SummeErgebnisEH raises this year's own
 * CalculationResultChangedEvent. Items are added through AddNewAegItem, which reads settings from
 * the parent AegBase, and removed through Children, so changes made directly to AegItems are lost
 * at the next rebuild. The sum helpers add per-item amounts filtered by Koerperschaft.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
  [Serializable]
  public abstract class AegJahrBase : NumberedParentElement
  {

    #region Dependency properties
    #region AegId
    /// <summary>
    /// Key of the AEG this year belongs to; the constructor passes it to
    /// ConstantValues.GetErlaeuterungsbezeichnung to build the Erlaeuterung question text.
    /// </summary>
    public string AegId;
    #endregion
    #region AegItems
    private ObservableCollection<AegItemBase> aegItems;
    /// <summary>
    /// Holds the AegItemBase children in Children order. HandleChildrenCollectionChanged replaces
    /// it with a new instance on every children change, so bindings get a change notification and
    /// anything holding the old instance sees a cleared collection.
    /// </summary>
    public ObservableCollection<AegItemBase> AegItems
    {
      get { return this.aegItems; }
      set
      {
        if (this.aegItems != value)
        {
          this.aegItems = value;
          RaisePropertyChanged(() => AegItems);
        }
      }
    }
    #endregion
    #region CalculationResultChangedEventHandler
    public delegate void CalculationResultChangedEventHandler(object sender, CalculationResultChangedEventArgs e);
    #endregion
    #region CalculationResultChangedEvent
    public event CalculationResultChangedEventHandler CalculationResultChangedEvent;
    #endregion
    #region Name
    public override string Name
    {
      // Computed from Number, so Number 3 gives the Jahr resource formatted with 3. Because there
      // is no setter, UpdateLaufendesFinanzjahr raises its change notification by hand.
      get { return string.Format(Properties.Resources.Jahr, this.Number); }
    }
    #endregion
    #region HasChildIParentElements
    private bool hasChildIParentElements;
    /// <summary>
    /// Set only by HandleChildrenCollectionChanged: true exactly when AegItems holds at least one
    /// item.
    /// </summary>
    public bool HasChildIParentElements
    {
      get { return this.hasChildIParentElements; }
      set
      {
        if (this.hasChildIParentElements != value)
        {
          this.hasChildIParentElements = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => HasChildIParentElements);
          }
        }
      }
    }
    #endregion
    #region IsInProject
    private bool isInProject;
    /// <summary>
    /// Die Eigenschaft weist die AEG einem Projekt zu.
    /// </summary>
    public bool IsInProject
    {
      get
      {
        return this.isInProject;
      }
      // Raises no change notification, so UserFriendlyName bindings are not refreshed when only
      // this flag changes.
      set
      {
        if (this.isInProject != value)
        {
          this.isInProject = value;
        }
      }
    }
    #endregion
    #region RepraesentativesJahr
    private YesNoUndefined repraesentativesJahr;
    /// <summary>
    /// Yes switches UserFriendlyName to a fixed resource; UpdateAegItems sets this value together
    /// with the items.
    /// </summary>
    public YesNoUndefined RepraesentativesJahr
    {
      get
      {
        return this.repraesentativesJahr;
      }
      set
      {
        if (this.repraesentativesJahr != value)
        {
          this.repraesentativesJahr = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => RepraesentativesJahr);
          }
        }
      }
    }
    #endregion
    #region UserFriendlyName
    public override string UserFriendlyName
    {
      // Only Yes overrides the stored name: in a project it shows Gesamtberechnung, otherwise
      // RepraesentativesJahr. No and Undefined fall back to the base value, which the constructor
      // sets to "Jahr n".
      get
      {
        if (RepraesentativesJahr == YesNoUndefined.Yes)
          if (IsInProject)
            return Properties.Resources.Gesamtberechnung;
          else
            return Properties.Resources.RepraesentativesJahr;

        return base.UserFriendlyName;
      }
      set
      {
        base.UserFriendlyName = value;
      }
    }
    #endregion
    #region SummeErgebnisEH
    private decimal summeErgebnisEH;
    /// <summary>
    /// A change raises CalculationResultChangedEvent with the new value and this year, even while
    /// ReadyToRaiseModelPropertyChangedEvent is false; setting the same value raises nothing.
    /// </summary>
    public decimal SummeErgebnisEH
    {
      get
      {
        return this.summeErgebnisEH;
      }
      set
      {
        if (this.summeErgebnisEH != value)
        {
          this.summeErgebnisEH = value;

          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => SummeErgebnisEH);
          }

          OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
        }
      }
    }
    #endregion
    #endregion Dependency properties

    #region Constructors

    /// <summary>
    /// Number 3 gives ID "Jahr3" and the name "Jahr 3". AddNewAegItem later casts Parent to
    /// AegBase, so parent must be one.
    /// </summary>
    public AegJahrBase(int number, string aegId, bool isInProject, AegBase parent)
      : base(number)
    {
      this.AegId = aegId;
      this.AegItems = new ObservableCollection<AegItemBase>();

      this.ID = "Jahr" + number.ToString();
      this.IsInProject = isInProject;
      this.Parent = parent;
      this.UserFriendlyName = "Jahr " + number.ToString();

      // Neither text question is an AegItemBase, so they never enter AegItems; each allows up to
      // 50000 characters shown in 8 rows.
      this.Children.Add(new TextQuestion()
      {
        ID = "Anmerkung",
        MaxLength = 50000,
        Query = Properties.Resources.Anmerkung,
        Rows = 8
      });

      this.Children.Add(new TextQuestionTextTop()
      {
        ID = "Erlaeuterung",
        MaxLength = 50000,
        Query = string.Format(Properties.Resources.ErlaeuterungAEGs, ConstantValues.GetErlaeuterungsbezeichnung(this.AegId)),
        Rows = 8
      });

      // A new year starts disabled, and CheckConsistency reports nothing until it is enabled.
      this.IsEnabled = false;
      this.UserMayAddChildIParentElements = true;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Concatenates the messages of the own questions, of every enabled child parent element and of
    /// the parent's ErlaeuterungProAEG question; an empty string means no problems.
    /// </summary>
    public override string CheckConsistency()
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
      if (!IsEnabled)
        return "";
      string result = "";
      result = CheckChildrenConsistency();
      foreach (IParentElement korrekturpunkt in this.ChildIParentElements.Where(p => p.IsEnabled))
      {
        string check = korrekturpunkt.CheckConsistency();
        if (check.Trim().Length > 0)
        {
          result += check;
        }
      }
      // Parent must be an IParentElement holding exactly one question with ID ErlaeuterungProAEG,
      // because Single throws on none or several.
      IQuestion research = (Parent as IParentElement).Questions.Single(item => item.ID == "ErlaeuterungProAEG");
      // A mandatory question still at its default value is flagged here with the MandatoryField
      // text, so it is reported below even if it was marked consistent before.
      if (research.IsMandatory)
      {
        if (research.HasDefaultValue)
        {
          research.IsConsistent = false;
          research.ErrorText = Lanvarex.Wfa.WfaModuleBase.Properties.Resources.MandatoryField;
          research.DisplayConsistencyError = true;
        }
      }
      if (!research.IsConsistent)
      {
        research.DisplayConsistencyError = true;
        // Each message line reads breadcrumb, then the question's UserFriendlyName or, when that
        // is null, its ID, then " > " and the error text.
        result += research.GetBreadCrumb() + (research.UserFriendlyName ?? research.ID) + " > " + research.ErrorText + System.Environment.NewLine;
      }

      return result;
    }

    protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      base.HandleChildrenCollectionChanged(sender, e);
      // Unsubscribes from every current item before resubscribing, so an item that stays in
      // Children keeps exactly one handler instead of gaining one per change.
      foreach (AegItemBase child in this.AegItems)
        child.CalculationResultChangedEvent -= HandleAegItemBaseCalculationResultChangedEvent;
      this.AegItems.Clear();
      List<AegItemBase> itemList = new List<AegItemBase>();

      foreach (AegItemBase element in Children.OfType<AegItemBase>())
      {
        element.CalculationResultChangedEvent += HandleAegItemBaseCalculationResultChangedEvent;
        itemList.Add(element);
      }
      // AegItems is replaced rather than refilled, which raises its property change.
      this.AegItems = new ObservableCollection<AegItemBase>(itemList);

      if (e.NewItems != null && e.NewItems.Count > 0)
      {
        foreach (var newItem in e.NewItems)
        {
          AegItemBase childElement = newItem as AegItemBase;
          if (childElement != null)
          {
            // Items added to Children are enabled here, whatever state they were created in.
            childElement.IsEnabled = true;
          }
        }
      }
      if (e.OldItems != null && e.OldItems.Count > 0)
      {
        foreach (var oldItem in e.OldItems)
        {
          AegItemBase childElement = oldItem as AegItemBase;
          if (childElement != null)
          {
            // Runs once for each removed AegItemBase; an addition alone triggers no recalculation
            // here.
            UpdateCalculations();
          }
        }
      }
      if (AegItems.Count > 0)
        HasChildIParentElements = true;
      else
        HasChildIParentElements = false;
    }

    protected virtual void HandleAegItemBaseCalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
    {
      // Any item's changed result makes the whole year recalculate.
      UpdateCalculations();
    }

    protected virtual void OnCalculationResultChanged(CalculationResultChangedEventArgs e)
    {
      if (this.CalculationResultChangedEvent != null)
        this.CalculationResultChangedEvent(this, e);
    }

    public void AddNewAegItem()
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
      // Parent must be an AegBase, otherwise the cast throws.
      AegBase parent = (AegBase)this.Parent;
      // Constructor arguments in order: next number (AegItems.Count + 1, so 3 when two items
      // exist), the parent's LaufendesFinanzjahr, Dauer and IsInProject, whether the parent's
      // representative year is Yes, and this year's Number. DefaultAddableElementType needs a
      // public constructor taking exactly these six values.
      var newAegItem = CreateNewAegItem(DefaultAddableElementType, new object[] {AegItems.Count + 1, parent.LaufendesFinanzjahr, parent.Dauer,
                                                                                 parent.IsInProject, parent.RepraesentativesJahr == YesNoUndefined.Yes ? true : false, this.Number});
      newAegItem.Parent = this;
      this.Children.Add(newAegItem);
      // Switched on only after the item has been added to Children.
      newAegItem.ReadyToRaiseModelPropertyChangedEvent = true;
    }

    public bool CheckFHHasDefaultValues(string koerperschaft)
    {
      // Looks only at items of the given Koerperschaft and stops at the first one whose values are
      // not all defaults; with no matching items the result is true.
      foreach (AegItemBase aegItem in AegItems)
      {
        if (aegItem.Koerperschaft != koerperschaft)
          continue;
        if (!aegItem.CheckFHHasDefaultValues())
          return false;
      }
      return true;
    }

    public abstract void CopyTo(AegJahrBase targetYear);

    public virtual void Clear()
    {
      // Removes items last-first through Children. The loop depends on each removal rebuilding
      // AegItems in HandleChildrenCollectionChanged; without that rebuild Count would never drop.
      while (this.AegItems.Count > 0)
      {
        int count = this.AegItems.Count;
        var aegItem = this.AegItems[count - 1];
        Children.Remove(aegItem);
      }
      // A cleared year is left with one fresh item, not empty.
      this.AddNewAegItem();
      this.UpdateCalculations();
    }

    public abstract AegJahrBase DeepCopy();

    protected virtual AegItemBase CreateNewAegItem(Type elementType, params object[] args)
    {
      // Calls the public instance constructor declared on elementType whose parameters match args;
      // InvokeMember throws if no such constructor exists.
      return (AegItemBase)elementType.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, args);
    }

    /// <summary>
    /// Adds GetAmountEH of every item for the given Koerperschaft; the result is 0 when there are
    /// no items.
    /// </summary>
    protected internal decimal GetFilteredSum(string koerperschaft)
    {
      decimal result = 0;
      foreach (var aegItem in this.AegItems)
      {
        result += aegItem.GetAmountEH(koerperschaft);
      }
      return result;
    }

    /// <summary>
    /// Sums one item figure for the given year and Koerperschaft; the next three methods follow the
    /// same pattern for the other figures.
    /// </summary>
    protected internal virtual decimal GetSummeNegativeAuszahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var aegItem in this.AegItems)
        result += aegItem.GetNegativeAuszahlungenFH(jahr, koerperschaft);
      return result;
    }

    protected internal virtual decimal GetSummeNegativeEinzahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var aegItem in this.AegItems)
        result += aegItem.GetNegativeEinzahlungenFH(jahr, koerperschaft);
      return result;
    }

    protected internal virtual decimal GetSummePositiveAuszahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var aegItem in this.AegItems)
        result += aegItem.GetPositiveAuszahlungenFH(jahr, koerperschaft);
      return result;
    }

    protected internal virtual decimal GetSummePositiveEinzahlungen(int jahr, string koerperschaft)
    {
      decimal result = 0;
      foreach (var aegItem in this.AegItems)
        result += aegItem.GetPositiveEinzahlungenFH(jahr, koerperschaft);
      return result;
    }

    public virtual void RemoveAegItem(AegItemBase aegItem)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
      // An item that is not among the children is ignored, and no recalculation happens.
      if (this.Children.Contains(aegItem))
      {
        this.Children.Remove(aegItem);
        UpdateCalculations();
      }
    }

    protected internal virtual void UpdateAegItems(int dauer, YesNoUndefined representativeYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

      // Set before the items are updated; Yes changes this year's UserFriendlyName.
      this.RepraesentativesJahr = representativeYear;
      foreach (var aegItem in this.AegItems)
        aegItem.UpdateAegItem(dauer, representativeYear);
    }

    protected internal void UpdateAegItemsNumbers()
    {
      // Numbers follow Children order from 1, so after removing item 2 of 3, the former item 3
      // becomes 2.
      int number = 1;
      foreach (AegItemBase item in Children.OfType<AegItemBase>())
      {
        item.Number = number;
        item.UpdateUserFriendlyName(number);
        number++;
      }
    }

    /// <summary>
    /// No-op here; called after item results change and after items are removed.
    /// </summary>
    public virtual void UpdateCalculations()
    {
    }

    public string UpdateLaufendesFinanzjahr(int newYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");

      string result = "";
      string tmp = "";
      // With newYear n, ID becomes "Jahr" + n and the name "Jahr n". Name depends on Number and
      // has no setter, hence the explicit notification below.
      this.ID = "Jahr" + newYear.ToString();
      this.Number = newYear;
      this.UserFriendlyName = "Jahr " + newYear.ToString();
      this.RaisePropertyChanged(() => Name);
      // Collects only non-empty item messages, one per line; an empty result means no item
      // reported anything.
      for (int i = 0; i < AegItems.Count; i++)
      {
        var aegItem = AegItems[i];
        tmp = aegItem.UpdateLaufendesFinanzjahr(newYear);
        if (!string.IsNullOrEmpty(tmp))
          result += tmp + Environment.NewLine;
      }

      return result;
    }


    #endregion Methods
  }
}
