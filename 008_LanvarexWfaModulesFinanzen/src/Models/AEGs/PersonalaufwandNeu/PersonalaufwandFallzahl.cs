/*
 * Models one personnel-cost entry computed from a case count, built as a questionnaire of child
 * questions and sum elements that the constructor creates in a fixed order. Each question's
 * PropertyChanged handler copies the parsed answer into a typed property and calls
 * UpdateCalculations. That method converts the time per case to hours, multiplies by the case
 * count and divides by the Leistungsstunden of the chosen Verwendungsgruppe to get Vbae. From Vbae
 * it derives PersonalaufwendungenEH and the percentage surcharge PbbsaAufwendungenEH. Assigning
 * the surcharge writes the EH total into the AuszahlungenFH table unless SetFHManually is set. The
 * consistency checks compare that table's sum with the EH total.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
	/// <summary>
	/// Marked serializable, so runtime serialization includes every field below, including the
	/// question objects and the Haushalt table.
	/// </summary>
	[Serializable()]
	public class PersonalaufwandFallzahl : PersonalaufwandItem
	{
		#region Private variables

		/// <summary>
		/// Table of payments in the Finanzierungshaushalt, one row per Jahr with a Betrag.
		/// SetFinanzierungshaushalt fills it from the EH total, and CheckEHIsEqualToFHSum compares
		/// its sum with that total.
		/// </summary>
		public Haushalt AuszahlungenFH;
		/// <summary>
		/// Backing value for the average cost per Vbae; durchschnittlicherPersonalaufwandSumElement
		/// shows the same number and is updated alongside it.
		/// </summary>
		private decimal durchschnittlicherPersonalaufwand;
		private CurrencySumElement durchschnittlicherPersonalaufwandSumElement;
		private int fallzahl;
		private PositiveIntegerQuestion fallzahlQuestion;
		/// <summary>
		/// Public backing field of IsFHEnabled; writing it directly bypasses the change
		/// notification in the property setter.
		/// </summary>
		public bool isFHEnabled;
		private TextSingularSelectionQuestion koerperschaftQuestion;
		private TextQuestion MaßnahmeLeistungQuestion;
		private TextQuestion TätigkeitsschrittQuestion;
		/// <summary>
		/// Hours taken from Wertebereichslisten for the selected Verwendungsgruppe; zero until a
		/// known group is chosen, which keeps UpdateCalculations from running.
		/// </summary>
		private int leistungsstunden;
		private SumElement leistungsstundenSumElement;

		/// <summary>
		/// Backing value for the surcharge computed as Prozentsatz percent of
		/// PersonalaufwendungenEH.
		/// </summary>
		private decimal pbbsaAufwendungenEH;

		private decimal personalaufwendungenEH;
		private decimal prozentsatz;
		private DecimalQuestion prozentsatzQuestion;
		/// <summary>
		/// Unrounded result of total hours divided by Leistungsstunden; returned by Vbaes and
		/// GetVbaes.
		/// </summary>
		private decimal vbae;
		private SumElement vbaeSumElement;
		private string verwendungsgruppe;
		private VerwendungsgruppeQuestion verwendungsgruppeQuestion;
		private decimal zeitaufwand;
		private DecimalQuestion zeitaufwandQuestion;
		private string zeiteinheit;
		private TextSingularSelectionQuestion zeiteinheitQuestion;
		/// <summary>
		/// Hours per single case, rounded to two places for display only; UpdateCalculations keeps
		/// using the unrounded value.
		/// </summary>
		private decimal zeitInStunden;

		#endregion Private variables

		#region Public properties

		/// <summary>
		/// True only when both text answers are blank, Einheiten is 0, Zeitaufwand is 0 and
		/// Prozentsatz is exactly 35; any other percentage makes the item count as filled in.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				// First throws if a child with the ID is missing, so the constructor must keep
				// adding all five of these questions under these IDs.
				if (String.IsNullOrWhiteSpace((string) Children.First(question => question.ID == "MassnahmeLeistung").Value) &&
				    String.IsNullOrWhiteSpace((string) Children.First(question => question.ID == "Taetigkeitsschritt").Value) &&
				    ((PositiveIntegerQuestion) Children.First(question => question.ID == "Einheiten")).Answer == 0 &&
				    ((DecimalQuestion) Children.First(question => question.ID == "Zeitaufwand")).Answer == decimal.Zero &&
				    ((DecimalQuestion) Children.First(question => question.ID == "Prozentsatz")).Answer == 35)
				{
					return true;
				}
				return false;
			}
		}

		public override string Name
		{
			// Formats the localized resource pattern with the item's Number.
			get { return String.Format(Resources.PersonalaufwandFallZahlN, Number); }
		}

		public override decimal Vbaes
		{
			// Exposes the same Vbae value through the base-class member.
			get { return Vbae; }
		}

		public override string CompareString
		{
			get
			{
				// Joins the three answers, Jahr and Prozentsatz with no separator, so two items
				// with equal texts, Körperschaft, group, year and percentage give the same string.
				// Single throws if an ID is missing or occurs twice.
				string output = (string) Children.Single(c => c.ID == "MassnahmeLeistung").Value +
				                (string) Children.Single(c => c.ID == "Oe_Id").Value +
				                (string) Children.Single(c => c.ID == "Verwendungsgruppe").Value +
				                Jahr.ToString() +
				                Prozentsatz.ToString();

				return output;
			}
		}

		public ObservableCollection<string> AutoCompleteListeMaßnahme { get; set; }

		public ObservableCollection<string> AutoCompleteListeTaetigkeit { get; set; }

		public decimal DurchschnittlicherPersonalaufwand
		{
			get { return durchschnittlicherPersonalaufwand; }
			// Raises the change notification only when the value actually changes and
			// ReadyToRaiseModelPropertyChangedEvent is set; the other simple setters below follow
			// the same pattern.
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

		public int Fallzahl
		{
			get { return fallzahl; }
			set
			{
				if (fallzahl != value)
				{
					fallzahl = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Fallzahl);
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
			// Unlike the other setters, everything after the guard runs on every assignment, even
			// when the value is unchanged, so FH, ergebnisEH and the sum element are refreshed
			// each time.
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
				// Overwrites the FH table with the EH total unless the FH values were set
				// manually. It reads PersonalaufwendungenEH, which is why UpdateCalculations
				// assigns that property first.
				if (!SetFHManually)
				{
					SetFinanzierungshaushalt(value + PersonalaufwendungenEH);
				}
				// ergebnisEH is not shown here; it receives the same EH total that goes to the FH
				// table.
				ergebnisEH = PersonalaufwendungenEH + value;

				((SumElement) (CurrencySumElement) Children.First(item => item.ID == "PbbsaImErgebnishaushalt")).Sum = value;
				// The event carries only the surcharge value, not the EH total.
				OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
			}
		}

		public decimal PersonalaufwendungenEH
		{
			get { return personalaufwendungenEH; }
			// Updates ergebnisEH and its sum element only on an actual change and never touches
			// the FH table; FH is refreshed when PbbsaAufwendungenEH is assigned next in
			// UpdateCalculations.
			set
			{
				if (personalaufwendungenEH != value)
				{
					personalaufwendungenEH = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => PersonalaufwendungenEH);
					}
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

		public decimal Vbae
		{
			get { return vbae; }
			set
			{
				if (vbae != value)
				{
					vbae = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Vbae);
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

		public decimal Zeitaufwand
		{
			get { return zeitaufwand; }
			set
			{
				if (zeitaufwand != value)
				{
					zeitaufwand = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Zeitaufwand);
					}
				}
			}
		}

		public string Zeiteinheit
		{
			get { return zeiteinheit; }
			set
			{
				if (zeiteinheit != value)
				{
					zeiteinheit = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Zeiteinheit);
					}
				}
			}
		}

		public decimal ZeitInStunden
		{
			get { return zeitInStunden; }
			set
			{
				if (zeitInStunden != value)
				{
					zeitInStunden = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => ZeitInStunden);
					}
				}
			}
		}

		#endregion Public properties

		#region Public methods

		#region Contructors

		/// <summary>
		/// Builds the children in display order, assigns the defaults, and only then attaches the
		/// handlers, so the default answers set here do not start a calculation.
		/// </summary>
		public PersonalaufwandFallzahl(int number, int laufendesFinanzjahr,
			int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
			: base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
		{
			// hier muss die id eindeutig sein, weil diese später verwendet wird um z. b. im Edit Questionnaire die Query zu bekommen
			ID = "PersonalaufwandFallzahl" + number;
			// UserFriendlyName is used as the label in CheckConsistency messages.
			UserFriendlyName = "PersonalaufwandFallzahl " + number;
			// *********************************************************************
			// MassnahmeLeistungQuestion
			MaßnahmeLeistungQuestion = new TextQuestion();
			MaßnahmeLeistungQuestion.ID = "MassnahmeLeistung";
			MaßnahmeLeistungQuestion.MaxLength = 100;
			MaßnahmeLeistungQuestion.Query = Resources.MassnahmeLeistung;
			Children.Add(MaßnahmeLeistungQuestion);
			// Adds the answer of the question just created to the shared autocomplete list only if
			// it differs from the empty string.
			if (MaßnahmeLeistungQuestion.Answer != "")
			{
				AuswahllistenAEG.PersonalaufwandMaßnahme.Add(MaßnahmeLeistungQuestion.Answer);
			}

			// *********************************************************************
			// TätigkeitsschrittQuestion
			TätigkeitsschrittQuestion = new TextQuestion();
			TätigkeitsschrittQuestion.ID = "Taetigkeitsschritt";
			TätigkeitsschrittQuestion.MaxLength = 100;
			TätigkeitsschrittQuestion.Query = Resources.Taetigkeitsschritt;
			Children.Add(TätigkeitsschrittQuestion);
			if (TätigkeitsschrittQuestion.Answer != "")
			{
				AuswahllistenAEG.PersonalaufwandTätigkeitsschritt.Add(TätigkeitsschrittQuestion.Answer);
			}

			// *********************************************************************
			// Koerperschaft
			koerperschaftQuestion = new TextSingularSelectionQuestion(() => Wertebereichslisten.GetKoerperschaften())
				{
					ID = "Oe_Id",
					IsMandatory = true,
					Query = Resources.Koerperschaft
				};
			Children.Add(koerperschaftQuestion);
			// Set before the handlers are attached, so Koerperschaft has to be copied by hand on
			// the next line.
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
			// The offered answers come from VerwendungsgruppeCopy, while
			// VerwendungsgruppeQuestion_PropertyChanged checks membership in
			// Wertebereichslisten.Verwendungsgruppe.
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
			// Sum elements start from the still-zero backing values;
			// CalculateDurchschnittlichenPersonalaufwand and UpdateCalculations refresh them
			// later.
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
			// FallzahlQuestion
			fallzahlQuestion = new PositiveIntegerQuestion(7)
				{
					ID = "Einheiten",
					Query = Resources.Fallzahl
				};
			Children.Add(fallzahlQuestion);

			// *********************************************************************
			// Zeiteinheit
			zeiteinheitQuestion = new TextSingularSelectionQuestion(() => GetZeiteinheiten())
				{
					ID = "Zeiteinheit",
					IsMandatory = true,
					Query = Resources.Zeiteinheit
				};
			Children.Add(zeiteinheitQuestion);
			// "Tage" must be one of the units handled in UpdateCalculations; it selects the factor
			// 8.
			zeiteinheitQuestion.Answer = "Tage";
			this.Zeiteinheit = "Tage";

			// *********************************************************************
			// Zeitaufwand
			zeitaufwandQuestion = new DecimalQuestion(9, 2)
				                      {
					                      ID = "Zeitaufwand",
					                      Query = Resources.Zeitaufwand
				                      };
			Children.Add(zeitaufwandQuestion);

			// *********************************************************************
			// SummeInVbae
			vbaeSumElement = new SumElement
				{
					ID = "Vbae",
					Sum = Vbae,
					Text = Resources.SummeInVbae
				};
			Children.Add(vbaeSumElement);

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
			// Parses the same resource as the question default, using the current culture; an
			// unparseable resource throws here.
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
			// Both flags are plain bools, so the non-short-circuit & gives the same result as &&.
			// Inside a project with a representative year, the FH table starts disabled.
			if (isInProject & isRepraesentativesJahr)
			{
				// Für den Fall, dass die FH plötzlich nach der Bestätigung eines Repräsentativen Jahres geupdated werden soll
				AuszahlungenFH.IsEnabled = false;
				IsFHEnabled = false;
			}
			else
			{
				IsFHEnabled = true;
			}

			// *********************************************************************
			UserMayDeleteThisElement = true;

			// Must run after every question field is assigned, because it subscribes to each of
			// them.
			SetEventHandler();
			// The item points at the collections returned by AuswahllistenAEG rather than building
			// its own lists.
			AutoCompleteListeMaßnahme = AuswahllistenAEG.PersonalaufwandMaßnahme;
			AutoCompleteListeTaetigkeit = AuswahllistenAEG.PersonalaufwandTätigkeitsschritt;
		}

		#endregion Contructors

		#region SetEventHandler

		/// <summary>
		/// Any property change on the question re-reads Value. Empty or non-numeric text counts as
		/// zero cases, and every change triggers a recalculation.
		/// </summary>
		private void FallzahlQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			int fallzahl;
			if (int.TryParse(fallzahlQuestion.Value, out fallzahl))
			{
				Fallzahl = fallzahl;
			}
			else
			{
				Fallzahl = 0;
			}
			UpdateCalculations();
		}

		/// <summary>
		/// Keeps Koerperschaft in step with the selection, which GetVbaes and the FH getters filter
		/// on.
		/// </summary>
		private void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Koerperschaft = koerperschaftQuestion.Value;
		}

		public event VerwendungsgruppeChangedEventHandler VerwendungsgruppeChangedEvent;

		public delegate void VerwendungsgruppeChangedEventHandler(object sender, VerwendungsgruppeChangedEventArgs e);

		/// <summary>
		/// Copies the delegate to a local before the null check, so a handler removed in between
		/// does not cause a null call.
		/// </summary>
		protected virtual void OnVerwendungsgruppeChanged(VerwendungsgruppeChangedEventArgs e)
		{
			VerwendungsgruppeChangedEventHandler handler = VerwendungsgruppeChangedEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// An unparseable percentage becomes 0, which turns the surcharge into 0 on the following
		/// recalculation.
		/// </summary>
		private void ProzentsatzQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			decimal prozentsatz;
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

		/// <summary>
		/// Recalculates only for a group found in Wertebereichslisten.Verwendungsgruppe. An unknown
		/// group keeps the previous Leistungsstunden and average, but the change event is still
		/// raised.
		/// </summary>
		protected internal void VerwendungsgruppeQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Verwendungsgruppe = verwendungsgruppeQuestion.Answer;
			if (Wertebereichslisten.Verwendungsgruppe.Contains(Verwendungsgruppe))
			{
				CalculateDurchschnittlichenPersonalaufwand();
				UpdateCalculations();
			}

			OnVerwendungsgruppeChanged(new VerwendungsgruppeChangedEventArgs(Verwendungsgruppe));
		}

		/// <summary>
		/// Berechnet den durchschnittlichen Personalaufwand einer AEG abhängig von der eingestellten Verwendungsgruppe.
		/// </summary>
		public void CalculateDurchschnittlichenPersonalaufwand()
		{
			// The index selects matching entries in parallel lists. For example, a group at index
			// 2 takes VerwendungsgruppeLeistungsstunden[2] and VerwendungsgruppeGehalt[2]; with
			// Gehalt 50000 and a factor of 1.02 for Jahr, the average becomes 51000. If the group
			// is not found, nothing changes.
			int verwendungsgruppe = Wertebereichslisten.Verwendungsgruppe.IndexOf(Verwendungsgruppe);
			if (verwendungsgruppe > -1)
			{
				int leistungsstunden = Wertebereichslisten.VerwendungsgruppeLeistungsstunden[verwendungsgruppe];
				decimal gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[verwendungsgruppe];

				Leistungsstunden = leistungsstunden;
				leistungsstundenSumElement.Sum = leistungsstunden;
				DurchschnittlicherPersonalaufwand = gehalt *
				                                    Wertebereichslisten.GetValorisierungsfaktor(Jahr);
				durchschnittlicherPersonalaufwandSumElement.Sum = gehalt *
				                                                  Wertebereichslisten.GetValorisierungsfaktor(Jahr);
			}
		}

		/// <summary>
		/// Empty or non-numeric text counts as zero time per case.
		/// </summary>
		private void ZeitaufwandQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			decimal zeitAufwand;
			if (decimal.TryParse(zeitaufwandQuestion.Value, out zeitAufwand))
			{
				Zeitaufwand = zeitAufwand;
			}
			else
			{
				Zeitaufwand = decimal.Zero;
			}
			UpdateCalculations();
		}

		/// <summary>
		/// Uses Answer rather than Value, unlike the numeric handlers.
		/// </summary>
		private void ZeiteinheitQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Zeiteinheit = zeiteinheitQuestion.Answer;
			UpdateCalculations();
		}

		/// <summary>
		/// Each call adds another subscription, so calling it twice would run every handler twice
		/// per change.
		/// </summary>
		protected internal override void SetEventHandler()
		{
			verwendungsgruppeQuestion.PropertyChanged += VerwendungsgruppeQuestion_PropertyChanged;
			koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
			fallzahlQuestion.PropertyChanged += FallzahlQuestion_PropertyChanged;
			prozentsatzQuestion.PropertyChanged += ProzentsatzQuestion_PropertyChanged;
			zeitaufwandQuestion.PropertyChanged += ZeitaufwandQuestion_PropertyChanged;
			zeiteinheitQuestion.PropertyChanged += ZeiteinheitQuestion_PropertyChanged;
		}

		#endregion SetEventHandler

		#region Check-, Copy- und Update-Consistency

		/// <summary>
		/// Überprüft das enthaltene Questionnaire auf Widersprüche.
		/// </summary>
		public override string CheckConsistency()
		{
			// Runs the base checks only for a filled-in item, but always reports an EH/FH
			// mismatch.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			string consistencyComment = "";
			if (!IsEmpty)
			{
				consistencyComment = base.CheckConsistency();
			}

			decimal sumFH = AuszahlungenFH.GetSum();
			decimal sumEH = PersonalaufwendungenEH + PbbsaAufwendungenEH;
			if (!CheckEHIsEqualToFHSum())
			{
				// Appends one line per mismatch, showing both sums in currency format after the
				// breadcrumb and the item name.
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
			// Exact decimal equality with no tolerance: FH 1000.00 against EH 999.99 returns
			// false.
			decimal sumFH = AuszahlungenFH.GetSum();
			decimal sumEH = PersonalaufwendungenEH + PbbsaAufwendungenEH;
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
			// An empty item passes. Otherwise, amounts other than zero are allowed only in the
			// single row for the item's own Jahr, and that sum must still equal the EH total. An
			// amount in any other year fails.
			if (IsEmpty)
				return true;
			int numberOfItemsWithValue = AuszahlungenFH.Data.Count(item => item.Betrag != 0);
			if (numberOfItemsWithValue > 0)
				if (!(numberOfItemsWithValue == 1 && AuszahlungenFH.Data.First(item => item.Betrag != 0).Jahr == Jahr))
					return false;
			return CheckEHIsEqualToFHSum();
		}

		/// <summary>
		/// Erstellt eine identische KopieCopy des Objektes.
		/// </summary>
		public override AegItemBase DeepCopy(int newYear, int newDauer)
		{
			// Parent must be either the AegJahrBase view model, whose Model is used, or the
			// AegJahrBase model itself; otherwise jahr stays null and the next statement throws.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			AegJahrBase jahr = null;
			var vmparent = Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase;
			if (vmparent == null)
			{
				jahr = Parent as AegJahrBase;
			}
			else
			{
				jahr = vmparent.Model as AegJahrBase;
			}

			// The new item is numbered one past the container's current item count and gets the
			// target year and duration.
			var kopie = new PersonalaufwandFallzahl(jahr.AegItems.Count + 1,
				LaufendesFinanzjahr, newDauer, IsInProject, IsRepraesentativesJahr, newYear);
			kopie.DurchschnittlicherPersonalaufwand = DurchschnittlicherPersonalaufwand;
			((SumElement) kopie.durchschnittlicherPersonalaufwandSumElement).Sum =
				DurchschnittlicherPersonalaufwand;
			kopie.Fallzahl = Fallzahl;
			kopie.fallzahlQuestion.Answer = fallzahlQuestion.Answer;
			kopie.Koerperschaft = Koerperschaft;
			kopie.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
			kopie.Leistungsstunden = Leistungsstunden;
			kopie.leistungsstundenSumElement.Sum = Leistungsstunden;
			kopie.Prozentsatz = Prozentsatz;
			kopie.prozentsatzQuestion.Answer = prozentsatzQuestion.Answer;
			// Lets later surcharge assignments overwrite the copy's FH table; the FH values copied
			// at the end are applied last and take precedence.
			kopie.SetFHManually = false;
			kopie.Verwendungsgruppe = Verwendungsgruppe;
			kopie.verwendungsgruppeQuestion.Answer = verwendungsgruppeQuestion.Answer;
			kopie.Vbae = Vbae;
			kopie.Zeitaufwand = Zeitaufwand;
			kopie.zeitaufwandQuestion.Answer = zeitaufwandQuestion.Answer;
			kopie.Zeiteinheit = Zeiteinheit;
			kopie.zeiteinheitQuestion.Answer = zeiteinheitQuestion.Answer;

			// Matches the exact TextQuestion type, so subclasses are skipped. Each match is copied
			// to the child with the same ID in the copy.
			var textQuestions =
				Children.Where(item => item.GetType() == typeof (TextQuestion)).Cast<TextQuestion>();
			foreach (var textQuestion in textQuestions)
			{
				var fieldID = textQuestion.ID;
				((TextQuestion) kopie.Children.First(item => item.ID == fieldID)).Answer = textQuestion.Answer;
			}

			AuszahlungenFH.CopyValues(kopie.AuszahlungenFH);
			// Enabled only after all values are copied, so the copy's own setters raise
			// notifications from then on.
			kopie.ReadyToRaiseModelPropertyChangedEvent = true;
			return kopie;
		}

		/// <summary>
		/// Liefert die Haushaltswerte eines Items, die im Default-Fall Teil des Finanzierungshaushalt sind, zurück.
		/// </summary>
		public override List<decimal> GetFinanzierungshaushaltDefaultValues()
		{
			// The default FH proposal is a single value, the EH total.
			return new List<decimal> {PersonalaufwendungenEH + PbbsaAufwendungenEH};
		}

		/// <summary>
		/// Liefert den Kosten/Verbindlichkeitspart a eines AEG-Items zurück, wenn dieses Auszahlungen beinhaltet.
		/// </summary>
		public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
		{
			// Reports only outgoing amounts below zero for the requested year and Körperschaft:
			// -500 returns -500, 300 returns 0. First throws if the table has no row for that
			// year.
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
			// This item has no Einzahlungen, so the result is always zero.
			return decimal.Zero;
		}

		/// <summary>
		/// Liefert den Nutzenpart a eines AEG-Items zurück, wenn dieses Auszahlungen beinhaltet.
		/// </summary>
		public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
		{
			// Mirror of GetNegativeAuszahlungenFH: 300 returns 300, -500 returns 0.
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
			// The row for the item's Jahr gets the whole value and every other row is set to zero;
			// if no row matches Jahr, all rows end up zero.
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
			// Three cases. In a representative year inside a project, FH is locked and follows EH.
			// In a representative year outside a project, only the first FH row stays editable.
			// Otherwise, rows are enabled by duration.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			Dauer = dauer;
			if (isRepresentativeYear == YesNoUndefined.Yes)
			{
				IsRepraesentativesJahr = true;
				if (IsInProject)
				{
					AuszahlungenFH.IsEnabled = false;
					SetFHManually = false;
					IsFHEnabled = false;
				}
				else
				{
					AuszahlungenFH.IsEnabled = true;
					IsFHEnabled = true;
					// Assumes the table has at least one row; Data[0] throws on an empty table.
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
					// With dauer 3, rows whose Jahr is below LaufendesFinanzjahr + 3 stay enabled,
					// for example LaufendesFinanzjahr through LaufendesFinanzjahr + 2, and later
					// rows are disabled.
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
		/// Aktualisiert das Item bei einer Änderung des Laufenden Finanzjahres
		/// </summary>
		public override void UpdateCalculations()
		{
			// Skipped while Leistungsstunden is 0, which avoids dividing by zero before a known
			// Verwendungsgruppe is chosen.
			if (Leistungsstunden > 0)
			{
				decimal umrechnungsfaktor = 0;
				// An unit not listed keeps the factor at 0, so every result becomes zero.
				switch (zeiteinheitQuestion.Answer)
				{
					case "Tage":
						umrechnungsfaktor = 8;
						break;
					case "Stunden":
						umrechnungsfaktor = 1;
						break;
					case "Minuten":
						// One sixtieth, converting minutes to hours.
						umrechnungsfaktor = 0.0166666666666666666666666667m;
						break;
				}
				// Example: 30 Minuten gives 0.5 h per case; 1000 cases give 500 h; with 1600
				// Leistungsstunden, Vbae is 0.3125.
				decimal stundenEinzeln = Zeitaufwand * umrechnungsfaktor;
				ZeitInStunden = Math.Round(stundenEinzeln, 2);
				decimal stundenGesamt = stundenEinzeln * Fallzahl;
				var vbae = stundenGesamt / Leistungsstunden;
				Vbae = vbae;
				vbaeSumElement.Sum = vbae;
				// Continuing the example with an average of 60000, this gives 18750.00. It must be
				// assigned before the surcharge, because that setter reads it to build the EH
				// total.
				PersonalaufwendungenEH = Math.Round(DurchschnittlicherPersonalaufwand*Vbae, 2);
				// With Prozentsatz 35, the surcharge is 18750.00 × 0.35 = 6562.50, and its setter
				// then updates the FH table.
				PbbsaAufwendungenEH = Math.Round(PersonalaufwendungenEH*(Prozentsatz/100), 2);
			}
		}

		/// <summary>
		/// Aktualisiert den eigenen Haushalt.
		/// </summary>
		protected override string UpdateHaushalte(int difference)
		{
			// Shifts the FH table by the number of years the current financial year moved; always
			// returns an empty string.
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			//difference entspricht der Änderung des Laufenden Finanzjahres
			AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
			return "";
		}

		public override string UpdateLaufendesFinanzjahr(int newYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
				System.Reflection.MethodInfo.GetCurrentMethod().Name);

			// The same difference is added to Jahr and LaufendesFinanzjahr, so Jahr becomes
			// newYear and the financial year moves with it; newYear one above Jahr shifts both by
			// 1.
			int difference = newYear - Jahr;
			Jahr += difference;
			LaufendesFinanzjahr += difference;
			UpdateHaushalte(difference);
			// The average depends on the Valorisierungsfaktor of Jahr, so it is recomputed for
			// filled-in items before the totals.
			if (!IsEmpty)
			{
				CalculateDurchschnittlichenPersonalaufwand();
			}
			UpdateCalculations();
			return "";
		}

		#endregion Check-, Copy- und Update-Consistency

		#region Sonstiges

		/// <summary>
		/// Returns Vbae only when Koerperschaft is set and equals the argument; otherwise returns
		/// zero.
		/// </summary>
		public decimal GetVbaes(string koerperschaft)
		{
			if (!String.IsNullOrEmpty(this.Koerperschaft))
			{
				if (this.Koerperschaft == koerperschaft)
				{
					return Vbae;
				}
			}
			return decimal.Zero;
		}
		/// <summary>
		/// Also requires a set Verwendungsgruppe equal to the second argument.
		/// </summary>
		public decimal GetVbaes(string koerperschaft, string verwendungsgruppe)
		{
			if (!String.IsNullOrEmpty(this.Koerperschaft) &&
			    !String.IsNullOrEmpty(this.Verwendungsgruppe))
			{
				if (this.Koerperschaft == koerperschaft && this.Verwendungsgruppe == verwendungsgruppe)
				{
					return Vbae;
				}
			}
			return decimal.Zero;
		}

		/// <summary>
		/// Builds a new collection on each call. Its three entries must match the cases in
		/// UpdateCalculations.
		/// </summary>
		public static ObservableCollection<string> GetZeiteinheiten()
		{
			var temp = new List<string>();
			temp.AddRange(new[] {"Tage", "Stunden", "Minuten"});
			return new ObservableCollection<string>(temp);
		}

		#endregion Sonstiges

		#endregion Public methods
	}
}
