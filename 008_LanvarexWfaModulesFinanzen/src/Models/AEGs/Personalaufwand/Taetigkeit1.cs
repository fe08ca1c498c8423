/*
 * Models one activity step of a personnel-cost estimate. The user picks a Verwendungsgruppe and a
 * Körperschaft and enters a case count and the time per case in days, hours and minutes, and the
 * class turns these into full-time equivalents (Vbae) and costs. Each question's PropertyChanged
 * handler parses its value into a property and calls UpdateCalculations. That method derives Vbae
 * from the hours, then PersonalaufwendungenEH from the average personnel cost, then the Pbbsa
 * share from a percentage. Setting the Pbbsa amount writes the combined sum into the current
 * year's AuszahlungenFH row unless SetFHManually is set, and the consistency checks compare that
 * table's sum with the result-budget amounts.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    using Lanvarex.Wfa.Modules.Finanzen.Events;
    using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.Modules.Finanzen.Util;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    [Serializable]
    public class Taetigkeit1 : AegItemBase, ITaetigkeit
    {
        /// <summary>
        /// Payments table in the financial budget, one row per year.
        /// GetPositive/NegativeAuszahlungenFH, SetFinanzierungshaushalt and the consistency checks
        /// all read or write its Data rows.
        /// </summary>
        public Haushalt AuszahlungenFH;

        private decimal durchschnittlicherPersonalaufwand;

        private CurrencySumElement durchschnittlicherPersonalaufwandSumElement;

        private int fallzahl;

        private PositiveIntegerQuestion fallzahlQuestion;
        /// <summary>
        /// Writing this field directly skips the change notification that the IsFHEnabled setter
        /// raises.
        /// </summary>
        public bool isFHEnabled;

        private TextSingularSelectionQuestion koerperschaftQuestion;

        /// <summary>
        /// Stays 0 until a Verwendungsgruppe from the list is chosen, and while it is 0
        /// UpdateCalculations computes nothing, which also avoids dividing by zero.
        /// </summary>
        private int leistungsstunden;

        private SumElement leistungsstundenSumElement;

        private decimal minuten;

        private DecimalQuestion minutenQuestion;

        private decimal pbbsaAufwendungenEH;

        private decimal personalaufwendungenEH;

        /// <summary>
        /// Holds the percentage last taken from the parent Leistung. It is used as the fallback
        /// rate when there is no such parent.
        /// </summary>
        private decimal prozentsatz;

        private decimal stunden;

        private DecimalQuestion stundenQuestion;

        private decimal tage;

        private DecimalQuestion tageQuestion;

        private string verwendungsgruppe;

        private VerwendungsgruppeQuestion verwendungsgruppeQuestion;

        /// <summary>
        /// Full-time equivalents derived in UpdateCalculations from the time per case, the case
        /// count and Leistungsstunden.
        /// </summary>
        private decimal vbae;

        private SumElement vbaeSumElement;

        public delegate void VerwendungsgruppeChangedEventHandler(object sender, VerwendungsgruppeChangedEventArgs e);

        public event VerwendungsgruppeChangedEventHandler VerwendungsgruppeChangedEvent;

        public Taetigkeit1(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            this.ID = "Taetigkeit" + number;
            this.UserFriendlyName = "Tätigkeit " + number;

            // The constructor's add order fixes the Children indices: this element is 0 and the
            // Pbbsa element is 13, which the EH setters address by index. Inserting or moving a
            // child here shifts those targets.
            this.Children.Add(new TextQuestion { ID = "Taetigkeitsschritt", MaxLength = 50, Query = Resources.Taetigkeitsschritt });

            this.verwendungsgruppeQuestion = new VerwendungsgruppeQuestion { ID = "Verwendungsgruppe", Query = Resources.Verwendungsgruppe };
            this.verwendungsgruppeQuestion.PossibleAnswers = Wertebereichslisten.VerwendungsgruppeCopy;
            this.Children.Add(this.verwendungsgruppeQuestion);

            // At this point Leistungsstunden is still its default 0. The real value arrives when a
            // Verwendungsgruppe is selected.
            this.leistungsstundenSumElement = new SumElement { ID = "Leistungsstunden", Sum = this.Leistungsstunden, Text = Resources.Leistungsstunden };
            this.Children.Add(this.leistungsstundenSumElement);

            this.durchschnittlicherPersonalaufwandSumElement = new CurrencySumElement { ID = "DurchschnittlicherPersonalaufwand", Sum = this.DurchschnittlicherPersonalaufwand, Text = Resources.DurchschnittlicherPersonalaufwand };
            this.Children.Add(this.durchschnittlicherPersonalaufwandSumElement);

            this.koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften) { ID = "Oe_Id", IsMandatory = true, Query = Resources.Koerperschaft };
            this.Children.Add(this.koerperschaftQuestion);
            // Körperschaft starts as "Bund" and is mirrored into Koerperschaft. A new activity
            // therefore already counts toward that body in GetVbaes and the FH getters.
            this.koerperschaftQuestion.Answer = "Bund"; // Defaults to Bund
            this.Koerperschaft = this.koerperschaftQuestion.Answer;

            this.Children.Add(new TextQuestion { ID = "durchfuehrende_OE", MaxLength = 50, Query = Resources.DurchfuehrendeOrganisationseinheit });

            // The case count and the three time questions start out marked inconsistent.
            // SetZeitaufwandConsistency clears the flag on the time questions once any of them is
            // non-zero.
            this.fallzahlQuestion = new PositiveIntegerQuestion(7) { ID = "Einheiten", IsConsistent = false, Query = Resources.Fallzahl };
            this.Children.Add(this.fallzahlQuestion);

            this.tageQuestion = new DecimalQuestion(9, 2) { ErrorText = "Die Werte für Tage, Stunden und Minuten dürfen nicht alle Null sein.", ID = "Zeitaufwand_Tage", IsConsistent = false, Query = Resources.Zeitaufwand_Tage };
            this.Children.Add(this.tageQuestion);

            this.stundenQuestion = new DecimalQuestion(11, 2) { ErrorText = "Die Werte für Tage, Stunden und Minuten dürfen nicht alle Null sein.", ID = "Zeitaufwand_Stunden", IsConsistent = false, Query = Resources.Zeitaufwand_Stunden };
            this.Children.Add(this.stundenQuestion);

            this.minutenQuestion = new DecimalQuestion(11, 2) { ErrorText = "Die Werte für Tage, Stunden und Minuten dürfen nicht alle Null sein.", ID = "Zeitaufwand_Minuten", IsConsistent = false, Query = Resources.Zeitaufwand_Minuten };
            this.Children.Add(this.minutenQuestion);
            
            this.vbaeSumElement = new SumElement { ID = "Vbae", Sum = this.Vbae, Text = Resources.SummeInVbae };
            this.Children.Add(this.vbaeSumElement);

            this.Children.Add(new TextQuestion { ID = "Kalkulationserlaeuterung", MaxLength = 200, Query = Resources.Erlaeuterung, Rows = 2 });
            this.Children.Add(new CurrencySumElement { ID = "PersonalaufwendungenImErgebnishaushalt", Sum = this.PersonalaufwendungenEH, Text = Resources.AufwendungenImErgebnishaushalt });
            this.Children.Add(new CurrencySumElement { ID = "PbbsaImErgebnishaushalt", Sum = this.PbbsaAufwendungenEH, Text = Resources.PBBSA });

            // Added last, so the table sits after both EH sum elements in Children.
            this.AuszahlungenFH = this.CreateHaushaltsDataTable(Resources.AuszahlungenImFH, this.LaufendesFinanzjahr, this.IsInProject);
            this.Children.Add(this.AuszahlungenFH);

            // In a representative year inside a project, the payments table is locked and marked
            // disabled. UpdateAegItem applies the same rule when the year status changes later.
            if (isInProject && isRepraesentativesJahr)
            {
                this.AuszahlungenFH.IsEnabled = false;       
                this.IsFHEnabled = false;
            }
            else
            {
                this.IsFHEnabled = true;
            }

            this.UserMayDeleteThisElement = true;
            // Subscriptions are made only after every question exists. From then on, each answer
            // change drives the recalculation chain.
            this.SetEventHandler();
        }

        public decimal DurchschnittlicherPersonalaufwand
        {
            get
            {
                return this.durchschnittlicherPersonalaufwand;
            }

            set
            {
                if (this.durchschnittlicherPersonalaufwand != value)
                {
                    this.durchschnittlicherPersonalaufwand = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.DurchschnittlicherPersonalaufwand);
                    }
                }
            }
        }

        public int Fallzahl
        {
            get
            {
                return this.fallzahl;
            }

            set
            {
                if (this.fallzahl != value)
                {
                    this.fallzahl = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Fallzahl);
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

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.IsFHEnabled);
                    }
                }
            }
        }

        public int Leistungsstunden
        {
            get
            {
                return this.leistungsstunden;
            }

            set
            {
                if (this.leistungsstunden != value)
                {
                    this.leistungsstunden = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Leistungsstunden);
                    }
                }
            }
        }

        public decimal Minuten
        {
            get
            {
                return this.minuten;
            }

            set
            {
                if (this.minuten != value)
                {
                    this.minuten = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Minuten);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one goes on to update the FH table, ergebnisEH, the sum
        /// element and the CalculationResultChanged event on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public decimal PbbsaAufwendungenEH
        {
            get
            {
                return this.pbbsaAufwendungenEH;
            }

            set
            {
                if (this.pbbsaAufwendungenEH != value)
                {
                    this.pbbsaAufwendungenEH = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.PbbsaAufwendungenEH);
                    }
                }

                // Unless the user edits the FH table by hand, the whole EH total (Pbbsa plus
                // personnel cost) goes into the current year's row. Because UpdateCalculations
                // sets PersonalaufwendungenEH first, this sum already uses the fresh personnel
                // cost.
                if (!this.SetFHManually)
                {
                    this.SetFinanzierungshaushalt(value + this.PersonalaufwendungenEH);
                }

                this.ergebnisEH = this.PersonalaufwendungenEH + value;
                ((SumElement)this.Children[13]).Sum = value;
                this.OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
            }
        }

        /// <summary>
        /// Changing this value does not touch the FH table. The FH row is only rewritten when
        /// PbbsaAufwendungenEH is assigned afterwards, as UpdateCalculations does.
        /// </summary>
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

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.PersonalaufwendungenEH);
                    }

                    this.ergebnisEH = this.PbbsaAufwendungenEH + value;
                    ((SumElement)this.Children[12]).Sum = value;
                    this.OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// No PropertyChanged is raised for this value. It is only stored, for use as a fallback in
        /// UpdateCalculations.
        /// </summary>
        public decimal Prozentsatz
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
                }
            }
        }

        public decimal Stunden
        {
            get
            {
                return this.stunden;
            }

            set
            {
                if (this.stunden != value)
                {
                    this.stunden = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Stunden);
                    }
                }
            }
        }

        public decimal Tage
        {
            get
            {
                return this.tage;
            }

            set
            {
                if (this.tage != value)
                {
                    this.tage = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Tage);
                    }
                }
            }
        }

        public string Verwendungsgruppe
        {
            get
            {
                return this.verwendungsgruppe;
            }

            set
            {
                if (this.verwendungsgruppe != value)
                {
                    this.verwendungsgruppe = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Verwendungsgruppe);
                    }
                }
            }
        }

        public decimal Vbae
        {
            get
            {
                return this.vbae;
            }

            set
            {
                if (this.vbae != value)
                {
                    this.vbae = value;

                    if (((ModelBase)this).ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => this.Vbae);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the base inconsistency report one line for this activity when the FH sum differs
        /// from the EH total. The line carries the breadcrumb path and both amounts, formatted as
        /// currency in the current culture.
        /// </summary>
        public override string CheckConsistency()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var nonConsistentElements = base.CheckConsistency();
            var fhSum = this.AuszahlungenFH.GetSum();
            var ehSum = this.PersonalaufwendungenEH + this.PbbsaAufwendungenEH;

            if (!this.CheckEHIsEqualToFHSum())
            {
                nonConsistentElements += base.GetBreadCrumb() + this.UserFriendlyName + " > " + string.Format(Resources.EHUngleichFH, fhSum.ToString("C"), ehSum.ToString("C")) + Environment.NewLine;
            }

            return nonConsistentElements;
        }

        /// <summary>
        /// Exact decimal comparison. For example, FH rows of 500 and 287.50 match an EH total of
        /// 787.50, but a difference of 0.01 already fails.
        /// </summary>
        public override bool CheckEHIsEqualToFHSum()
        {
            var fhSum = this.AuszahlungenFH.GetSum();

            var ehSum = this.PersonalaufwendungenEH + this.PbbsaAufwendungenEH;

            if (fhSum != ehSum)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when exactly one FH row is non-zero, that row belongs to Jahr, and the sums
        /// match. This is the shape SetFinanzierungshaushalt produces. An all-zero table fails the
        /// count test before First is reached, so First cannot throw here.
        /// </summary>
        public override bool CheckFHHasDefaultValues()
        {
            if (this.AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero) != 1 || !(this.AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr == this.Jahr))
            {
                return false;
            }

            return this.CheckEHIsEqualToFHSum();
        }

        /// <summary>
        /// Builds a fresh activity for newYear and newDauer and copies the question answers and
        /// their derived properties into it. Each question answer and each backing property is set,
        /// so the copy does not depend on handlers recomputing them.
        /// </summary>
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var result = new Taetigkeit1(this.Number, this.LaufendesFinanzjahr, newDauer, this.IsInProject, this.IsRepraesentativesJahr, newYear);

            result.DurchschnittlicherPersonalaufwand = this.DurchschnittlicherPersonalaufwand;
            result.durchschnittlicherPersonalaufwandSumElement.Sum = this.DurchschnittlicherPersonalaufwand;
            result.fallzahlQuestion.Answer = this.fallzahlQuestion.Answer;
            result.Fallzahl = this.Fallzahl;
            result.Leistungsstunden = this.Leistungsstunden;
            result.leistungsstundenSumElement.Sum = this.Leistungsstunden;
            result.minutenQuestion.Answer = this.minutenQuestion.Answer;
            result.Minuten = this.Minuten;
            result.stundenQuestion.Answer = this.stundenQuestion.Answer;
            result.Stunden = this.Stunden;
            result.tageQuestion.Answer = this.tageQuestion.Answer;
            result.Tage = this.Tage;
            result.verwendungsgruppeQuestion.Answer = this.verwendungsgruppeQuestion.Answer;
            result.Verwendungsgruppe = this.Verwendungsgruppe;
            result.Vbae = this.Vbae;
            result.Prozentsatz = this.Prozentsatz;
            result.SetFHManually = this.SetFHManually;
            result.koerperschaftQuestion.Answer = this.koerperschaftQuestion.Answer;
            result.Koerperschaft = this.Koerperschaft;

            // Matches on the exact type TextQuestion, which covers the three free-text children.
            // Each is found in the copy by ID, and First throws if the copy lacks that ID.
            foreach (var haushaltsItem in this.Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                var textQuestionId = ((TextQuestion)haushaltsItem).ID;

                var textQuestion = (TextQuestion)result.Children.First(item => item.ID == textQuestionId);
                textQuestion.Answer = ((TextQuestion)haushaltsItem).Answer;
            }

            // The FH rows are copied after SetFHManually. The copy then keeps the source's amounts
            // rather than values recomputed for the new year.
            this.AuszahlungenFH.CopyValues(result.AuszahlungenFH);
            // The flag is switched on only after all values are in place. From here on, the copy's
            // setters raise PropertyChanged.
            result.ReadyToRaiseModelPropertyChangedEvent = true;
            return result;
        }

        /// <summary>
        /// One suggested FH value: the full EH total, matching what SetFinanzierungshaushalt writes
        /// into the current year.
        /// </summary>
        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            return new List<decimal> { this.PersonalaufwendungenEH + this.PbbsaAufwendungenEH };
        }

        /// <summary>
        /// Returns the year's FH amount only when this activity belongs to the given Körperschaft
        /// and the amount is below zero. Otherwise it returns 0. For a matching body, First throws
        /// if no row exists for jahr.
        /// </summary>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (this.Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }

            var haushaltsItem = this.AuszahlungenFH.Data.First(item => item.Jahr == jahr);
            var val = haushaltsItem.Betrag;

            if (val < decimal.Zero)
            {
                return val;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// This activity has only outgoing payments, so both Einzahlungen getters always return 0.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Mirror of GetNegativeAuszahlungenFH. An amount of 787.50 is returned, while -50 or 0
        /// yields 0.
        /// </summary>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (this.Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }

            var haushaltsItem = this.AuszahlungenFH.Data.First(item => item.Jahr == jahr);
            var val = haushaltsItem.Betrag;

            if (val > decimal.Zero)
            {
                return val;
            }

            return decimal.Zero;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// An empty or null own Körperschaft never matches, so even an empty argument returns 0 in
        /// that case.
        /// </summary>
        public decimal GetVbaes(string koerperschaft)
        {
            if (!string.IsNullOrEmpty(this.Koerperschaft) && (this.Koerperschaft == koerperschaft))
            {
                return this.Vbae;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Counts Vbae only when both the Körperschaft and the Verwendungsgruppe are set and equal
        /// the arguments. This allows totals to be grouped per body and per group.
        /// </summary>
        public decimal GetVbaes(string koerperschaft, string verwendungsgruppe)
        {
            if (!string.IsNullOrEmpty(this.Koerperschaft) && !string.IsNullOrEmpty(this.Verwendungsgruppe) && (this.Koerperschaft == koerperschaft) && (this.Verwendungsgruppe == verwendungsgruppe))
            {
                return this.Vbae;
            }

            return decimal.Zero;
        }

        public override bool IsEmpty { get { return true; } }
        public override string Name { get { return string.Format(Resources.Taetigkeit, this.Number, "1"); } }

        /// <summary>
        /// Each question's PropertyChanged parses its value into the matching property, and the
        /// time and count handlers then rerun UpdateCalculations.
        /// </summary>
        protected internal override void SetEventHandler()
        {
            this.verwendungsgruppeQuestion.PropertyChanged += this.VerwendungsgruppeQuestion_PropertyChanged;
            this.koerperschaftQuestion.PropertyChanged += this.KoerperschaftQuestion_PropertyChanged;
            this.fallzahlQuestion.PropertyChanged += this.FallzahlQuestion_PropertyChanged;
            this.tageQuestion.PropertyChanged += this.TageQuestion_PropertyChanged;
            this.stundenQuestion.PropertyChanged += this.StundenQuestion_PropertyChanged;
            this.stundenQuestion.PropertyChanged += this.StundenQuestion_PropertyChanged;
            this.minutenQuestion.PropertyChanged += this.MinutenQuestion_PropertyChanged;
        }

        /// <summary>
        /// Puts the whole value into the row for Jahr and zeroes every other row. If no row exists
        /// for Jahr, only the zeroing happens and the value is lost.
        /// </summary>
        public override void SetFinanzierungshaushalt(decimal value)
        {
            var haushaltsItem = this.AuszahlungenFH.Data.FirstOrDefault(item => item.Jahr == this.Jahr);

            if (haushaltsItem != null)
            {
                haushaltsItem.Betrag = value;
            }

            foreach (var item in this.AuszahlungenFH.Data.Where(item => item.Jahr != this.Jahr))
            {
                item.Betrag = decimal.Zero;
            }
        }

        /// <summary>
        /// Sets which FH rows can be edited. In a project's representative year, the table is
        /// locked and manual FH entry is reset. In a representative year outside a project, only
        /// the first row stays editable. Otherwise, rows before LaufendesFinanzjahr + dauer are
        /// editable.
        /// </summary>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            this.Dauer = dauer;

            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                this.IsRepraesentativesJahr = true;

                if (this.IsInProject)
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

                    for (var i = 1; i < this.AuszahlungenFH.Data.Count; i++)
                    {
                        this.AuszahlungenFH.Data[i].IsEnabled = false;
                    }
                }
            }
            else
            {
                this.IsRepraesentativesJahr = false;
                this.AuszahlungenFH.IsEnabled = true;
                this.IsFHEnabled = true;

                // Example: with LaufendesFinanzjahr L and dauer 3, rows L, L+1 and L+2 are enabled
                // and rows from L+3 on are disabled.
                foreach (var item in this.AuszahlungenFH.Data)
                {
                    if (this.LaufendesFinanzjahr + dauer > item.Jahr)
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
        /// Shifts the years of the FH rows by the given difference. No error text is produced, so
        /// the result is always empty.
        /// </summary>
        protected override string UpdateHaushalte(int difference)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            this.AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);

            return string.Empty;
        }

        /// <summary>
        /// Moves Jahr and LaufendesFinanzjahr by the same delta: with Jahr J and newYear J+2, both
        /// grow by 2. The average cost is then recomputed because the valorisation factor depends
        /// on Jahr, and costs are recalculated from it.
        /// </summary>
        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var difference = newYear - this.Jahr;
            this.Jahr += difference;
            this.LaufendesFinanzjahr += difference;
            this.UpdateHaushalte(difference);
            // CalculateDurchschnittlichenPersonalaufwand needs a group that is in the list, since
            // an index of -1 would fail the table lookups.
            if (Wertebereichslisten.Verwendungsgruppe.Contains(this.Verwendungsgruppe))
            {
                this.CalculateDurchschnittlichenPersonalaufwand();
            }

            this.UpdateCalculations();

            return string.Empty;
        }

        /// <summary>
        /// Text that does not parse as an int, such as an empty answer, yields a case count of 0.
        /// The recalculation then gives Vbae 0 and zero costs.
        /// </summary>
        private void FallzahlQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int fallzahl;
            if (int.TryParse(this.fallzahlQuestion.Value, out fallzahl))
            {
                this.Fallzahl = fallzahl;
            }
            else
            {
                this.Fallzahl = 0;
            }

            this.UpdateCalculations();
        }

        /// <summary>
        /// Only updates Koerperschaft. Costs do not depend on it, so nothing is recalculated, but
        /// the GetVbaes and FH getters filter by it.
        /// </summary>
        private void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Koerperschaft = this.koerperschaftQuestion.Value;
        }

        private void MinutenQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal minuten;
            if (decimal.TryParse(this.minutenQuestion.Value, out minuten))
            {
                this.Minuten = minuten;
            }
            else
            {
                this.Minuten = decimal.Zero;
            }

            this.UpdateCalculations();
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnVerwendungsgruppeChanged(VerwendungsgruppeChangedEventArgs e)
        {
            var handler = this.VerwendungsgruppeChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void StundenQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal stunden;
            if (decimal.TryParse(this.stundenQuestion.Value, out stunden))
            {
                this.Stunden = stunden;
            }
            else
            {
                this.Stunden = decimal.Zero;
            }

            this.UpdateCalculations();
        }

        private void TageQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal tage;
            if (decimal.TryParse(this.tageQuestion.Value, out tage))
            {
                this.Tage = tage;
            }
            else
            {
                this.Tage = decimal.Zero;
            }

            this.UpdateCalculations();
        }

        /// <summary>
        /// Stores the answer and, only for a group in the list, loads its hours and average cost
        /// and recalculates. Subscribers are notified in every case, even for an unknown group.
        /// </summary>
        protected internal void VerwendungsgruppeQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Verwendungsgruppe = this.verwendungsgruppeQuestion.Answer;

            if (Wertebereichslisten.Verwendungsgruppe.Contains(this.Verwendungsgruppe))
            {
                this.CalculateDurchschnittlichenPersonalaufwand();
                this.UpdateCalculations();
            }

            this.OnVerwendungsgruppeChanged(new VerwendungsgruppeChangedEventArgs(this.Verwendungsgruppe));
        }

        /// <summary>
        /// Verwendungsgruppe, VerwendungsgruppeLeistungsstunden and VerwendungsgruppeGehalt are
        /// read as parallel lists by index. With a Gehalt of 50000 and a factor of 1.02 for Jahr,
        /// the average cost becomes 51000. Both the property and its sum element receive the same
        /// product.
        /// </summary>
        private void CalculateDurchschnittlichenPersonalaufwand()
        {
            var index = Wertebereichslisten.Verwendungsgruppe.IndexOf(this.Verwendungsgruppe);
            var leistungsstunden = Wertebereichslisten.VerwendungsgruppeLeistungsstunden[index];
            var gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[index];
            this.Leistungsstunden = leistungsstunden;
            this.leistungsstundenSumElement.Sum = leistungsstunden;

            this.DurchschnittlicherPersonalaufwand = gehalt * Wertebereichslisten.GetValorisierungsfaktor(this.Jahr);
            ((SumElement)this.durchschnittlicherPersonalaufwandSumElement).Sum = gehalt * Wertebereichslisten.GetValorisierungsfaktor(this.Jahr);
        }

        /// <summary>
        /// The three time inputs are consistent together as soon as any one of them is non-zero,
        /// and all are flagged when all three are zero. For example, 0 days, 0 hours and 30 minutes
        /// passes.
        /// </summary>
        private void SetZeitaufwandConsistency()
        {
            if (!((this.Tage == decimal.Zero) && (this.Stunden == decimal.Zero)) || (this.Minuten != decimal.Zero))
            {
                this.minutenQuestion.IsConsistent = true;
                this.stundenQuestion.IsConsistent = true;
                this.tageQuestion.IsConsistent = true;
            }
            else
            {
                this.minutenQuestion.IsConsistent = false;
                this.stundenQuestion.IsConsistent = false;
                this.tageQuestion.IsConsistent = false;
            }
        }

        /// <summary>
        /// Example: 1 day, 2 hours, 30 minutes and 10 cases give (8 + 2 + 0.5) × 10 = 105 hours.
        /// With 1600 Leistungsstunden, Vbae is 0.065625. An average cost of 60000 gives 3937.50,
        /// and a rate of 20 percent gives a Pbbsa share of 787.50.
        /// </summary>
        public override void UpdateCalculations()
        {
            if (this.Leistungsstunden > 0)
            {
                // A day counts as 8 hours and minutes are converted to hours before the sum is
                // multiplied by the case count.
                var zuSchaetzendeArbeitszeit = ((this.Tage * new decimal(8) + this.Stunden + (this.Minuten / new decimal(60))) * this.Fallzahl);
                var vbaeErmittelt = zuSchaetzendeArbeitszeit / this.Leistungsstunden;
                this.Vbae = vbaeErmittelt;
                this.vbaeSumElement.Sum = vbaeErmittelt;

                // The parent's Prozentsatz is used when the parent is a Leistung and is then
                // stored locally. Without such a parent, the last stored rate applies.
                var aeg = this.Parent as Leistung;
                this.PersonalaufwendungenEH = Math.Round(this.DurchschnittlicherPersonalaufwand * this.Vbae, 2);

                if (aeg != null)
                {
                    this.PbbsaAufwendungenEH = Math.Round(this.PersonalaufwendungenEH * (aeg.Prozentsatz / new decimal(100)), 2);
                    this.Prozentsatz = aeg.Prozentsatz;
                }
                else
                {
                    this.PbbsaAufwendungenEH = Math.Round(this.PersonalaufwendungenEH * (this.Prozentsatz / new decimal(100)), 2);
                }
            }

            // Runs even when Leistungsstunden is 0, so the time inputs are flagged before a group
            // is chosen.
            this.SetZeitaufwandConsistency();
        }
    }
}
