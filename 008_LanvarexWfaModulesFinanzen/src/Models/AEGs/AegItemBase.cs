/*
 * Base for single AEG items that hold a year, the current financial year, a duration, a project
 * flag and a representative-year flag. Their setters notify listeners only when the value changes
 * and the base element is ready to raise events. Derived classes supply the budget figures through
 * the abstract members. This class builds zero-filled budget tables, shifts years and exposes
 * CalculationResultChangedEvent for calculation results. As a drop target, it reorders items
 * inside the dragged item's parent year and then renumbers them.
 */
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
    /// <summary>
    /// A numbered questionnaire element that is both dragable and dropable; ergebnisEH together
    /// with Koerperschaft determines what GetAmountEH returns.
    /// </summary>
    [Serializable]
    public abstract class AegItemBase : NumberedParentElement, IDragable, IDropable
    {
        public delegate void CalculationResultChangedEventHandler(object sender, CalculationResultChangedEventArgs e);

        protected int dauer;

        /// <summary>
        /// Set to "Bund" by every constructor and compared against the argument in GetAmountEH.
        /// </summary>
        protected internal string Koerperschaft;

        protected int laufendesFinanzjahr;

        /// <summary>
        /// Because this field is public, writing it directly bypasses the SetFHManually setter and
        /// raises no property-changed notification.
        /// </summary>
        public bool setFHManually;

        protected decimal ergebnisEH;

        private bool isInProject;

        private bool isRepraesentativesJahr;

        private int jahr;

        public event CalculationResultChangedEventHandler CalculationResultChangedEvent;

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Setters here notify only when the value differs and
        /// ReadyToRaiseModelPropertyChangedEvent is true. A value assigned before that flag is set
        /// is stored silently.
        /// </summary>
        public int Dauer
        {
            get
            {
                return dauer;
            }

            set
            {
                if (dauer != value)
                {
                    dauer = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Dauer);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, a change here never raises a property-changed notification.
        /// </summary>
        public bool IsInProject
        {
            get
            {
                return isInProject;
            }

            set
            {
                if (isInProject != value)
                {
                    isInProject = value;
                }
            }
        }

        public bool IsRepraesentativesJahr
        {
            get
            {
                return isRepraesentativesJahr;
            }

            set
            {
                if (isRepraesentativesJahr != value)
                {
                    isRepraesentativesJahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => IsRepraesentativesJahr);
                    }
                }
            }
        }

        public int Jahr
        {
            get
            {
                return jahr;
            }

            set
            {
                if (jahr != value)
                {
                    jahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr);
                    }
                }
            }
        }

        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }

            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => LaufendesFinanzjahr);
                    }
                }
            }
        }

        public bool SetFHManually
        {
            get
            {
                return setFHManually;
            }

            set
            {
                if (setFHManually != value)
                {
                    setFHManually = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SetFHManually);
                    }
                }
            }
        }

        /// <summary>
        /// Values go through the setters, so notifications fire during construction only if the
        /// base element already reports ReadyToRaiseModelPropertyChangedEvent.
        /// </summary>
        public AegItemBase(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number)
        {
            Dauer = dauer;
            IsInProject = isInProject;
            Jahr = jahr;
            LaufendesFinanzjahr = laufendesFinanzjahr;
            IsRepraesentativesJahr = isRepraesentativesJahr;
            Koerperschaft = "Bund";
            ModelPropertyChangedEvent += AegItemBase_ModelPropertyChangedEvent;
        }

        /// <summary>
        /// Uses the current financial year as Jahr.
        /// </summary>
        public AegItemBase(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
            : this(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, laufendesFinanzjahr)
        {
        }

        /// <summary>
        /// Uses the current financial year as Jahr and marks the item as not a representative year.
        /// </summary>
        public AegItemBase(int number, int laufendesFinanzjahr, int dauer, bool isInProject)
            : this(number, laufendesFinanzjahr, dauer, isInProject, false, laufendesFinanzjahr)
        {
        }

        private void AegItemBase_ModelPropertyChangedEvent(object sender, DataStructures.ClassicEvents.ModelPropertyChangedEventArgs e)
        {
            IQuestion question = sender as IQuestion;
            if (question != null)
            {
                if (!question.HasDefaultValue)
                {
                }
            }
        }

        public virtual Haushalt CreateHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject)
        {
            // The table holds the start year plus 30 further years inside a project, or 35
            // otherwise. For laufendesFinanzjahr 100 outside a project, the columns are named
            // "100" through "135", 36 in all. The start comes from the parameter, not from the
            // property.
            int maxSupportedFinanzierungsHaushaltYear = isInProject ? 30 : 35;

            // The item's Dauer goes to the Haushalt constructor; the column count does not depend
            // on it.
            Haushalt result = new Haushalt(name, Dauer);

            DataColumn column;
            column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));

            result.Columns.Add(column);

            for (int i = 1; i <= maxSupportedFinanzierungsHaushaltYear; i++)
            {
                column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
                result.Columns.Add(column);
            }

            // Exactly one row is added, with every column set to zero before InitializeData runs,
            // so no cell starts out empty.
            DataRow row = result.NewRow();

            for (int i = 0; i < result.Columns.Count; i++)
            {
                row[i] = decimal.Zero;
            }

            result.Rows.Add(row);
            result.InitializeData();

            return result;
        }

        public abstract bool CheckEHIsEqualToFHSum();

        public abstract bool CheckFHHasDefaultValues();

        public virtual decimal GetAmountEH(string koerperschaft)
        {
            // Returns ergebnisEH only when Koerperschaft is non-empty and equals the argument by
            // ordinal comparison. A null, empty or different value yields zero.
            if (!string.IsNullOrEmpty(Koerperschaft))
            {
                if (Koerperschaft == koerperschaft)
                {
                    return ergebnisEH;
                }
            }
            return decimal.Zero;
        }

        public abstract AegItemBase DeepCopy(int newYear, int newDauer);

        public abstract List<decimal> GetFinanzierungshaushaltDefaultValues();

        public abstract void SetFinanzierungshaushalt(decimal value);

        /// <summary>
        /// Each of these four getters takes a year and a Koerperschaft; derived classes decide how
        /// the amount is computed.
        /// </summary>
        public abstract decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft);

        public abstract decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft);

        public abstract decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft);

        public abstract decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft);

        protected virtual void OnCalculationResultChanged(CalculationResultChangedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            CalculationResultChangedEventHandler handler = CalculationResultChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// No-op by default, for derived classes that need to attach handlers.
        /// </summary>
        protected internal virtual void SetEventHandler()
        {
        }

        /// <summary>
        /// Has no effect unless a derived class overrides it.
        /// </summary>
        public virtual void UpdateCalculations()
        {
        }

        protected internal abstract void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear);

        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            // The shift is measured from Jahr and applied to both Jahr and LaufendesFinanzjahr,
            // which keeps their offset. For example, Jahr 102, LaufendesFinanzjahr 100 and newYear
            // 105 give a shift of 3, so Jahr becomes 105 and LaufendesFinanzjahr 103.
            int timeShift = newYear - Jahr;
            Jahr += timeShift;
            LaufendesFinanzjahr += timeShift;

            // The tables move by the same difference. The string from UpdateHaushalte is not used
            // and this method returns an empty string, so a derived class has to override it to
            // report anything.
            UpdateHaushalte(timeShift);

            return "";
        }

        /// <summary>
        /// This method updates the years in the haushalts tables after changes in the "AEGs-years dimension".
        /// </summary>
        /// <param name="difference"></param>
        /// <returns>A string with all executed actions to let the user know what happend.</returns>
        protected abstract string UpdateHaushalte(int difference);

        /// <summary>
        /// The drag side and the drop side both report AegItemBase as the data type they handle.
        /// </summary>
        Type IDragable.DataType
        {
            get
            {
                return typeof(AegItemBase);
            }
        }

        void IDragable.Remove(object data)
        {
            //do nothing
        }

        Type IDropable.DataType
        {
            get
            {
                return typeof(AegItemBase);
            }
        }

        /// <summary>
        /// The move happens in the children of the dragged item's parent, not this target's parent.
        /// The target index is this item's position in that collection.
        /// </summary>
        void IDropable.Drop(object data, int index)
        {
            AegItemBase dataAsAegItem = data as AegItemBase;

            AegJahrBase parent = null;

            Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase parentAsAegJahrViewModel = null;

            // The dragged item's parent is either the model year itself or a view-model year,
            // whose Model supplies the underlying model year.
            if (dataAsAegItem != null)
            {
                //das ist eine AEG Leistung
                //However als parent wir das AegJahrBase-ObjectModel gesetzt
                if (dataAsAegItem.Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase == null)
                {
                    parent = dataAsAegItem.Parent as AegJahrBase;
                }
                else
                {
                    //datenbasis vom viemmodel holen...
                    parentAsAegJahrViewModel = dataAsAegItem.Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase;
                    parent = parentAsAegJahrViewModel.Model as AegJahrBase;
                }
                //at the moment we need this clumsy way to work out the
                //current index
                if (index == -1)
                {
                    // An index of -1 means the caller gave no source position, so the dragged
                    // item's current index in the parent is used.
                    index = parent.Children.IndexOf(dataAsAegItem);
                }

                // The collection moves the entry to the new position. Moving from index 4 to index
                // 1 shifts the entries at 1 to 3 up to 2 to 4.
                parent.Children.Move(index, parent.Children.IndexOf(this));

                //messed up because the move changes the number property.
                //This should not be removed. otherwise we run in further error. wait until the move bug is fixed
                parent.UpdateAegItemsNumbers();
            }
        }
    }
}
