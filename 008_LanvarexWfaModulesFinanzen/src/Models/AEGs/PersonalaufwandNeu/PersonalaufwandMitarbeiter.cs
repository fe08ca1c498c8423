/*
 * Models one staff-cost entry: a headcount, a cost per person and a percentage, which together
 * give the staff costs and a percentage surcharge for the results budget (EH). It also keeps a
 * year-by-year payouts table (FH) that is meant to add up to the same total. Each input is a
 * question in Children, and its PropertyChanged handler parses the text into a backing property
 * and then calls UpdateCalculations. The calculated values are written to display elements and to
 * the current-year FH row, and CalculationResultChanged is raised. The constructor must add every
 * child before SetEventHandler runs, because the handlers and properties look children up by ID.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu
{
    [Serializable]
    public class PersonalaufwandMitarbeiter : PersonalaufwandItem
    {
        #region private members
        private int anzahl;
        private PositiveIntegerQuestion anzahlQuestion;
        /// <summary>
        /// Year-by-year payouts table. Unless SetFHManually is set, the row for Jahr follows the EH
        /// total and all other rows are set to zero.
        /// </summary>
        public Haushalt AuszahlungenFH;
        private decimal aufwand;
        private DecimalQuestion aufwandQuestion;
        public bool isFHEnabled;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        private TextQuestion MaßnahmeLeistungQuestion;
        /// <summary>
        /// Calculated results, not user input: only UpdateCalculations writes them, through the
        /// properties below.
        /// </summary>
        private decimal pbbsaAufwendungenEH;
        private decimal personalaufwendungenEH;
        private decimal prozentsatz;
        private DecimalQuestion prozentsatzQuestion;
        #endregion private members

        #region properties
        /// <summary>
        /// Counts as empty only while all four inputs are untouched: blank measure text, count 0,
        /// cost 0 and percentage exactly 35. Any other percentage makes the item non-empty.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                if (String.IsNullOrWhiteSpace(Children.First(question => question.ID == "MassnahmeLeistung").Value) &&
                    ((PositiveIntegerQuestion)Children.First(question => question.ID == "Anzahl")).Answer == 0 &&
                    ((DecimalQuestion)Children.First(question => question.ID == "Aufwand")).Answer == decimal.Zero &&
                    ((DecimalQuestion)Children.First(question => question.ID == "Prozentsatz")).Answer == 35)
                    return true;
                else
                    return false;
            }
        }

        public override string Name
        {
            get
            {
                return String.Format(Resources.PersonalaufwandMitarbeiterN, Number);
            }
        }

        /// <summary>
        /// Staff-cost items contribute nothing to this figure.
        /// </summary>
        public override decimal Vbaes => decimal.Zero;

        public override decimal Prozentsatz
        {
            get
            {
                return this.prozentsatz;
            }
            set
            {
                if (this.prozentsatz != value)
                {
                    this.prozentsatz = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => Prozentsatz);
                    }
                }
            }
        }
        /// <summary>
        /// Return a string that can be compared with another PersonalaufwandMitarbeiter.
        /// compareString =  MassnahmeLeistung + Oe_Id + Jahr + Prozentsatz
        /// This string is mainly used to determine, which PersonalaufwandMitarbeiter can be sum up with the sum function.
        /// </summary>
        public override string CompareString
        {
            // Example: measure "Schulung", Körperschaft "Bund", Jahr 2024 and Prozentsatz 35 give
            // "SchulungBund 202435", because each part is appended as text after the first string.
            // Single throws if an ID is missing or appears more than once.
            get
            {
                return Children.Single(c => c.ID == "MassnahmeLeistung").Value + Children.Single(c => c.ID == "Oe_Id").Value + " " + Jahr+Prozentsatz;
            }
        }

        public int Anzahl
        {
            get
            {
                return this.anzahl;
            }
            set
            {
                if (this.anzahl != value)
                {
                    this.anzahl = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => Anzahl);
                    }
                }
            }
        }
        public ObservableCollection<string> AutoCompleteListe { get; set; }

        public decimal Aufwand
        {
            get
            {
                return this.aufwand;
            }
            set
            {
                if (this.aufwand != value)
                {
                    this.aufwand = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => Aufwand);
                    }
                }
            }
        }

        public bool IsFHEnabled
        {
            get
            {
                return this.isFHEnabled;
            }
            set
            {
                if (this.isFHEnabled != value)
                {
                    this.isFHEnabled = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => IsFHEnabled);
                    }
                }
            }
        }

        public decimal PbbsaAufwendungenEH
        {
            get
            {
                return this.pbbsaAufwendungenEH;
            }
            // Unlike the other setters, the steps after the change check run on every assignment.
            // That way each recalculation pushes the EH total into the FH table and raises
            // CalculationResultChanged, even when the value did not change.
            set
            {
                if (this.pbbsaAufwendungenEH != value)
                {
                    this.pbbsaAufwendungenEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => PbbsaAufwendungenEH);
                    }
                }
                if (!SetFHManually)
                    SetFinanzierungshaushalt(value + PersonalaufwendungenEH);
                // PersonalaufwendungenEH has already been updated by UpdateCalculations at this
                // point, so ergebnisEH ends up as the correct total.
                this.ergebnisEH = PersonalaufwendungenEH + value;
                ((CurrencySumElement)Children.First(item => item.ID == "PbbsaImErgebnishaushalt")).Sum = value;
                OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
            }
        }

        public decimal PersonalaufwendungenEH
        {
            get
            {
                return this.personalaufwendungenEH;
            }
            set
            {
                if (this.personalaufwendungenEH != value)
                {
                    this.personalaufwendungenEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => PersonalaufwendungenEH);
                    }
                    // This uses the previous surcharge. The total is only complete after
                    // UpdateCalculations also assigns PbbsaAufwendungenEH.
                    this.ergebnisEH = PbbsaAufwendungenEH + value;
                    ((CurrencySumElement)Children.First(item => item.ID == "PersonalaufwendungenImErgebnishaushalt")).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }
        #endregion

        #region construtors

        public PersonalaufwandMitarbeiter(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            // Item IDs and names include the number, so each item in a year can be told apart.
            ID = "PersonalaufwandMitarbeiter" + number;
            UserFriendlyName = "PersonalaufwandMitarbeiter " + number;

            MaßnahmeLeistungQuestion = new TextQuestion { ID = "MassnahmeLeistung", MaxLength = 100, Query = Resources.MassnahmeLeistung };
            Children.Add(MaßnahmeLeistungQuestion);
            if (MaßnahmeLeistungQuestion.Answer != "")
                AuswahllistenAEG.PersonalaufwandMaßnahme.Add(MaßnahmeLeistungQuestion.Answer);

            this.koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
            { ID = "Oe_Id", IsMandatory = true, Query = Resources.Koerperschaft };
            Children.Add(this.koerperschaftQuestion);
            // The handler is not subscribed until SetEventHandler runs at the end of the
            // constructor. For that reason the default "Bund" is copied into Koerperschaft by
            // hand.
            this.koerperschaftQuestion.Answer = "Bund";
            Koerperschaft = this.koerperschaftQuestion.Answer;

            Children.Add(new TextQuestion { ID = "Bezeichnung", MaxLength = 100, Query = Resources.Bezeichnung });

            this.anzahlQuestion = new PositiveIntegerQuestion(7)
            { ID = "Anzahl", Query = Resources.AnzahlBetroffeneMitarbeiter };
            Children.Add(this.anzahlQuestion);

            this.aufwandQuestion = new DecimalQuestion(13, 2)
            { ID = "Aufwand", Query = Resources.AufwandMitarbeiter };
            Children.Add(this.aufwandQuestion);

            Children.Add(new CurrencySumElement
            {
                ID = "PersonalaufwendungenImErgebnishaushalt",
                Sum = this.PersonalaufwendungenEH,
                Text = Resources.AufwendungenImErgebnishaushalt
            });

            this.prozentsatzQuestion = new DecimalQuestion(5, 2)
            {
                ID = "Prozentsatz",
                Query = Resources.Prozentsatz,
                DefaultValue = Decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue)
            };
            Children.Add(this.prozentsatzQuestion);
            // The backing value is set directly from the same resource default, so calculations
            // work before the user changes the percentage.
            this.Prozentsatz = Decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue);

            Children.Add(new CurrencySumElement
            {
                ID = "PbbsaImErgebnishaushalt",
                Sum = this.PbbsaAufwendungenEH,
                Text = Resources.PBBSA
            });

            AuszahlungenFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(AuszahlungenFH);

            // For a representative year inside a project, the FH table is locked, so it can only
            // follow the EH total.
            if (isInProject && isRepraesentativesJahr)
            {
                AuszahlungenFH.IsEnabled = false;
                this.IsFHEnabled = false;
            }
            else
            {
                this.IsFHEnabled = true;
            }
            UserMayDeleteThisElement = true;
            // Subscribing last means none of the default assignments above trigger recalculation.
            SetEventHandler();
            // The item uses the same collection object as AuswahllistenAEG, so suggestions added
            // there show up here.
            AutoCompleteListe = AuswahllistenAEG.PersonalaufwandMaßnahme;
        }



        #endregion

        private void AnzahlQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int result;
            // Empty or non-numeric input counts as zero, so the calculation always gets a number.
            if (Int32.TryParse(this.anzahlQuestion.Value, out result))
            {
                this.Anzahl = result;
            }
            else
            {
                this.Anzahl = 0;
            }

            UpdateCalculations();
        }

        private void AufwandQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal result;
            if (decimal.TryParse(this.aufwandQuestion.Value, out result))
            {
                this.Aufwand = result;
            }
            else
            {
                this.Aufwand = decimal.Zero;
            }

            UpdateCalculations();
        }

        private void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Koerperschaft = this.koerperschaftQuestion.Value;
        }

        private void ProzentsatzQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal result;
            if (decimal.TryParse(this.prozentsatzQuestion.Value, out result))
            {
                this.Prozentsatz = result;
            }
            else
            {
                // Unparsable input gives 0 percent, not the resource default. That leaves a
                // surcharge of zero.
                this.Prozentsatz = decimal.Zero;
            }

            UpdateCalculations();
        }

        /// <summary>
        /// Check, if the current instance of PersonalaufwandMitarbeiter is still consistent
        /// </summary>
        /// <returns>containts inconsistency messages at each new line, if an inconsistency occurs</returns>
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            string ret = "";

            // The base checks are skipped for an untouched item. The EH/FH comparison below still
            // runs, so an empty item with FH values is still reported.
            if (!IsEmpty)
            {
                ret = base.CheckConsistency();
            }

            decimal fhSum = AuszahlungenFH.GetSum();
            decimal ehSum = PersonalaufwendungenEH + PbbsaAufwendungenEH;
            // Each problem is added as one line, prefixed with the breadcrumb and name, and both
            // amounts are formatted as currency.
            if (!CheckEHIsEqualToFHSum())
                ret += GetBreadCrumb() + UserFriendlyName + " > " + String.Format(Resources.EHUngleichFH,
                    fhSum.ToString("C"), ehSum.ToString("C")) + Environment.NewLine;
            return ret;
        }

        public override bool CheckEHIsEqualToFHSum()
        {
            decimal fhSum = AuszahlungenFH.GetSum();
            decimal ehSum = PersonalaufwendungenEH + PbbsaAufwendungenEH;
            // The check is exact, with no rounding tolerance. A table holding 150000 against an EH
            // total of 150000.01 fails.
            if (fhSum != ehSum)
                return false;
            else
                return true;
        }

        /// <summary>
        /// checks if in this object only the current year has values in contained FH object.
        /// If the values of the FH-object are at another year than the current year it returns false
        /// </summary>
        public override bool CheckFHHasDefaultValues()
        {
            if (IsEmpty)
                return true;

            // Fails if two or more rows are non-zero, or if the only non-zero row is not Jahr. If
            // every row is zero, the result comes down to whether the EH total is zero.
            if (AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero) > 1 ||
                (AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero) == 1 &&
                AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr != this.Jahr))
                return false;
            return CheckEHIsEqualToFHSum();
        }

        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            AegJahrBase aeg = null;

            // The parent can be either the model or its view model. In the second case, the model
            // is taken from the view model. The count of its items decides the new item's number.
            if (!(Parent is ViewModels.AEGs.AegJahrBase))
                aeg = Parent as AegJahrBase;
            else
                aeg = ((ViewModels.AEGs.AegJahrBase)Parent).Model as AegJahrBase;

            PersonalaufwandMitarbeiter newItem = new PersonalaufwandMitarbeiter(aeg.AegItems.Count + 1, LaufendesFinanzjahr, newDauer,
                IsInProject, IsRepraesentativesJahr, newYear);
            // Both the question answer and the backing property are copied. The parsed values
            // therefore match even if setting Answer does not go through the handlers.
            newItem.anzahlQuestion.Answer = anzahlQuestion.Answer;
            newItem.Anzahl = Anzahl;
            newItem.aufwandQuestion.Answer = aufwandQuestion.Answer;
            newItem.Aufwand = Aufwand;
            newItem.Koerperschaft = Koerperschaft;
            newItem.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
            newItem.Prozentsatz = Prozentsatz;
            newItem.prozentsatzQuestion.Answer = prozentsatzQuestion.Answer;

            // The copy starts with its FH table following EH. CopyValues then overwrites the rows
            // with this item's values.
            newItem.SetFHManually = false;

            string id;
            // The exact type match copies only plain text questions, such as the measure and the
            // description. The Körperschaft selection was copied above.
            foreach (var question in Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                id = ((ModelBase)question).ID;
                ((TextQuestion)newItem.Children.First(item => item.ID == id)).Answer =
                    ((TextQuestion)question).Answer;

            }

            AuszahlungenFH.CopyValues(newItem.AuszahlungenFH);
            // Enabled last, so the copying above raised no model property-changed events on the
            // new item.
            newItem.ReadyToRaiseModelPropertyChangedEvent = true;

            return newItem;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            // One default value: the full EH total, meant for the current-year row.
            return new List<decimal> { PersonalaufwendungenEH + PbbsaAufwendungenEH };
        }

        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            // Only counts for the requested Körperschaft. First throws if the table has no row for
            // the requested year.
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;
            decimal item = AuszahlungenFH.Data.First(i => i.Jahr == jahr).Betrag;
            if (item < decimal.Zero)
                return item;
            else
                return decimal.Zero;
        }

        /// <summary>
        /// This item records only payouts, so deposits are always zero.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return Decimal.Zero;
        }

        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            // Mirror of GetNegativeAuszahlungenFH: only a positive amount in the requested year is
            // returned. A zero or negative amount gives zero.
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;
            decimal item = AuszahlungenFH.Data.First(i => i.Jahr == jahr).Betrag;
            if (item > decimal.Zero)
                return item;
            else
                return decimal.Zero;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return Decimal.Zero;
        }

        protected internal override void SetEventHandler()
        {
            this.koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
            this.prozentsatzQuestion.PropertyChanged += ProzentsatzQuestion_PropertyChanged;
            this.anzahlQuestion.PropertyChanged += AnzahlQuestion_PropertyChanged;
            this.aufwandQuestion.PropertyChanged += AufwandQuestion_PropertyChanged;
        }

        public override void SetFinanzierungshaushalt(decimal value)
        {
            HaushaltsItem item;

            // If no row matches Jahr, the value is dropped. The other rows are still cleared.
            item = AuszahlungenFH.Data.FirstOrDefault(item1 => item1.Jahr == this.Jahr);
            if (item != null)
                item.Betrag = value;

            foreach (var item1 in AuszahlungenFH.Data.Where(item1 => item1.Jahr != this.Jahr))
            {
                item1.Betrag = Decimal.Zero;
            }
        }

        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            Dauer = dauer;
            // Representative year in a project: the table is locked and follows EH. Representative
            // year outside a project: only the first row can be edited.
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;
                if (IsInProject)
                {
                    this.AuszahlungenFH.IsEnabled = false;
                    this.SetFHManually = false;
                    this.IsFHEnabled = false;
                }
                else
                {
                    this.AuszahlungenFH.IsEnabled = true;
                    this.IsFHEnabled = true;
                    this.AuszahlungenFH.Data[0].IsEnabled = true;
                    for (int i = 1; i < AuszahlungenFH.Data.Count; i++)
                        AuszahlungenFH.Data[i].IsEnabled = false;
                }
            }
            else
            {
                IsRepraesentativesJahr = false;
                this.AuszahlungenFH.IsEnabled = true;
                this.IsFHEnabled = true;
                foreach (var haushaltsItem in AuszahlungenFH.Data)
                {
                    // Rows inside the duration stay editable. Example: LaufendesFinanzjahr 2024
                    // and dauer 3 enable 2024 to 2026 and disable 2027.
                    if (LaufendesFinanzjahr + dauer > haushaltsItem.Jahr)
                        haushaltsItem.IsEnabled = true;
                    else
                        haushaltsItem.IsEnabled = false;
                }
            }
        }

        public override void UpdateCalculations()
        {
            // Example: 3 staff at 50000 give 150000. At 35 percent the surcharge is 150000 × 0.35
            // = 52500, so the EH total is 202500. The staff costs must be assigned first, because
            // the surcharge reads them.
            PersonalaufwendungenEH = Anzahl * Aufwand;
            PbbsaAufwendungenEH = PersonalaufwendungenEH * (Prozentsatz / 100);
        }

        protected override String UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            // The table is shifted by the year difference and is not rebuilt.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            // The shift is measured from Jahr. Example: Jahr 2024 and newYear 2025 give diff 1,
            // which moves Jahr, LaufendesFinanzjahr and the FH table forward by one year.
            int diff = newYear - Jahr;
            this.Jahr += diff;
            this.LaufendesFinanzjahr += diff;

            UpdateHaushalte(diff);
            // Recalculating after the shift writes the EH total into the row for the new Jahr,
            // unless FH values are set by hand.
            UpdateCalculations();
            return "";
        }
    }
}
