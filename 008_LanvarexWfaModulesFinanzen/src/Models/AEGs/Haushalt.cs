/*
 * Models a budget as a DataTable whose first row holds one decimal amount per column, each column
 * named by a year number. InitializeData turns that row into an observable list of items; GetSum,
 * CopyValues and UpdateLaufendesFinanzjahr then work on that list, so they depend on
 * InitializeData having run first. As an element in a questionnaire tree, the table reaches its
 * parent for breadcrumbs and for resource lookups. Its own property changes are reported only
 * while ReadyToRaiseModelPropertyChangedEvent is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq.Expressions;
using System.Resources;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using ModelBase = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.ModelBase;
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
    /// <summary>
    /// Betrag reports changes through the base class's expression-based notification; Jahr is
    /// stored without any notification.
    /// </summary>
    public class HaushaltsItem : Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element
    {
        #region Betrag

        private decimal betrag;

        public decimal Betrag
        {
            get { return this.betrag; }
            set
            {
                if (this.betrag != value) {
                    this.betrag = value;
                    this.RaisePropertyChanged(() => this.Betrag);
                }
            }
        }

        #endregion

        #region Jahr

        private int jahr;
        public int Jahr
        {
            get { return this.jahr; }
            set
            {
                if (this.jahr != value) {
                    this.jahr = value;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds no members; it differs from HaushaltsItem by its type alone, and InitializeData creates
    /// it when the readonly flag is set.
    /// </summary>
    public class ReadonlyHaushaltsItem : HaushaltsItem
    {
    }

    public class ReadonlyDoppelHaushaltsItem : DoppelHaushaltsItem
    {
    }

    public class Haushalt : DataTable, IElement, INotifyPropertyChanged
    {
        protected bool isEnabled;
        protected IElement parent;

        public ModelCategory Category { get; set; }
        public string ID { get; set; }
        public virtual bool ReadyToRaiseModelPropertyChangedEvent { get; set; }
        public string UserFriendlyName { get; set; }

        /// <summary>
        /// Virtual so derived tables can replace it; this version stores the value and stays silent
        /// unless the ready flag is set.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
               return this.isEnabled;
            }
            set
            {
                if (this.isEnabled != value) {
                    this.isEnabled = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) {
                        this.RaisePropertyChanged(nameof(this.IsEnabled));
                    }
                }
            }
        }

        public IElement Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                if (this.parent != value) {
                    this.parent = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) {
                        this.RaisePropertyChanged(nameof(this.Parent));
                    }
                }
            }
        }

        public virtual string Value
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Remains null until InitializeData assigns it, and assigning a new collection here raises
        /// no change event.
        /// </summary>
        public ObservableCollection<HaushaltsItem> Data { get; set; }

        protected int dauer;
        public int Dauer
        {
            get
            {
                return this.dauer;
            }
            set
            {
                if (this.dauer != value) {
                    this.dauer = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) {
                        this.RaisePropertyChanged(nameof(this.Dauer));
                    }
                }
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// The ready flag still holds its default here, so setting Dauer and IsEnabled in the
        /// constructor raises no events.
        /// </summary>
        public Haushalt(string name, int dauer)
        {
            this.Dauer = dauer;
            this.Name = name;
            this.IsEnabled = true;
        }

        /// <summary>
        /// Pairs items by index: the target needs at least as many items as this table, or indexing
        /// throws; any extra target items keep their values.
        /// </summary>
        public void CopyValues(Haushalt target)
        {
            for (var i = 0; i < this.Data.Count; i++) {
                var sourceElement = this.Data[i];
                var targetElement = target.Data[i];
                targetElement.Betrag = sourceElement.Betrag;
                targetElement.Jahr = sourceElement.Jahr;
            }
        }

        /// <summary>
        /// Walks up the parent chain and prepends each parent's name: with this under A, and A
        /// under a root R, the result is "R &gt; A &gt; ". The table's own name is left out, the
        /// trailing separator is kept, and a table with no parent yields "".
        /// </summary>
        public string GetBreadCrumb()
        {
            var result = "";
            for (var item = (IElement) this; item.Parent != null; item = item.Parent) {
                result = item.Parent.UserFriendlyName + " > " + result;
            }
            return result;
        }

        /// <summary>
        /// The key is ID, an underscore and the property name, so ID "H1" with property Dauer gives
        /// "H1_Dauer". A null or empty resource comes back as null.
        /// </summary>
        public virtual string GetResourceString<TValue>(Expression<Func<TValue>> propertyIdExpression)
        {
            if (this.Parent == null || propertyIdExpression == null) {
                return null;
            }

            var propertyName = ModelBase.GetPropertyName(propertyIdExpression);
            if (string.IsNullOrEmpty(propertyName)) {
                return null;
            }

            // The parent must implement IParentElement; any other parent type makes this cast
            // throw.
            var resourceManager = ((IParentElement)this.Parent).DefaultResources;
            var resourceName = this.ID + "_" + propertyName;
            var resourceString = resourceManager.GetString(resourceName);
            if (string.IsNullOrEmpty(resourceString)) {
                return null;
            }
            return resourceString;
        }

        public decimal GetSum()
        {
            decimal result = 0;
            foreach (var haushaltsItem in this.Data) {
                result += haushaltsItem.Betrag;
            }
            return result;
        }

        /// <summary>
        /// Reads only the first row, so the table needs at least one row. Every cell must hold a
        /// boxed decimal and every column name must parse as an int.
        /// </summary>
        public void InitializeData(bool isReadonly = false)
        {
            var values = new ObservableCollection<HaushaltsItem>();
            for (var i = 0; i < this.Rows[0].ItemArray.Length; i++) {
                HaushaltsItem item;
                if (!isReadonly) {
                    item = new HaushaltsItem()
                    {
                        Betrag = (decimal) this.Rows[0][i],
                        IsEnabled = i < this.dauer,
                        Jahr = int.Parse(this.Columns[i].ColumnName)
                    };
                } else {
                    item = new ReadonlyHaushaltsItem()
                    {
                        Betrag = (decimal) this.Rows[0][i],
                        IsEnabled = i < this.dauer,
                        Jahr = int.Parse(this.Columns[i].ColumnName)
                    };
                }
                values.Add(item);
            }
            // Replaces the whole list rather than refilling it, so anyone holding the old
            // collection keeps the old items.
            this.Data = values;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shifts only the items' years: a difference of 2 turns year N into N + 2. The column
        /// names stay as they were, so a later InitializeData rebuilds the items from the unshifted
        /// names.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int difference)
        {
            if (this.Data.Count > 0) {
                foreach (var item in this.Data) {
                    item.Jahr += difference;
                }
            }
        }
    }
}
