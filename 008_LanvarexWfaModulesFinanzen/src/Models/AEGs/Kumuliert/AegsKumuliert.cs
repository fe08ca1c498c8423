/*
 * Models a cumulated set of figures as a questionnaire node. It holds two questions, the duration
 * of the effect and whether one year is representative. These are followed by seven Jahr elements
 * for consecutive fiscal years starting at the current one, each paired with a net-result sum
 * element. A change to either question's answer updates Dauer or RepraesentativesJahr, re-runs
 * SetJahrAvailability to enable or disable years and sums, and then raises the matching event. Any
 * property change of a Jahr recomputes the sums through jahr_PropertyChanged, which
 * UpdateCalculations also calls directly. Several methods address Children by position, so the
 * insertion order in the constructor has to stay as it is.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert
{
	[DefaultAddableElement(typeof (Jahr), DisplayName = "Jahr")]
	public class AegsKumuliert : NumberedParentElement
	{
		public string AegId;

		private int dauer;

		/// <summary>
		/// The seven Jahr objects are also held in Jahre: the sum calculation reads these fields
		/// directly, while the availability logic goes through Jahre.
		/// </summary>
		private Jahr jahr1;

		private Jahr jahr2;

		private Jahr jahr3;

		private Jahr jahr4;

		private Jahr jahr5;

		private Jahr jahr6;

		private Jahr jahr7;

		private YesNoUndefined repraesentativesJahr;

		public override string Name
		{
			get { return Resources.KumulierteAegs; }
		}

		public AegsKumuliert(int laufendesFinanzjahr, bool isEUVorhaben = false) : base(laufendesFinanzjahr)
		{
			AegId = "Kum";

			ShortName = Resources.KumulierteAegs_ShortName;


			// Only the first five years take part in enabling and disabling; Jahre[5] and Jahre[6]
			// are never touched by SetJahrAvailability.
			MaximaleDauer = 5;

			ID = "AegsKumuliert";
			UserFriendlyName = "Kumulierte" + " AEGs";

			var firstQuestion = new AuswirkungsdauerFrage(GetMoeglicheDauern)
			{
				ID = "Auswirkungsdauer",
				Query = Resources.Auswirkungsdauer_Dauer,
				HelpText = Hilfe.Help4
			};
			firstQuestion.PropertyChanged += AuswirkungsdauerFrage_PropertyChanged;

			Children.Add(firstQuestion);

			var secondQuestion = new YesNoUnknownQuestion
			{
				ID = "Repraesentatives_Jahr",
				Query = Resources.Auswirkungsdauer_Repraesentatives_Jahr,
				HelpText = Hilfe.Help5
			};
			secondQuestion.PropertyChanged += RepraesentativesJahrFrage_PropertyChanged;

			Children.Add(secondQuestion);


			// Dauer starts at 1, in step with the question's initial answer "1".
			Dauer = 1;
			firstQuestion.Answer = "1";

			// From here on, Children receives a Jahr and its sum element in turn: year k sits at
			// index 2k and its sum at 2k+1 (k counted from 1). The positional casts in
			// jahr_PropertyChanged, SetJahrAvailability and UpdateSumAvailability assume this
			// layout.
			jahr1 = new Jahr(laufendesFinanzjahr);
			Children.Add(jahr1);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis1",
				Sum = jahr1.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, laufendesFinanzjahr.ToString())
			});
			jahr1.PropertyChanged += jahr_PropertyChanged;


			jahr2 = new Jahr(laufendesFinanzjahr + 1);
			Children.Add(jahr2);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis2",
				Sum = jahr2.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 1).ToString())
			});
			jahr2.PropertyChanged += jahr_PropertyChanged;


			jahr3 = new Jahr(laufendesFinanzjahr + 2);
			Children.Add(jahr3);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis3",
				Sum = jahr3.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 2).ToString())
			});
			jahr3.PropertyChanged += jahr_PropertyChanged;


			jahr4 = new Jahr(laufendesFinanzjahr + 3);
			Children.Add(jahr4);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis4",
				Sum = jahr4.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 3).ToString())
			});
			jahr4.PropertyChanged += jahr_PropertyChanged;


			jahr5 = new Jahr(laufendesFinanzjahr + 4);
			Children.Add(jahr5);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis5",
				Sum = jahr5.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 4).ToString())
			});
			jahr5.PropertyChanged += jahr_PropertyChanged;


			jahr6 = new Jahr(laufendesFinanzjahr + 5);
			Children.Add(jahr6);
			Children.Add(new CurrencySumElement
			{
				ID = "Nettoergebnis6",
				Sum = jahr6.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 5).ToString())
			});
			jahr6.PropertyChanged += jahr_PropertyChanged;


			jahr7 = new Jahr(laufendesFinanzjahr + 6);
			Children.Add(jahr7);
			Children.Add(new CurrencySumElement()
			{
				ID = "Nettoergebnis7",
				Sum = jahr7.Nettoergebnis,
				Text = String.Format(Resources.Nettoergebnis, (laufendesFinanzjahr + 6).ToString())
			});
			jahr7.PropertyChanged += jahr_PropertyChanged;


			Jahre = new ObservableCollection<Jahr> {jahr1, jahr2, jahr3, jahr4, jahr5, jahr6, jahr7};

			UserMayAddChildIParentElements = (false);

		}

		public event AuswirkungsdauerChangedEventHandler AuswirkungsdauerChangedEvent;

		/// <summary>
		/// Number of years the effect lasts, taken from the choices 1 to 5. A notification is
		/// raised only on a real change, and only once the base class allows model events.
		/// </summary>
		public int Dauer
		{
			get { return dauer; }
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

		public ObservableCollection<Jahr> Jahre { get; set; }

		private int MaximaleDauer { get; set; }

		public YesNoUndefined RepraesentativesJahr
		{
			get { return repraesentativesJahr; }
			set
			{
				if (repraesentativesJahr != value)
				{
					repraesentativesJahr = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => RepraesentativesJahr);
					}
				}
			}
		}

		public event RepraesentativesJahrChangedEventHandler RepraesentativesJahrChangedEvent;


		private void AuswirkungsdauerFrage_PropertyChanged(object sender,
			PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Answer")
			{
				var question = (AuswirkungsdauerFrage) Children[0];
				// The answer is one of the strings "1" to "5" from GetMoeglicheDauern. Dauer must
				// be set before SetJahrAvailability, which enables exactly the first Dauer years.
				Dauer = int.Parse(question.Answer);

				SetJahrAvailability();

				OnAuswirkungsdauerChanged(new AuswirkungsdauerChangedEventArgs(Dauer));
			}
		}

		/// <summary>
		/// Recomputes the displayed net results of years one to five. Sender and arguments are
		/// ignored, which is why UpdateCalculations can pass null.
		/// </summary>
		private void jahr_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			((CurrencySumElement) Children[3]).Sum = jahr1.Nettoergebnis;

			// With No, year k shows its own Nettoergebnis less the depreciation (GetAfa) that the
			// investments of every earlier year contribute in fiscal year Number + k - 1. For
			// example, with Number 2020, year 3 shows jahr3.Nettoergebnis minus the 2022 AfA of
			// jahr1 and jahr2. For Yes and NotDefined, every year repeats the first year's net
			// result.
			if (RepraesentativesJahr == YesNoUndefined.No)
			{
				((CurrencySumElement) Children[5]).Sum = jahr2.Nettoergebnis -
				                                         jahr1.Investitionen.GetAfa(Number + 1);

				((CurrencySumElement) Children[7]).Sum = jahr3.Nettoergebnis -
				                                         jahr1.Investitionen.GetAfa(Number + 2) -
				                                         jahr2.Investitionen.GetAfa(Number + 2);

				((CurrencySumElement) Children[9]).Sum = jahr4.Nettoergebnis -
				                                         jahr1.Investitionen.GetAfa(Number + 3) -
				                                         jahr2.Investitionen.GetAfa(Number + 3) -
				                                         jahr3.Investitionen.GetAfa(Number + 3);

				((CurrencySumElement) Children[11]).Sum = jahr5.Nettoergebnis -
				                                          jahr1.Investitionen.GetAfa(Number + 4) -
				                                          jahr2.Investitionen.GetAfa(Number + 4) -
				                                          jahr3.Investitionen.GetAfa(Number + 4) -
				                                          jahr4.Investitionen.GetAfa(Number + 4);

			}
			else
			{
				((CurrencySumElement) Children[5]).Sum = jahr1.Nettoergebnis;

				((CurrencySumElement) Children[7]).Sum = jahr1.Nettoergebnis;

				((CurrencySumElement) Children[9]).Sum = jahr1.Nettoergebnis;

				((CurrencySumElement) Children[11]).Sum = jahr1.Nettoergebnis;
			}
		}

		protected virtual void OnAuswirkungsdauerChanged(AuswirkungsdauerChangedEventArgs e)
		{
			// The delegate is copied to a local so that a subscriber removed between the null
			// check and the call cannot cause a null reference.
			var handler = AuswirkungsdauerChangedEvent;
			if (handler != null) handler(this, e);
		}

		protected virtual void OnRepraesentativesJahrChanged(RepraesentativesJahrChangedEventArgs e)
		{
			var handler = RepraesentativesJahrChangedEvent;
			if (handler != null) handler(this, e);
		}

		private void RepraesentativesJahrFrage_PropertyChanged(object sender,
			PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Answer")
			{
				// SetJahrAvailability runs first because it sets RepraesentativesJahr from the
				// answer, and the event argument reads that property.
				SetJahrAvailability();
				OnRepraesentativesJahrChanged(new RepraesentativesJahrChangedEventArgs(RepraesentativesJahr));
			}
		}

		/// <summary>
		/// Supplies the duration choices "1" through "5" to the duration question; the upper bound
		/// matches MaximaleDauer.
		/// </summary>
		protected ObservableCollection<string> GetMoeglicheDauern()
		{
			var result = new ObservableCollection<string>();
			for (var i = 0; i < 5; i++)
			{
				result.Add((i + 1).ToString());
			}
			return result;
		}

		protected internal void SetJahrAvailability()
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

			var repraesentativeQuestion = (YesNoUnknownQuestion) Children[1];

			// With Yes, only the first year stays editable, following this element's own
			// IsEnabled, but its investments are locked. Years two to five are disabled, and the
			// first sum is relabelled as the representative year.
			if (repraesentativeQuestion.Answer == true)
			{
				RepraesentativesJahr = YesNoUndefined.Yes;
				Jahre[0].IsEnabled = IsEnabled;
				Jahre[0].Investitionen.IsEnabled = false;
				for (var i = 1; i < MaximaleDauer; i++)
				{
					Jahre[i].IsEnabled = false;
					Jahre[i].Investitionen.IsEnabled = false;
				}
				((CurrencySumElement) Children[3]).Text =
					string.Format(Resources.Nettoergebnis, Resources.RepraesentativesJahr);
				UpdateSumAvailability();
			}
			else
				if (repraesentativeQuestion.Answer == false)
				{
					RepraesentativesJahr = YesNoUndefined.No;

					// For example, with Dauer 3, Jahre[0] to Jahre[2] follow IsEnabled, while
					// Jahre[3] and Jahre[4] are disabled together with their investments.
					for (var i = 0; i < MaximaleDauer; i++)
					{
						if (i < Dauer)
						{
							Jahre[i].IsEnabled = IsEnabled;
							Jahre[i].Investitionen.IsEnabled = IsEnabled;
						}
						else
						{
							Jahre[i].IsEnabled = (false);
							Jahre[i].Investitionen.IsEnabled = false;
						}
					}
					((CurrencySumElement) Children[3]).Text = string.Format(Resources.Nettoergebnis, Number.ToString());
					UpdateSumAvailability();
				}
				else
				{
					// Any other answer only records NotDefined and leaves availability, labels and
					// sums unchanged.
					RepraesentativesJahr = YesNoUndefined.NotDefined;
				}
		}

		/// <summary>
		/// Forces a recalculation of the sums without any Jahr having changed.
		/// </summary>
		public void UpdateCalculations()
		{
			jahr_PropertyChanged(null, null);
		}

		/// <summary>
		/// Moves the whole block to a new current fiscal year: each Jahr gets newYear plus its
		/// offset, and the sum labels are rewritten. The method always returns an empty string.
		/// </summary>
		public string UpdateLaufendesFinanzjahr(int newYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

			Number = newYear;


			for (var i = 0; i < 7; i++)
			{
				var jahr = Jahre[i];
				jahr.UpdateLaufendesFinanzjahr(newYear + i);
			}

			// Jetzt noch die Nettoergebnisse korrigieren:
			for (var i = 1; i < 6; i++)
			{
				// Sums are looked up by ID rather than by index. Only Nettoergebnis1 to
				// Nettoergebnis5 are relabelled, so newYear 2024 yields labels for 2024 to 2028.
				var cse = Children.FirstOrDefault(item => item.ID == "Nettoergebnis" + i) as CurrencySumElement;
				if (cse != null)
				{
					cse.Text = String.Format(Resources.Nettoergebnis, (newYear + i - 1).ToString());
				}
			}

			return "";
		}

		public void UpdateSumAvailability()
		{
			// Walks the Jahr indexes 2, 4, …, 14 (with seven years the bound is 16) and gives each
			// following sum element the enabled state of its year.
			for (var i = 2; i < (Jahre.Count*2 + 2); i += 2)
			{
				Children[i + 1].IsEnabled = Children[i].IsEnabled;
			}
		}

		public delegate void AuswirkungsdauerChangedEventHandler(object sender, AuswirkungsdauerChangedEventArgs e);

		public delegate void RepraesentativesJahrChangedEventHandler(object sender, RepraesentativesJahrChangedEventArgs e);
	}
}
