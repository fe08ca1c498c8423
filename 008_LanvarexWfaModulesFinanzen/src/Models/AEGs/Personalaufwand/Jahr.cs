/*
 * Models one year of the Personalaufwand group, with two text answers at child positions 0 and 1,
 * two currency sum elements at positions 2 and 3, and any number of Aufwendung and Leistung items.
 * UpdateCalculations totals the items into the two sum properties. Their setters mirror each total
 * into its sum element, keep SummeErgebnisEH in step and raise CalculationResultChanged for the
 * owning group. CopyTo fills an existing year from this one, while DeepCopy builds a new year;
 * both deep-copy the items for a given year number and parent Dauer and recalculate.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
	[Serializable]
	[DefaultAddableElementAttribute(typeof(Leistung), DisplayName = "Personalaufwand")]
	public class Jahr : AegJahrBase
	{
		#region Variables

		/// <summary>
		/// Year total of the PBBSA expenses in the Ergebnishaushalt, written only through its
		/// property by UpdateCalculations.
		/// </summary>
		decimal summePbbsaAufwendungenEH;

		decimal summePersonalaufwendungenEH;

		#endregion

		#region Methoden

		/// <summary>
		/// Appends copies of this year's items to targetYear without clearing what it already
		/// holds, and overwrites its two text answers.
		/// </summary>
		public override void CopyTo(AegJahrBase targetYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
			((TextQuestion) targetYear.Children[0]).Answer = ((TextQuestion) Children[0]).Answer;
			((TextQuestion) targetYear.Children[1]).Answer = ((TextQuestion) Children[1]).Answer;

			// The exact type test skips the text questions, the sum elements and any subclass of
			// Aufwendung.
			foreach (Aufwendung child in Children.Where(item => item.GetType() == typeof (Aufwendung)))
			{
				var copyChild = child.DeepCopy(targetYear.Number, ((AegBase) targetYear.Parent).Dauer) as Aufwendung;

				copyChild.UpdateCalculations();

				// Unless the Finanzierungshaushalt value was set by hand, it becomes the sum of
				// the copy's two Ergebnishaushalt amounts, e.g. 800 plus 200 gives 1000.
				if (copyChild.SetFHManually == false)
				{
					copyChild.SetFinanzierungshaushalt(copyChild.PersonalaufwendungenEH + copyChild.PbbsaAufwendungenEH);
				}

				targetYear.Children.Add(copyChild);
				// Numbering counts same-typed items after the add, so if the target already held
				// one Aufwendung, the first copy becomes number 2.
				copyChild.Number = targetYear.Children.Count(item => item.GetType() == typeof (Aufwendung));
			}

			foreach (Leistung child in Children.Where(item => item.GetType() == typeof (Leistung)))
			{
				var copyChild = child.DeepCopy(targetYear.Number, ((AegBase) targetYear.Parent).Dauer) as Leistung;

				copyChild.UpdateCalculations();

				targetYear.Children.Add(copyChild);
				copyChild.Number = targetYear.Children.Count(item => item.GetType() == typeof (Leistung));
			}

			targetYear.UpdateCalculations();
		}

		public override AegJahrBase DeepCopy()
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
			// The constructor adds the sum elements and calls AddNewAegItem, so the copy starts
			// with the same child layout as this year.
			var newAegJahrBase = new Jahr(Number, AegId, IsInProject, (AegBase) Parent);

			newAegJahrBase.RepraesentativesJahr = RepraesentativesJahr;

			((TextQuestion) newAegJahrBase.Children[0]).Answer = ((TextQuestion) Children[0]).Answer;
			((TextQuestion) newAegJahrBase.Children[1]).Answer = ((TextQuestion) Children[1]).Answer;
			// Removes the items the constructor produced so the copy holds only copies of this
			// year's items; ToList fixes the list before the loop changes Children.
			foreach (AegItemBase initial in newAegJahrBase.AegItems.ToList())
			{
				newAegJahrBase.Children.Remove(initial);
			}

			foreach (Aufwendung child in Children.Where(item => item.GetType() == typeof (Aufwendung)))
			{
				var copyChild = child.DeepCopy(Number, ((AegBase) Parent).Dauer) as Aufwendung;

				copyChild.UpdateCalculations();

				newAegJahrBase.Children.Add(copyChild);
			}

			foreach (Leistung child in Children.Where(item => item.GetType() == typeof (Leistung)))
			{
				var copyChild = child.DeepCopy(Number, ((AegBase) Parent).Dauer) as Leistung;

				copyChild.UpdateCalculations();

				newAegJahrBase.Children.Add(copyChild);
			}

			newAegJahrBase.UpdateCalculations();

			return newAegJahrBase;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Setting this always refreshes the sum element at Children[3] and raises
		/// CalculationResultChanged, even for an unchanged value; PropertyChanged and
		/// SummeErgebnisEH follow only a real change.
		/// </summary>
		public decimal SummePbbsaAufwendungenEH
		{
			get { return summePbbsaAufwendungenEH; }
			set
			{
				if (summePbbsaAufwendungenEH != value)
				{
					summePbbsaAufwendungenEH = value;

					if (ReadyToRaiseModelPropertyChangedEvent)
						RaisePropertyChanged(() => SummePbbsaAufwendungenEH);

					// SummeErgebnisEH is both totals added, e.g. 300 personnel plus 50 PBBSA gives
					// 350.
					SummeErgebnisEH = SummePersonalaufwendungenEH + value;
				}

				((CurrencySumElement) Children[3]).Sum = value;
				OnCalculationResultChanged(new Events.CalculationResultChangedEventArgs(value, this));
			}
		}

		public decimal SummePersonalaufwendungenEH
		{
			get { return summePersonalaufwendungenEH; }
			set
			{
				if (summePersonalaufwendungenEH != value)
				{
					summePersonalaufwendungenEH = value;
					if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => SummePersonalaufwendungenEH);
					SummeErgebnisEH = SummePbbsaAufwendungenEH + value;
				}

				((CurrencySumElement) Children[2]).Sum = value;
				OnCalculationResultChanged(new Events.CalculationResultChangedEventArgs(value, this));
			}
		}

		#endregion

		#region Initialisierung

		public Jahr(int number, string aegId, bool isInProject, AegBase parent)
			: base(number, aegId, isInProject, parent)
		{
			ID = "Jahr" + number;
			UserFriendlyName = "Jahr " + number;

			// Added after the base's two text questions, these land at positions 2 and 3, which
			// the sum setters address by index; changing this order breaks them.
			Children.Add(new CurrencySumElement
			             	{
			             		ID = "SummePersonalaufwendungenImErgebnishaushalt",
			             		Sum = SummePersonalaufwendungenEH,
			             		Text = Resources.AufwendungenImErgebnishaushalt
			             	});
			Children.Add(new CurrencySumElement
			             	{
			             		ID = "SummePbbsaImErgebnishaushalt",
			             		Sum = SummePbbsaAufwendungenEH,
			             		Text =
			             			Resources.
			             				PBBSA
								});

			AddNewAegItem();
		}

		#endregion

		/// <summary>
		/// Recomputes both year totals from zero over the direct items; a Leistung adds its own two
		/// sums, an Aufwendung its two amounts.
		/// </summary>
		public override void UpdateCalculations()
		{
			var summePersonalaufwendungenEH = default (decimal);
			var summePbbsaAufwendungenEH = default (decimal);

			foreach (var aegItem in AegItems.Where(item => item.GetType() == typeof (Leistung)))
			{
				summePbbsaAufwendungenEH += ((Leistung) aegItem).SummePbbsaAufwendungenEH;
				summePersonalaufwendungenEH += ((Leistung) aegItem).SummePersonalaufwendungenEH;
			}
			
			foreach (var aegItem in AegItems.Where(item => item.GetType() == typeof(Aufwendung)))
			{
				summePbbsaAufwendungenEH += ((Aufwendung) aegItem).PbbsaAufwendungenEH;
				summePersonalaufwendungenEH += ((Aufwendung) aegItem).PersonalaufwendungenEH;
			}

			// Each assignment raises CalculationResultChanged, so listeners hear twice per
			// recalculation, PBBSA first.
			SummePbbsaAufwendungenEH = summePbbsaAufwendungenEH;
			SummePersonalaufwendungenEH = summePersonalaufwendungenEH;
		}
	}
}
