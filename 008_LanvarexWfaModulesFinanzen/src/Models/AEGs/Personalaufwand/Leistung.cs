/*
 * Holds one Leistung entry of a year. It has a fixed set of questionnaire children (text
 * questions, a percentage question, two currency sum displays and a TaetigkeitsartQuestion),
 * followed by Taetigkeit1 or Taetigkeit2 children. The Taetigkeit children live in Children and
 * are mirrored into TaetigkeitenTyp1 and TaetigkeitenTyp2 by HandleChildrenCollectionChanged,
 * which also subscribes to their calculation and Verwendungsgruppe events. When a Taetigkeit
 * recalculates, UpdateCalculations sums both lists into the two EH totals, whose setters refresh
 * the sum displays and raise this item's own calculation event. A new percentage is pushed down to
 * every Taetigkeit, and switching the TaetigkeitsartQuestion removes the Taetigkeiten of the type
 * being disabled after a confirmation dialog.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Personalaufwand;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
    /// <summary>
    /// The financial results come from the Taetigkeit children: the Einzahlungen queries return 0,
    /// and the FH setter ignores its input.
    /// </summary>
    [Serializable]
    public class Leistung : AegItemBase
    {
        #region leftovers from old design
        protected double maxLengthErlaeuterung;
        public double MaxLengthErlaeuterung
        {
            get { return maxLengthErlaeuterung; }
            set
            {
                if (maxLengthErlaeuterung != value)
                {
                    maxLengthErlaeuterung = value;
                }
            }
        }

        public DataTable Taetigkeiten1 { get; set; }
        #endregion

        #region private fields
        /// <summary>
        /// Bound flags telling which of the two Taetigkeit types is active. The
        /// TaetigkeitsartQuestion handler sets them, and DeepCopy copies them.
        /// </summary>
        private bool areTaetigkeitenTyp1Enabled;
        private bool areTaetigkeitenTyp2Enabled;
        public Haushalt AuszahlungenFH;
        private TextQuestion bezeichnungQuestion;
        /// <summary>
        /// Re-entrancy guard. It is true while the TaetigkeitsartQuestion handler sets the question
        /// back after a refused deletion, so the PropertyChanged events raised by that reset are
        /// ignored.
        /// </summary>
        private bool changingTaetigkeitsTyp;
        protected int previouslyAddedTaetigkeitenTyp1Count;
        protected int previouslyAddedTaetigkeitenTyp2Count;
        private decimal prozentsatz;
        private DecimalQuestion prozentsatzQuestion;
        /// <summary>
        /// Cached EH totals over both Taetigkeit lists. UpdateCalculations writes them through
        /// their setters, which also keep the sum displays and ergebnisEH in step.
        /// </summary>
        private decimal summePbbsaAufwendungenEH;
        private decimal summePersonalaufwendungenEH;
        /// <summary>
        /// Mirrors of the Taetigkeit children held in Children, kept in step by
        /// HandleChildrenCollectionChanged. Every summing and forwarding loop in this class
        /// iterates these lists, not Children.
        /// </summary>
        private ObservableCollection<Taetigkeit1> taetigkeitenTyp1;
        private ObservableCollection<Taetigkeit2> taetigkeitenTyp2;
        /// <summary>
        /// Its NoIsChecked and YesIsChecked state selects the active Taetigkeit type, and every
        /// PropertyChanged it raises runs taetigkeitsTypQuestion_PropertyChanged.
        /// </summary>
        public TaetigkeitsartQuestion taetigkeitsTypQuestion;
        //
        protected Type taetigkeitstyp1;
        /// <summary>
        /// Types instantiated by reflection in CreateNewTaetigkeit with the six arguments built in
        /// AddNewTaetigkeit1/2. An instance created from them enters the mirror lists only if it is
        /// a Taetigkeit1 or a Taetigkeit2.
        /// </summary>
        protected Type taetigkeitstyp2;
        protected string taetigkeitstyp1DisplayName;
        protected string taetigkeitstyp2DisplayName;
        /// <summary>
        /// Rebuilt from scratch on each Verwendungsgruppe event and at the end of
        /// UpdateCalculations. It holds one entry per Taetigkeit in list order, Typ1 first, with
        /// duplicates kept.
        /// </summary>
        public List<string> Verwendungsgruppen;
        #endregion

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public Leistung(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            // ID and display name both embed the number, e.g. number 3 gives ID Leistung3 and name
            // Leistung 3.
            this.ID = "Leistung" + number.ToString();
            UserFriendlyName = "Leistung " + number.ToString();

            Verwendungsgruppen = new List<string>();
            DefaultAddableElementDisplayName = Properties.Resources.Taetigkeit_LöschenDisplayName;
            // Created before any Taetigkeit can be added, since HandleChildrenCollectionChanged
            // dereferences these lists for every Taetigkeit that enters Children.
            TaetigkeitenTyp1 = new ObservableCollection<Taetigkeit1>();
            TaetigkeitenTyp2 = new ObservableCollection<Taetigkeit2>();
            // Default Taetigkeit types and their display names. CreateNewTaetigkeit instantiates
            // whatever type these hold when AddNewTaetigkeit1/2 runs.
            Taetigkeitstyp1 = typeof (Taetigkeit1);
            Taetigkeitstyp1DisplayName = Properties.Resources.Taetigkeit1;
            Taetigkeitstyp2 = typeof (Taetigkeit2);
            Taetigkeitstyp2DisplayName = Properties.Resources.Taetigkeit2;

            // Children are added in a fixed order: Bezeichnung, Beschreibung, Prozentsatz,
            // Erlaeuterung, the Personal sum, the Pbbsa sum, then the Taetigkeitstyp question. The
            // sum setters and UpdateCalculations reach the displays as Children[4] and
            // Children[5], so they rely on this order.
            bezeichnungQuestion = new TextQuestion
            {
                ID = "Bezeichnung",
                IsMandatory = true,
                MaxLength = 50,
                Query = Properties.Resources.Bezeichnung
            };
            Children.Add(bezeichnungQuestion);

            Children.Add(new TextQuestion
            {
                ID = "Beschreibung",
                MaxLength = 2000,
                Query = Properties.Resources.Beschreibung, 
                Rows = 2
            });

            // The default answer and Prozentsatz come from the same resource string. Decimal.Parse
            // throws if that string does not parse in the current culture, which aborts
            // construction.
            prozentsatzQuestion = new DecimalQuestion(5, 2)
            {
                ID = "Prozentsatz",
                IsMandatory = true,
                Query = Properties.Resources.Prozentsatz,
                DefaultValue = Decimal.Parse(Properties.Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue)
            };
            Children.Add(prozentsatzQuestion);
            // Set directly because Prozentsatz_PropertyChanged is only attached by SetEventHandler
            // at the end of the constructor. Without this, the question's default would never
            // reach Prozentsatz.
            Prozentsatz = Decimal.Parse(Properties.Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue);

            Children.Add(new TextQuestion
            {
                ID = "Erlaeuterung",
                MaxLength = 200,
                Query = Properties.Resources.Erlaeuterung,
                Rows = 2
            });

            // The sum displays start from the backing fields, which are still zero here.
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

            // Subscribed once the question is in Children. From then on, every property change of
            // the question runs the type-switch handler.
            taetigkeitsTypQuestion = new TaetigkeitsartQuestion {ID = "Taetigkeitstyp"};
            Children.Add(taetigkeitsTypQuestion);
            taetigkeitsTypQuestion.PropertyChanged += taetigkeitsTypQuestion_PropertyChanged;

            UserMayAddChildIParentElements = true;
            UserMayDeleteThisElement = true;

            // Runs as the last step, so no percentage handling happens while the questions are
            // being built.
            SetEventHandler();
        }
        #endregion

        #region AegItemBase members
        /// <summary>
        /// Adds no checks of its own: it logs and returns the base result.
        /// </summary>
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            string result = base.CheckConsistency();
            return result;
        }

        /// <summary>
        /// This item keeps no separate FH values, so both FH checks pass unconditionally.
        /// </summary>
        public override bool CheckEHIsEqualToFHSum()
        {
            return true;
        }

        public override bool CheckFHHasDefaultValues()
        {
            return true;
        }

        /// <summary>
        /// Builds a new Leistung for newYear and newDauer with the same number, then copies flags,
        /// answers and Taetigkeiten. The initializer runs after the constructor, so the braces
        /// assign only Answer on the copy's own questions, whose handlers are already attached.
        /// Prozentsatz is then set explicitly.
        /// </summary>
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            var copy = new Leistung(Number, LaufendesFinanzjahr,
                newDauer, IsInProject, IsRepraesentativesJahr, newYear)
            {
                AreTaetigkeitenTyp1Enabled = AreTaetigkeitenTyp1Enabled,
                AreTaetigkeitenTyp2Enabled = AreTaetigkeitenTyp2Enabled,
                prozentsatzQuestion = {Answer = prozentsatzQuestion.Answer},
                Prozentsatz = Prozentsatz,
                taetigkeitsTypQuestion = {Answer = taetigkeitsTypQuestion.Answer},
                Koerperschaft = Koerperschaft
            };

            // Copies every plain TextQuestion answer by matching IDs. The GetType() comparison
            // excludes subclasses, and First throws if the copy has no child with that ID.
            foreach (TextQuestion question in Children.Where(item => item.GetType() == typeof (TextQuestion)))
            {
                string id = question.ID;
                ((TextQuestion) copy.Children.First(item => item.ID == id)).Answer = question.Answer;
            }

            // The exact-type filter matches Taetigkeit1 instances only, not instances of a
            // subclass.
            foreach (Taetigkeit1 element in Children.Where(item => item.GetType() == typeof (Taetigkeit1)))
            {
                // Each copy is recalculated before it is attached. Unless its FH is maintained
                // manually, its FH is then reset to the sum of its two EH amounts, e.g. Personal
                // 800 plus Pbbsa 200 gives 1000.
                var e = element.DeepCopy(newYear, newDauer) as Taetigkeit1;
                //neu angelegte Taetigkeiten muessen hier aktualisiert werden, sonst fehlen sie spaetestens, wenn eine weitere Taetigkeit angelegt wird
                e.UpdateCalculations();
                if (!e.SetFHManually)
                    e.SetFinanzierungshaushalt(e.PersonalaufwendungenEH + e.PbbsaAufwendungenEH);
                // Adding to Children lets HandleChildrenCollectionChanged put the copy into
                // TaetigkeitenTyp1 and subscribe to its events, so later changes update the copy's
                // totals.
                copy.Children.Add(e);
            }

            // Same steps for children whose exact type is Taetigkeit2.
            foreach (Taetigkeit2 element in Children.Where(item => item.GetType() == typeof (Taetigkeit2)))
            {
                var e = element.DeepCopy(newYear, newDauer) as Taetigkeit2;
                //neu angelegte Taetigkeiten muessen hier aktualisiert werden, sonst fehlen sie spaetestens, wenn eine weitere Taetigkeit angelegt wird
                e.UpdateCalculations();
                if (!e.SetFHManually)
                    e.SetFinanzierungshaushalt(e.PersonalaufwendungenEH + e.PbbsaAufwendungenEH);
                copy.Children.Add(e);
            }

            // Enables PropertyChanged from the gated setters once the copy is fully populated.
            copy.ReadyToRaiseModelPropertyChangedEvent = true;
            return copy;
        }

        /// <summary>
        /// Builds a one-row table of decimal columns named by year. The first column is
        /// laufendesFinanzjahr, followed by 30 further years when isInProject is true and 35
        /// otherwise, e.g. year Y in a project gives columns Y to Y+30, 31 in all. The Haushalt
        /// constructor receives name and this item's Dauer property; the local count drives only
        /// the columns.
        /// </summary>
        public override Haushalt CreateHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject)
        {
            int Dauer = isInProject ? 30 : 35;
            var dt = new Haushalt(name, this.Dauer);
            var DC = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
            dt.Columns.Add(DC);
            for (int i = 1; i <= Dauer; i++)
            {
                DC = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(decimal));
                dt.Columns.Add(DC);
            }
            var DR = dt.NewRow();
            // Every cell of the single row starts at 0m before InitializeData runs.
            for (int i = 0; i < dt.Columns.Count; i++)
                DR[i] = 0m;
            dt.Rows.Add(DR);
            dt.InitializeData(true);
            return dt;
        }

        /// <summary>
        /// Sums the EH amounts of both Taetigkeit lists for the given Koerperschaft, giving 0 when
        /// there are no Taetigkeiten.
        /// </summary>
        public override decimal GetAmountEH(string koerperschaft)
        {
            decimal summe = 0;

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                summe += element.GetAmountEH(koerperschaft);

            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                summe += element.GetAmountEH(koerperschaft);

            return summe;
        }


        /// <summary>
        /// This item defines no FH default values, so the list is always empty.
        /// </summary>
        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            var defaultValues = new List<decimal>();
            return defaultValues;
        }

        /// <summary>
        /// Sums FH outflows for that year and Koerperschaft from the Taetigkeiten. Both
        /// Einzahlungen queries return 0, since this item has no inflows of its own.
        /// </summary>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            decimal summe = 0;

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                summe += element.GetNegativeAuszahlungenFH(jahr, koerperschaft);

            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                summe += element.GetNegativeAuszahlungenFH(jahr, koerperschaft);

            return summe;
        }

        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return 0;
        }

        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            decimal summe = 0;

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                summe += element.GetPositiveAuszahlungenFH(jahr, koerperschaft);

            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                summe += element.GetPositiveAuszahlungenFH(jahr, koerperschaft);

            return summe;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return 0;
        }

        /// <summary>
        /// Runs after the base handling and keeps the mirror lists in step with Children. Added
        /// Taetigkeiten are appended and subscribed to only if they are not already listed, so a
        /// repeated add cannot subscribe twice and run UpdateCalculations twice per change. Removed
        /// ones are dropped and unsubscribed, so they stop triggering recalculation.
        /// </summary>
        protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.HandleChildrenCollectionChanged(sender, e);
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (var newItem in e.NewItems)
                {
                    // A Replace notification carries both NewItems and OldItems, so both blocks
                    // run for it.
                    var tempTaetigkeit1 = newItem as Taetigkeit1;
                    if (tempTaetigkeit1 != null)
                    {
                        if (!TaetigkeitenTyp1.Contains(tempTaetigkeit1))
                        {
                            TaetigkeitenTyp1.Add(tempTaetigkeit1);
                            tempTaetigkeit1.CalculationResultChangedEvent +=
                                Taetigkeit_CalculationResultChangedEvent;
                            tempTaetigkeit1.VerwendungsgruppeChangedEvent +=
                                Taetigkeit_VerwendungsgruppeChangedEvent;
                        }
                    }
                    var tempTaetigkeit2 = newItem as Taetigkeit2;
                    if (tempTaetigkeit2 != null)
                    {
                        if (!TaetigkeitenTyp2.Contains(tempTaetigkeit2))
                        {
                            TaetigkeitenTyp2.Add(tempTaetigkeit2);
                            tempTaetigkeit2.CalculationResultChangedEvent +=
                                Taetigkeit_CalculationResultChangedEvent;
                            tempTaetigkeit2.VerwendungsgruppeChangedEvent +=
                                Taetigkeit_VerwendungsgruppeChangedEvent;
                        }
                    }
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var oldItem in e.OldItems)
                {
                    // The delete loops in the type-switch handler depend on this removal: each
                    // Children.Remove shrinks the mirror list here, which lets those loops end.
                    var tempTaetigkeit1 = oldItem as Taetigkeit1;
                    if (tempTaetigkeit1 != null)
                    {
                        if (TaetigkeitenTyp1.Contains(tempTaetigkeit1))
                        {
                            TaetigkeitenTyp1.Remove(tempTaetigkeit1);
                            tempTaetigkeit1.CalculationResultChangedEvent -=
                                Taetigkeit_CalculationResultChangedEvent;
                            tempTaetigkeit1.VerwendungsgruppeChangedEvent -=
                                Taetigkeit_VerwendungsgruppeChangedEvent;
                        }
                    }
                    var tempTaetigkeit2 = oldItem as Taetigkeit2;
                    if (tempTaetigkeit2 != null)
                    {
                        if (TaetigkeitenTyp2.Contains(tempTaetigkeit2))
                        {
                            TaetigkeitenTyp2.Remove(tempTaetigkeit2);
                            tempTaetigkeit2.CalculationResultChangedEvent -=
                                Taetigkeit_CalculationResultChangedEvent;
                            tempTaetigkeit2.VerwendungsgruppeChangedEvent -=
                                Taetigkeit_VerwendungsgruppeChangedEvent;
                        }
                    }
                }
            }
        }

        public override bool IsEmpty
        {
            get { return true; }
        }

        /// <summary>
        /// A fixed resource text independent of the number; UserFriendlyName carries the number.
        /// </summary>
        public override string Name
        {
            get { return Properties.Resources.Leistung; }
        }

        /// <summary>
        /// Called once from the constructor. A second call would attach the handler again, and it
        /// would then run twice per change.
        /// </summary>
        protected internal override void SetEventHandler()
        {
            prozentsatzQuestion.PropertyChanged += Prozentsatz_PropertyChanged;
        }

        /// <summary>
        /// Ignores the value, because the FH amounts are taken from the Taetigkeiten.
        /// </summary>
        public override void SetFinanzierungshaushalt(decimal value)
        {
            return;
        }

        /// <summary>
        /// Only YesNoUndefined.Yes marks the representative year; No and Undefined both give false.
        /// Dauer and the original flag are forwarded to each Taetigkeit.
        /// </summary>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            Dauer = dauer;
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;
            }
            else
                IsRepraesentativesJahr = false;
            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                element.UpdateAegItem(dauer, isRepresentativeYear);
            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                element.UpdateAegItem(dauer, isRepresentativeYear);
        }

        /// <summary>
        /// Only logs, and returns an empty string.
        /// </summary>
        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            return "";
        }

        /// <summary>
        /// Shifts Jahr and LaufendesFinanzjahr by the same difference. E.g. Jahr 5,
        /// LaufendesFinanzjahr 3 and newYear 7 give a difference of 2, so Jahr becomes 7 and
        /// LaufendesFinanzjahr 5. The Taetigkeiten receive the absolute newYear, not the
        /// difference.
        /// </summary>
        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            int difference = newYear - Jahr;
            Jahr += difference;
            LaufendesFinanzjahr += difference;

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                element.UpdateLaufendesFinanzjahr(newYear);
            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                element.UpdateLaufendesFinanzjahr(newYear);

            UpdateHaushalte(difference);

            return "";
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setters below share one pattern: the field changes only on a different value.
        /// PropertyChanged is raised only once ReadyToRaiseModelPropertyChangedEvent is true, so
        /// values set during construction or copying raise nothing.
        /// </summary>
        public bool AreTaetigkeitenTyp1Enabled
        {
            get { return areTaetigkeitenTyp1Enabled; }
            set
            {
                if (areTaetigkeitenTyp1Enabled != value)
                {
                    areTaetigkeitenTyp1Enabled = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => AreTaetigkeitenTyp1Enabled);
                }
            }
        }

        public bool AreTaetigkeitenTyp2Enabled
        {
            get { return areTaetigkeitenTyp2Enabled; }
            set
            {
                if (areTaetigkeitenTyp2Enabled != value)
                {
                    areTaetigkeitenTyp2Enabled = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => AreTaetigkeitenTyp2Enabled);
                }
            }
        }

        public int PreviouslyAddedTaetigkeitenTyp1Count
        {
            get { return previouslyAddedTaetigkeitenTyp1Count; }
            set
            {
                if (previouslyAddedTaetigkeitenTyp1Count != value)
                {
                    previouslyAddedTaetigkeitenTyp1Count = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => PreviouslyAddedTaetigkeitenTyp1Count);
                }
            }
        }

        public int PreviouslyAddedTaetigkeitenTyp2Count
        {
            get { return previouslyAddedTaetigkeitenTyp2Count; }
            set
            {
                if (previouslyAddedTaetigkeitenTyp2Count != value)
                {
                    previouslyAddedTaetigkeitenTyp2Count = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => PreviouslyAddedTaetigkeitenTyp2Count);
                }
            }
        }

        public decimal Prozentsatz
        {
            get { return prozentsatz; }
            set
            {
                if (prozentsatz != value)
                {
                    prozentsatz = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Prozentsatz);
                }
            }
        }

        /// <summary>
        /// On a change it also does three things: it recomputes ergebnisEH as the sum of both
        /// totals, writes the Pbbsa display (Children[5]) and raises this item's calculation event
        /// with the new Pbbsa total as its value. The calculation event is raised whatever
        /// ReadyToRaiseModelPropertyChangedEvent says.
        /// </summary>
        public decimal SummePbbsaAufwendungenEH
        {
            get { return summePbbsaAufwendungenEH; }
            set
            {
                if (summePbbsaAufwendungenEH != value)
                {
                    summePbbsaAufwendungenEH = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => SummePbbsaAufwendungenEH);
                    ergebnisEH = SummePersonalaufwendungenEH + value;
                    ((CurrencySumElement) Children[5]).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// Counterpart of the Pbbsa setter for the Personal total and Children[4].
        /// UpdateCalculations sets Pbbsa first and this second, so ergebnisEH ends as the sum of
        /// the fresh totals, e.g. 10 + 150 = 160.
        /// </summary>
        public decimal SummePersonalaufwendungenEH
        {
            get { return summePersonalaufwendungenEH; }
            set
            {
                if (summePersonalaufwendungenEH != value)
                {
                    summePersonalaufwendungenEH = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => SummePersonalaufwendungenEH);
                    ergebnisEH = SummePbbsaAufwendungenEH + value;
                    ((CurrencySumElement) Children[4]).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// Assigning a new collection moves neither the Children entries nor the event
        /// subscriptions. HandleChildrenCollectionChanged only updates whichever instance is held
        /// when a change arrives.
        /// </summary>
        public ObservableCollection<Taetigkeit1> TaetigkeitenTyp1
        {
            get { return taetigkeitenTyp1; }
            set
            {
                if (taetigkeitenTyp1 != value)
                {
                    taetigkeitenTyp1 = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => TaetigkeitenTyp1);
                }
            }
        }

        public ObservableCollection<Taetigkeit2> TaetigkeitenTyp2
        {
            get { return taetigkeitenTyp2; }
            set
            {
                if (taetigkeitenTyp2 != value)
                {
                    taetigkeitenTyp2 = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => TaetigkeitenTyp2);
                }
            }
        }

        /// <summary>
        /// A new type affects only Taetigkeiten created afterwards by AddNewTaetigkeit1.
        /// </summary>
        public Type Taetigkeitstyp1
        {
            get { return taetigkeitstyp1; }
            set
            {
                if (taetigkeitstyp1 != value)
                {
                    taetigkeitstyp1 = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Taetigkeitstyp1);
                }
            }
        }

        public Type Taetigkeitstyp2
        {
            get { return taetigkeitstyp2; }
            set
            {
                if (taetigkeitstyp2 != value)
                {
                    taetigkeitstyp2 = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Taetigkeitstyp2);
                }
            }
        }

        public string Taetigkeitstyp1DisplayName
        {
            get { return taetigkeitstyp1DisplayName; }
            set
            {
                if (taetigkeitstyp1DisplayName != value)
                {
                    taetigkeitstyp1DisplayName = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Taetigkeitstyp1);
                }
            }
        }

        public string Taetigkeitstyp2DisplayName
        {
            get { return taetigkeitstyp2DisplayName; }
            set
            {
                if (taetigkeitstyp2DisplayName != value)
                {
                    taetigkeitstyp2DisplayName = value;
                    // This is needed because of the binding.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Taetigkeitstyp2);
                }
            }
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Handles an event in case the prozentsatz question has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void Prozentsatz_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change of the question re-reads Value, not just a change of its answer.
            // Text that fails to parse gives Prozentsatz 0. The value is then pushed to every
            // Taetigkeit even if Prozentsatz did not change.
            decimal value;
            bool success = Decimal.TryParse(prozentsatzQuestion.Value, out value);

            if (success)
                Prozentsatz = value;
            else
                Prozentsatz = 0;

            UpdateChildCalculations();
        }

        /// <summary>
        /// Handles an event in case the calculation result of an Taetigkeit has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void Taetigkeit_CalculationResultChangedEvent(object sender, CalculationResultChangedEventArgs e)
        {
            // Recomputes both totals from all Taetigkeiten rather than applying a difference, so
            // sender and arguments are not needed.
            UpdateCalculations();
        }

        /// <summary>
        /// Handles an event in case the Verwendungsgruppe of an Taetigkeit has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void Taetigkeit_VerwendungsgruppeChangedEvent(object sender, VerwendungsgruppeChangedEventArgs e)
        {
            // Ignores its arguments, which lets UpdateCalculations call it with nulls to rebuild
            // the list.
            Verwendungsgruppen.Clear();

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
                Verwendungsgruppen.Add(element.Verwendungsgruppe);
            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
                Verwendungsgruppen.Add(element.Verwendungsgruppe);
        }

        /// <summary>
        /// Handles an event in case the value of the taetigkeitsTypQuestion has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void taetigkeitsTypQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Acts only on the Answer property and only when no reset is in progress. NoIsChecked
            // enables Typ2 and YesIsChecked enables Typ1; with neither checked, the flags stay as
            // they are. Existing Taetigkeiten of the type being disabled must first be deleted
            // with the user's consent.
            if (changingTaetigkeitsTyp)
            {
                //do nothing
            }
            else
            {
                if (e.PropertyName == "Answer")
                {
                    if (taetigkeitsTypQuestion.NoIsChecked == true)
                    {
                        //bei Typ 1 angekommen
                        if (TaetigkeitenTyp1.Count > 0)
                        {
                            // The dialog service is resolved from the service locator on each
                            // call. A true result is taken as consent to delete.
                            var dialog = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Lanvarex.Wfa.Interfaces.Services.IDialogService>();
                            //wenn sicher fuer das Loeschen entschieden wird
                            if (dialog.ShowYesNoDialog(String.Format(Properties.Resources.TaetigkeitenLöschenBestätigen, Properties.Resources.Taetigkeit1Beschreibung), "Aktion bestätigen", "_Nein", "_Ja"))
                            {
                                // Removes from the end without recalculating per item; the loop
                                // ends because each Children.Remove also drops the item from
                                // TaetigkeitenTyp1. One UpdateCalculations afterwards refreshes
                                // the totals.
                                while (TaetigkeitenTyp1.Count > 0)
                                {
                                    RemoveTaetigkeit1(TaetigkeitenTyp1[TaetigkeitenTyp1.Count - 1], false);
                                }
                                UpdateCalculations();
                                AreTaetigkeitenTyp1Enabled = false;
                                AreTaetigkeitenTyp2Enabled = true;
                            }
                            else //nicht sicher fuer das Loeschen entschieden
                            {
                                // Refused: the question is set back to Yes. While the guard is
                                // true, the PropertyChanged events raised by these assignments
                                // take the empty branch.
                                changingTaetigkeitsTyp = true;
                                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Question<bool?>)taetigkeitsTypQuestion).Answer = true;
                                taetigkeitsTypQuestion.NoIsChecked = false;
                                taetigkeitsTypQuestion.YesIsChecked = true;
                            }
                        }
                        else //wenn es keine Taetigkeiten gibt
                        {
                            // There is nothing to delete, so the switch happens without asking.
                            AreTaetigkeitenTyp1Enabled = false;
                            AreTaetigkeitenTyp2Enabled = true;
                        }
                    }
                    else //bei Typ 2 angekommen
                    {
                        // The mirror case: Yes enables Typ1, and existing Typ2 Taetigkeiten must
                        // be deleted first.
                        if (taetigkeitsTypQuestion.YesIsChecked == true)
                        {
                            if (TaetigkeitenTyp2.Count > 0)
                            {
                                var dialog = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Lanvarex.Wfa.Interfaces.Services.IDialogService>();
                                if (dialog.ShowYesNoDialog(String.Format(Properties.Resources.TaetigkeitenLöschenBestätigen, Properties.Resources.Taetigkeit2Beschreibung), "Aktion bestätigen", "_Nein", "_Ja"))
                                {
                                    while (TaetigkeitenTyp2.Count > 0)
                                    {
                                        RemoveTaetigkeit2(TaetigkeitenTyp2[TaetigkeitenTyp2.Count - 1], false);
                                    }
                                    UpdateCalculations();
                                    AreTaetigkeitenTyp1Enabled = true;
                                    AreTaetigkeitenTyp2Enabled = false;
                                }
                                else
                                {
                                    // Refused: the question is set back to No under the same
                                    // guard.
                                    changingTaetigkeitsTyp = true;
                                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Question<bool?>)taetigkeitsTypQuestion).Answer = false;
                                    taetigkeitsTypQuestion.NoIsChecked = true;
                                    taetigkeitsTypQuestion.YesIsChecked = false;
                                }
                            }
                            else
                            {
                                AreTaetigkeitenTyp1Enabled = true;
                                AreTaetigkeitenTyp2Enabled = false;
                            }
                        }
                    }
                }
                // Only the outer call clears the guard. Nested calls raised while it is true take
                // the empty branch and leave it set until control returns here.
                this.changingTaetigkeitsTyp = false;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds a new Taetigkeit to the corresponding AEG list.
        /// </summary>
        public void AddNewTaetigkeit1()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            // Finds the owning AegBase two levels up. The Parent is either the Personalaufwand
            // Jahr view model, whose Model's Parent is the AEG, or a Jahr model whose Parent is
            // the AEG; one of the two is required.
            AegBase parentAeg;
            var jahrAsViewModel = this.Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Personalaufwand.Jahr;
            if (jahrAsViewModel != null)
                parentAeg = ((AegJahrBase)jahrAsViewModel.Model).Parent as AegBase;
            else
            {
                var jahr = this.Parent as Jahr;
                parentAeg = jahr.Parent as AegBase;
            }

            // The number is one more than the current Typ1 count, e.g. 2 existing give number 3.
            // The other arguments come from the parent AEG and this item's Jahr, with
            // RepraesentativesJahr turned into true only for Yes. Their order must match a public
            // constructor of Taetigkeitstyp1.
            var newTaetigkeit = CreateNewTaetigkeit(Taetigkeitstyp1,
                new object[]
                {
                    TaetigkeitenTyp1.Count() + 1,
                    parentAeg.LaufendesFinanzjahr,
                    parentAeg.Dauer, parentAeg.IsInProject,
                    parentAeg.RepraesentativesJahr == YesNoUndefined.Yes ? true : false,
                    this.Jahr
                });

            // Parent is assigned before the add. Children.Add then mirrors the new item and
            // subscribes to its events through HandleChildrenCollectionChanged.
            newTaetigkeit.Parent = this;

            Children.Add(newTaetigkeit);

            // Turns on the new Taetigkeit's gated PropertyChanged only after it is attached.
            newTaetigkeit.ReadyToRaiseModelPropertyChangedEvent = true;

            // Raised without the ReadyToRaiseModelPropertyChangedEvent check, so bound views
            // always refresh the list.
            RaisePropertyChanged(() => TaetigkeitenTyp1);
        }

        /// <summary>
        /// Adds a new Taetigkeit to the corresponding AEG list.
        /// </summary>
        public void AddNewTaetigkeit2()
        {
            // Same steps as AddNewTaetigkeit1, using Taetigkeitstyp2 and the Typ2 count.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            AegBase parentAeg;
            var jahrAsViewModel = this.Parent as Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Personalaufwand.Jahr;
            if (jahrAsViewModel != null)
                parentAeg = ((AegJahrBase)jahrAsViewModel.Model).Parent as AegBase;
            else
            {
                var jahr = this.Parent as Jahr;
                parentAeg = jahr.Parent as AegBase;
            }

            var newTaetigkeit = CreateNewTaetigkeit(Taetigkeitstyp2,
                new object[]
                {
                    TaetigkeitenTyp2.Count() + 1,
                    parentAeg.LaufendesFinanzjahr,
                    parentAeg.Dauer,
                    parentAeg.IsInProject,
                    parentAeg.RepraesentativesJahr == YesNoUndefined.Yes ? true : false, this.Jahr
                });

            newTaetigkeit.Parent = this;

            Children.Add(newTaetigkeit);
            
            newTaetigkeit.ReadyToRaiseModelPropertyChangedEvent = true;

            RaisePropertyChanged(() => TaetigkeitenTyp2);
        }

        /// <summary>
        /// InvokeMember with CreateInstance calls the public instance constructor of elementType
        /// that matches args. It throws if no constructor matches, and the cast throws if the
        /// result is not an AegItemBase. The method is virtual so a subclass can create instances
        /// another way.
        /// </summary>
        protected virtual AegItemBase CreateNewTaetigkeit(Type elementType, object[] args)
        {
            return ((AegItemBase)(elementType.InvokeMember(null,
                  BindingFlags.DeclaredOnly |
                  BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, args)));
        }

        /// <summary>
        /// Removes a Taetigkeit from the corresponding AEG list.
        /// </summary>
        /// <param name="taetigkeit">Taetigkeit to remove.</param>
        public void RemoveTaetigkeit1(Taetigkeit1 taetigkeit, bool doUpdateCalculations = true)
        {
            // Does nothing for a Taetigkeit that is not a child. Callers removing many pass false
            // and recalculate once at the end, as the type-switch handler does.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            if (Children.Contains(taetigkeit))
            {
                Children.Remove(taetigkeit);
                if (doUpdateCalculations)
                    UpdateCalculations();
            }
        }

        /// <summary>
        /// Removes a Taetigkeit from the corresponding AEG list.
        /// </summary>
        /// <param name="taetigkeit">Taetigkeit to remove.</param>
        public void RemoveTaetigkeit2(Taetigkeit2 taetigkeit, bool doUpdateCalculations = true)
        {
            // Same as RemoveTaetigkeit1, for Typ2.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            if (Children.Contains(taetigkeit))
            {
                Children.Remove(taetigkeit);
                if (doUpdateCalculations)
                    UpdateCalculations();
            }
        }

        /// <summary>
        /// Triggers an update of the calculations of this element.
        /// </summary>
        /// <remarks>It should be invoked e.g. when a child's calculation has changed.</remarks>
        public override void UpdateCalculations()
        {
            // Recomputes both totals from scratch over both lists. E.g. Personal 100 and 50 with
            // Pbbsa 10 and 0 give 150 and 10; with no Taetigkeiten both become 0.
            decimal sumPbbsaAufwendungenEH = 0;
            decimal sumPersonalaufwendungenEH = 0;

            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
            {
                sumPbbsaAufwendungenEH += element.PbbsaAufwendungenEH;
                sumPersonalaufwendungenEH += element.PersonalaufwendungenEH;
            }

            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
            {
                sumPbbsaAufwendungenEH += element.PbbsaAufwendungenEH;
                sumPersonalaufwendungenEH += element.PersonalaufwendungenEH;
            }

            // Pbbsa is set first and Personal second, so ergebnisEH ends as the sum of both new
            // totals, and each setter raises the calculation event only if its total changed. The
            // displays are then also written directly, because the setters skip unchanged values.
            SummePbbsaAufwendungenEH = sumPbbsaAufwendungenEH;
            SummePersonalaufwendungenEH = sumPersonalaufwendungenEH;
            ((CurrencySumElement) Children[4]).Sum = sumPersonalaufwendungenEH;
            ((CurrencySumElement) Children[5]).Sum = sumPbbsaAufwendungenEH;

            // Rebuilds Verwendungsgruppen as well, since adding or removing Taetigkeiten changes
            // it without a Verwendungsgruppe event.
            Taetigkeit_VerwendungsgruppeChangedEvent(null, null);
        }

        /// <summary>
        /// Pushes the current Prozentsatz into every Taetigkeit and recalculates each one. Each
        /// Taetigkeit that then raises its calculation event makes this item run UpdateCalculations
        /// again, once per such child.
        /// </summary>
        public void UpdateChildCalculations()
        {
            foreach (Taetigkeit1 element in TaetigkeitenTyp1)
            {
                element.Prozentsatz = Prozentsatz;
                element.UpdateCalculations();
            }
            foreach (Taetigkeit2 element in TaetigkeitenTyp2)
            {
                element.Prozentsatz = Prozentsatz;
                element.UpdateCalculations();
            }
        }
        #endregion
    }
}
