/*
 * Models one investment line item: the purchase and optional sale of a quantity of assets, with
 * the resulting depreciation and postings across three multi-year budget tables. Question answers
 * flow through PropertyChanged handlers into typed properties, and each handler then calls
 * UpdateCalculations. That method recomputes, in a fixed order, the purchase cost, the sale price,
 * the book value, the disposal result, the Ergebnishaushalt rows and the Vermoegenshaushalt rows.
 * AfaPerYear carries the per-year depreciation from the Ergebnishaushalt pass to the
 * Vermoegenshaushalt pass and to GetAufwendungen. The Finanzierungshaushalt is filled by the date
 * and amount setters unless SetFHManually is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using System.Windows;
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen
{
    /// <summary>
    /// Each instance owns its question children, four read-only sum displays and three
    /// DoppelHaushalt tables, all added to Children in the constructor. A date equal to
    /// default(DateTime) means "not entered" everywhere in this class. It switches off purchase or
    /// sale handling in every calculation.
    /// </summary>
    public class Investition : AegItemBase
    {
        private decimal abgangsergebnis;
        private CurrencySumElement abgangsergebnisSumElement;
        /// <summary>
        /// Maps a budget year to the depreciation amount booked in that year.
        /// UpdateErgebnishaushalt writes it, and UpdateVermoegenshaushalt and GetAufwendungen read
        /// it. UpdateLaufendesFinanzjahr replaces it with an empty dictionary, so readers must run
        /// after a fresh Ergebnishaushalt pass.
        /// </summary>
        protected internal Dictionary<int, decimal> AfaPerYear;
        private DateTime anschaffungsdatum;
        private DateQuestion anschaffungsdatumQuestion;
        private decimal anschaffungskosten;
        private CurrencySumElement anschaffungskostenSumElement;
        private decimal anschaffungskostenProEinheit;
        private DecimalQuestion anschaffungskostenProEinheitQuestion;
        private string anschaffungstyp;
        private AnschaffungstypQuestion anschaffungstypQuestion;
        private decimal buchwert;
        private CurrencySumElement buchwertSumElement;
        public DoppelHaushalt Ergebnishaushalt;
        public DoppelHaushalt Finanzierungshaushalt;
        /// <summary>
        /// Holds the Ergebnishaushalt, Finanzierungshaushalt and Vermoegenshaushalt tables, in that
        /// order, so that UpdateAegItem can set column enablement on all three in one loop.
        /// </summary>
        private List<DoppelHaushalt> Haushalte;
        /// <summary>
        /// Backing field of IsFHEnabled. Writing it directly skips the change notification that the
        /// property raises.
        /// </summary>
        public bool isFHEnabled;
        /// <summary>
        /// Stays false while the constructor runs, so that question events raised during setup do
        /// not reach UpdateCalculations before all tables exist.
        /// </summary>
        private bool isInitialized;
        private bool _isSaleEnabled;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        private int menge;
        private PositiveIntegerQuestion mengeQuestion;
        private int nutzungsjahre;
        private PositiveIntegerQuestion nutzungsdauerQuestion;
        private DateTime verkaufsdatum;
        private DateQuestion verkaufsdatumQuestion;
        private decimal verkaufspreis;
        private CurrencySumElement verkaufspreisSumElement;
        private decimal verkaufspreisProEinheit;
        private DecimalQuestion verkaufspreisProEinheitQuestion;
        public DoppelHaushalt Vermoegenshaushalt;

        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            string result = "";

            // An item the user never filled in skips the base checks and reports an empty message,
            // meaning no consistency problems.
            if (!IsEmpty)
            {
                result = base.CheckConsistency();
            }
            
            return result;
        }

        /// <summary>
        /// For this item type the check reports agreement without comparing any amounts.
        /// </summary>
        public override bool CheckEHIsEqualToFHSum()
        {
            bool result = true;
            return result;
        }

        /// <summary>
        ///     Returns <c>true</c>, if table still holds its default values, <c>false</c> otherwise
        /// </summary>
        /// <returns></returns>
        public override bool CheckFHHasDefaultValues()
        {
            // Each year stays 0 when no non-zero entry is found. A set purchase date then fails
            // the comparison below, because no real year equals 0.
            int anschaffungYear = 0;
            int verkaufYear = 0;

            if (IsEmpty)
            {
                return true;
            }

            // Get year for Anschaffung
            DoppelHaushaltsItem doppelItem = Finanzierungshaushalt.Data.FirstOrDefault(item => item.VerringerungsBetrag != decimal.Zero);

            // Only the first non-zero outflow is taken here. The count check below rejects tables
            // that have more than one.
            if (doppelItem != null)
                anschaffungYear = doppelItem.Jahr;

            // Get year for Verkauf
            doppelItem = Finanzierungshaushalt.Data.FirstOrDefault(item => item.ErhoehungsBetrag != decimal.Zero);

            if (doppelItem != null)
                verkaufYear = doppelItem.Jahr;

            // Example: a purchase dated 5 March 2024 for 12,000 counts as default only if 2024 is
            // the sole year with a non-zero VerringerungsBetrag and that amount is exactly 12,000.
            // When no purchase date is set, this check is skipped entirely.
            if (Anschaffungsdatum != default(DateTime))
            {
                if (Anschaffungsdatum.Year != anschaffungYear || Finanzierungshaushalt.Data.Count(item => item.VerringerungsBetrag != decimal.Zero) != 1 ||
                    Finanzierungshaushalt.Data.First(item => item.VerringerungsBetrag != decimal.Zero).VerringerungsBetrag != Anschaffungskosten)
                {
                    // Value has been changed, return false
                    return false;
                }
            }

            // The sale side is checked in the same way against the ErhoehungsBetrag row, the
            // Verkaufsdatum year and Verkaufspreis.
            if (Verkaufsdatum != default(DateTime))
            {
                if (Verkaufsdatum.Year != verkaufYear || Finanzierungshaushalt.Data.Count(item => item.ErhoehungsBetrag != decimal.Zero) != 1 ||
                    Finanzierungshaushalt.Data.First(item => item.ErhoehungsBetrag != decimal.Zero).ErhoehungsBetrag != Verkaufspreis)

                {
                    // Value has been changed, return false
                    return false;
                }
            }

            return true;
        }

        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // No copy is made: the caller gets this same instance back, and newYear and newDauer
            // are not applied. Changes to the result therefore change this item.
            return this;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            // Returns the amounts that SetFinanzierungshaushalt writes, in the order purchase
            // outflow, then sale inflow.
            return new List<decimal>()
                       {
                           Anschaffungskosten,
                           Verkaufspreis
                       };
        }

        /// <summary>
        /// Returns the negative part of the outflow (VerringerungsBetrag) for one year, or 0 when
        /// the value is positive or the Koerperschaft differs. First throws
        /// InvalidOperationException if the table has no entry for the year, so jahr must lie
        /// within the table's columns.
        /// </summary>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0.0M;

            var item = Finanzierungshaushalt.Data.First(item1 => item1.Jahr == jahr);

            decimal result = item.VerringerungsBetrag;

            if (result < (decimal)0.0)
            {
                return result;
            }
            else
            {
                return 0.0M;
            }
        }

        /// <summary>
        /// Returns the inflow (ErhoehungsBetrag) of the year when it is negative, or 0 otherwise.
        /// It has the same Koerperschaft filter and the same requirement that the year exist.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0.0M;

            var item = Finanzierungshaushalt.Data.First(item1 => item1.Jahr == jahr);

            decimal result = item.ErhoehungsBetrag;

            if (result < (decimal)0.0)
            {
                return result;
            }
            else
            {
                return 0.0M;
            }
        }

        /// <summary>
        /// Positive counterpart of GetNegativeAuszahlungenFH. An outflow of 12,000 returns 12,000,
        /// and an outflow of -500 returns 0. Summing the positive and negative variants gives back
        /// the raw cell value.
        /// </summary>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0.0M;

            var item = Finanzierungshaushalt.Data.First(item1 => item1.Jahr == jahr);

            decimal result = item.VerringerungsBetrag;

            if (result > (decimal)0.0)
            {
                return result;
            }
            else
            {
                return 0.0M;
            }
        }

        /// <summary>
        /// Returns the inflow of the year when it is positive, for example a recorded sale proceed,
        /// or 0 otherwise.
        /// </summary>
        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0.0M;

            var item = Finanzierungshaushalt.Data.First(item1 => item1.Jahr == jahr);

            decimal result = item.ErhoehungsBetrag;

            if (result > (decimal)0.0)
            {
                return result;
            }
            else
            {
                return 0.0M;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                // Empty means every input still holds its initial state. That is: no Bezeichnung,
                // 0 units, a purchase date equal to today's date (the question's default is
                // DateTime.Now), no purchase price, an unset sale date, and no sale price. Each
                // child is looked up by ID, so First throws if any of these questions is missing
                // from Children.
                return string.IsNullOrWhiteSpace(((TextQuestion)Children.First(question => question.ID == "Bezeichnung")).Value) &&
                    ((PositiveIntegerQuestion)Children.First(question => question.ID == "Einheiten")).Answer == 0 &&
                    ((DateQuestion)Children.First(question => question.ID == "Kaufdatum")).Answer.ToShortDateString() == DateTime.Now.ToShortDateString() &&
                    (((DecimalQuestion)Children.First(question => question.ID == "Kauf_Betrag_Pro_Einheit")).Answer) == decimal.Zero &&
                    ((DateQuestion)Children.First(question => question.ID == "Verkaufdatum")).Answer.ToShortDateString() == new DateTime().ToShortDateString() &&
                    (((DecimalQuestion)Children.First(question => question.ID == "Verkauf_Betrag_Pro_Einheit")).Answer) == decimal.Zero;
            }
        }

        public override string Name
        {
            get { return Properties.Resources.Investition; }
        }

        protected internal override void SetEventHandler()
        {
        }

        /// <summary>
        /// The passed value is not used. The sale price goes into the sale year and the purchase
        /// cost into the purchase year, each through the setter that also clears all other years.
        /// </summary>
        public override void SetFinanzierungshaushalt(decimal value)
        {
            SetFinanzierungshaushaltErhoehungsbetrag(Verkaufspreis);

            SetFinanzierungshaushaltVerringerungsbetrag(Anschaffungskosten);
        }

        public void SetFinanzierungshaushaltErhoehungsbetrag(decimal erhoehungsbetrag)
        {
            // Returns without effect while the table does not exist yet, for example when a setter
            // runs before the constructor has created the Finanzierungshaushalt.
            if (Finanzierungshaushalt == null)
            {
                return;
            }

            // With no sale date, the year is 1. No column matches it, so the loop below leaves
            // every year's inflow at zero.
            var item = Finanzierungshaushalt.Data.FirstOrDefault(item1 => item1.Jahr == Verkaufsdatum.Year);

            if (item != null)
                item.ErhoehungsBetrag = erhoehungsbetrag;

            // Keeps a single inflow in the table. Any amount left in a previous sale year is
            // cleared when the sale date moves.
            foreach (var doppeItem in Finanzierungshaushalt.Data.Where(item2 => item2.Jahr != Verkaufsdatum.Year))
            {
                doppeItem.ErhoehungsBetrag = decimal.Zero;
            }
        }

        /// <summary>
        /// Writes the purchase cost as the outflow of the purchase year and zeros the outflow of
        /// every other year. This is the shape that CheckFHHasDefaultValues tests for.
        /// </summary>
        public void SetFinanzierungshaushaltVerringerungsbetrag(decimal verringerungsbetrag)
        {
            if (Finanzierungshaushalt == null)
            {
                return;
            }

            var item = Finanzierungshaushalt.Data.FirstOrDefault(item1 => item1.Jahr == Anschaffungsdatum.Year);

            if (item != null)
                item.VerringerungsBetrag = verringerungsbetrag;

            foreach (var doppeItem in Finanzierungshaushalt.Data.Where(item2 => item2.Jahr != Anschaffungsdatum.Year ))
            {
                doppeItem.VerringerungsBetrag = decimal.Zero;
            }
        }

        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            // Use functions because change of value of the properties may trigger events

            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // A column is enabled when LaufendesFinanzjahr + dauer > Jahr. For example, with 2024
            // and dauer 3, the years 2024 to 2026 are enabled and 2027 onward are disabled. The
            // calculation loops stop at the first disabled year.
            Dauer = dauer;

            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;

                // Enable horizon columns if dauer not equals 0
                if (IsInProject)
                {
                    // Applies only to items in a project's representative year. The
                    // Finanzierungshaushalt is then locked, and manual FH entry is switched off so
                    // the setters write it automatically again.
                    foreach (var doppelItem in Haushalte)
                    {
                        foreach (var item in doppelItem.Data)
                        {
                            // Enable horizon columns if dauer not equals 0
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

                    // Disable Finanzierungshaushalt
                    Finanzierungshaushalt.IsEnabled = false;

                    // Flag for manually setting FH
                    SetFHManually = false;
                    IsFHEnabled = false;
                }
                else
                {
                }
            }
            else
            {
                IsRepraesentativesJahr = false;

                // Outside the representative year, the same column window is applied, but the
                // Finanzierungshaushalt stays editable.
                foreach (var doppelItem in Haushalte)
                {
                    foreach (var item in doppelItem.Data)
                    {
                        // Enable horizon columns within the duration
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

                Finanzierungshaushalt.IsEnabled = true;
                IsFHEnabled = true;
            }
        }

        protected override string UpdateHaushalte(int difference)
        {
            // Shifts the year columns of all three tables by the same number of years, so the
            // tables stay aligned with each other.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            Ergebnishaushalt.UpdateLaufendesFinanzjahr(difference);
            Vermoegenshaushalt.UpdateLaufendesFinanzjahr(difference);
            Finanzierungshaushalt.UpdateLaufendesFinanzjahr(difference);

            return "";
        }

        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            // Use functions because change of value of the properties may trigger events

            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Example: moving from 2024 to 2026 gives a difference of 2, and Jahr is shifted by
            // the same 2 years.
            int difference = newYear - LaufendesFinanzjahr;

            Jahr += difference;

            LaufendesFinanzjahr = newYear;

            // Cached depreciation refers to the old year columns, so it is dropped here.
            // GetAufwendungen needs a new UpdateCalculations run before it can find any year.
            AfaPerYear = new Dictionary<int, decimal>();

            UpdateHaushalte(difference);

            return "";
        }
        #region Properties

        public decimal Abgangsergebnis
        {
            get { return abgangsergebnis; }
            set
            {
                // Unlike the four setters that drive the Finanzierungshaushalt, the plain setters
                // return early on an unchanged value and raise PropertyChanged only once the base
                // class allows it.
                if (abgangsergebnis == value) return;

                abgangsergebnis = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Abgangsergebnis);
            }
        }

        public DateTime Anschaffungsdatum
        {
            get { return anschaffungsdatum; }
            set
            {
                if (anschaffungsdatum != value)
                {
                    anschaffungsdatum = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Anschaffungsdatum);
                }

                // This runs even when the date is unchanged, so assigning the same date re-syncs
                // the Finanzierungshaushalt. It is skipped while SetFHManually is set or no date
                // is entered.
                if (!SetFHManually && Anschaffungsdatum != default(DateTime))
                {
                    SetFinanzierungshaushaltVerringerungsbetrag(Anschaffungskosten);
                }
            }
        }

        public decimal Anschaffungskosten
        {
            get { return anschaffungskosten; }
            set
            {
                if (anschaffungskosten != value)
                {
                    anschaffungskosten = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Anschaffungskosten);
                }

                // The new cost is written into the purchase year of the Finanzierungshaushalt.
                // This needs Anschaffungsdatum to be set first; otherwise the table is left alone.
                if (!SetFHManually && Anschaffungsdatum != default(DateTime))
                {
                    SetFinanzierungshaushaltVerringerungsbetrag(value);
                }
            }
        }

        public decimal AnschaffungskostenProEinheit
        {
            get { return anschaffungskostenProEinheit; }
            set
            {
                if (anschaffungskostenProEinheit == value) return;

                anschaffungskostenProEinheit = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => AnschaffungskostenProEinheit);
            }
        }

        public string Anschaffungstyp
        {
            get { return anschaffungstyp; }
            set
            {
                if (anschaffungstyp == value) return;

                anschaffungstyp = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Anschaffungstyp);
            }
        }

        public decimal Buchwert
        {
            get { return buchwert; }
            set
            {
                if (buchwert == value) return;

                buchwert = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Buchwert);
            }
        }

        public bool IsFHEnabled
        {
            get { return isFHEnabled; }
            set
            {
                if (isFHEnabled == value) return;

                isFHEnabled = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => IsFHEnabled);
            }
        }
        
        public bool IsSaleEnabled
        {
            get { return _isSaleEnabled;}
            set 
            {
                if (_isSaleEnabled == value) return;
                _isSaleEnabled = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => IsSaleEnabled);
            }
        }

        public int Menge
        {
            get { return menge; }
            set
            {
                if (menge == value) return;

                menge = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Menge);
            }
        }

        public int Nutzungsjahre
        {
            get { return nutzungsjahre; }
            set
            {
                if (nutzungsjahre == value) return;

                nutzungsjahre = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => Nutzungsjahre);
            }
        }

        public DateTime Verkaufsdatum
        {
            get { return verkaufsdatum; }
            set
            {
                if (verkaufsdatum != value)
                {
                    verkaufsdatum = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Verkaufsdatum);
                }

                // Re-syncs the sale-year inflow on every assignment of a set date, in the same way
                // as Anschaffungsdatum.
                if (!SetFHManually && Verkaufsdatum != default(DateTime))
                {
                    SetFinanzierungshaushaltErhoehungsbetrag(Verkaufspreis);
                }
            }
        }

        public decimal Verkaufspreis
        {
            get { return verkaufspreis; }
            set
            {
                if (verkaufspreis != value)
                {
                    verkaufspreis = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Verkaufspreis);
                }

                // The sale price reaches the Finanzierungshaushalt only when a sale date exists.
                // UpdateVerkaufspreis sets it to 0 when there is none.
                if (!SetFHManually && Verkaufsdatum != default(DateTime))
                {
                    SetFinanzierungshaushaltErhoehungsbetrag(value);
                }
            }
        }

        public decimal VerkaufspreisProEinheit
        {
            get { return verkaufspreisProEinheit; }
            set
            {
                if (verkaufspreisProEinheit == value) return;

                verkaufspreisProEinheit = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => VerkaufspreisProEinheit);
            }
        }

        #endregion Properties
        #region Constructors and Destructors

        public Investition(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr)
        {
            // The collections are created before any question exists, because question events can
            // fire while the children are being built.
            AfaPerYear = new Dictionary<int, decimal>();

            Haushalte = new List<DoppelHaushalt>();

            isInitialized = false;

            // ID and display name both carry the item number. For example, number 3 gives
            // "Investition3" and "Investition 3".
            ID = "Investition" + number;
            UserFriendlyName = "Investition " + number;

            #region Create Questions ...
            Children.Add(new TextQuestion
                         {
                             ID = "Bezeichnung",
                             IsMandatory = true,
                             MaxLength = 100,
                             Query = Properties.Resources.Bezeichnung
                         });

            // Its handler derives Nutzungsjahre from the chosen type and controls whether the
            // useful-life question can be edited.
            anschaffungstypQuestion = new AnschaffungstypQuestion(
                Wertebereichslisten.GetAnschaffungstypen)
            {
                ID = "AnschTyp_Id",
                IsMandatory = true,
                Query = Properties.Resources.Anlagentyp
            };

            anschaffungstypQuestion.PropertyChanged += AnschaffungstypQuestion_PropertyChanged;

            Children.Add(anschaffungstypQuestion);

            Children.Add(new TextQuestion
                         {
                             ID = "Beschreibung",
                             MaxLength = 200,
                             Query = Properties.Resources.ErlaeuterungAnschaffungVerkauf,
                             Rows = 2
                         });

            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
            {
                ID = "Oe_Id",
                IsMandatory = true,
                Query = Properties.Resources.Koerperschaft
            };

            Children.Add(koerperschaftQuestion);

            // The default body is set before the handler is attached, so the value is copied into
            // Koerperschaft by hand. All per-Koerperschaft getters compare against it.
            koerperschaftQuestion.Answer = "Bund";

            this.Koerperschaft = koerperschaftQuestion.Answer;

            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;

            // Allows at most 7 digits. The handler turns unparsable text into 0 units.
            mengeQuestion = new PositiveIntegerQuestion( 7 )
            {
                ID = "Einheiten",
                IsMandatory = true,
                Query = Properties.Resources.Menge
            };
            mengeQuestion.PropertyChanged += MengeQuestion_PropertyChanged;
            Children.Add(mengeQuestion);

            // The default is the current date, which IsEmpty treats as unchanged input.
            anschaffungsdatumQuestion = new DateQuestion
            {
                ID = "Kaufdatum",
                DefaultValue = DateTime.Now,
                IsMandatory = true,
                Query = Properties.Resources.Anschaffungsdatum,
            };

            anschaffungsdatumQuestion.PropertyChanged += AnschaffungsdatumQuestion_PropertyChanged;

            Children.Add(anschaffungsdatumQuestion);

            // The default is default(DateTime), which the whole class reads as "no sale".
            verkaufsdatumQuestion = new DateQuestion
            {
                ID = "Verkaufdatum",
                DefaultValue = default(DateTime),
                Query = Properties.Resources.Verkaufsdatum,
            };

            verkaufsdatumQuestion.PropertyChanged += VerkaufsdatumQuestion_PropertyChanged;

            Children.Add(verkaufsdatumQuestion);

            anschaffungskostenProEinheitQuestion = new DecimalQuestion(11, 2)
            {
                ID = "Kauf_Betrag_Pro_Einheit",
                IsConsistent = false,
                IsMandatory = true,
                Query = Properties.Resources.AnschaffungskostenProEinheit
            };

            anschaffungskostenProEinheitQuestion.PropertyChanged += AnschaffungskostenProEinheitQuestion_PropertyChanged;

            Children.Add(anschaffungskostenProEinheitQuestion);

            verkaufspreisProEinheitQuestion = new DecimalQuestion(11, 2)
            {
                ID = "Verkauf_Betrag_Pro_Einheit",
                Query = Properties.Resources.VerkaufspreisProEinheit
            };

            verkaufspreisProEinheitQuestion.PropertyChanged += VerkaufspreisProEinheitQuestion_PropertyChanged;

            Children.Add(verkaufspreisProEinheitQuestion);
            #endregion Create Questions ...

            #region Create Sum Elements ...

            anschaffungskostenSumElement = new CurrencySumElement
            {
                ID = "Anschaffungskosten",
                Sum = Anschaffungskosten,
                Text = Properties.Resources.UrspruenglicheAnschaffungskosten
            };

            Children.Add(anschaffungskostenSumElement);

            verkaufspreisSumElement = new CurrencySumElement
            {
                ID = "Verkaufspreis",
                Sum = Verkaufspreis,
                Text = Properties.Resources.Verkaufspreis
            };

            Children.Add(verkaufspreisSumElement);

            // Starts read-only. The type handler enables it only for types whose list entry is -1,
            // meaning the user must supply the life.
            nutzungsdauerQuestion = new PositiveIntegerQuestion(3)
            {
                ID = "Nutzungsjahre",
                Query = Properties.Resources.NutzungsdauerInJahren
            };
            nutzungsdauerQuestion.IsEnabled = false;
            nutzungsdauerQuestion.PropertyChanged += NutzungsdauerQuestion_PropertyChanged;
            Children.Add(nutzungsdauerQuestion);

            // These sum elements only display values; the Update methods copy the computed numbers
            // into their Sum.
            buchwertSumElement = new CurrencySumElement
            {
                ID = "Buchwert",
                Sum = Buchwert,
                Text = Properties.Resources.BuchwertStichtagVerkauf
            };

            Children.Add(buchwertSumElement);

            abgangsergebnisSumElement = new CurrencySumElement
            {
                ID = "Abgangsergebnis",
                Sum = Abgangsergebnis,
                Text = Properties.Resources.Abgangsergebnis
            };

            Children.Add(abgangsergebnisSumElement);

            #endregion Create Sum Elements ...

            Children.Add(new TextQuestion
                        {
                            ID = "Kalkulationserlaeuterung",
                            MaxLength = 200,
                            Query = Properties.Resources.Kalkulationserlaeuterung,
                            Rows = 2
                        });

            // The Ergebnishaushalt receives depreciation as VerringerungsBetrag and disposal gains
            // in ErhoehungsBetrag.
            Ergebnishaushalt = CreateDoppelHaushaltsDataTable(
                Properties.Resources.AuswirkungenImErgebnishaushalt,
                LaufendesFinanzjahr,
                IsInProject,
                Properties.Resources.ErtraegeAusOpV,
                Properties.Resources.betrSachaufwand);

            Ergebnishaushalt.PropertyChanged += Ergebnishaushalt_PropertyChanged;
            Children.Add(Ergebnishaushalt);
            Haushalte.Add(Ergebnishaushalt);

            // The final true marks this as the Finanzierungshaushalt, which passes false as the
            // last InitializeData argument.
            Finanzierungshaushalt = CreateDoppelHaushaltsDataTable(
                Properties.Resources.AuswirkungenImFinanzierungshaushalt,
                LaufendesFinanzjahr,
                IsInProject,
                Properties.Resources.Einzahlungen,
                Properties.Resources.Auszahlungen,
                true);

            Finanzierungshaushalt.PropertyChanged += Finanzierungshaushalt_PropertyChanged;
            Children.Add(Finanzierungshaushalt);
            Haushalte.Add(Finanzierungshaushalt);

            // The Finanzierungshaushalt starts locked when the item is created for a project's
            // representative year, matching what UpdateAegItem does later.
            if (isInProject & isRepraesentativesJahr)
            {
                Finanzierungshaushalt.IsEnabled = false;
                IsFHEnabled = false;
            }
            else
            {
                IsFHEnabled = true;
            }

            // The Vermoegenshaushalt receives the acquisition or book value as ErhoehungsBetrag
            // and negated depreciation as VerringerungsBetrag.
            Vermoegenshaushalt = CreateDoppelHaushaltsDataTable(
                Properties.Resources.VeraenderungImVermoegenshaushalt,
                this.laufendesFinanzjahr,
                IsInProject,
                Properties.Resources.AnschaffungsOderBuchwert,
                Properties.Resources.Afa);

            Vermoegenshaushalt.PropertyChanged += Vermoegenshaushalt_PropertyChanged;

            Children.Add(Vermoegenshaushalt);
            Haushalte.Add(Vermoegenshaushalt);

            UserMayDeleteThisElement = true;
            // Calculations are enabled only now, after all three tables exist. Later question
            // changes recalculate everything.
            isInitialized = true;
        }

        #endregion Constructors and Destructors
        #region Eventhandling

        private void AnschaffungsdatumQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DateTime dateTime;

            // The answer is converted through text. If it does not parse, the date becomes
            // default(DateTime), which clears all purchase-related amounts on the next
            // calculation.
            if (DateTime.TryParse(anschaffungsdatumQuestion.Answer.ToString(), out dateTime))
            {
                Anschaffungsdatum = dateTime;
            }
            else
            {
                Anschaffungsdatum = default(DateTime);
            }

            UpdateCalculations();
        }

        private void AnschaffungskostenProEinheitQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal result;

            // Unparsable input counts as a price of 0, so the purchase cost becomes 0 rather than
            // keeping the old value.
            if (decimal.TryParse(anschaffungskostenProEinheitQuestion.Value, out result))
            {
                AnschaffungskostenProEinheit = result;
            }
            else
            {
                AnschaffungskostenProEinheit = 0;
            }

            UpdateCalculations();
        }

        private void AnschaffungstypQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of Answer is handled, so other property changes of the question do not
            // reset the useful life.
            if (e.PropertyName == "Answer")
            {
                Anschaffungstyp = anschaffungstypQuestion.Answer;

                // The useful life is read from the entry with the same index as the type in the
                // type list.
                int nutzungsDauer =
                    Wertebereichslisten.AnschaffungstypNutzungsdauer[Wertebereichslisten.Anschaffungstyp.IndexOf(Anschaffungstyp)];

                // -1 marks a type without a fixed life. The field is reset to 0 and unlocked, and
                // depreciation stays 0 until the user enters a life.
                if (nutzungsDauer == -1)
                {
                    nutzungsDauer = 0;
                    nutzungsdauerQuestion.Answer = nutzungsDauer;
                    nutzungsdauerQuestion.IsEnabled = true;
                }
                else
                {
                    nutzungsdauerQuestion.Answer = nutzungsDauer;
                    nutzungsdauerQuestion.IsEnabled = false;
                }

                // The property is set directly as well, so UpdateCalculations below already works
                // with the new life.
                Nutzungsjahre = nutzungsDauer;

                UpdateCalculations();
            }
        }

        /// <summary>
        /// These three forwarders announce any table change under "EH", "FH" or "VH", so listeners
        /// only need to watch this item.
        /// </summary>
        private void Ergebnishaushalt_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("EH");
        }

        private void Finanzierungshaushalt_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("FH");
        }

        private void KoerperschaftQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Takes the question's Value text and does not call UpdateCalculations. The new body
            // affects only the Koerperschaft-filtered getters.
            Koerperschaft = koerperschaftQuestion.Value;
        }

        private void MengeQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            int result;

            // The quantity multiplies both unit prices in UpdateUrspruenglicheAnschaffungskosten
            // and UpdateVerkaufspreis.
            if (int.TryParse(mengeQuestion.Value, out result))
            {
                Menge = result;
            }
            else
            {
                Menge = 0;
            }

            UpdateCalculations();
        }

        private void NutzungsdauerQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            int result;

            // A manually entered life replaces the value taken from the type. Unparsable text
            // gives 0, which turns depreciation off.
            if (int.TryParse(nutzungsdauerQuestion.Value, out result))
            {
                Nutzungsjahre = result;
            }
            else
            {
                Nutzungsjahre = 0;
            }

            UpdateCalculations();
        }

        private void VerkaufsdatumQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DateTime dateTime;
            // An unparsable or cleared sale date becomes default(DateTime), which zeroes the sale
            // price, the book value and the disposal result.
            if (DateTime.TryParse(verkaufsdatumQuestion.Answer.ToString(), out dateTime))
            {
                Verkaufsdatum = dateTime;
            }
            else
            {
                Verkaufsdatum = default(DateTime);
            }

            UpdateCalculations();
        }

        private void VerkaufspreisProEinheitQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal result;

            if (decimal.TryParse(verkaufspreisProEinheitQuestion.Value, out result))
            {
                VerkaufspreisProEinheit = result;
            }
            else
            {
                VerkaufspreisProEinheit = 0;
            }

            UpdateCalculations();
        }

        private void Vermoegenshaushalt_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("VH");
        }
        #endregion Eventhandling

        #region Instance Methods
        public DoppelHaushalt CreateDoppelHaushaltsDataTable(
            string name,
            int laufendesFinanzjahr,
            bool isInProject,
            string bezeichnungErhoehung,
            string bezeichnungVerringerung,
            bool isFinanzierungshaushalt = false)
        {
            DoppelHaushalt doppelHaushaltsDataTable;
            // In a project the horizon is 30 years after the start year, otherwise 35. For 2024 in
            // a project that gives columns "2024" to "2054", which is 31 decimal columns.
            int anzahlJahre = isInProject ? 30 : 35;

            // Create table with given year and edit columns to be able to calculate values of next yearr
            doppelHaushaltsDataTable = new DoppelHaushalt(name, Dauer);

            #region Create column for first row
            DataColumn column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
            doppelHaushaltsDataTable.Columns.Add(column);
            #endregion Create column for first row

            #region Create columns for horizon
            for (int i = 1; i <= anzahlJahre; i++)
            {
                column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
                doppelHaushaltsDataTable.Columns.Add(column);
            }
            #endregion Create columns for horizon

            // Create rows as placeholder
            DataRow row = doppelHaushaltsDataTable.NewRow();

            // Set values deafult value 0
            for (int i = 0; i < doppelHaushaltsDataTable.Columns.Count; i++)
            {
                row[i] = decimal.Zero;
            }

            // Two all-zero rows are created, one for increases and one for decreases.
            // InitializeData receives both captions.
            doppelHaushaltsDataTable.Rows.Add(row);

            row = doppelHaushaltsDataTable.NewRow();

            // Set values deafult value 0
            for (int i = 0; i < doppelHaushaltsDataTable.Columns.Count; i++)
            {
                row[i] = decimal.Zero;
            }

            doppelHaushaltsDataTable.Rows.Add(row);

            doppelHaushaltsDataTable.InitializeData(bezeichnungErhoehung, bezeichnungVerringerung, !isFinanzierungshaushalt);

            return doppelHaushaltsDataTable;
        }

        /// <summary>
        /// Single-row variant: it has the same columns but only one zero row.
        /// </summary>
        public Haushalt CreateHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject, string bezeichnungAuswirkung)
        {
            Haushalt haushalt;
            int anzahlJahre = isInProject ? 30 : 35;

            // Create table with given year and edit columns to be able to calculate values of next yearr
            haushalt = new Haushalt(name, Dauer);

            #region Create column for first row
            DataColumn column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
            haushalt.Columns.Add(column);
            #endregion Create column for first row

            #region Create columns for horizon
            for (int i = 1; i <= anzahlJahre; i++)
            {
                column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
                haushalt.Columns.Add(column);
            }
            #endregion Create columns for horizon

            // Create rows as placeholder
            DataRow row = haushalt.NewRow();

            // Set values deafult value 0
            for (int i = 0; i < haushalt.Columns.Count; i++)
            {
                row[i] = decimal.Zero;
            }

            haushalt.Rows.Add(row);

            haushalt.InitializeData(true);

            return haushalt;
        }

        /// <summary>
        /// Returns the live table entry, so writes to it change the table. With another
        /// Koerperschaft, or a disabled or missing year, it returns a new zero item that is not
        /// linked to any table.
        /// </summary>
        public DoppelHaushaltsItem GetDoppelHaushaltsItemEH(int year, string koerperschaft)
        {
            if (Koerperschaft == koerperschaft)
            {
                foreach (var item in Ergebnishaushalt.Data)
                {
                    if (item.IsEnabled && item.Jahr == year)
                        return item;
                }
            }

            return new DoppelHaushaltsItem { ErhoehungsBetrag = 0.0M, VerringerungsBetrag = 0.0M };
        }

        /// <summary>
        /// Same lookup on the Finanzierungshaushalt, with the same fallback to a detached zero
        /// item.
        /// </summary>
        public DoppelHaushaltsItem GetDoppelHaushaltsItemFH(int year, string koerperschaft)
        {
            if (Koerperschaft == koerperschaft)
            {
                foreach (var item in Finanzierungshaushalt.Data)
                {
                    if (item.IsEnabled && item.Jahr == year)
                        return item;
                }
            }

            return new DoppelHaushaltsItem { ErhoehungsBetrag = 0.0M, VerringerungsBetrag = 0.0M };
        }

        public decimal GetAufwendungen(int jahr)
        {
            // The indexer throws KeyNotFoundException for a year that UpdateErgebnishaushalt has
            // not filled since the last reset in UpdateLaufendesFinanzjahr.
            return AfaPerYear[jahr];
        }

        public decimal GetBuchwert(int jahr)
        {
            // Returns buchwert if a sale and its year has been set
            if (Verkaufsdatum != default(DateTime) && Verkaufsdatum.Year == jahr)
            {
                return Buchwert;
            }

            return 0.0M;
        }

        public DoppelHaushaltsItem GetTotalDoppelHaushaltsItemEH(string koerperschaft)
        {
            DoppelHaushaltsItem doppelHaushaltsItem = new DoppelHaushaltsItem();

            // Sums every enabled year. Unlike the calculation loops, it does not stop at the first
            // disabled one.
            if (Koerperschaft == koerperschaft)
            {
                foreach (var item in Ergebnishaushalt.Data)
                {
                    if (item.IsEnabled)
                    {
                        doppelHaushaltsItem.ErhoehungsBetrag += item.ErhoehungsBetrag;
                        doppelHaushaltsItem.VerringerungsBetrag += item.VerringerungsBetrag;
                    }
                }
            }

            return doppelHaushaltsItem;
        }

        /// <summary>
        ///     Returns the total depreciation in euro
        /// </summary>
        /// <returns></returns>
        public decimal GetTotalDepreciation()
        {
            // Returns zero, if either Anschaffungsjahr or Nutzungsjahre does not have been set
            if (Anschaffungsdatum == default(DateTime) ||
                Nutzungsjahre == 0)
            {
                return decimal.Zero;
            }
            else
            {
                // Anschaffungsjahr
                int anschaffungsJahr = Anschaffungsdatum.Year;
                int anschaffungsMonat = Anschaffungsdatum.Month;

                // Straight Line Method 
                decimal abschreibung = Anschaffungskosten / Nutzungsjahre / 12;

                int monthDifference;

                if (Verkaufsdatum != default(DateTime))
                {
                    //Anschaffungsjahr - Verkaufsjahr 
                    int verkaufsJahr = Verkaufsdatum.Year;
                    int yearDifference = verkaufsJahr - anschaffungsJahr;
                    int verkaufsMonat = Verkaufsdatum.Month;
                    // Example: a purchase in March 2024 and a sale in September 2026 give 9 - 3 +
                    // 2 * 12 = 30 months, so the result is 30 * 200 = 6,000.
                    monthDifference = verkaufsMonat - anschaffungsMonat + yearDifference * 12;
                    // The months are capped at the full useful life. A sale after 7 years of a
                    // 5-year asset still counts 60 months, which is the whole cost.
                    if (monthDifference > Nutzungsjahre * 12)
                        monthDifference = Nutzungsjahre * 12;
                }
                else
                {
                    // Without a sale, the whole cost is depreciated over Nutzungsjahre * 12
                    // months. In the example that is 60 * 200 = 12,000.
                    monthDifference = Nutzungsjahre * 12;
                }

                return ((decimal)monthDifference) * abschreibung;
            }
        }

        /// <summary>s
        ///     Updates the <see cref="Abgangsergebnis" />
        /// </summary>
        public void UpdateAbgangsergebnis()
        {
            if (Verkaufsdatum != default(DateTime))
            {
                // A positive result is a gain and a negative one a loss. For example, a sale price
                // of 7,000 against a book value of 6,000 gives 1,000.
                Abgangsergebnis = Verkaufspreis - Buchwert;

                if (abgangsergebnisSumElement != null)
                {
                    abgangsergebnisSumElement.Sum = Abgangsergebnis;
                }

                return;
            }

            // With no sale date the result is reset to 0 and not left at its old value.
            Abgangsergebnis = decimal.Zero;
            if (abgangsergebnisSumElement != null)
            {
                abgangsergebnisSumElement.Sum = Abgangsergebnis;
            }
        }

        /// <summary>
        ///     Updates Buchwert
        /// </summary>
        public void UpdateBuchwert()
        {
            // Set Buchwert to zero if Anschaffungsdatum or Verkaufsdatum has not been set
            if (Anschaffungsdatum == default(DateTime) || Verkaufsdatum == default(DateTime))
            {
                Buchwert = decimal.Zero;

                if (buchwertSumElement != null)
                {
                    buchwertSumElement.Sum = Buchwert;
                }

                return;
            }

            int a, b;

            // a is the difference in years and b the difference in months. They are combined into
            // elapsed months below.
            if (!int.TryParse((Verkaufsdatum.Year - Anschaffungsdatum.Year).ToString(), out a))
            {
                a = 0;
            }

            if (!int.TryParse((Verkaufsdatum.Month - Anschaffungsdatum.Month).ToString(), out b))
            {
                b = 0;
            }
            
            // Number of months
            b = a*12 + b;
            // Example: 12,000 cost, 5 years, purchase March 2024, sale September 2026. That gives
            // 30 months, and 12,000 - 200 * 30 = 6,000. Math.Max keeps the book value from going
            // below 0 once the elapsed months exceed the useful life.
            if (Nutzungsjahre > 0)
            {
                Buchwert = Math.Max(Anschaffungskosten - Anschaffungskosten/Nutzungsjahre/12*b, 0);
            }
            else
            {
                buchwert = Anschaffungskosten;
            }

            if (buchwertSumElement != null)
            {
                buchwertSumElement.Sum = Buchwert;
            }
        }

        /// <summary>
        ///     Updates Abgangergebnis, Anschaffung,...
        /// </summary>
        public override void UpdateCalculations()
        {
            // Does nothing during construction. Question events fired while the children are added
            // are ignored until isInitialized is set.
            if (!isInitialized) return;

            // Order matters. Buchwert needs the new Anschaffungskosten, and Abgangsergebnis needs
            // Verkaufspreis and Buchwert. The Ergebnishaushalt pass uses Abgangsergebnis and fills
            // AfaPerYear, and the Vermoegenshaushalt pass reads both AfaPerYear and Buchwert.
            UpdateUrspruenglicheAnschaffungskosten();

            UpdateVerkaufspreis();

            UpdateBuchwert();

            UpdateAbgangsergebnis();

            UpdateErgebnishaushalt();

            UpdateVermoegenshaushalt();
        }

        /// <summary>
        ///     Updates Ergebnishaushalt
        /// </summary>
        public void UpdateErgebnishaushalt()
        {
            // Remaining amount still open for depreciation. It starts at the full cost and is
            // reduced year by year, so the total booked never exceeds Anschaffungskosten.
            decimal abschreibungRatio = Anschaffungskosten;

            if (Ergebnishaushalt == null)
            {
                return;
            }

            DateTime verkaufsDatum;
            DateTime anschaffungsDatum;
            bool result;

            // This branch runs only if the purchase date does not parse back from its own text
            // form. Enabled years and their AfaPerYear entries are then set to 0.
            if (!DateTime.TryParse(Anschaffungsdatum.ToString(), out anschaffungsDatum))
            {
                // reset: no Anschaffung => fill all cells with 0s
                foreach (var item in Ergebnishaushalt.Data)
                {
                    // Stops at the first disabled year; entries after it keep their earlier
                    // values.
                    if (!item.IsEnabled)
                        break;

                    item.ErhoehungsBetrag = decimal.Zero;
                    item.VerringerungsBetrag = decimal.Zero;

                    // Same Value as column in row AfA Anteil
                    if (!AfaPerYear.ContainsKey(item.Jahr))
                    {
                        AfaPerYear.Add(item.Jahr, decimal.Zero);
                    }
                    else
                    {
                        AfaPerYear[item.Jahr] = 0.0M;
                    }

                }
            }
            else
            {
                // result is true only when a real sale date exists. verkaufsDatum is used for the
                // year comparisons below.
                if (DateTime.TryParse(Verkaufsdatum.ToString(), out verkaufsDatum))
                {
                    result = verkaufsDatum != default(DateTime);
                }
                else
                {
                    result = false;
                    verkaufsDatum = new DateTime();
                }

                // Without a useful life there is no depreciation, only the disposal result in the
                // sale year. A loss of -500 is booked as VerringerungsBetrag 500, and a gain of
                // 300 as ErhoehungsBetrag 300.
                if (Nutzungsjahre <= 0 && result)
                {
                    // Set Abgangsergebnis
                    DoppelHaushaltsItem doppelHaushaltsItem = Ergebnishaushalt.Data.FirstOrDefault(item => item.Jahr == verkaufsDatum.Year);

                    if (doppelHaushaltsItem != null)
                    {
                        if (Abgangsergebnis < decimal.Zero)
                        {
                            doppelHaushaltsItem.ErhoehungsBetrag = decimal.Zero;
                            doppelHaushaltsItem.VerringerungsBetrag = Math.Abs(Abgangsergebnis);
                        }
                        else
                        {
                            doppelHaushaltsItem.ErhoehungsBetrag = Abgangsergebnis;
                            doppelHaushaltsItem.VerringerungsBetrag = decimal.Zero;
                        }

                        // Same Value as column in row AfA Anteil
                        if (!AfaPerYear.ContainsKey(doppelHaushaltsItem.Jahr))
                        {
                            AfaPerYear.Add(doppelHaushaltsItem.Jahr, decimal.Zero);
                        }
                        else
                        {
                            AfaPerYear[doppelHaushaltsItem.Jahr] = decimal.Zero;
                        }
                    }

                    // Every other year is cleared, including disabled ones, and its AfaPerYear
                    // entry is set to 0.
                    foreach (var item in Ergebnishaushalt.Data.Where(item => item.Jahr != verkaufsDatum.Year))
                    {
                        item.ErhoehungsBetrag = decimal.Zero;
                        item.VerringerungsBetrag = decimal.Zero;

                        // Same Value as column in row AfA Anteil
                        if (!AfaPerYear.ContainsKey(item.Jahr))
                        {
                            AfaPerYear.Add(item.Jahr, decimal.Zero);
                        }
                        else
                        {
                            AfaPerYear[item.Jahr] = decimal.Zero;
                        }
                    }
                }
                else if (anschaffungsDatum == new DateTime())
                {
                    // No purchase date: enabled years and their AfaPerYear entries are cleared.
                    foreach (var item in Ergebnishaushalt.Data)
                    {
                        if (!item.IsEnabled)
                            break;

                        item.ErhoehungsBetrag = decimal.Zero;
                        item.VerringerungsBetrag = decimal.Zero;

                        // Same Value as column in row AfA Anteil
                        if (!AfaPerYear.ContainsKey(item.Jahr))
                        {
                            AfaPerYear.Add(item.Jahr, decimal.Zero);
                        }
                        else
                        {
                            AfaPerYear[item.Jahr] = decimal.Zero;
                        }
                    }
                }
                else
                {
                    // Abschriebung
                    foreach (var item in Ergebnishaushalt.Data)
                    {
                        if (!item.IsEnabled)
                            break;

                        // Number of months depreciated in this year. Example: 12,000 over 5 years,
                        // bought in March 2024, not sold. 2024 gets 10 months (2,000), 2025 to
                        // 2028 get 12 months each (2,400 each), and 2029 is still within the life,
                        // so it also gets 12 months. It is capped to the remaining 400, which
                        // makes the total exactly 12,000.
                        int monat = 0;

                        // Year of Anschaffung
                        if (anschaffungsDatum.Year == item.Jahr)
                        {
                            if (result && verkaufsDatum.Year == item.Jahr)
                            {
                                // Purchase and sale in the same year count only the whole months
                                // between them. A sale in an earlier month than the purchase gives
                                // 0, not a negative count.
                                monat = Math.Max(verkaufsDatum.Month - anschaffungsDatum.Month, 0);
                            }
                            else
                            {
                                // The purchase month counts in full. A March purchase gives 12 - 3
                                // + 1 = 10 months.
                                monat = 12 - anschaffungsDatum.Month + 1;
                            }
                        }
                        else if (anschaffungsDatum.Year < item.Jahr)
                        {
                            // within Nutzungsdauer
                            if (Nutzungsjahre >= item.Jahr - anschaffungsDatum.Year)
                            {
                                // after Anschaffung
                                if (result && verkaufsDatum.Year == item.Jahr)
                                {
                                    // In the sale year, the months before the sale month are
                                    // counted. A September sale gives 8 months.
                                    monat = verkaufsDatum.Month - 1;
                                }
                                else if (result && verkaufsDatum.Year > item.Jahr)
                                {
                                    monat = 12;
                                }
                                else if (result && verkaufsDatum.Year < item.Jahr)
                                {
                                    monat = 0;
                                }
                                else
                                {
                                    // without Verkaufsdatum => just increment month to 12
                                    monat = 12;
                                }
                            }
                            else
                            {
                                monat = 0;
                            }
                        }
                        else
                        {
                            monat = 0;
                        }

                        decimal abschreibung = 0;

                        // AfA wird nur gemacht, wenn die Nutzungsjahren > 0
                        if (Nutzungsjahre > 0)
                        {
                            // AfA = AK / Nutzungsjahre / 12 (AfA nach lineare Methode)
                            abschreibung = Anschaffungskosten / Nutzungsjahre / 12;
                        }

                        // Abschreibung begrenzt mit abschreibungRatio, keine negative Zahl
                        decimal valueAusgabe = 0;
                        // Once the remaining amount reaches 0, later years book nothing.
                        if (abschreibungRatio > 0)
                        {
                            valueAusgabe = Math.Min(abschreibung * (decimal)monat, abschreibungRatio);
                        }

                        abschreibungRatio = abschreibungRatio - valueAusgabe;

                        // A loss on disposal is added to the sale year's expense as a positive
                        // amount. A gain goes into ErhoehungsBetrag of the sale year, while the
                        // depreciation stays in VerringerungsBetrag.
                        if (Abgangsergebnis < decimal.Zero)
                        {
                            // Kalkuliert mit Abgangsergebnis
                            if (result && verkaufsDatum.Year == item.Jahr)
                            {
                                item.VerringerungsBetrag = valueAusgabe + Math.Abs(Abgangsergebnis);
                            }
                            else
                            {
                                item.VerringerungsBetrag = valueAusgabe;
                            }

                            item.ErhoehungsBetrag = decimal.Zero;
                        }
                        else
                        {
                            // Kalkuliert mit Abgangsergebnis
                            item.VerringerungsBetrag = valueAusgabe;

                            if (result && verkaufsDatum.Year == item.Jahr)
                            {
                                item.ErhoehungsBetrag = Abgangsergebnis;
                            }
                            else
                            {
                                item.ErhoehungsBetrag = decimal.Zero;
                            }
                        }

                        // Same Value as column in row AfA Anteil
                        if (!AfaPerYear.ContainsKey(item.Jahr))
                        {
                            AfaPerYear.Add(item.Jahr, valueAusgabe);
                        }
                        else
                        {
                            AfaPerYear[item.Jahr] = valueAusgabe;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Update UrspruenglicheAnschaffungskosten
        /// </summary>
        public void UpdateUrspruenglicheAnschaffungskosten()
        {
            // Cost counts only once a purchase date is set. For example, 4 units at 3,000 give
            // 12,000, and without a date the cost is 0.
            if (Anschaffungsdatum == default(DateTime))
            {
                Anschaffungskosten = decimal.Zero;
                if(anschaffungskostenSumElement != null)
                {
                    anschaffungskostenSumElement.Sum = Anschaffungskosten;
                }
            }
            else
            {
                // The assignment goes through the setter, which also writes the cost into the
                // Finanzierungshaushalt when automatic entry is on.
                Anschaffungskosten = Menge*AnschaffungskostenProEinheit;
                if (anschaffungskostenSumElement != null)
                {
                    anschaffungskostenSumElement.Sum = Anschaffungskosten;
                }
            }
        }

        /// <summary>
        ///     Update Verkaufspreis
        /// </summary>
        public void UpdateVerkaufspreis()
        {
            // Like the purchase cost, the sale price exists only with a sale date. The setter then
            // syncs the sale-year inflow.
            if (Verkaufsdatum == default(DateTime))
            {
                Verkaufspreis = decimal.Zero;
                if (verkaufspreisSumElement != null)
                {
                    verkaufspreisSumElement.Sum = Verkaufspreis;
                }

                return;
            }

            Verkaufspreis = Menge * VerkaufspreisProEinheit;
            if (verkaufspreisSumElement != null)
            {
                verkaufspreisSumElement.Sum = Verkaufspreis;
            }
        }
        
        /// <summary>
        ///     Updates Vermoegenshaushalt
        /// </summary>
        public void UpdateVermoegenshaushalt()
        {
            DateTime verkaufsDatum;
            DateTime anschaffungsDatum;
            bool result;

            // Without a parsable purchase date or a positive useful life, enabled years are
            // cleared and nothing is capitalised.
            if (!DateTime.TryParse(Anschaffungsdatum.ToString(), out anschaffungsDatum) || Nutzungsjahre <= 0)
            {
                foreach (var item in Vermoegenshaushalt.Data)
                {
                    if (!item.IsEnabled)
                        break;

                    item.ErhoehungsBetrag = decimal.Zero;
                    item.VerringerungsBetrag = decimal.Zero;
                }
            }
            else
            {
                if (anschaffungsDatum == new DateTime())
                {
                    foreach (var item in Vermoegenshaushalt.Data)
                    {
                        if (!item.IsEnabled)
                            break;

                        item.ErhoehungsBetrag = decimal.Zero;
                        item.VerringerungsBetrag = decimal.Zero;
                    }
                }
                else
                {
                    // result marks a real sale date and decides which of the year branches below
                    // applies.
                    if (DateTime.TryParse(Verkaufsdatum.ToString(), out verkaufsDatum))
                    {
                        result = verkaufsDatum != default(DateTime);
                    }
                    else
                    {
                        result = false;
                        verkaufsDatum = new DateTime();
                    }

                    // Abschreibung
                    if (Vermoegenshaushalt == null)
                    {
                        return;
                    }

                    // Each enabled year gets the depreciation from AfaPerYear, negated, as
                    // VerringerungsBetrag. This pass must follow UpdateErgebnishaushalt so the
                    // dictionary holds the current amounts.
                    foreach (var item in Vermoegenshaushalt.Data)
                    {
                        if (!item.IsEnabled)
                            break;

                        if (anschaffungsDatum.Year == item.Jahr)
                        {
                            if (result && verkaufsDatum.Year == item.Jahr)
                            {
                                // Purchase and sale in the same year net out to the depreciated
                                // part: 12,000 cost with a 9,000 book value gives 3,000.
                                item.ErhoehungsBetrag = Anschaffungskosten - Buchwert;
                                
                                // Same Value as column in row AfA Anteil
                                if (AfaPerYear.ContainsKey(item.Jahr))
                                {
                                    item.VerringerungsBetrag = -AfaPerYear[item.Jahr];
                                }
                                else
                                {
                                    item.VerringerungsBetrag = decimal.Zero;
                                }
                            }
                            else
                            {
                                // Anschaffungskosten
                                item.ErhoehungsBetrag = Anschaffungskosten;

                                // Same Value as column in row AfA Anteil
                                if (AfaPerYear.ContainsKey(item.Jahr))
                                {
                                    item.VerringerungsBetrag = -AfaPerYear[item.Jahr];
                                }
                                else
                                {
                                    item.VerringerungsBetrag = decimal.Zero;
                                }
                            }
                        }
                        else if (anschaffungsDatum.Year < item.Jahr)
                        {
                            if (result && verkaufsDatum.Year == item.Jahr)
                            {
                                // The sale year removes the remaining book value as a negative
                                // increase, for example -6,000.
                                item.ErhoehungsBetrag = -Buchwert;

                                // Same Value as column in row AfA Anteil
                                if (AfaPerYear.ContainsKey(item.Jahr))
                                {
                                    item.VerringerungsBetrag = -AfaPerYear[item.Jahr];
                                }
                                else
                                {
                                    item.VerringerungsBetrag = decimal.Zero;
                                }
                            }
                            else if (result && verkaufsDatum.Year > item.Jahr)
                            {
                                item.ErhoehungsBetrag = decimal.Zero;

                                // Same Value as column in row AfA Anteil
                                if (AfaPerYear.ContainsKey(item.Jahr))
                                {
                                    item.VerringerungsBetrag = -AfaPerYear[item.Jahr];
                                }
                                else
                                {
                                    item.VerringerungsBetrag = decimal.Zero;
                                }
                            }
                            else if (result && verkaufsDatum.Year < item.Jahr)
                            {
                                // Years after the sale carry nothing, and their AfaPerYear value
                                // is ignored.
                                item.ErhoehungsBetrag = decimal.Zero;

                                item.VerringerungsBetrag = decimal.Zero;
                            }
                            else
                            {
                                item.ErhoehungsBetrag = decimal.Zero;

                                // Same Value as column in row AfA Anteil
                                if (AfaPerYear.ContainsKey(item.Jahr))
                                {
                                    item.VerringerungsBetrag = -AfaPerYear[item.Jahr];
                                }
                                else
                                {
                                    item.VerringerungsBetrag = decimal.Zero;
                                }
                            }
                        }
                        else
                        {
                            // Years before the purchase year carry nothing.
                            item.ErhoehungsBetrag = decimal.Zero;
                            item.VerringerungsBetrag = decimal.Zero;
                        }
                    }
                }
            }
        }
        #endregion Instance Methods
    }
}
