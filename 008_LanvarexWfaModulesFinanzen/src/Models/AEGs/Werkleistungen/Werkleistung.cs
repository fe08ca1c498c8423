/*
 * Models one work-service entry with questions for name, description, body, quantity, amount per
 * unit and a calculation note. Quantity times amount per unit gives AufwandEH. AufwandEH is shown
 * in a sum element and, unless SetFHManually is set, written into the AuszahlungenFH table for the
 * entry's own year Jahr. Changes to quantity or amount run UpdateCalculations through
 * PropertyChanged handlers, and the body handler keeps Koerperschaft in step. Consistency checks
 * compare the table's sum with AufwandEH. DeepCopy builds an entry for another year by copying
 * answers and then table values.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen
{
	[Serializable]
	public class Werkleistung : AegItemBase
	{
		#region fields

		/// <summary>
		/// Public backing field of IsFHEnabled; writing it directly raises no change notification.
		/// </summary>
		public bool isFHEnabled;
		private decimal aufwandEH;
        /// <summary>
        /// Payout table with one HaushaltsItem per year, created in the constructor from
        /// LaufendesFinanzjahr; the sum and check methods below read its Data rows by Jahr.
        /// </summary>
        public Haushalt AuszahlungenFH;

        private TextQuestion Bezeichnung;
        private DecimalQuestion betrag_Pro_EinheitQuestion;
        private PositiveIntegerQuestion einheitenQuestion;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        #endregion


		#region ctor

		public Werkleistung(	int number, int laufendesFinanzjahr,
							int dauer, bool isInProject,
							bool isRepraesentativesJahr, int jahr) : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
		{
			ID = "Werkleistung" + number;
			UserFriendlyName = "Werkleistung " + number;

			Bezeichnung = new TextQuestion { ID = "Bezeichnung", IsMandatory = true, MaxLength = 100, Query = Properties.Resources.Bezeichnung };
			Children.Add(Bezeichnung);

			Children.Add(new TextQuestion { ID = "Beschreibung", MaxLength = 200, Query = Properties.Resources.AEG_Werkleistungen_Beschreibung, Rows = 2 });

            // The default "Bund" is assigned before the handler is attached, so Koerperschaft is
            // copied by hand on the next lines.
            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften) { ID = "Oe_Id", IsMandatory = true, Query = Properties.Resources.Koerperschaft };
			Children.Add(koerperschaftQuestion);
			koerperschaftQuestion.Answer = "Bund";
			Koerperschaft = koerperschaftQuestion.Answer;
			koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;

			einheitenQuestion = new PositiveIntegerQuestion(7) { ID = "Einheiten", IsMandatory = true, Query = Properties.Resources.Menge };
			Children.Add(einheitenQuestion);
			einheitenQuestion.PropertyChanged += Einheiten_PropertyChanged;

			betrag_Pro_EinheitQuestion = new DecimalQuestion(11, 2) { ID = "Betrag_Pro_Einheit", IsMandatory = true, Query = Properties.Resources.Aufwand };
			Children.Add(betrag_Pro_EinheitQuestion);
			betrag_Pro_EinheitQuestion.PropertyChanged += Betrag_Pro_Einheit_PropertyChanged;
			Children.Add(new TextQuestion { ID = "Kalkulationserlaeuterung", MaxLength = 200, Query = Properties.Resources.Kalkulationserlaeuterung, Rows = 2 });
			// This element must stay the seventh child (index 6), because the AufwandEH setter
			// writes to Children[6]; reordering the Add calls above breaks that.
			Children.Add(new CurrencySumElement { ID = "AufwendungenImErgebnishaushalt", Sum = AufwandEH, Text = Properties.Resources.AufwendungenImErgebnishaushalt});

			AuszahlungenFH = CreateHaushaltsDataTable(Properties.Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
			Children.Add(AuszahlungenFH);
			// In a representative year inside a project the table is locked, so its values come
			// only from SetFinanzierungshaushalt.
			if (isInProject && isRepraesentativesJahr)
			{
				AuszahlungenFH.IsEnabled = false;
				IsFHEnabled = false;
			}
			else
			{
				IsFHEnabled = true;
			}
            UserMayDeleteThisElement = true;

            AutoCompleteListe = AuswahllistenAEG.WerkleistungenBezeichnung;
		}
		#endregion

		#region properties

		public decimal AufwandEH
		{
			get
			{
				return aufwandEH;
			}

			set
			{
				// Notification, ergebnisEH, the sum element and CalculationResultChanged are
				// updated only on a real change, but the table is rewritten on every assignment
				// unless SetFHManually is true.
				if (aufwandEH != value)
				{
					aufwandEH = value;
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => AufwandEH);
					}
					ergebnisEH = value;
					((CurrencySumElement)Children[6]).Sum = value;
					OnCalculationResultChanged(new Events.CalculationResultChangedEventArgs(value, this));
				}
				if (!SetFHManually)
				{
					SetFinanzierungshaushalt(value);
				}
			}
		}

        public System.Collections.ObjectModel.ObservableCollection<string> AutoCompleteListe { get; set; }

		public bool IsFHEnabled
		{
			get
			{
				return isFHEnabled;
			}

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

		#endregion

		#region methods

		public override string CheckConsistency()
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

			string system = "";

			// Wenn der Einnahmehaushalt komplett leer ist, kann natürlich auch keine inkonsistenz vorliegen
			if (!IsEmpty)
			{
				system = base.CheckConsistency();
			}
            decimal afh = AuszahlungenFH.GetSum();
            decimal ereh = AufwandEH;

			if (!CheckEHIsEqualToFHSum())
			{
				system += GetBreadCrumb() + UserFriendlyName + " > " + string.Format(Properties.Resources.EHUngleichFH, afh.ToString("C"), ereh.ToString("C")) + Environment.NewLine;
			}

			return system;
		}

		public override bool CheckEHIsEqualToFHSum()
		{
			decimal afh = AuszahlungenFH.GetSum();
			decimal ereh = AufwandEH;

			// Exact decimal comparison with no tolerance, so 100.00 and 100.01 count as unequal.
			if (afh != ereh)
			{
				return false;
			}
			return true;
		}

		public override bool CheckFHHasDefaultValues()
		{
			// Outside the empty case, the table counts as default only when no row is nonzero, or
			// exactly one nonzero row lies in Jahr; it must then also match AufwandEH. Example:
			// Jahr 2024 with only 2024 = 500 and AufwandEH 500 gives true, while any nonzero 2025
			// row gives false.
			if (IsEmpty)
			{
				return true;
			}

			int count = AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero);

			if (count == 0)
			{
				// no entries
			}
            else if (count == 1 && AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr == Jahr)
			{
				// only one entry in the year of the aeg-jahr
			}
			else
			{
				return false;
			}
			return CheckEHIsEqualToFHSum();
		}

		public override Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.AegItemBase DeepCopy(int newYear, int newDauer)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

			// Parent may be the year's view model, whose Model is used, or the year model itself;
			// if it is neither, parent stays null and the next statement throws.
			AegJahrBase parent = null;
			var container = Parent as ViewModels.AEGs.AegJahrBase;
			if (container == null)
			{
				parent = Parent as AegJahrBase;
			}
			else
			{
				parent = container.Model as AegJahrBase;
			}

			// The copy is numbered one past the target year's current item count.
			Werkleistung item2 = new Werkleistung	(
														parent.AegItems.Count + 1, LaufendesFinanzjahr, newDauer,
														IsInProject, IsRepraesentativesJahr, newYear
													);

			item2.betrag_Pro_EinheitQuestion.Answer = betrag_Pro_EinheitQuestion.Answer;
			item2.einheitenQuestion.Answer = einheitenQuestion.Answer;
			item2.SetFHManually = false;

			item2.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
			item2.Koerperschaft = Koerperschaft;
			

			// The exact type match copies only plain TextQuestion children (name, description,
			// note), pairing them by ID; subclass questions are left out.
			foreach (TextQuestion item in Children.Where(item => item.GetType() == typeof(TextQuestion)))
			{
				string id = item.ID;
				((TextQuestion)item2.Children.First(element => element.ID == id)).Answer = item.Answer;
			}

			// Table values are copied after the answers so the copy ends with the source's
			// per-year amounts.
			AuszahlungenFH.CopyValues(item2.AuszahlungenFH);

			// Notifications on the copy are switched on only after all values are in place.
			item2.ReadyToRaiseModelPropertyChangedEvent = true;

			return item2;
		}
        
		public override List<decimal> GetFinanzierungshaushaltDefaultValues()
		{
            return new List<decimal> { AufwandEH };
		}

        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
		{
			if (Koerperschaft != koerperschaft)
			{
				return 0;
			}
            // First throws if the table has no row for jahr. Otherwise a negative amount is
            // returned as is: −50 gives −50, 30 gives 0. A different Koerperschaft gives 0.
            decimal betrag = AuszahlungenFH.Data.First(item=>item.Jahr == jahr).Betrag;
			if (betrag < 0)
			{
				return betrag;
			}
			return decimal.Zero;
        }

        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
			// This entry records only payouts, so both payment-in queries return 0.
			return 0;
        }

        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
		{
			if (Koerperschaft != koerperschaft)
			{
				return 0;
			}
            decimal betrag = AuszahlungenFH.Data.First(item=>item.Jahr == jahr).Betrag;
			if (betrag > 0)
			{
				return betrag;
			}
			return decimal.Zero;
		}

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
			return 0;
        }

		public override bool IsEmpty
		{
			get
			{
				// Empty only when all three hold: blank name, zero units and zero amount per unit;
				// description and note are ignored.
				if(string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Bezeichnung").Value))
				{
					if (((PositiveIntegerQuestion)Children.First(question => question.ID == "Einheiten")).Answer == 0)
					{
						if (((DecimalQuestion)Children.First(question => question.ID == "Betrag_Pro_Einheit")).Answer == decimal.Zero)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		public override string Name
		{
			get { return Properties.Resources.Werkleistung; }
		}

		protected internal override void SetEventHandler()
		{
		}

		/// <summary>
		/// Puts the whole value into Jahr and zeroes every other year. Example: Jahr 2024, value
		/// 1000, rows 2024–2026 give 1000, 0, 0. Without a row for Jahr, all rows end at zero.
		/// </summary>
		public override void SetFinanzierungshaushalt(decimal value)
		{
			HaushaltsItem jahresItem = AuszahlungenFH.Data.FirstOrDefault(item => item.Jahr == Jahr);
			if (jahresItem != null)
			{
				jahresItem.Betrag = value;
			}

            foreach (HaushaltsItem item2 in AuszahlungenFH.Data.Where(item => item.Jahr != Jahr))
            {
            	item2.Betrag = decimal.Zero;
            }
		}

		protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

			Dauer = dauer;
			if (isRepresentativeYear == YesNoUndefined.Yes)
			{
				IsRepraesentativesJahr = true;
				// Inside a project the table is locked and automatic filling is forced back on.
				// Outside, only the first row stays editable.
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
				// A row is editable while its year is before LaufendesFinanzjahr + dauer. Example:
				// 2024 + 3 = 2027 enables 2024–2026 and disables 2027.
				foreach (HaushaltsItem item in AuszahlungenFH.Data)
				{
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

		public override void UpdateCalculations()
		{
			// Example: 12 units × 85.50 = 1026.00, which the setter then pushes to the sum element
			// and table.
			AufwandEH = betrag_Pro_EinheitQuestion.Answer * einheitenQuestion.Answer;
		}


		protected override string UpdateHaushalte(int difference)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");

            // Shifts the table's years by difference; no message is produced, hence the empty
            // string.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
			return "";
		}

		#endregion

		void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Reads Value rather than Answer from the selection question.
			Koerperschaft = koerperschaftQuestion.Value;
		}

		void Einheiten_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateCalculations();
		}

		void Betrag_Pro_Einheit_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateCalculations();
		}
	}
}
