/*
 * Models one personnel-expense item of an AEG year, priced from a Vbae count, a Verwendungsgruppe
 * and a Prozentsatz. The constructor builds the child questions and sum elements in display order
 * and subscribes to the four editable questions last. Each answer change is parsed into a
 * property, and then UpdateCalculations runs. That computes PersonalaufwendungenEH from the
 * average expense and the Vbae, then PbbsaAufwendungenEH as a percentage of it. The Pbbsa setter
 * pushes the EH total into the AuszahlungenFH row for Jahr unless SetFHManually is set. The
 * remaining overrides compare EH with FH, copy the item to another year and shift its years.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
	[Serializable()]
	public class PersonalaufwandVbae : PersonalaufwandItem
	{
		#region Private variables

		/// <summary>
		/// Payments table built by CreateHaushaltsDataTable. Its row whose Jahr equals this item's
		/// Jahr receives the EH total, and every FH sum and FH check reads from it.
		/// </summary>
		public Haushalt AuszahlungenFH;
		private decimal aufwandInVbae;
		private DecimalQuestion aufwandInVbaeQuestion;
		private decimal durchschnittlicherPersonalaufwand;
		private CurrencySumElement durchschnittlicherPersonalaufwandSumElement;
		/// <summary>
		/// Backing field of IsFHEnabled; it is always changed together with
		/// AuszahlungenFH.IsEnabled in the constructor and in UpdateAegItem.
		/// </summary>
		public bool isFHEnabled;
		private TextSingularSelectionQuestion koerperschaftQuestion;
		private TextQuestion MaßnahmeLeistungQuestion;
		private int leistungsstunden;
		private SumElement leistungsstundenSumElement;
		private decimal pbbsaAufwendungenEH;
		private decimal personalaufwendungenEH;
		private decimal prozentsatz;
		private DecimalQuestion prozentsatzQuestion;
		private string verwendungsgruppe;
		private VerwendungsgruppeQuestion verwendungsgruppeQuestion;

		#endregion Private variables

		#region Public properties

		public override bool IsEmpty
		{
			get
			{
				// Empty means MassnahmeLeistung is blank, the Vbae answer is zero and the
				// Prozentsatz answer is exactly 35; any other Prozentsatz makes the item count as
				// filled. First throws if a child with one of these IDs is missing, so this relies
				// on the constructor having added all three.
				if (String.IsNullOrWhiteSpace((string) Children.First(question => question.ID == "MassnahmeLeistung").Value) &&
				    ((DecimalQuestion) Children.First(question => question.ID == "Vbae")).Answer == decimal.Zero &&
				    ((DecimalQuestion) Children.First(question => question.ID == "Prozentsatz")).Answer == 35)
				{
					return true;
				}
				return false;
			}
		}

		public override string Name
		{
			get { return String.Format(Resources.PersonalaufwandVbaeN, Number); }
		}

		public override decimal Vbaes
		{
			get { return AufwandInVbae; }
		}

		public override string CompareString
		{
			get
			{
				// Built from the current answers of three children plus Jahr and Prozentsatz;
				// Single requires each of these IDs to occur exactly once among Children.
				string output = (string) Children.Single(c => c.ID == "MassnahmeLeistung").Value +
				                (string) Children.Single(c => c.ID == "Oe_Id").Value +
				                (string) Children.Single(c => c.ID == "Verwendungsgruppe").Value +
				                Jahr.ToString() +
				                Prozentsatz.ToString();

				return output;
			}
		}

		public ObservableCollection<string> AutoCompleteListe { get; set; }

		public decimal AufwandInVbae
		{
			get { return aufwandInVbae; }
			set
			{
				// Like the other setters here, this stores only on a real change and raises
				// PropertyChanged only once ReadyToRaiseModelPropertyChangedEvent is set; DeepCopy
				// sets that flag on its copies.
				if (aufwandInVbae != value)
				{
					aufwandInVbae = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => AufwandInVbae);
					}
				}
			}
		}

		public decimal DurchschnittlicherPersonalaufwand
		{
			get { return durchschnittlicherPersonalaufwand; }
			set
			{
				if (durchschnittlicherPersonalaufwand != value)
				{
					durchschnittlicherPersonalaufwand = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => DurchschnittlicherPersonalaufwand);
					}
				}
			}
		}

		public bool IsFHEnabled
		{
			get { return isFHEnabled; }
			set
			{
				if (isFHEnabled != value)
				{
					isFHEnabled = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => IsFHEnabled);
					}
				}
			}
		}

		public int Leistungsstunden
		{
			get { return leistungsstunden; }
			set
			{
				if (leistungsstunden != value)
				{
					leistungsstunden = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Leistungsstunden);
					}
				}
			}
		}

		public decimal PbbsaAufwendungenEH
		{
			get { return pbbsaAufwendungenEH; }
			set
			{
				if (pbbsaAufwendungenEH != value)
				{
					pbbsaAufwendungenEH = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => PbbsaAufwendungenEH);
					}
				}
				// The steps from here run on every assignment, not only on change, so each
				// UpdateCalculations pass re-syncs FH, the sum element and listeners. FH receives
				// this value plus the current PersonalaufwendungenEH, which is why
				// UpdateCalculations must assign PersonalaufwendungenEH first.
				if (!SetFHManually)
				{
					SetFinanzierungshaushalt(value + PersonalaufwendungenEH);
				}
				ergebnisEH = PersonalaufwendungenEH + value;

				((SumElement) (CurrencySumElement) Children.First(item => item.ID == "PbbsaImErgebnishaushalt")).Sum = value;
				OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
			}
		}

		public decimal PersonalaufwendungenEH
		{
			get { return personalaufwendungenEH; }
			set
			{
				if (personalaufwendungenEH != value)
				{
					personalaufwendungenEH = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => PersonalaufwendungenEH);
					}
					// Here all follow-up work sits inside the change check, so an unchanged value
					// neither updates the sum element nor raises CalculationResultChanged. FH is
					// not written here; it follows only through the PbbsaAufwendungenEH setter.
					ergebnisEH = PbbsaAufwendungenEH + value;

					((SumElement) (CurrencySumElement) Children.First(item => item.ID == "PersonalaufwendungenImErgebnishaushalt")).Sum =
						value;
					OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
				}
			}
		}

		public override decimal Prozentsatz
		{
			get { return prozentsatz; }
			set
			{
				if (prozentsatz != value)
				{
					prozentsatz = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Prozentsatz);
					}
				}
			}
		}

		public string Verwendungsgruppe
		{
			get { return verwendungsgruppe; }
			set
			{
				if (verwendungsgruppe != value)
				{
					verwendungsgruppe = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Verwendungsgruppe);
					}
				}
			}
		}

		#endregion Public properties

		#region Public methods

		#region Contructors

		/// <summary>
		/// Handlers are attached only at the very end by SetEventHandler, so the defaults assigned
		/// here do not trigger recalculation. This is why Koerperschaft and Prozentsatz are also
		/// assigned directly rather than through the handlers.
		/// </summary>
		public PersonalaufwandVbae(int number, int laufendesFinanzjahr,
			int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
			: base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
		{
			// ID and display name both carry the item number, so items in one year differ by
			// number.
			ID = "PersonalaufwandVbae" + number;
			UserFriendlyName = "PersonalaufwandVbae " + number;
			// *********************************************************************
			// MassnahmeLeistungQuestion
			MaßnahmeLeistungQuestion = new TextQuestion();
			MaßnahmeLeistungQuestion.ID = "MassnahmeLeistung";
			MaßnahmeLeistungQuestion.MaxLength = 100;
			MaßnahmeLeistungQuestion.Query = Resources.MassnahmeLeistung;
			Children.Add(MaßnahmeLeistungQuestion);

			// *********************************************************************
			// Koerperschaft
			koerperschaftQuestion = new TextSingularSelectionQuestion(() => Wertebereichslisten.GetKoerperschaften())
				{
					ID = "Oe_Id",
					IsMandatory = true,
					Query = Resources.Koerperschaft
				};
			Children.Add(koerperschaftQuestion);
			// The question starts at Bund and the property is copied from it by hand, because the
			// Koerperschaft handler is not yet subscribed.
			koerperschaftQuestion.Answer = "Bund";
			this.Koerperschaft = koerperschaftQuestion.Answer;

			// *********************************************************************
			// Durchführende Organisationseinheit
			Children.Add(
				new TextQuestion
					{
						ID = "durchfuehrende_OE",
						MaxLength = 50,
						Query = Resources.DurchfuehrendeOrganisationseinheit
					});

			// *********************************************************************
			// Verwendungsgruppe
			verwendungsgruppeQuestion = new VerwendungsgruppeQuestion
				{
					ID = "Verwendungsgruppe",
					Query = Resources.Verwendungsgruppe
				};
			// Offered answers come from VerwendungsgruppeCopy, while the change handler tests
			// membership in Wertebereichslisten.Verwendungsgruppe.
			verwendungsgruppeQuestion.PossibleAnswers = Wertebereichslisten.VerwendungsgruppeCopy;
			Children.Add(verwendungsgruppeQuestion);

			// *********************************************************************
			// Leistungsstunden
			leistungsstundenSumElement = new SumElement
				{
					ID = "Leistungsstunden",
					Sum = Leistungsstunden,
					Text = Resources.Leistungsstunden
				};
			Children.Add(leistungsstundenSumElement);

			// *********************************************************************
			// DurchschnittlicherPersonalaufwand
			durchschnittlicherPersonalaufwandSumElement = new CurrencySumElement
				{
					ID = "DurchschnittlicherPersonalaufwand",
					Sum = DurchschnittlicherPersonalaufwand,
					Text = Resources.DurchschnittlicherPersonalaufwand
				};
			Children.Add(durchschnittlicherPersonalaufwandSumElement);

			// *********************************************************************
			// AufwandInVbae
			aufwandInVbaeQuestion = new DecimalQuestion(13, 7)
				                        {
					                        ID = "Vbae",
					                        Query = Resources.AufwandInVbae
				                        };
			Children.Add(aufwandInVbaeQuestion);

			// *********************************************************************
			// PersonalaufwendungenImErgebnishaushalt
			Children.Add(
				new CurrencySumElement
					{
						ID = "PersonalaufwendungenImErgebnishaushalt",
						Sum = PersonalaufwendungenEH,
						Text = Resources.AufwendungenImErgebnishaushalt
					});

			// *********************************************************************
			// ProzentsatzQuestion
			prozentsatzQuestion = new DecimalQuestion(5, 2)
				                      {
					                      DefaultValue = decimal.Parse(
						                      Resources.
							                      KumulierteAegsJahr_Prozentsatz_DefaultValue),
					                      ID = "Prozentsatz",
					                      Query = Resources.Prozentsatz
				                      };
			Children.Add(prozentsatzQuestion);
			// The same resource string feeds both the question default and the field;
			// decimal.Parse throws a FormatException if it is not a number in the current culture.
			Prozentsatz = decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue);

			// *********************************************************************
			// PbbsaImErgebnishaushalt
			Children.Add(new CurrencySumElement
				{
					ID = "PbbsaImErgebnishaushalt",
					Sum = PbbsaAufwendungenEH,
					Text = Resources.PBBSA
				});

			// AuszahlungenFH ***********************************************************************
			AuszahlungenFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH,
				LaufendesFinanzjahr, IsInProject);
			Children.Add(AuszahlungenFH);
			// FH is locked only for an in-project representative year, which matches the first
			// branch of UpdateAegItem. The non-short-circuit & evaluates both bools.
			if (isInProject & isRepraesentativesJahr)
			{
				AuszahlungenFH.IsEnabled = false;
				IsFHEnabled = false;
			}
			else
			{
				IsFHEnabled = true;
			}

			// *********************************************************************
			UserMayDeleteThisElement = true;

			// Runs after every child exists, because each handler reads its question field.
			SetEventHandler();
			AutoCompleteListe = AuswahllistenAEG.PersonalaufwandMaßnahme;
		}

		#endregion Contructors

		#region SetEventHandler

		private void AufwandInVbaeQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			decimal aufwand;
			// Any change notification re-reads the raw text. Text that does not parse as a decimal
			// counts as zero Vbae, and the EH values are then recomputed.
			if (decimal.TryParse(aufwandInVbaeQuestion.Value, out aufwand))
			{
				AufwandInVbae = aufwand;
			}
			else
			{
				AufwandInVbae = decimal.Zero;
			}
			UpdateCalculations();
		}

		private void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Koerperschaft = koerperschaftQuestion.Value;
		}

		private void ProzentsatzQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			decimal prozentsatz;
			// A percentage that does not parse becomes 0, so PbbsaAufwendungenEH drops to 0 on the
			// next calculation.
			if (decimal.TryParse(prozentsatzQuestion.Value, out prozentsatz))
			{
				Prozentsatz = prozentsatz;
			}
			else
			{
				Prozentsatz = decimal.Zero;
			}
			UpdateCalculations();
		}

		protected internal void VerwendungsgruppeQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Verwendungsgruppe = verwendungsgruppeQuestion.Answer;
			// An answer not in the value list leaves Leistungsstunden and the average expense at
			// their previous values and skips recalculation.
			if (Wertebereichslisten.Verwendungsgruppe.Contains(Verwendungsgruppe))
			{
				CalculateDurchschnittlichenPersonalaufwand();
				UpdateCalculations();
			}
		}

		/// <summary>
		/// Berechnet den durchschnittlichen Personalaufwand einer AEG abhängig von der eingestellten Verwendungsgruppe.
		/// </summary>
		public void CalculateDurchschnittlichenPersonalaufwand()
		{
			// The three Wertebereichslisten lists are parallel. For a group at index 2, hours come
			// from VerwendungsgruppeLeistungsstunden[2] and salary from
			// VerwendungsgruppeGehalt[2]. This method does not call UpdateCalculations itself.
			int verwendungsgruppe = Wertebereichslisten.Verwendungsgruppe.IndexOf(Verwendungsgruppe);
			if (verwendungsgruppe > -1)
			{
				int leistungsstunden = Wertebereichslisten.VerwendungsgruppeLeistungsstunden[verwendungsgruppe];
				decimal gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[verwendungsgruppe];

				Leistungsstunden = leistungsstunden;
				leistungsstundenSumElement.Sum = leistungsstunden;
				// The salary is scaled by the valorisation factor for Jahr; for example, 50000 ×
				// 1.1 gives 55000. The property and the sum element are each set, since the
				// element is not updated from the property.
				DurchschnittlicherPersonalaufwand = gehalt *
				                                    Wertebereichslisten.GetValorisierungsfaktor(Jahr);
				durchschnittlicherPersonalaufwandSumElement.Sum = gehalt *
				                                                  Wertebereichslisten.GetValorisierungsfaktor(Jahr);
			}
		}

		protected internal override void SetEventHandler()
		{
			// Each call adds another subscription, so it must run once per instance; the
			// constructor does that.
			verwendungsgruppeQuestion.PropertyChanged += VerwendungsgruppeQuestion_PropertyChanged;
			koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
			aufwandInVbaeQuestion.PropertyChanged += AufwandInVbaeQuestion_PropertyChanged;
			prozentsatzQuestion.PropertyChanged += ProzentsatzQuestion_PropertyChanged;
		}

		#endregion SetEventHandler

		#region Check-, Copy- und Update-Consistency

		/// <summary>
		/// Überprüft das enthaltene Questionnaire auf Widersprüche.
		/// </summary>
		public override string CheckConsistency()
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			string consistencyComment = "";
			// Base checks are skipped for an untouched item, but the EH/FH comparison below always
			// runs.
			if (!IsEmpty)
			{
				consistencyComment = base.CheckConsistency();
			}

			decimal sumFH = AuszahlungenFH.GetSum();
			decimal sumEH = PersonalaufwendungenEH + PbbsaAufwendungenEH;
			if (!CheckEHIsEqualToFHSum())
			{
				// Appends one line per mismatch, with both sums formatted as currency in the
				// current culture.
				consistencyComment += GetBreadCrumb() + UserFriendlyName + " > " +
				                      string.Format(Resources.EHUngleichFH, sumFH.ToString("C"), sumEH.ToString("C")) +
				                      Environment.NewLine;
			}
			return consistencyComment;
		}

		/// <summary>
		/// Prüft, ob EH und FH übereinstimmen.
		/// </summary>
		/// <returns></returns>
		public override bool CheckEHIsEqualToFHSum()
		{
			decimal sumFH = AuszahlungenFH.GetSum();
			decimal sumEH = PersonalaufwendungenEH + PbbsaAufwendungenEH;
			// Exact decimal comparison: because EH amounts are rounded to two places, FH must
			// match to the cent.
			if (sumFH != sumEH)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prüft, ob bei EH nach Zuweisung noch der FH übergeben wurde, oder dieser den Default hat.
		/// </summary>
		/// <returns></returns>
		public override bool CheckFHHasDefaultValues()
		{
			// An empty item counts as default. Otherwise FH is default only if no row, or just the
			// Jahr row, is non-zero and the sums match. For example, the Jahr row holding 121500
			// against EH 90000 + 31500 gives true, while any amount in another year gives false.
			if (IsEmpty)
				return true;
			int numberOfItemsWithValue = AuszahlungenFH.Data.Count(item => item.Betrag != 0);
			if (numberOfItemsWithValue > 0)
				if (!(numberOfItemsWithValue == 1 && AuszahlungenFH.Data.First(item => item.Betrag != 0).Jahr == Jahr))
					return false;
			return CheckEHIsEqualToFHSum();
		}

		/// <summary>
		/// Erstellt eine identische Kopie des Objektes.
		/// </summary>
		public override AegItemBase DeepCopy(int newYear, int newDauer)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			AegJahrBase jahr = null;
			// The parent is either a view model wrapping the AegJahrBase or the model itself; both
			// cases resolve to the model's item list.
			var vmparent = Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase;
			if (vmparent == null)
			{
				jahr = Parent as AegJahrBase;
			}
			else
			{
				jahr = vmparent.Model as AegJahrBase;
			}

			// The copy gets the next number in the parent year's list (3 items give number 4),
			// plus the new year and duration. Its constructor has already attached its own
			// handlers.
			var kopie = new PersonalaufwandVbae(jahr.AegItems.Count + 1,
				LaufendesFinanzjahr, newDauer, IsInProject, IsRepraesentativesJahr, newYear);
			// Each value goes both to the property and to its question or sum element, keeping the
			// copy's displayed answers and computed state aligned.
			kopie.AufwandInVbae = AufwandInVbae;
			kopie.aufwandInVbaeQuestion.Answer = aufwandInVbaeQuestion.Answer;
			kopie.DurchschnittlicherPersonalaufwand = DurchschnittlicherPersonalaufwand;
			((SumElement) kopie.durchschnittlicherPersonalaufwandSumElement).Sum =
				DurchschnittlicherPersonalaufwand;
			kopie.Koerperschaft = Koerperschaft;
			kopie.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
			kopie.Leistungsstunden = Leistungsstunden;
			kopie.leistungsstundenSumElement.Sum = Leistungsstunden;
			kopie.Prozentsatz = Prozentsatz;
			kopie.prozentsatzQuestion.Answer = prozentsatzQuestion.Answer;
			// The copy starts with FH following EH automatically.
			kopie.SetFHManually = false;
			kopie.Verwendungsgruppe = Verwendungsgruppe;
			kopie.verwendungsgruppeQuestion.Answer = verwendungsgruppeQuestion.Answer;

			// Exact type matching picks only children whose runtime type is TextQuestion, here
			// MassnahmeLeistung and durchfuehrende_OE; the selection questions are copied above.
			var textQuestions =
				Children.Where(item => item.GetType() == typeof (TextQuestion)).Cast<TextQuestion>();
			foreach (var textQuestion in textQuestions)
			{
				var fieldID = textQuestion.ID;
				((TextQuestion) kopie.Children.First(item => item.ID == fieldID)).Answer = textQuestion.Answer;
			}

			// Copies this item's FH amounts into the copy's table.
			AuszahlungenFH.CopyValues(kopie.AuszahlungenFH);
			// Only now may the copy raise property-change notifications.
			kopie.ReadyToRaiseModelPropertyChangedEvent = true;
			return kopie;
		}

		/// <summary>
		/// Liefert die Haushaltswerte eines Items, die im Default-Fall Teil des Finanzierungshaushalt sind, zurück.
		/// </summary>
		public override List<decimal> GetFinanzierungshaushaltDefaultValues()
		{
			// A single value, the EH total, which SetFinanzierungshaushalt places in the Jahr row.
			return new List<decimal> {PersonalaufwendungenEH + PbbsaAufwendungenEH};
		}

		/// <summary>
		/// Liefert den Kosten/Verbindlichkeitspart a eines AEG-Items zurück, wenn dieses Auszahlungen beinhaltet.
		/// </summary>
		public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
		{
			// Returns the FH amount for jahr only when it is negative and the Koerperschaft
			// matches. First requires a row for jahr and throws otherwise.
			if (Koerperschaft != koerperschaft)
			{
				return decimal.Zero;
			}

			decimal auszahlung = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
			if (auszahlung < decimal.Zero)
			{
				return auszahlung;
			}
			return decimal.Zero;
		}

		/// <summary>
		/// Liefert den Kosten/Verbindlichkeitspart b eines AEG-Items zurück, wenn dieses Einzahlungen beinhaltet.
		/// </summary>
		public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
		{
			// This item has only a payments table, so both Einzahlungen parts are always zero.
			return decimal.Zero;
		}

		/// <summary>
		/// Liefert den Nutzenpart a eines AEG-Items zurück, wenn dieses Auszahlungen beinhaltet.
		/// </summary>
		public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
		{
			// Positive counterpart of GetNegativeAuszahlungenFH; an amount of exactly zero counts
			// toward neither.
			if (Koerperschaft != koerperschaft)
			{
				return decimal.Zero;
			}

			decimal auszahlung = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
			if (auszahlung > decimal.Zero)
			{
				return auszahlung;
			}
			return decimal.Zero;
		}

		/// <summary>
		/// Liefert den Nutzenpart b eines AEG-Items zurück, wenn dieses Einzahlungen beinhaltet.
		/// </summary>
		public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
		{
			return decimal.Zero;
		}

		/// <summary>
		/// Setzt die Finanzierungsvorschläge des Items, sofern dieses im Default-Fall Teil des Finanzierungshaushalt ist.
		/// </summary>
		public override void SetFinanzierungshaushalt(decimal value)
		{
			// Puts the whole value into the row for Jahr and zeroes every other row. If no row for
			// Jahr exists, the value is dropped but the other rows are still cleared.
			var temp = AuszahlungenFH.Data.FirstOrDefault(item => item.Jahr == Jahr);
			if (temp != null)
			{
				temp.Betrag = value;
			}
			foreach (var item in AuszahlungenFH.Data.Where(item => !(item.Jahr == Jahr)))
			{
				item.Betrag = decimal.Zero;
			}
		}

		/// <summary>
		/// Aktuallisiert den Haushalt des eigenen AEG-Items.
		/// </summary>
		protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dauer = dauer;
			if (isRepresentativeYear == YesNoUndefined.Yes)
			{
				IsRepraesentativesJahr = true;
				if (IsInProject)
				{
					// For an in-project representative year, FH is locked and goes back to
					// following EH.
					AuszahlungenFH.IsEnabled = false;
					SetFHManually = false;
					IsFHEnabled = false;
				}
				else
				{
					AuszahlungenFH.IsEnabled = true;
					IsFHEnabled = true;
					// Outside a project only the first row stays editable; Data[0] requires a
					// non-empty table.
					AuszahlungenFH.Data[0].IsEnabled = true;
					for (int i = 1; i < AuszahlungenFH.Data.Count; i++)
					{
						AuszahlungenFH.Data[i].IsEnabled = false;
					}
				}
			}
			else
			{
				IsRepraesentativesJahr = false;
				AuszahlungenFH.IsEnabled = true;
				IsFHEnabled = true;
				foreach (var item in AuszahlungenFH.Data)
				{
					// Rows before LaufendesFinanzjahr + dauer are editable. With Finanzjahr F and
					// dauer 3, rows F, F+1 and F+2 open, and F+3 and later are closed.
					if (LaufendesFinanzjahr + dauer > item.Jahr)
					{
						item.IsEnabled = true;
					}
					else
					{
						item.IsEnabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Berechnet aus den VBÄ und dem durchschnittlichen Personalaufwand die Aufwendungen im Ergebnishaushalt.
		/// </summary>
		public override void UpdateCalculations()
		{
			// Order matters, because the Pbbsa setter reads PersonalaufwendungenEH. For example,
			// an average of 60000 × 1.5 Vbae gives 90000.00, Prozentsatz 35 gives 31500.00, and
			// the FH row for Jahr receives 121500.00. Math.Round uses banker's rounding by
			// default.
			PersonalaufwendungenEH = Math.Round(DurchschnittlicherPersonalaufwand*AufwandInVbae, 2);
			PbbsaAufwendungenEH = Math.Round(PersonalaufwendungenEH*(Prozentsatz/100), 2);
		}

		/// <summary>
		/// Aktualisiert den eigenen Haushalt.
		/// </summary>
		protected override string UpdateHaushalte(int difference)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// Shifts the FH table's years by the same difference; there is nothing to report, so
			// the result is always empty.
			AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
			return "";
		}

		public override string UpdateLaufendesFinanzjahr(int newYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// Jahr and LaufendesFinanzjahr move by the same difference; moving Jahr from J to J+2
			// shifts both by 2 before the FH table follows.
			int difference = newYear - Jahr;
			Jahr += difference;
			LaufendesFinanzjahr += difference;
			UpdateHaushalte(difference);
			// The average expense depends on Jahr through the valorisation factor, so it is
			// recomputed for a filled item. UpdateCalculations runs either way.
			if (!IsEmpty)
			{
				CalculateDurchschnittlichenPersonalaufwand();
			}
			UpdateCalculations();
			return "";
		}

		#endregion Check-, Copy- und Update-Consistency

		#region Sonstiges

		public decimal GetVbaes(string koerperschaft)
		{
			// Returns the Vbae only when this item has a Koerperschaft and it equals the one asked
			// for; otherwise zero.
			if (!String.IsNullOrEmpty(this.Koerperschaft))
			{
				if (this.Koerperschaft == koerperschaft)
				{
					return AufwandInVbae;
				}
			}
			return decimal.Zero;
		}

		#endregion Sonstiges

		#endregion Public methods
	}
}
