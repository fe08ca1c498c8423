/*
 * Models one year of a personnel-cost AEG as a questionnaire node whose Children hold two text
 * answers, two currency sum elements and any number of Fallzahl, Mitarbeiter and Vbae cost items.
 * The constructor and Clear seed one blank item of each kind, and the Add methods number each new
 * item by counting the existing items of its exact type. UpdateCalculations totals the EH and
 * PBBSA amounts of all three kinds and pushes them through the two sum setters. Those setters
 * mirror the values into the sum elements and raise CalculationResultChanged. CopyTo fills an
 * existing year with copies of its non-empty items, while DeepCopy builds a fresh year holding
 * copies of all of them.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
    /// <summary>
    /// Represents a year inside a AEG.
    /// </summary>
    [Serializable]
    public class Jahr : AegJahrBase
    {
        /// <summary>
        /// Stores the backing field for SummePbbsaAufwendungenEH.
        /// </summary>
        private decimal summePbbsaAufwendungenEH;

        /// <summary>
        /// Stores the backing field for SummePersonalaufwendungenEH.
        /// </summary>
        private decimal summePersonalaufwendungenEH;

        /// <summary>
        /// Clears the object.
        /// Clears the AEG Items and initializes default ones for the Personalaufwand.
        /// </summary>
        public override void Clear()
        {
	        // Each pass removes the current last AEG item from Children, so AegItems has to shrink
	        // along with Children for this loop to end; the two text questions and the two sum
	        // elements are not AEG items and stay in place.
	        while (AegItems.Count > 0)
	        {
		        var childrenCount = AegItems.Count;
		        var childToRemove = AegItems[childrenCount - 1];
		        Children.Remove(childToRemove);
	        }

	        // Reseeds one blank item of each kind so a cleared year has the same shape as a newly
	        // constructed one, then recomputes both sums from the new items.
	        AddNewPersonalaufwandFallzahl();
	        AddNewPersonalaufwandMitarbeiter();
	        AddNewPersonalaufwandVbae();
	        UpdateCalculations();
		}

	    /// <summary>
        /// Observes sub elements and raises PropertyChanged for the Personalaufwand collections.
        /// </summary>
        /// <param name="sender">The original caller of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The three typed collections are rebuilt on every read, so the notifications below
            // are what make bound views fetch fresh snapshots after any change to Children.
            base.HandleChildrenCollectionChanged(sender, e);
            RaisePropertyChanged(() => PersonalaufwendungenFallzahl);
            RaisePropertyChanged(() => PersonalaufwendungenMitarbeiter);
            RaisePropertyChanged(() => PersonalaufwendungenVbae);
        }

        /// <summary>
        /// Copies the object to the target year.
        /// </summary>
        /// <param name="targetYear">The target year to copy to.</param>
        public override void CopyTo(AegJahrBase targetYear)
        {
            // Copies the two text answers by position, which assumes the target year has the same
            // child layout as this one.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            ((TextQuestion)targetYear.Children[0]).Answer = ((TextQuestion)Children[0]).Answer;
            ((TextQuestion)targetYear.Children[1]).Answer = ((TextQuestion)Children[1]).Answer;

            // The filter compares exact types, so an item whose type is derived from
            // PersonalaufwandFallzahl is not copied.
            foreach (PersonalaufwandFallzahl personalaufwandFallzahl in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
            {
	            // Empty items are not carried over, so only filled-in rows reach the target year.
	            if (personalaufwandFallzahl.IsEmpty) continue;
                // The copy is rebased on the target year's Number and on the Dauer of the target's
                // parent. The as-cast gives null, and so a NullReferenceException, if that parent
                // is not an AegBase.
                var newItem = (AegItemBase)personalaufwandFallzahl.DeepCopy(targetYear.Number, (targetYear.Parent as AegBase).Dauer);
                newItem.IsInProject = targetYear.IsInProject;
                ((PersonalaufwandFallzahl)newItem).CalculateDurchschnittlichenPersonalaufwand();
                ((PersonalaufwandFallzahl)newItem).UpdateCalculations();
                // Unless the Finanzierungshaushalt was entered by hand, it is derived from the EH
                // amounts; for example, PersonalaufwendungenEH 800 and PbbsaAufwendungenEH 200
                // give SetFinanzierungshaushalt(1000).
                if (!((PersonalaufwandFallzahl)newItem).SetFHManually)
                {
                  ((PersonalaufwandFallzahl)newItem).SetFinanzierungshaushalt(((PersonalaufwandFallzahl)newItem).PersonalaufwendungenEH + ((PersonalaufwandFallzahl)newItem).PbbsaAufwendungenEH);
                }
                targetYear.Children.Add(newItem);
                // Numbering happens after the add and counts items of the same type in the target.
                // If the target already holds its one blank Fallzahl item, the first copied one
                // gets Number 2.
                newItem.Number = targetYear.Children.Count(item => item.GetType() == typeof(PersonalaufwandFallzahl));
            }

            foreach (PersonalaufwandMitarbeiter personalaufwandMitarbeiter in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
            {
	            // Empty Mitarbeiter items are skipped in the same way as the Fallzahl items above.
	            if (personalaufwandMitarbeiter.IsEmpty) continue;
                // Unlike the Fallzahl and Vbae loops, this one calls only UpdateCalculations on
                // the copy before the Finanzierungshaushalt step, with no average-cost
                // calculation.
                var newItem = (AegItemBase)personalaufwandMitarbeiter.DeepCopy(targetYear.Number, (targetYear.Parent as AegBase).Dauer);
                newItem.IsInProject = targetYear.IsInProject;
                ((PersonalaufwandMitarbeiter)newItem).UpdateCalculations();
                if (!((PersonalaufwandMitarbeiter)newItem).SetFHManually)
                {
                  ((PersonalaufwandMitarbeiter)newItem).SetFinanzierungshaushalt(((PersonalaufwandMitarbeiter)newItem).PersonalaufwendungenEH + ((PersonalaufwandMitarbeiter)newItem).PbbsaAufwendungenEH);
                }
                targetYear.Children.Add(newItem);
                // Numbered after the add, by its position among the target's Mitarbeiter items.
                newItem.Number = targetYear.Children.Count(item => item.GetType() == typeof(PersonalaufwandMitarbeiter));
            }

            foreach (PersonalaufwandVbae personalaufwandVbae in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
            {
	            // Empty Vbae items are skipped here as well.
	            if (personalaufwandVbae.IsEmpty) continue;
                var newItem = (AegItemBase)personalaufwandVbae.DeepCopy(targetYear.Number, (targetYear.Parent as AegBase).Dauer);
                newItem.IsInProject = targetYear.IsInProject;
                ((PersonalaufwandVbae)newItem).CalculateDurchschnittlichenPersonalaufwand();
                ((PersonalaufwandVbae)newItem).UpdateCalculations();
                if (!((PersonalaufwandVbae)newItem).SetFHManually)
                {
                  ((PersonalaufwandVbae)newItem).SetFinanzierungshaushalt(((PersonalaufwandVbae)newItem).PersonalaufwendungenEH + ((PersonalaufwandVbae)newItem).PbbsaAufwendungenEH);
                }
                targetYear.Children.Add(newItem);
                // Numbered after the add, by its position among the target's Vbae items.
                newItem.Number = targetYear.Children.Count(item => item.GetType() == typeof(PersonalaufwandVbae));
            }

            // Recomputes the target's sums once, after all copied items are in place.
            targetYear.UpdateCalculations();
        }

        /// <summary>
        /// Deep copies this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override AegJahrBase DeepCopy()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            //Init object now for using the Parent.Dauer value
            var jahr = new Jahr(Number, AegId, IsInProject, (AegBase)Parent) { RepraesentativesJahr = RepraesentativesJahr };

            ((TextQuestion)jahr.Children[0]).Answer = ((TextQuestion)Children[0]).Answer;
            ((TextQuestion)jahr.Children[1]).Answer = ((TextQuestion)Children[1]).Answer;
            // The new year's constructor seeded blank items; they are removed here so the copy
            // holds only this year's items. ToList takes a snapshot first, so Children can change
            // while the loop runs.
            foreach (AegItemBase initial in jahr.AegItems.ToList())
            {
                jahr.Children.Remove(initial);
            }

            foreach (PersonalaufwandFallzahl personalaufwandFallzahl in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
            {
                // Unlike CopyTo, empty items are copied too, and each copy keeps this year's
                // Number and this year's parent Dauer.
                var newItem = (AegItemBase)personalaufwandFallzahl.DeepCopy(Number, ((AegBase)Parent).Dauer);
                ((PersonalaufwandFallzahl)newItem).UpdateCalculations();
                jahr.Children.Add(newItem);
            }

            foreach (PersonalaufwandMitarbeiter personalaufwandMitarbeiter in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
            {
                // Mitarbeiter items are copied the same way, including empty ones.
                var newItem = (AegItemBase)personalaufwandMitarbeiter.DeepCopy(Number, ((AegBase)Parent).Dauer);
                ((PersonalaufwandMitarbeiter)newItem).UpdateCalculations();
                jahr.Children.Add(newItem);
            }

            foreach (PersonalaufwandVbae personalaufwandVbae in Children
                .Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
            {
                // Vbae items are copied the same way, including empty ones.
                var newItem = (AegItemBase)personalaufwandVbae.DeepCopy(Number, ((AegBase)Parent).Dauer);
                ((PersonalaufwandVbae)newItem).UpdateCalculations();
                jahr.Children.Add(newItem);
            }

            // Builds the copy's sums from the copied items. The sum elements and the result events
            // then reflect the new year rather than holding zero.
            jahr.UpdateCalculations();

            return jahr;
        }

        /// <summary>
        /// Removes an <see cref="AegItemBase"/> from the collection.
        /// </summary>
        /// <param name="aegItem">The <see cref="AegItemBase"/> to be removed.</param>
        public override void RemoveAegItem(AegItemBase aegItem)
        {
            // The base class performs the removal; the typed collections are snapshots, so they
            // must be re-announced afterwards.
            base.RemoveAegItem(aegItem);

            // Update the sub collections.
            RaisePropertyChanged(() => PersonalaufwendungenFallzahl);
            RaisePropertyChanged(() => PersonalaufwendungenMitarbeiter);
            RaisePropertyChanged(() => PersonalaufwendungenVbae);
        }

        /// <summary>
        /// Gets all <see cref="PersonalaufwandFallzahl"/>.
        /// </summary>
        public ObservableCollection<PersonalaufwandFallzahl> PersonalaufwendungenFallzahl
        {
            get
            {
                // Returns a new collection on each read. Adding to or removing from it does not
                // change AegItems; items must go through the Add methods or RemoveAegItem.
                return new ObservableCollection<PersonalaufwandFallzahl>(AegItems
                    .Where(item => item.GetType() == typeof(PersonalaufwandFallzahl))
                    .Cast<PersonalaufwandFallzahl>()
                    .ToList());
            }
        }

        /// <summary>
        /// Gets all <see cref="PersonalaufwandMitarbeiter"/>.
        /// </summary>
        public ObservableCollection<PersonalaufwandMitarbeiter> PersonalaufwendungenMitarbeiter
        {
            get
            {
                return new ObservableCollection<PersonalaufwandMitarbeiter>(AegItems
                    .Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter))
                    .Cast<PersonalaufwandMitarbeiter>()
                    .ToList());
            }
        }

        /// <summary>
        /// Gets all <see cref="PersonalaufwandVbae"/>.
        /// </summary>
        public ObservableCollection<PersonalaufwandVbae> PersonalaufwendungenVbae
        {
            get
            {
                return new ObservableCollection<PersonalaufwandVbae>(AegItems
                    .Where(item => item.GetType() == typeof(PersonalaufwandVbae))
                    .Cast<PersonalaufwandVbae>()
                    .ToList());
            }
        }

        /// <summary>
        /// Gets or sets the sum of PBBSA costs in the EH.
        /// </summary>
        public decimal SummePbbsaAufwendungenEH
        {
            get { return summePbbsaAufwendungenEH; }
            set
            {
                // The stored value, the property notification and the recomputed total only change
                // when the value differs.
                if (summePbbsaAufwendungenEH != value)
                {
                    summePbbsaAufwendungenEH = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                         RaisePropertyChanged(() => SummePbbsaAufwendungenEH);

                    // The total is rebuilt from the other stored sum; with
                    // SummePersonalaufwendungenEH at 1000, setting 250 here makes SummeErgebnisEH
                    // 1250.
                    SummeErgebnisEH = SummePersonalaufwendungenEH + value;
                }

                ((SumElement)Children[3]).Sum = value;

                // The sum element at Children[3] is updated and the event is raised on every set,
                // even when the value is unchanged.
                OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));

            }
        }

        /// <summary>
        /// Gets or sets the sum of Personal costs in the EH.
        /// </summary>
        public decimal SummePersonalaufwendungenEH
        {
            get { return summePersonalaufwendungenEH; }
            set
            {
                // As with the PBBSA sum, only a real change updates the field, the notification
                // and the total.
                if (summePersonalaufwendungenEH != value)
                {
                    summePersonalaufwendungenEH = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => SummePersonalaufwendungenEH);

                    // Example: with SummePbbsaAufwendungenEH at 250, setting 1000 here makes
                    // SummeErgebnisEH 1250.
                    SummeErgebnisEH = SummePbbsaAufwendungenEH + value;
                }

                ((SumElement)Children[2]).Sum = value;

                // The sum element at Children[2] is refreshed and the event raised on every set,
                // whether or not the value changed.
                OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));

            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jahr"/> class.
        /// </summary>
        /// <param name="number">The number within the <see cref="AegBase"/>.</param>
        /// <param name="aegId">The parent aeg Id.</param>
        /// <param name="isInProject">A value indicating whether the jahr is in the project period.</param>
        /// <param name="parent">The parent (<see cref="AegBase"/>).</param>
        public Jahr(int number, string aegId, bool isInProject, AegBase parent)
            : base(number, aegId, isInProject, parent)
        {
            // The ID and the display name both come from the year number, so "Jahr" plus 3 gives
            // ID "Jahr3".
            ID = "Jahr" + number;
            UserFriendlyName = "Jahr " + number;

            // The first element added here becomes Children[2], which the
            // SummePersonalaufwendungenEH setter writes to; it starts at 0 because the field has
            // not been set yet.
            Children.Add(new CurrencySumElement
                             {
                                 ID = "SummePersonalaufwendungenImErgebnishaushalt",
                                 Sum = SummePersonalaufwendungenEH,
                                 Text = Resources.AufwendungenImErgebnishaushalt
                             });

            // The second element added becomes Children[3], which the SummePbbsaAufwendungenEH
            // setter writes to.
            Children.Add(new CurrencySumElement
                             {
                                 ID = "SummePbbsaImErgebnishaushalt",
                                 Sum = SummePbbsaAufwendungenEH,
                                 Text = Resources.PBBSA
                             });

            // The seeding order puts the items after the sum elements, so the fixed indexes 0 to 3
            // stay valid.
            AddNewPersonalaufwandFallzahl();
            AddNewPersonalaufwandMitarbeiter();
            AddNewPersonalaufwandVbae();
        }

        /// <summary>
        /// Add a new PersonalaufwandFallzahl to the list.
        /// </summary>
        public void AddNewPersonalaufwandFallzahl()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var parent = Parent as AegBase;
            // The new item's number is one more than the current count of this exact type; with
            // two Fallzahl items present, the new one gets 3. The running financial year, Dauer,
            // project flag and representative-year flag are taken from the parent AEG.
            var newItem = CreateNewAegItem(typeof(PersonalaufwandFallzahl), AegItems.Count(item => item.GetType() == typeof(PersonalaufwandFallzahl)) + 1, parent.LaufendesFinanzjahr, parent.Dauer, parent.IsInProject, parent.RepraesentativesJahr == YesNoUndefined.Yes, Number);
            newItem.Parent = this;

            Children.Add(newItem);
            // Model property events for the item are switched on only after it has been added to
            // Children.
            newItem.ReadyToRaiseModelPropertyChangedEvent = true;

            RaisePropertyChanged(() => PersonalaufwendungenFallzahl);
        }

        /// <summary>
        /// Add a new PersonalaufwandMitarbeiter to the list.
        /// </summary>
        public void AddNewPersonalaufwandMitarbeiter()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var parent = Parent as AegBase;
            // The Mitarbeiter item is numbered and initialised from the parent AEG in the same way
            // as the Fallzahl item.
            var newItem = CreateNewAegItem(typeof(PersonalaufwandMitarbeiter), AegItems.Count(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)) + 1, parent.LaufendesFinanzjahr, parent.Dauer, parent.IsInProject, parent.RepraesentativesJahr == YesNoUndefined.Yes, Number);
            newItem.Parent = this;

            Children.Add(newItem);
            // Events for the new Mitarbeiter item are likewise enabled only after it joins
            // Children.
            newItem.ReadyToRaiseModelPropertyChangedEvent = true;

            RaisePropertyChanged(() => PersonalaufwendungenMitarbeiter);
        }

        /// <summary>
        /// Add a new PersonalaufwandVbae to the list.
        /// </summary>
        public void AddNewPersonalaufwandVbae()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var parent = Parent as AegBase;
            // The Vbae item follows the same numbering and parent-derived initialisation.
            var newItem = CreateNewAegItem(typeof(PersonalaufwandVbae), AegItems.Count(item => item.GetType() == typeof(PersonalaufwandVbae)) + 1, parent.LaufendesFinanzjahr, parent.Dauer, parent.IsInProject, parent.RepraesentativesJahr == YesNoUndefined.Yes, Number);
            newItem.Parent = this;

            Children.Add(newItem);
            // Events for the new Vbae item are likewise enabled only after it joins Children.
            newItem.ReadyToRaiseModelPropertyChangedEvent = true;

            RaisePropertyChanged(() => PersonalaufwendungenVbae);
        }

        /// <summary>
        /// Updates all calculations.
        /// </summary>
        public override void UpdateCalculations()
        {
            // Totals are summed into locals first, so each property setter runs once per call, not
            // once per item.
            var summePbbsaAufwendungenEH = 0M;
            var summePersonalaufwendungenEH = 0M;

            // Only items of exactly these three types are counted; the text questions and sum
            // elements are excluded.
            foreach (PersonalaufwandFallzahl personalaufwandFallzahl in
                AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
            {
                summePbbsaAufwendungenEH += personalaufwandFallzahl.PbbsaAufwendungenEH;
                summePersonalaufwendungenEH += personalaufwandFallzahl.PersonalaufwendungenEH;
            }

            foreach (PersonalaufwandMitarbeiter personalaufwandMitarbeiter in
                AegItems.Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
            {
                summePbbsaAufwendungenEH += personalaufwandMitarbeiter.PbbsaAufwendungenEH;
                summePersonalaufwendungenEH += personalaufwandMitarbeiter.PersonalaufwendungenEH;
            }

            foreach (PersonalaufwandVbae personalaufwandVbae in
                AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
            {
                summePbbsaAufwendungenEH += personalaufwandVbae.PbbsaAufwendungenEH;
                summePersonalaufwendungenEH += personalaufwandVbae.PersonalaufwendungenEH;
            }

            // The PBBSA sum is set first and the personnel sum second. Each setter rebuilds
            // SummeErgebnisEH from the other stored sum, so the total is correct once both have
            // run. Example: a Fallzahl item with 100/10 and a Mitarbeiter item with 200/20 give
            // PBBSA 30, personnel 300 and a total of 330, with two CalculationResultChanged
            // events.
            SummePbbsaAufwendungenEH = summePbbsaAufwendungenEH;
	        SummePersonalaufwendungenEH = summePersonalaufwendungenEH;
        }
    }
}
