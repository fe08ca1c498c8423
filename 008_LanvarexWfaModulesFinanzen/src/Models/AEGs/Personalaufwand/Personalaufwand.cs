/*
 * Aggregates the Personalaufwand group over its years: the constructor creates one Jahr per year
 * of Dauer, subscribes to each year's calculation results and appends two currency sum elements.
 * UpdateCalculations either scales the representative first year or adds up the enabled years,
 * stores the totals in the two properties that keep SummeErgebnisEH in step, and writes them into
 * the sum elements found by ID.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

// ReSharper disable ExceptionNotDocumented

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
	/// <summary>
	/// Model der Fragengruppe Personalaufwand
	/// </summary>
	public class Personalaufwand : AegBase<Jahr>
	{
		#region Variables

		decimal summePbbsaAufwendungenEH;

		decimal summePersonalaufwendungenEH;

		#endregion

		/// <summary>
		/// Name des AEG, wird von der Fragebogendarstellung benötigt, um die Fragegruppe als expander darzustellen
		/// </summary>
		public override string Name
		{
			get { return Properties.Resources.Personalaufwand; }
		}

		#region Methoden

		/// <summary>
		/// Berechnet die Summen über die Jahre neu.
		/// </summary>
		protected internal override void UpdateCalculations()
		{
			var summePersonalaufwendungenEH = default (decimal);
			var summePbbsaAufwendungenEH = default (decimal);

			// With a representative year only Jahre[0] counts, so at least one year must exist
			// here.
			if (RepraesentativesJahr == Util.YesNoUndefined.Yes)
			{
				var jahr = Jahre[0] as Jahr;

				if (IsInProject)
				{
					summePersonalaufwendungenEH = jahr.SummePersonalaufwendungenEH;
					summePbbsaAufwendungenEH = jahr.SummePbbsaAufwendungenEH;
				}
				else
				{
					// Outside a project the first year stands for every year, e.g. 1000 with Dauer
					// 3 gives 3000; inside a project it is taken once.
					summePersonalaufwendungenEH = jahr.SummePersonalaufwendungenEH*Dauer;
					summePbbsaAufwendungenEH = jahr.SummePbbsaAufwendungenEH * Dauer;
				}
			}
			else
			{
				foreach (Jahr jahr in Jahre)
				{
					// The loop breaks rather than skips: with years 1 and 2 enabled, 3 disabled
					// and 4 enabled, only 1 and 2 are added.
					if (jahr.IsEnabled == false)
						break;

					summePersonalaufwendungenEH += jahr.SummePersonalaufwendungenEH;
					summePbbsaAufwendungenEH += jahr.SummePbbsaAufwendungenEH;
				}
			}

			// These setters do not touch the sum elements, so the two lines below write them;
			// First throws if either ID is missing.
			SummePersonalaufwendungenEH = summePersonalaufwendungenEH;
			SummePbbsaAufwendungenEH = summePbbsaAufwendungenEH;

			((CurrencySumElement) Children.First(item => item.ID == "SummePersonalaufwendungenImErgebnishaushalt")).Sum = summePersonalaufwendungenEH;
			((CurrencySumElement) Children.First(item => item.ID == "SummePbbsaImErgebnishaushalt")).Sum = summePbbsaAufwendungenEH;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Raises PropertyChanged and updates SummeErgebnisEH, the sum of both totals, only when
		/// the value actually changes.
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

					SummeErgebnisEH = SummePersonalaufwendungenEH + value;
				}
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
			}
		}

		#endregion

		#region Initialisierung

		/// <summary>
		/// Years are numbered consecutively from laufendesFinanzjahr, e.g. 5 with dauer 3 gives
		/// years 5, 6 and 7; dauer 0 or less creates none.
		/// </summary>
		public Personalaufwand(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
		{
			AegId = aegId;
			Dauer = dauer;
			IsInProject = isInProject;
			Jahre = new ObservableCollection<AegJahrBase>();
			LaufendesFinanzjahr = laufendesFinanzjahr;

			for (var i = 0; i < dauer; i++)
			{
				AegJahrBase jahr = CreateInstance(laufendesFinanzjahr + i, AegId, IsInProject, this);

				// Each year's CalculationResultChanged events go to this group's handler.
				jahr.CalculationResultChangedEvent += HandleAegJahrBaseCalculationResultChangedEvent;
				Jahre.Add(jahr);
				Children.Add(jahr);
			}

			ID = "Personalaufwand";
			UserFriendlyName = "Personalaufwand";

			// The sum elements follow the years in Children; UpdateCalculations finds them by ID,
			// not position.
			Children.Add(new CurrencySumElement
			             	{
			             		ID = "SummePersonalaufwendungenImErgebnishaushalt",
			             		Sum = SummePersonalaufwendungenEH,
			             		Text = Properties.Resources.AufwendungenImErgebnishaushalt
			             	});
			Children.Add(new CurrencySumElement
			             	{
			             		ID = "SummePbbsaImErgebnishaushalt",
			             		Sum = SummePbbsaAufwendungenEH,
			             		Text = Properties.Resources.PBBSA
			             	});

			IsEnabled = false;
		}

		#endregion
	}
}
