using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq.Expressions;
using System.Xml.Serialization;

using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
  /// <summary>
  /// Table of increase and decrease amounts per year, held as a DataTable with one column per year
  /// and mirrored into Data as items.
  /// </summary>
  public class DoppelHaushalt : DataTable, IElement, IModelBase, IXmlSerializable, INotifyPropertyChanged
  {

    #region Dependency Properties

    public ModelCategory Category { get; set; }

    /// <summary>
    /// Die Eigenschaft enthaelt eine Auflistung mit den Elementen der 2. Ebene
    /// </summary>
    public ObservableCollection<DoppelHaushaltsItem> Data { get; set; }

    /// <summary>
    /// Die Eigenschaft gibt die Laufzeit der AEG in Jahren an
    /// </summary>
    protected int dauer;
    /// <summary>
    /// Die Eigenschaft gibt die Laufzeit der AEG in Jahren an
    /// </summary>
    public int Dauer
    {
      get { return this.dauer; }
      set
      {
        if (this.dauer != value)
        {
          this.dauer = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged("Dauer");
          }
        }
      }
    }

    /// <summary>
    /// Die Eigenschaft ID enthaelt die ID des Elements
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// Die Eigenschaft IsEnabled gibt an, ob das Element aktiviert ist
    /// </summary>
    protected bool isEnabled;
    public virtual bool IsEnabled
    {
      get
      {
        return isEnabled;
      }
      set
      {
        if (this.isEnabled != value)
        {
          this.isEnabled = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged("IsEnabled");
          }
        }
      }
    }

    /// <summary>
    /// Die Eigenschaft Name enthaelt den Namen des Doppelhaushalts
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Die Eigenschaft Parent enthaelt das uebergeordnete Element
    /// </summary>
    protected IElement parent;
    /// <summary>
    /// Die Eigenschaft Parent enthaelt das uebergeordnete Element
    /// </summary>
    public IElement Parent
    {
      get { return this.parent; }
      set
      {
        if (this.parent != value)
        {
          this.parent = value;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged("Parent");
          }
        }
      }
    }

    /// <summary>
    /// Stays false unless set from outside, so the property setters raise no events until then.
    /// </summary>
    public virtual bool ReadyToRaiseModelPropertyChangedEvent { get; set; }

    public string UserFriendlyName { get; set; }

    /// <summary>
    /// Die Eigenschaft hat fuer die Funktion CopyValues keine Bedeutung
    /// </summary>
    public virtual string Value
    {
      get
      {
        return "";
      }
    }

    #endregion Dependency Properties

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Events

    #region Constructors

    public DoppelHaushalt(string name, int dauer)
    {
      this.Dauer = dauer;
      this.Name = name;
      this.IsEnabled = true;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Forwards each item's change under the item's property name, so listeners of the table see
    /// the item property names.
    /// </summary>
    private void DoppelHaushaltsItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      RaisePropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Die Methode überträgt die Datenwerte der aktuellen Instanz in
    /// das übergebene DoppelHaushalt-Objekt.
    /// </summary>
    /// <param name="target">Das Ziel, in das die Daten übertragen werden sollen.</param>
    public void CopyValues(DoppelHaushalt target)
    {
      DoppelHaushaltsItem currentItem, targetItem;
      // Copies by index, so the target must hold at least as many items as this instance.
      for (int i = 0; i < this.Data.Count; i++)
      {
        currentItem = this.Data[i];
        targetItem = target.Data[i];
        targetItem.ErhoehungsBetrag = currentItem.ErhoehungsBetrag;
        targetItem.VerringerungsBetrag = currentItem.VerringerungsBetrag;
        targetItem.Jahr = currentItem.Jahr;
      }
    }

    /// <summary>
    /// Die Methode gibt einen String mit dem Inhalt der hoeheren Ebenen (Name der Hoeheren Elemente, getrennt durch " > ") zurück.
    /// </summary>
    public string GetBreadCrumb()
    {
      string result = "";
      IElement currentElement = this;
      // Builds the path from the top down, e.g. parents "A" above "B" give "A > B > ".
      while (currentElement.Parent != null)
      {
        result = currentElement.Parent.UserFriendlyName + " > " + result;
        currentElement = currentElement.Parent;
      }

      return result;
    }

    /// <summary>
    /// Die Methode gibt eine lokalisierte Resource zurueck. Die Resource wird anhand der Property ermittelt, die
    /// im Property-Lambda Expression angegeben ist.
    /// </summary>
    public virtual string GetResourceString<TValue>(Expression<Func<TValue>> propertyIdExpression)
    {
      // Without a parent there is no resource manager, so null is returned.
      if (Parent == null || propertyIdExpression == null)
        return null;

      var propName = ModelBase.GetPropertyName(propertyIdExpression);
      if (string.IsNullOrEmpty(propName))
        return null;

      // get the model owning resource to use to get all resources
      var resManager = ((IParentElement)Parent).DefaultResources;
      // The resource key is the ID and property name joined by "_".
      var resName = this.ID + "_" + propName;
      var result = resManager.GetString(resName);
      if (string.IsNullOrEmpty(result))
        return null;

      return result;
    }

    /// <summary>
    /// Die Methode gibt die Summe der ErhoehungsBetraege der einzelnen Doppelhaushalt-Items zurueck.
    /// </summary>
    /// <returns>Die Summe der ErhoehungsBetraege</returns>
    public decimal GetSumErhoehungsbetraege()
    {
      decimal result = 0;
      foreach (DoppelHaushaltsItem item in this.Data)
      {
        result += item.ErhoehungsBetrag;
      }
      return result;
    }

    /// <summary>
    /// Die Methode gibt die Summe der VerringerungsBetraege der einzelnen Doppelhaushalt-Items zurueck.
    /// </summary>
    /// <returns>Die Summe der VerringerungsBetraege</returns>
    public decimal GetSumVerringerungsbetraege()
    {
      decimal result = 0;
      foreach (DoppelHaushaltsItem item in this.Data)
      {
        result += item.VerringerungsBetrag;
      }
      return result;
    }

    /// <summary>
    /// Die Methode befuellt die Daten der einzelnen Doppelhaushalt-Items anhand der in den Spalten vorhandenen Werten.
    /// </summary>
    /// <param name="bezeichnungErhoehung">Die Bezeichnung des Erhoehungs-Elements.</param>
    /// <param name="bezeichnungVerringerung">Die Bezeichnung des Verringerungs-Elements</param>
    /// <param name="isReadonly">Ein Boolean, welches angibt, ob die Elemente nur zum lesen sind (default = false)</param>
    public void InitializeData(string bezeichnungErhoehung, string bezeichnungVerringerung, bool isReadonly = false)
    {
      DoppelHaushaltsItem item;

      ObservableCollection<DoppelHaushaltsItem> doppelHaushaltsItems = new ObservableCollection<DoppelHaushaltsItem>();
      // Reads row 0 as increase amounts and row 1 as decrease amounts, one item per column; the
      // table needs at least two rows, decimal cells and column names that parse as years.
      for (int i = 0; i < Rows[0].ItemArray.Length; i++)
      {
        if (!isReadonly)
        {
          item = new DoppelHaushaltsItem()
          {
            BezeichnungErhoehung = bezeichnungErhoehung,
            BezeichnungVerringerung = bezeichnungVerringerung,
            ErhoehungsBetrag = (decimal)Rows[0][i],
            IsEnabled = i < dauer,
            Jahr = Int32.Parse(Columns[i].ColumnName),
            VerringerungsBetrag = (decimal)Rows[1][i]
          };
        }
        else
        {
          item = new ReadonlyDoppelHaushaltsItem()
          {
            BezeichnungErhoehung = bezeichnungErhoehung,
            BezeichnungVerringerung = bezeichnungVerringerung,
            ErhoehungsBetrag = (decimal)Rows[0][i],
            IsEnabled = i < dauer,
            Jahr = Int32.Parse(Columns[i].ColumnName),
            VerringerungsBetrag = (decimal)Rows[1][i]
          };
        }
        item.PropertyChanged += new PropertyChangedEventHandler(DoppelHaushaltsItem_PropertyChanged);
        item.ReadyToRaiseModelPropertyChangedEvent = true;
        doppelHaushaltsItems.Add(item);
      }

      this.Data = doppelHaushaltsItems;
    }

    private void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Erhoeht/verringert die Jahreszahl aller Doppelhaushalt-Items um den übergebenen Wert.
    /// </summary>
    /// <param name="difference">Veraenderung des laufenden Finanzjahres</param>
    public void UpdateLaufendesFinanzjahr(int difference)
    {
      // Shifts every year by the difference, e.g. -1 turns 2015 into 2014.
      if (this.Data.Count > 0)
      {
        foreach (DoppelHaushaltsItem item in this.Data)
        {
          item.Jahr += difference;
        }
      }
    }

    #endregion Methods
  }
}
