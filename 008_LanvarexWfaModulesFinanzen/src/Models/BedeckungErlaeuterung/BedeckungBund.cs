/*
 * Computes, for the federal level, the yearly payouts and savings that a measure causes, and
 * checks them against coverage entries the user types in, raising change notifications and
 * consistency messages for the questionnaire. UpdateCalculations is the central path:
 * UpdateBundSummen rebuilds BedeckungsSummen from project data, ongoing effects and EU
 * co-financing, then UpdateBundKontrollSummen stores entered minus computed amounts in the
 * control-sum rows. Entries are kept either in one flat list or in four per-detail-budget lists.
 * The answer to the detail-budget count question decides which of them feed the control sums and
 * which checks CheckChildrenConsistency runs. All yearly rows are created once in the constructor
 * and indexed by offset from LaufendesFinanzjahr.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Derives from ParentElement, whose Children receive the explanation and count questions added
    /// in the constructor. Later code fetches those questions by their ID strings through
    /// Questions, so the IDs used in the constructor, in CheckChildrenConsistency and in
    /// UpdateCalculations must stay identical.
    /// </summary>
    public class BedeckungBund : ParentElement
    {
        /// <summary>
        /// Backing fields for the two allocation flags. In this class they are written only by
        /// UpdateBundKontrollSummen, and CheckChildrenConsistency reads them to decide whether an
        /// explanation becomes required.
        /// </summary>
        private bool detailbudgetEinsparungenAreNotFullyAllocated;
        private bool einsparungenAreNotFullyAllocated;

        /// <summary>
        /// Visibility flags for the detail-budget sections, set together by
        /// SetDetailbudgetAvailability from the count answer. The set is cumulative: choosing 3
        /// turns on the flags for 1, 2 and 3, while "mehr als 4" turns on only the more-than-four
        /// flag.
        /// </summary>
        private bool has1Detailbudget;
        private bool has2Detailbudgets;
        private bool has3Detailbudgets;
        private bool has4Detailbudgets;
        private bool hasMoreThanFourDetailbudgets;

        /// <summary>
        /// Column labels for five consecutive years. A start year Y gives Y to Y + 4, both here in
        /// the constructor and in UpdateLaufendesFinanzjahr.
        /// </summary>
        private string jahr1Bezeichnung;
        private string jahr2Bezeichnung;
        private string jahr3Bezeichnung;
        private string jahr4Bezeichnung;
        private string jahr5Bezeichnung;

        /// <summary>
        /// Starting year for all yearly rows. Row index i stands for LaufendesFinanzjahr + i, while
        /// GetBetrag on entries takes the 1-based form i + 1.
        /// </summary>
        protected Int32 laufendesFinanzjahr;

        /// <summary>
        /// Count question whose answer index drives most of the logic. Indexes 0 to 3 mean one to
        /// four detail budgets and 4 means more than four. Index -1 (no answer) leaves every
        /// Has-flag off.
        /// </summary>
        public TextSingularSelectionQuestion anzahlDetailbudgetsQuestion;

        public override String Name { get { return Resources.Bedeckung; } }

        /// <summary>
        /// Setting this flag passes it down to each flat-list entry and each child question. The
        /// detail-budget entries and DetailBudgetInfos are not reached here; AddBedeckung and the
        /// constructor switch those on one by one. The equality guard keeps a repeated value from
        /// walking the lists again.
        /// </summary>
        public override bool ReadyToRaiseModelPropertyChangedEvent
        {
            get { return readyToRaiseModelPropertyChangedEvent; }
            set
            {
                if (readyToRaiseModelPropertyChangedEvent == value) return;
                readyToRaiseModelPropertyChangedEvent = value;
                foreach (var bedeckung in Bedeckungen)
                {
                    bedeckung.ReadyToRaiseModelPropertyChangedEvent = value;
                }
                foreach (var child in Children)
                {
                    child.ReadyToRaiseModelPropertyChangedEvent = value;
                }
            }
        }

        /// <summary>
        /// Flat list of coverage entries. Its amounts feed the control sums only when more than
        /// four detail budgets are chosen. The constructor adds one entry, and RemoveBedeckung can
        /// take entries out again.
        /// </summary>
        public ObservableCollection<BedeckungBundEintrag> Bedeckungen { get; set; }

        /// <summary>
        /// Entries of detail budget 1; the lists for budgets 2 to 4 work the same way. Each starts
        /// with one entry, and all of them share the collection-changed handler with the flat list.
        /// </summary>
        public ObservableCollection<BedeckungBundEintragDetailbudget> BedeckungenDetailBudget1 { get; set; }

        public ObservableCollection<BedeckungBundEintragDetailbudget> BedeckungenDetailBudget2 { get; set; }

        public ObservableCollection<BedeckungBundEintragDetailbudget> BedeckungenDetailBudget3 { get; set; }

        public ObservableCollection<BedeckungBundEintragDetailbudget> BedeckungenDetailBudget4 { get; set; }

        /// <summary>
        /// Returns a new collection on each get, so changes made by one caller are not seen by
        /// another. The last text is compared literally in UpdateBundKontrollSummen to tell savings
        /// from other coverage types, so editing it here changes how amounts are summed.
        /// </summary>
        public static ObservableCollection<string> Bedeckungsarten
        {
            get
            {
                return new ObservableCollection<string>
                {
                    "gem. BFRG/BFG",
                    "durch Umschichtungen",
                    "durch Entnahme von Rücklagen",
                    "durch Mehreinzahlungen",
                    "durch Einsparungen/reduzierte Auszahlungen"
                };
            }
        }

        /// <summary>
        /// Detail-budget variant of the coverage types. The last text, including its "*) in"
        /// suffix, is matched exactly in GetDetailbudgetEinsparungen, so the two must stay in step.
        /// </summary>
        public static ObservableCollection<string> BedeckungsartenDetailbudget
        {
            get
            {
                return new ObservableCollection<string>
                {
                    "gem. BFRG/BFG",
                    "durch Umschichtungen aus",
                    "durch Entnahme von Rücklagen aus",
                    "durch Mehreinzahlungen in",
                    "durch Einsparungen/reduzierte Auszahlungen *) in"
                };
            }
        }

        /// <summary>
        /// Per-year differences between the flat-list entries and the computed sums, used when more
        /// than four detail budgets are chosen. A zero in a year means the entries match the
        /// computed amount.
        /// </summary>
        public ObservableCollection<BedeckungBundKontrollSummeJahr> BedeckungsKontrollsummen { get; set; }

        /// <summary>
        /// Computed federal payouts, savings and net per year. UpdateBundSummen rebuilds these from
        /// zero, and every control sum uses them as the reference.
        /// </summary>
        public ObservableCollection<BedeckungBundSummenJahr> BedeckungsSummen { get; set; }

        /// <summary>
        /// Computed on each read by scanning the entry list, so there is no backing field.
        /// bedeckung_ModelPropertyChangedEvent raises the notification for this property and the
        /// seven similar ones when an entry's selection changes.
        /// </summary>
        public bool DetailBudget1HasEinsparungen
        {
            get { return BedeckungenDetailBudget1.Count(item => item.AreEinsparungenSelected) > 0; }
        }

        /// <summary>
        /// True once any entry of detail budget 1 selects reallocations. CheckChildrenConsistency
        /// then requires the detail-budget-1 explanation to be non-empty.
        /// </summary>
        public bool DetailBudget1HasUmschichtungen
        {
            get { return BedeckungenDetailBudget1.Count(item => item.AreUmschichtungenSelected) > 0; }
        }

        public bool DetailBudget2HasEinsparungen
        {
            get { return BedeckungenDetailBudget2.Count(item => item.AreEinsparungenSelected) > 0; }
        }

        public bool DetailBudget2HasUmschichtungen
        {
            get { return BedeckungenDetailBudget2.Count(item => item.AreUmschichtungenSelected) > 0; }
        }

        public bool DetailBudget3HasEinsparungen
        {
            get { return BedeckungenDetailBudget3.Count(item => item.AreEinsparungenSelected) > 0; }
        }

        public bool DetailBudget3HasUmschichtungen
        {
            get { return BedeckungenDetailBudget3.Count(item => item.AreUmschichtungenSelected) > 0; }
        }

        public bool DetailBudget4HasEinsparungen
        {
            get { return BedeckungenDetailBudget4.Count(item => item.AreEinsparungenSelected) > 0; }
        }

        public bool DetailBudget4HasUmschichtungen
        {
            get { return BedeckungenDetailBudget4.Count(item => item.AreUmschichtungenSelected) > 0; }
        }

        /// <summary>
        /// Set by UpdateBundKontrollSummen when, in any year, KontrollsummenDetailBudgetGesamt
        /// shows more entered savings than computed. The guard raises PropertyChanged only on an
        /// actual change.
        /// </summary>
        public bool DetailbudgetEinsparungenAreNotFullyAllocated
        {
            get { return detailbudgetEinsparungenAreNotFullyAllocated; }
            set
            {
                if (detailbudgetEinsparungenAreNotFullyAllocated == value) return;
                detailbudgetEinsparungenAreNotFullyAllocated = value;
                RaisePropertyChanged(() => DetailbudgetEinsparungenAreNotFullyAllocated);
            }
        }

        /// <summary>
        /// Four fixed entries, one per detail budget, built in the constructor. Their yearly
        /// amounts are the targets that each detail budget's own entries are compared against.
        /// Together they also form the payout side of the combined detail-budget control sum.
        /// </summary>
        public List<BedeckungBundEintragDetailbudget> DetailBudgetInfos { get; set; }

        /// <summary>
        /// Flat-list counterpart of DetailbudgetEinsparungenAreNotFullyAllocated. It is updated
        /// only while more than four detail budgets are chosen, and CheckChildrenConsistency reads
        /// it only in that case.
        /// </summary>
        public bool EinsparungenAreNotFullyAllocated
        {
            get { return einsparungenAreNotFullyAllocated; }
            set
            {
                if (einsparungenAreNotFullyAllocated == value) return;
                einsparungenAreNotFullyAllocated = value;
                RaisePropertyChanged(() => EinsparungenAreNotFullyAllocated);
            }
        }

        /// <summary>
        /// Root model that gives access to project data, ongoing effects, the EU budget and the
        /// profile flag that picks the observation period.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Guarded setter: a notification is raised only when the stored value changes.
        /// SetDetailbudgetAvailability clears every flag before setting some, so a flag that ends
        /// up true again still passes through false and notifies twice.
        /// </summary>
        public bool Has1Detailbudget
        {
            get { return has1Detailbudget; }
            set
            {
                if (has1Detailbudget == value) return;
                has1Detailbudget = value;
                RaisePropertyChanged(() => Has1Detailbudget);
            }
        }

        public bool Has2Detailbudgets
        {
            get { return has2Detailbudgets; }
            set
            {
                if (has2Detailbudgets == value) return;
                has2Detailbudgets = value;
                RaisePropertyChanged(() => Has2Detailbudgets);
            }
        }

        public bool Has3Detailbudgets
        {
            get { return has3Detailbudgets; }
            set
            {
                if (has3Detailbudgets == value) return;
                has3Detailbudgets = value;
                RaisePropertyChanged(() => Has3Detailbudgets);
            }
        }

        public bool Has4Detailbudgets
        {
            get { return has4Detailbudgets; }
            set
            {
                if (has4Detailbudgets == value) return;
                has4Detailbudgets = value;
                RaisePropertyChanged(() => Has4Detailbudgets);
            }
        }

        public bool HasMoreThanFourDetailbudgets
        {
            get { return hasMoreThanFourDetailbudgets; }
            set
            {
                if (hasMoreThanFourDetailbudgets == value) return;
                hasMoreThanFourDetailbudgets = value;
                RaisePropertyChanged(() => HasMoreThanFourDetailbudgets);
            }
        }

        public string Jahr1Bezeichnung
        {
            get { return jahr1Bezeichnung; }
            set
            {
                if (jahr1Bezeichnung == value) return;
                jahr1Bezeichnung = value;
                RaisePropertyChanged(() => Jahr1Bezeichnung);
            }
        }

        public string Jahr2Bezeichnung
        {
            get { return jahr2Bezeichnung; }
            set
            {
                if (jahr2Bezeichnung == value) return;
                jahr2Bezeichnung = value;
                RaisePropertyChanged(() => Jahr2Bezeichnung);
            }
        }

        public string Jahr3Bezeichnung
        {
            get { return jahr3Bezeichnung; }
            set
            {
                if (jahr3Bezeichnung == value) return;
                jahr3Bezeichnung = value;
                RaisePropertyChanged(() => Jahr3Bezeichnung);
            }
        }

        public string Jahr4Bezeichnung
        {
            get { return jahr4Bezeichnung; }
            set
            {
                if (jahr4Bezeichnung == value) return;
                jahr4Bezeichnung = value;
                RaisePropertyChanged(() => Jahr4Bezeichnung);
            }
        }

        public string Jahr5Bezeichnung
        {
            get { return jahr5Bezeichnung; }
            set
            {
                if (jahr5Bezeichnung == value) return;
                jahr5Bezeichnung = value;
                RaisePropertyChanged(() => Jahr5Bezeichnung);
            }
        }

        /// <summary>
        /// Per-year gaps between DetailBudgetInfos[0] and the sum of detail budget 1's entries.
        /// Only the Auszahlungen column is filled. A positive value means the entries fall short of
        /// the target.
        /// </summary>
        public ObservableCollection<BedeckungBundKontrollSummeJahr> KontrollsummenDetailBudget1 { get; set; }

        public ObservableCollection<BedeckungBundKontrollSummeJahr> KontrollsummenDetailBudget2 { get; set; }

        public ObservableCollection<BedeckungBundKontrollSummeJahr> KontrollsummenDetailBudget3 { get; set; }

        public ObservableCollection<BedeckungBundKontrollSummeJahr> KontrollsummenDetailBudget4 { get; set; }

        /// <summary>
        /// Per-year difference between all shown detail budgets together and the computed sums.
        /// Both the Auszahlungen and the Einsparungen columns are filled.
        /// </summary>
        public ObservableCollection<BedeckungBundKontrollSummeJahr> KontrollsummenDetailBudgetGesamt { get; set; }

        public Int32 LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr == value) return;
                laufendesFinanzjahr = value;
                RaisePropertyChanged(() => LaufendesFinanzjahr);
            }
        }

        /// <summary>
        /// Builds every collection before any calculation runs. The five entry lists each start
        /// with one entry, and all sum and control-sum collections get one row per year of the
        /// observation period, which differs for EU projects. The Has-flags are not set here, so no
        /// detail budget counts as shown until the count answer changes or
        /// SetDetailbudgetAvailability is called.
        /// </summary>
        public BedeckungBund(FinanzenModel finanzenModel, Int32 laufendesFinanzjahr)
        {
            FinanzenModel = finanzenModel;

            LaufendesFinanzjahr = laufendesFinanzjahr;

            Jahr1Bezeichnung = laufendesFinanzjahr.ToString();
            Jahr2Bezeichnung = (laufendesFinanzjahr + 1).ToString();
            Jahr3Bezeichnung = (laufendesFinanzjahr + 2).ToString();
            Jahr4Bezeichnung = (laufendesFinanzjahr + 3).ToString();
            Jahr5Bezeichnung = (laufendesFinanzjahr + 4).ToString();

            Bedeckungen = new ObservableCollection<BedeckungBundEintrag>();
            // The handler is attached before AddBedeckung, so adding the first entry already
            // raises a "Bedeckungen" model change.
            Bedeckungen.CollectionChanged += Bedeckungen_CollectionChanged;
            // The value 0 falls into the default branch of AddBedeckung and goes to the flat list;
            // 1 to 4 below pick the detail-budget lists.
            AddBedeckung(0);

            BedeckungenDetailBudget1 = new ObservableCollection<BedeckungBundEintragDetailbudget>();
            BedeckungenDetailBudget1.CollectionChanged += Bedeckungen_CollectionChanged;
            AddBedeckung(1);

            BedeckungenDetailBudget2 = new ObservableCollection<BedeckungBundEintragDetailbudget>();
            BedeckungenDetailBudget2.CollectionChanged += Bedeckungen_CollectionChanged;
            AddBedeckung(2);

            BedeckungenDetailBudget3 = new ObservableCollection<BedeckungBundEintragDetailbudget>();
            BedeckungenDetailBudget3.CollectionChanged += Bedeckungen_CollectionChanged;
            AddBedeckung(3);

            BedeckungenDetailBudget4 = new ObservableCollection<BedeckungBundEintragDetailbudget>();
            BedeckungenDetailBudget4.CollectionChanged += Bedeckungen_CollectionChanged;
            AddBedeckung(4);

            // Standard period unless the profile marks an EU project. Each Update method repeats
            // this same choice, and their loops index the rows created here.
            var betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (finanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            // Each row is created with its own year number, LaufendesFinanzjahr + i.
            BedeckungsKontrollsummen = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                BedeckungsKontrollsummen.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            BedeckungsSummen = new ObservableCollection<BedeckungBundSummenJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                BedeckungsSummen.Add(new BedeckungBundSummenJahr(laufendesFinanzjahr + i));
            }

            // The consistency check for the more-than-four case treats this preset Answer text as
            // if nothing had been entered, so that check depends on this exact wording.
            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                Answer = "Die Auszahlungen erfolgen in folgenden Detailbudgets:",
                ID = "BedeckungBundErlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls Einsparungen/reduzierte Auszahlungen nicht zur Bedeckung von Bruttoauszahlungen herangezogen werden, ist anzugeben, in welchem Detailbudget budgetärer Spielraum entsteht.",
                Rows = 5
            });

            // Its AnswerIndex doubles as the detail-budget count minus one, which
            // CheckChildrenConsistency relies on: index 2 gives three budgets.
            anzahlDetailbudgetsQuestion = new TextSingularSelectionQuestion
            {
                ID = "AnzahlDetailbudgets",
                IsMandatory = true,
                Query = "Wieviele Detailbudgets sind betroffen?",
                PossibleAnswers = new ObservableCollection<string>
                {
                    "1",
                    "2",
                    "3",
                    "4",
                    "mehr als 4"
                },
                HelpText = Hilfe.Help24
            };
            // Each answer change runs SetDetailbudgetAvailability, which resets the Has-flags and
            // recomputes the control sums.
            anzahlDetailbudgetsQuestion.AnswerChanged += anzahlDetailbudgetsQuestion_AnswerChanged;
            Children.Add(anzahlDetailbudgetsQuestion);

            DetailBudgetInfos = new List<BedeckungBundEintragDetailbudget>();

            // Creates the four target entries, numbered and assigned to detail budgets 1 to 4.
            // They are hooked to the same handler as ordinary entries, so editing a target also
            // triggers UpdateCalculations. They are not added to the BedeckungenDetailBudget
            // lists.
            for (int i = 0; i < 4; i++)
            {
                var DetailbudgetInfo = new BedeckungBundEintragDetailbudget(i + 1, i + 1);
                DetailBudgetInfos.Add(DetailbudgetInfo);

                DetailbudgetInfo.Parent = this;
                DetailbudgetInfo.ReadyToRaiseModelPropertyChangedEvent = true;
                DetailbudgetInfo.ModelPropertyChangedEvent += bedeckung_ModelPropertyChangedEvent;
            }

            // Each detail budget gets its own control rows, one per year, starting at the current
            // financial year.
            KontrollsummenDetailBudget1 = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                KontrollsummenDetailBudget1.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            KontrollsummenDetailBudget2 = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                KontrollsummenDetailBudget2.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            KontrollsummenDetailBudget3 = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                KontrollsummenDetailBudget3.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            KontrollsummenDetailBudget4 = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                KontrollsummenDetailBudget4.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            KontrollsummenDetailBudgetGesamt = new ObservableCollection<BedeckungBundKontrollSummeJahr>();
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                KontrollsummenDetailBudgetGesamt.Add(new BedeckungBundKontrollSummeJahr(laufendesFinanzjahr + i));
            }

            // One mandatory explanation per detail budget. CheckChildrenConsistency asks for a
            // non-empty value only when that budget has an entry selecting reallocations. For
            // budgets 2 to 4 this also requires the chosen count to reach them.
            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundDetailbudget1Erlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls die Bedeckung durch Umschichtungen bereitgestellt wird, dh. nicht in den Finanziellen Auswirkungen berechnet wurden, sind diese im Detail zu erläutern, zB. welche Auszahlungen verschoben werden oder ähnliches.",
                Rows = 5
            });

            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundDetailbudget2Erlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls die Bedeckung durch Umschichtungen bereitgestellt wird, dh. nicht in den Finanziellen Auswirkungen berechnet wurden, sind diese im Detail zu erläutern, zB. welche Auszahlungen verschoben werden oder ähnliches.",
                Rows = 5
            });

            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundDetailbudget3Erlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls die Bedeckung durch Umschichtungen bereitgestellt wird, dh. nicht in den Finanziellen Auswirkungen berechnet wurden, sind diese im Detail zu erläutern, zB. welche Auszahlungen verschoben werden oder ähnliches.",
                Rows = 5
            });

            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundDetailbudget4Erlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls die Bedeckung durch Umschichtungen bereitgestellt wird, dh. nicht in den Finanziellen Auswirkungen berechnet wurden, sind diese im Detail zu erläutern, zB. welche Auszahlungen verschoben werden oder ähnliches.",
                Rows = 5
            });

            // Explanation for all detail budgets together. It is demanded only when some yearly
            // combined difference is nonzero and entered savings exceed the computed ones.
            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundDetailbudgetGesamtErlaeuterung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = "Erläuterungen",
                Remark = "Falls Einsparungen/reduzierte Auszahlungen nicht zur Bedeckung von Bruttoauszahlungen herangezogen werden, ist anzugeben, in welchem Detailbudget budgetärer Spielraum entsteht.",
                Rows = 5
            });

            // Not mandatory at creation. UpdateCalculations makes it mandatory whenever any year
            // has nonzero computed payouts or savings.
            Children.Add(new ErlaeuterungTextQuestionWithRemark
            {
                ID = "BedeckungBundGesamterlaeuterung",
                MaxLength = 5000,
                Query = "Erläuterung der Bedeckung",
                Rows = 5
            });
        }

        #region Implementation of IConsistencyCheckable

        #region Overrides of ParentElement

        /// <summary>
        /// Returns all messages joined with line breaks, or an empty string when there is nothing
        /// to report. It recomputes first and then takes one of two paths. One path checks the flat
        /// list for "mehr als 4"; the other runs the per-detail-budget checks, where budgets 2 to 4
        /// are checked only up to the chosen count. If any control row was off, one summary line
        /// about mismatched sums is added at the end.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var logString = "";
            var sumTransactionErrorFound = false;
            // Skips all checks when this section is disabled, or when both the project and the
            // ongoing-effects parts are disabled. This return comes before UpdateCalculations, so
            // no recalculation happens in that case.
            if (!IsEnabled || (!FinanzenModel.Projekt.IsEnabled && !FinanzenModel.LaufendeAuswirkungen.IsEnabled))
            {
                return "";
            }

            // Needed so that the control sums and allocation flags read below reflect the current
            // entries and source data.
            UpdateCalculations();

            // Index 4 is the "mehr als 4" answer, so only the flat list and its control sums are
            // checked on this path.
            if (anzahlDetailbudgetsQuestion.AnswerIndex == 4)
            {
                // Here any nonzero difference in either column counts as a mismatch, whereas the
                // per-detail-budget checks below flag only a positive payout gap.
                if (BedeckungsKontrollsummen.Any(item => item.Auszahlungen != decimal.Zero || item.Einsparungen != decimal.Zero))
                    sumTransactionErrorFound = true;
                if (EinsparungenAreNotFullyAllocated)
                {
                    // First throws if no question carries this ID. Both an empty value and the
                    // unchanged preset text from the constructor count as missing.
                    var BedeckungBundErlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundErlaeuterung").Value;                    
                    if (BedeckungBundErlaeuterung == "" || BedeckungBundErlaeuterung == "Die Auszahlungen erfolgen in folgenden Detailbudgets:")
                    {
                        logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds ist verpflichtend." + Environment.NewLine;
                    }
                }
            }
            else
            {
                // AnswerIndex 0 to 3 gives 1 to 4. With no answer (-1) this is 0, so only the
                // detail-budget-1 checks below run, against payout control rows that
                // UpdateBundKontrollSummen left at zero.
                var numberOfDetailBudgets = anzahlDetailbudgetsQuestion.AnswerIndex + 1;

                // A missing count is an error only when the Bund part reports values. The question
                // is also marked inconsistent with its error shown.
                if (FinanzenModel.BedeckungErlaeuterungen.BundHasValues && anzahlDetailbudgetsQuestion.AnswerIndex == -1)
                {
                    logString += GetBreadCrumb() + UserFriendlyName + " > Die Angabe der Anzahl der Detailbudgets ist verpflichtend." + Environment.NewLine;
                    anzahlDetailbudgetsQuestion.IsConsistent = false;
                    anzahlDetailbudgetsQuestion.DisplayConsistencyError = true;
                }

                // Only a positive gap, where the target is above the entered amounts, counts as a
                // payout mismatch here; entering more than the target passes.
                if (KontrollsummenDetailBudget1.Any(item => item.Auszahlungen > decimal.Zero || item.Einsparungen != decimal.Zero))
                    sumTransactionErrorFound = true;
                if (DetailBudget1HasUmschichtungen)
                {
                    var BedeckungBundDetailbudget1Erlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundDetailbudget1Erlaeuterung").Value;
                    if (BedeckungBundDetailbudget1Erlaeuterung == "")
                    {
                        logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds (1. Detailbudget) ist verpflichtend." + Environment.NewLine;
                    }
                }

                // Each non-empty entry must name its coverage type, which is read from the entry's
                // first question.
                foreach (var detailbudget in BedeckungenDetailBudget1)
                {
                    if (!detailbudget.IsEmpty)
                    {
                        if (string.IsNullOrEmpty(detailbudget.Questions[0].Value))
                        {
                            logString += GetBreadCrumb() + UserFriendlyName + " > Detailbudget 1: Die Angabe der Bedeckungsart ist verpflichtend." + Environment.NewLine;
                        }
                    }
                }

                // Budgets 2 to 4 repeat the same three checks, each only when the chosen count
                // reaches it.
                if (numberOfDetailBudgets >= 2)
                {
                    if (KontrollsummenDetailBudget2.Any(item => item.Auszahlungen > decimal.Zero || item.Einsparungen != decimal.Zero))
                        sumTransactionErrorFound = true;
                    if (DetailBudget2HasUmschichtungen)
                    {
                        var BedeckungBundDetailbudget2Erlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundDetailbudget2Erlaeuterung").Value;
                        if (BedeckungBundDetailbudget2Erlaeuterung == "")
                        {
                            logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds (2. Detailbudget) ist verpflichtend." + Environment.NewLine;
                        }
                    }

                    foreach (var detailbudget in BedeckungenDetailBudget2)
                    {
                        if (!detailbudget.IsEmpty)
                        {
                            if (string.IsNullOrEmpty(detailbudget.Questions[0].Value))
                            {
                                logString += GetBreadCrumb() + UserFriendlyName + " > Detailbudget 2: Die Angabe der Bedeckungsart ist verpflichtend." + Environment.NewLine;
                            }
                        }
                    }
                }

                if (numberOfDetailBudgets >= 3)
                {
                    if (KontrollsummenDetailBudget3.Any(item => item.Auszahlungen > decimal.Zero || item.Einsparungen != decimal.Zero))
                        sumTransactionErrorFound = true;
                    if (DetailBudget3HasUmschichtungen)
                    {
                        var BedeckungBundDetailbudget3Erlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundDetailbudget3Erlaeuterung").Value;
                        if (BedeckungBundDetailbudget3Erlaeuterung == "")
                        {
                            logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds (3. Detailbudget) ist verpflichtend." + Environment.NewLine;
                        }
                    }

                    foreach (var detailbudget in BedeckungenDetailBudget3)
                    {
                        if (!detailbudget.IsEmpty)
                        {
                            if (string.IsNullOrEmpty(detailbudget.Questions[0].Value))
                            {
                                logString += GetBreadCrumb() + UserFriendlyName + " > Detailbudget 3: Die Angabe der Bedeckungsart ist verpflichtend." + Environment.NewLine;
                            }
                        }
                    }
                }

                // Uses == 4 where the others use >=. This branch excludes index 4, so the count
                // cannot exceed 4 and both forms behave alike.
                if (numberOfDetailBudgets == 4)
                {
                    if (KontrollsummenDetailBudget4.Any(item => item.Auszahlungen > decimal.Zero || item.Einsparungen != decimal.Zero))
                        sumTransactionErrorFound = true;
                    if (DetailBudget4HasUmschichtungen)
                    {
                        var BedeckungBundDetailbudget4Erlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundDetailbudget4Erlaeuterung").Value;
                        if (BedeckungBundDetailbudget4Erlaeuterung == "")
                        {
                            logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds (4. Detailbudget) ist verpflichtend." + Environment.NewLine;
                        }
                    }

                    foreach (var detailbudget in BedeckungenDetailBudget4)
                    {
                        if (!detailbudget.IsEmpty)
                        {
                            if (string.IsNullOrEmpty(detailbudget.Questions[0].Value))
                            {
                                logString += GetBreadCrumb() + UserFriendlyName + " > Detailbudget 4: Die Angabe der Bedeckungsart ist verpflichtend." + Environment.NewLine;
                            }
                        }
                    }
                }

                // Compares all shown budgets together against the computed sums. Unlike the
                // per-budget rows, any nonzero difference counts here. The explanation is demanded
                // only if entered savings exceed the computed ones in some year.
                if (KontrollsummenDetailBudgetGesamt.Any(item => item.Auszahlungen != decimal.Zero || item.Einsparungen != decimal.Zero))
                {
                    sumTransactionErrorFound = true;
                    if (DetailbudgetEinsparungenAreNotFullyAllocated)
                    {
                        var BedeckungBundDetailbudgetGesamterlaeuterung = Questions.First(item => ((IElement)item).ID == "BedeckungBundDetailbudgetGesamtErlaeuterung").Value;
                        if (BedeckungBundDetailbudgetGesamterlaeuterung == "")
                        {
                            logString += GetBreadCrumb() + UserFriendlyName + " > Die Erläuterung der Bedeckung des Bunds (alle Detailbudgets) ist verpflichtend." + Environment.NewLine;
                        }
                    }
                }
            }

            // Adds one summary line, however many rows mismatched.
            if (sumTransactionErrorFound)
            {
                logString += GetBreadCrumb() + UserFriendlyName + " > Die Summen der Auszahlungen bzw. Einsparungen des Bundes stimmen nicht mit den Kontrollsummen überein." + Environment.NewLine;
            }

            return logString;
        }

        #endregion

        #endregion

        /// <summary>
        /// Keeps the Has-flags and the control sums in step with the count answer.
        /// </summary>
        private void anzahlDetailbudgetsQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            SetDetailbudgetAvailability();
        }

        /// <summary>
        /// Serves all five entry lists. It only forwards a model change named "Bedeckungen", with
        /// the list as sender, and does not recalculate.
        /// </summary>
        private void Bedeckungen_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseModelPropertyChanged(sender, new ModelPropertyChangedEventArgs(this, "Bedeckungen"));
        }

        /// <summary>
        /// Called for every property change of any entry or target. When the model is exactly a
        /// BedeckungBundEintragDetailbudget and one of its two selection properties changed, the
        /// matching Has-property is raised, chosen by the entry's Detailbudget number; numbers
        /// outside 1 to 4 raise nothing. Every event, whatever its property, then triggers a
        /// recalculation and is passed on with its original sender. GetType is called on e.Model,
        /// so e.Model must not be null.
        /// </summary>
        private void bedeckung_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            if (e.Model.GetType() == typeof(BedeckungBundEintragDetailbudget) && e.PropertyName == "AreEinsparungenSelected")
            {
                switch ((e.Model as BedeckungBundEintragDetailbudget).Detailbudget)
                {
                    case 1:
                        RaisePropertyChanged(() => DetailBudget1HasEinsparungen);
                        break;
                    case 2:
                        RaisePropertyChanged(() => DetailBudget2HasEinsparungen);
                        break;
                    case 3:
                        RaisePropertyChanged(() => DetailBudget3HasEinsparungen);
                        break;
                    case 4:
                        RaisePropertyChanged(() => DetailBudget4HasEinsparungen);
                        break;
                }
            }

            if (e.Model.GetType() == typeof(BedeckungBundEintragDetailbudget) && e.PropertyName == "AreUmschichtungenSelected")
            {
                switch ((e.Model as BedeckungBundEintragDetailbudget).Detailbudget)
                {
                    case 1:
                        RaisePropertyChanged(() => DetailBudget1HasUmschichtungen);
                        break;
                    case 2:
                        RaisePropertyChanged(() => DetailBudget2HasUmschichtungen);
                        break;
                    case 3:
                        RaisePropertyChanged(() => DetailBudget3HasUmschichtungen);
                        break;
                    case 4:
                        RaisePropertyChanged(() => DetailBudget4HasUmschichtungen);
                        break;
                }
            }

            UpdateCalculations();
            // The event is forwarded after recalculating, so listeners already see the updated
            // sums.
            RaiseModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Appends a fresh entry to the list picked by nummerDetailbudget: 1 to 4 select the
        /// detail-budget lists, any other value the flat list. The entry is numbered Count + 1, so
        /// with two entries present the next one gets 3. It is then wired to this model as its
        /// parent and for change events. No recalculation happens here.
        /// </summary>
        public void AddBedeckung(int nummerDetailbudget)
        {
            ObservableCollection<BedeckungBundEintrag> bedeckungen = null;
            ObservableCollection<BedeckungBundEintragDetailbudget> detailbudgetBedeckungen = null;

            switch (nummerDetailbudget)
            {
                case 1:
                    detailbudgetBedeckungen = BedeckungenDetailBudget1;
                    break;
                case 2:
                    detailbudgetBedeckungen = BedeckungenDetailBudget2;
                    break;
                case 3:
                    detailbudgetBedeckungen = BedeckungenDetailBudget3;
                    break;
                case 4:
                    detailbudgetBedeckungen = BedeckungenDetailBudget4;
                    break;
                default:
                    bedeckungen = Bedeckungen;
                    break;
            }

            BedeckungBundEintrag bedeckung;
            if (detailbudgetBedeckungen != null)
            {
                // Detail-budget entries carry both their running number and the budget number.
                // bedeckung_ModelPropertyChangedEvent later uses the budget number to pick the
                // right Has-property.
                var detailbudgetBedeckung = new BedeckungBundEintragDetailbudget(detailbudgetBedeckungen.Count + 1, nummerDetailbudget);
                detailbudgetBedeckungen.Add(detailbudgetBedeckung);
                bedeckung = detailbudgetBedeckung;
            }
            else
            {
                bedeckung = new BedeckungBundEintrag(bedeckungen.Count + 1);
                bedeckungen.Add(bedeckung);
            }

            // The parent and event wiring apply to both kinds of entry, because a detail-budget
            // entry is assigned to a BedeckungBundEintrag variable.
            bedeckung.Parent = this;
            bedeckung.ReadyToRaiseModelPropertyChangedEvent = true;
            bedeckung.ModelPropertyChangedEvent += bedeckung_ModelPropertyChangedEvent;
        }

        /// <summary>
        /// Removes the entry from whichever list holds it, unhooks it from change events and
        /// recalculates. The remaining entries keep their numbers. An entry found in no list is
        /// left untouched, including its event subscription.
        /// </summary>
        public void RemoveBedeckung(BedeckungBundEintrag bedeckung)
        {
            if (Bedeckungen.Contains(bedeckung))
            {
                // Unhooking prevents a removed entry from triggering recalculations later.
                bedeckung.ModelPropertyChangedEvent -= bedeckung_ModelPropertyChangedEvent;
                Bedeckungen.Remove(bedeckung);
                UpdateCalculations();
            }

            // The cast lets the same entry be searched in the typed detail-budget lists; a plain
            // flat-list entry becomes null here.
            var detailbudgetBedeckung = bedeckung as BedeckungBundEintragDetailbudget;

            if (BedeckungenDetailBudget1.Contains(detailbudgetBedeckung))
            {
                bedeckung.ModelPropertyChangedEvent -= bedeckung_ModelPropertyChangedEvent;
                BedeckungenDetailBudget1.Remove(detailbudgetBedeckung);
                UpdateCalculations();
            }

            if (BedeckungenDetailBudget2.Contains(detailbudgetBedeckung))
            {
                bedeckung.ModelPropertyChangedEvent -= bedeckung_ModelPropertyChangedEvent;
                BedeckungenDetailBudget2.Remove(detailbudgetBedeckung);
                UpdateCalculations();
            }

            if (BedeckungenDetailBudget3.Contains(detailbudgetBedeckung))
            {
                bedeckung.ModelPropertyChangedEvent -= bedeckung_ModelPropertyChangedEvent;
                BedeckungenDetailBudget3.Remove(detailbudgetBedeckung);
                UpdateCalculations();
            }

            if (BedeckungenDetailBudget4.Contains(detailbudgetBedeckung))
            {
                bedeckung.ModelPropertyChangedEvent -= bedeckung_ModelPropertyChangedEvent;
                BedeckungenDetailBudget4.Remove(detailbudgetBedeckung);
                UpdateCalculations();
            }
        }

        /// <summary>
        /// Clears all five flags and sets them from the count answer. Indexes 0 to 3 set the flags
        /// cumulatively, index 4 sets a separate flag, and no answer sets none. It then recomputes
        /// the control sums with the new flags. BedeckungsSummen are not rebuilt here, so they must
        /// already be current.
        /// </summary>
        public void SetDetailbudgetAvailability()
        {
            Has1Detailbudget = false;
            Has2Detailbudgets = false;
            Has3Detailbudgets = false;
            Has4Detailbudgets = false;
            HasMoreThanFourDetailbudgets = false;

            switch (anzahlDetailbudgetsQuestion.AnswerIndex)
            {
                case 0:
                    Has1Detailbudget = true;
                    break;
                case 1:
                    Has1Detailbudget = true;
                    Has2Detailbudgets = true;
                    break;
                case 2:
                    Has1Detailbudget = true;
                    Has2Detailbudgets = true;
                    Has3Detailbudgets = true;
                    break;
                case 3:
                    Has1Detailbudget = true;
                    Has2Detailbudgets = true;
                    Has3Detailbudgets = true;
                    Has4Detailbudgets = true;
                    break;
                case 4:
                    HasMoreThanFourDetailbudgets = true;
                    break;
            }

            UpdateBundKontrollSummen();
        }

        /// <summary>
        /// Adds the federal share of the ongoing effects to BedeckungsSummen and returns whether
        /// any source had a nonzero amount. It adds with += and -=, so it relies on
        /// UpdateBundSummen having zeroed the rows and on UpdateBundProjektSummen having written
        /// first. Every source is filtered to "Bund". Each enabled part is split into positive
        /// payouts and negative amounts, kept in separate buckets.
        /// </summary>
        public bool UpdateBundLaufendeAuswirkungenSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;

            var betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            var hasValues = false;
            decimal betrag;
            var negativeAuszahlungenSonstige = decimal.Zero;
            var positiveAuszahlungenSonstige = decimal.Zero;
            var negativeAuszahlungenPersonal = decimal.Zero;
            var positiveAuszahlungenPersonal = decimal.Zero;
            var negativeAuszahlungenPersonalValorisiert = decimal.Zero;
            var positiveAuszahlungenPersonalValorisiert = decimal.Zero;
            var negativeAuszahlungen = decimal.Zero;
            var positiveAuszahlungen = decimal.Zero;
            var negativeAuszahlungenWerkleistungen = decimal.Zero;
            var positiveAuszahlungenWerkleistungen = decimal.Zero;
            var negativeAuszahlungenTransfer = decimal.Zero;
            var positiveAuszahlungenTransfer = decimal.Zero;

            // With ongoing effects disabled, nothing is added and false is returned.
            if (!laufendeAuswirkungen.IsEnabled)
            {
                return hasValues;
            }

            // Representative-year mode gathers the amounts once for the current financial year and
            // spreads the same figures over each year of the period. Only the indexed personnel
            // part changes from year to year.
            if (laufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                if (laufendeAuswirkungen.Investitionen.IsEnabled)
                {
                    // Investments and other items are queried for the current year only; the loop
                    // further down reuses these totals for each year.
                    foreach (Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                    {
                        negativeAuszahlungen += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                        positiveAuszahlungen += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                    }
                }

                if (laufendeAuswirkungen.Sonstige.IsEnabled)
                {
                    foreach (SonstigerAufwandOderErtrag sonstiges in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                    {
                        negativeAuszahlungenSonstige += sonstiges.GetNegativeAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                        positiveAuszahlungenSonstige += sonstiges.GetPositiveAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                    }
                }

                if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                {
                    // Personnel comes from the first year entry only, read item by item. The type
                    // test is exact, so subclasses of these item types are not counted.
                    var jahr = laufendeAuswirkungen.Personalaufwand.Jahre[0] as Jahr;
                    if (jahr.IsEnabled)
                    {
                        foreach (PersonalaufwandFallzahl fallzahl in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                        {
                            if (fallzahl.Koerperschaft != "Bund") continue;

                            // Positive amounts go to payouts, zero and negative ones to the
                            // negative bucket. Case-number and Vbae items use the indexed buckets,
                            // employee items the plain ones.
                            betrag = fallzahl.PersonalaufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonalValorisiert += betrag;
                            else
                                negativeAuszahlungenPersonalValorisiert += betrag;

                            betrag = fallzahl.PbbsaAufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonalValorisiert += betrag;
                            else
                                negativeAuszahlungenPersonalValorisiert += betrag;
                        }

                        foreach (PersonalaufwandMitarbeiter mitarbeiter in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
                        {
                            if (mitarbeiter.Koerperschaft != "Bund") continue;

                            betrag = mitarbeiter.PersonalaufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonal += betrag;
                            else
                                negativeAuszahlungenPersonal += betrag;

                            betrag = mitarbeiter.PbbsaAufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonal += betrag;
                            else
                                negativeAuszahlungenPersonal += betrag;
                        }

                        foreach (PersonalaufwandVbae vbae in jahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                        {
                            if (vbae.Koerperschaft != "Bund") continue;

                            betrag = vbae.PersonalaufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonalValorisiert += betrag;
                            else
                                negativeAuszahlungenPersonalValorisiert += betrag;

                            betrag = vbae.PbbsaAufwendungenEH;
                            if (betrag > decimal.Zero)
                                positiveAuszahlungenPersonalValorisiert += betrag;
                            else
                                negativeAuszahlungenPersonalValorisiert += betrag;
                        }
                    }
                }

                if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                {
                    negativeAuszahlungen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                    positiveAuszahlungen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                }

                if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                {
                    negativeAuszahlungenWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                    positiveAuszahlungenWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                }

                if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                {
                    negativeAuszahlungenTransfer += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                    positiveAuszahlungenTransfer += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                }

                // hasValues is tested on the totals before GetRoundedValue is applied.
                if (negativeAuszahlungen != decimal.Zero || positiveAuszahlungen != decimal.Zero ||
                    negativeAuszahlungenPersonal != decimal.Zero || positiveAuszahlungenPersonal != decimal.Zero ||
                    negativeAuszahlungenPersonalValorisiert != decimal.Zero || positiveAuszahlungenPersonalValorisiert != decimal.Zero ||
                    negativeAuszahlungenSonstige != decimal.Zero || positiveAuszahlungenSonstige != decimal.Zero ||
                    negativeAuszahlungenTransfer != decimal.Zero || positiveAuszahlungenTransfer != decimal.Zero ||
                    negativeAuszahlungenWerkleistungen != decimal.Zero || positiveAuszahlungenWerkleistungen != decimal.Zero)
                {
                    hasValues = true;
                }

                for (int i = 0; i < betrachtungszeitraum; i++)
                {
                    // The factor argument simplifies to Valorisierungsbasisjahr + i, so year 0
                    // uses the factor of the base year and year 2 that of base year + 2, whatever
                    // the current year is. Each bucket is rounded on its own before the parts are
                    // added together.
                    BedeckungsSummen[i].Auszahlungen +=
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenPersonal + positiveAuszahlungenPersonalValorisiert * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + i - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)), 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenWerkleistungen, 0);
                    // Negative buckets are at most zero, so subtracting their rounded sum raises
                    // Einsparungen. Buckets of -300 and -50 add 350, if rounding leaves them
                    // unchanged.
                    BedeckungsSummen[i].Einsparungen -=
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenPersonal + negativeAuszahlungenPersonalValorisiert * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + i - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)), 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenWerkleistungen, 0);
                    // Net is recomputed from the running totals after each addition.
                    BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                }
            }
            else
            {
                // Per-year mode resets and refills the buckets for each year, and takes personnel
                // from the aggregate getters instead of from individual items.
                for (int i = 0; i < betrachtungszeitraum; i++)
                {
                    negativeAuszahlungenSonstige = decimal.Zero;
                    positiveAuszahlungenSonstige = decimal.Zero;
                    negativeAuszahlungenPersonal = decimal.Zero;
                    positiveAuszahlungenPersonal = decimal.Zero;
                    negativeAuszahlungen = decimal.Zero;
                    positiveAuszahlungen = decimal.Zero;
                    negativeAuszahlungenWerkleistungen = decimal.Zero;
                    positiveAuszahlungenWerkleistungen = decimal.Zero;
                    negativeAuszahlungenTransfer = decimal.Zero;
                    positiveAuszahlungenTransfer = decimal.Zero;

                    if (laufendeAuswirkungen.Investitionen.IsEnabled)
                    {
                        foreach (Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                        {
                            negativeAuszahlungen += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                            positiveAuszahlungen += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                        }
                    }

                    if (laufendeAuswirkungen.Sonstige.IsEnabled)
                    {
                        foreach (SonstigerAufwandOderErtrag sonstiges in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            negativeAuszahlungenSonstige += sonstiges.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                            positiveAuszahlungenSonstige += sonstiges.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                        }
                    }

                    if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                    {
                        negativeAuszahlungenPersonal += laufendeAuswirkungen.Personalaufwand.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenPersonal += laufendeAuswirkungen.Personalaufwand.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + i, "Bund");
                    }

                    if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                    {
                        negativeAuszahlungen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungen += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                    {
                        negativeAuszahlungenWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                    {
                        negativeAuszahlungenTransfer += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenTransfer += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (negativeAuszahlungen != decimal.Zero || positiveAuszahlungen != decimal.Zero ||
                        negativeAuszahlungenPersonal != decimal.Zero || positiveAuszahlungenPersonal != decimal.Zero ||
                        negativeAuszahlungenSonstige != decimal.Zero || positiveAuszahlungenSonstige != decimal.Zero ||
                        negativeAuszahlungenTransfer != decimal.Zero || positiveAuszahlungenTransfer != decimal.Zero ||
                        negativeAuszahlungenWerkleistungen != decimal.Zero || positiveAuszahlungenWerkleistungen != decimal.Zero)
                    {
                        hasValues = true;
                    }

                    // No index factor is applied in this branch; the aggregate getters are called
                    // with the actual year.
                    BedeckungsSummen[i].Auszahlungen +=
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenPersonal, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenWerkleistungen, 0);
                    BedeckungsSummen[i].Einsparungen -=
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenPersonal, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenWerkleistungen, 0);
                    BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                }
            }

            return hasValues;
        }

        /// <summary>
        /// Writes the federal project amounts into BedeckungsSummen by plain assignment. It must
        /// therefore run before UpdateBundLaufendeAuswirkungenSummen, which adds on top. Returns
        /// whether any year had a nonzero amount. A disabled project writes nothing and leaves the
        /// zeros set by UpdateBundSummen.
        /// </summary>
        public bool UpdateBundProjektSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var projekt = FinanzenModel.Projekt;

            var betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            var hasValues = false;

            if (!projekt.IsEnabled)
            {
                return hasValues;
            }

            // Representative-year mode reads the already computed federal table of the overall
            // calculation instead of summing the parts. If that table is disabled, nothing is
            // written.
            if (projekt.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // The overall calculation is updated first so that the table read below is
                // current.
                if (FinanzenModel.Projekt.Gesamtberechnung.IsBundDataTableEnabled)
                {
                    FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();
                    DataTable bundDataTable = FinanzenModel.Projekt.Gesamtberechnung.BundDataTable;

                    // Stops at the project duration when it is shorter than the period, so later
                    // years keep zero. For example, a duration of 3 with a period of five fills
                    // rows 0 to 2.
                    for (int i = 0; i < Math.Min(betrachtungszeitraum, projekt.Dauer); i++)
                    {
                        // Row 0 of the table is not read; year i comes from row i + 1.
                        DataRow row = bundDataTable.Rows[i + 1];

                        decimal ersterBetrag;
                        // Columns 2 and 6 supply the two amounts. Text that decimal.TryParse
                        // cannot read under the current culture, including an empty cell, counts
                        // as zero.
                        if (!decimal.TryParse(row[2].ToString(), out ersterBetrag))
                        {
                            ersterBetrag = decimal.Zero;
                        }

                        decimal zweiterBetrag;
                        if (!decimal.TryParse(row[6].ToString(), out zweiterBetrag))
                        {
                            zweiterBetrag = decimal.Zero;
                        }

                        // The positive and negative parts of the two amounts are summed separately
                        // and scaled by Granularity. For example, 3 and -1 with a Granularity of
                        // 1000 give a payout of 3000 and -1000, which is stored as 1000 savings.
                        var positiveSumme = ((ersterBetrag > decimal.Zero ? ersterBetrag : decimal.Zero) + (zweiterBetrag > decimal.Zero ? zweiterBetrag : decimal.Zero)) * (decimal)BedeckungErlaeuterungen.Granularity;
                        var negativeSumme = ((ersterBetrag < decimal.Zero ? ersterBetrag : decimal.Zero) + (zweiterBetrag < decimal.Zero ? zweiterBetrag : decimal.Zero)) * (decimal)BedeckungErlaeuterungen.Granularity;

                        if (positiveSumme != decimal.Zero || negativeSumme != decimal.Zero)
                        {
                            hasValues = true;
                        }

                        BedeckungsSummen[i].Auszahlungen = BedeckungErlaeuterungen.GetRoundedValue(positiveSumme, 0);
                        BedeckungsSummen[i].Einsparungen = BedeckungErlaeuterungen.GetRoundedValue(decimal.MinusOne * negativeSumme, 0);
                        BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                    }
                }
            }
            else
            {
                // Per-year mode mirrors the ongoing-effects loop, but assigns instead of adding
                // and takes personnel from the aggregate getters.
                for (int i = 0; i < betrachtungszeitraum; i++)
                {
                    var negativeAuszahlungenSonstige = decimal.Zero;
                    var positiveAuszahlungenSonstige = decimal.Zero;
                    var negativeAuszahlungenPersonal = decimal.Zero;
                    var positiveAuszahlungenPersonal = decimal.Zero;
                    var negativeAuszahlungen = decimal.Zero;
                    var positiveAuszahlungen = decimal.Zero;
                    var negativeAuszahlungenWerkleistungen = decimal.Zero;
                    var positiveAuszahlungenWerkleistungen = decimal.Zero;
                    var negativeAuszahlungenTransfer = decimal.Zero;
                    var positiveAuszahlungenTransfer = decimal.Zero;

                    if (projekt.Investitionen.IsEnabled)
                    {
                        foreach (Investition investition in projekt.Investitionen.GetaetigteInvestitionen)
                        {
                            negativeAuszahlungen += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                            positiveAuszahlungen += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                        }
                    }

                    if (projekt.Sonstige.IsEnabled)
                    {
                        foreach (SonstigerAufwandOderErtrag sonstiges in projekt.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            negativeAuszahlungenSonstige += sonstiges.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                            positiveAuszahlungenSonstige += sonstiges.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + i, "Bund");
                        }
                    }

                    if (projekt.Personalaufwand.IsEnabled)
                    {
                        negativeAuszahlungenPersonal += projekt.Personalaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenPersonal += projekt.Personalaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (projekt.BetrieblicherSachaufwand.IsEnabled)
                    {
                        negativeAuszahlungen += projekt.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungen += projekt.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (projekt.Werkleistungen.IsEnabled)
                    {
                        negativeAuszahlungenWerkleistungen += projekt.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenWerkleistungen += projekt.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (projekt.Transferaufwand.IsEnabled)
                    {
                        negativeAuszahlungenTransfer += projekt.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + i, "Bund");
                        positiveAuszahlungenTransfer += projekt.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + i, "Bund");
                    }

                    if (negativeAuszahlungen != decimal.Zero || positiveAuszahlungen != decimal.Zero ||
                        negativeAuszahlungenPersonal != decimal.Zero || positiveAuszahlungenPersonal != decimal.Zero ||
                        negativeAuszahlungenSonstige != decimal.Zero || positiveAuszahlungenSonstige != decimal.Zero ||
                        negativeAuszahlungenTransfer != decimal.Zero || positiveAuszahlungenTransfer != decimal.Zero ||
                        negativeAuszahlungenWerkleistungen != decimal.Zero || positiveAuszahlungenWerkleistungen != decimal.Zero)
                    {
                        hasValues = true;
                    }

                    BedeckungsSummen[i].Auszahlungen =
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenPersonal, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(positiveAuszahlungenWerkleistungen, 0);
                    // Negated so that savings are stored as a positive number, matching the table
                    // branch.
                    BedeckungsSummen[i].Einsparungen = decimal.MinusOne * (
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungen, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenPersonal, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenSonstige, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenTransfer, 0) +
                        BedeckungErlaeuterungen.GetRoundedValue(negativeAuszahlungenWerkleistungen, 0));
                    BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                }
            }

            return hasValues;
        }

        /// <summary>
        /// Rebuilds BedeckungsSummen in a fixed order: zero every row, assign project amounts, add
        /// ongoing effects, then add EU co-financing. Both source calls always run, and their
        /// results are combined with "|". The return value is true if any source had values.
        /// </summary>
        public bool UpdateBundSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            // The reset covers every row, so years that no source writes, such as years beyond the
            // project duration, end as zero.
            foreach (var summe in BedeckungsSummen)
            {
                summe.Auszahlungen = decimal.Zero;
                summe.Einsparungen = decimal.Zero;
                summe.Netto = decimal.Zero;
            }

            var hasValues = UpdateBundProjektSummen();
            hasValues = UpdateBundLaufendeAuswirkungenSummen() | hasValues;

            // Co-financing is added only when the EU budget part is enabled, on top of whatever
            // the two calls above wrote.
            if (FinanzenModel.EUBudget.IsEnabled)
            {
                for (int i = 0; i < betrachtungszeitraum; i++)
                {
                    // The co-financing figure is multiplied by 1,000,000. A value of 0.25 adds
                    // 250,000 to payouts; -0.1 adds 100,000 to savings.
                    var kofinanzierung = FinanzenModel.EUBudget.HaushaltOesterreich.GetKofinanzierungBund(LaufendesFinanzjahr + i) * 1000000m;
                    if (kofinanzierung != decimal.Zero)
                    {
                        hasValues = true;
                    }

                    BedeckungsSummen[i].Auszahlungen += BedeckungErlaeuterungen.GetRoundedValue(kofinanzierung > decimal.Zero ? kofinanzierung : decimal.Zero, 0);
                    BedeckungsSummen[i].Einsparungen += BedeckungErlaeuterungen.GetRoundedValue(decimal.MinusOne * (kofinanzierung < decimal.Zero ? kofinanzierung : decimal.Zero), 0);
                    BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                }
            }

            return hasValues;
        }

        /// <summary>
        /// Fills the control rows as entered minus computed, using BedeckungsSummen, so those must
        /// be current. It first zeroes the values it writes. It then handles the flat list when
        /// more than four budgets are chosen, each shown detail budget against its target, and
        /// finally all shown detail budgets together. With no answer, every value this method
        /// writes stays zero, and the two allocation flags keep their previous values.
        /// </summary>
        public void UpdateBundKontrollSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }

            // Bounded by BedeckungsSummen.Count, with the other collections indexed by the same i;
            // this works because the constructor gave all of them the same length.
            for (int i = 0; i < BedeckungsSummen.Count; i++)
            {
                BedeckungsKontrollsummen[i].Auszahlungen = decimal.Zero;
                BedeckungsKontrollsummen[i].Einsparungen = decimal.Zero;
                KontrollsummenDetailBudget1[i].Auszahlungen = decimal.Zero;
                KontrollsummenDetailBudget2[i].Auszahlungen = decimal.Zero;
                KontrollsummenDetailBudget3[i].Auszahlungen = decimal.Zero;
                KontrollsummenDetailBudget4[i].Auszahlungen = decimal.Zero;
                KontrollsummenDetailBudgetGesamt[i].Auszahlungen = decimal.Zero;
                KontrollsummenDetailBudgetGesamt[i].Einsparungen = decimal.Zero;
            }

            decimal betrag;
            decimal einsparungen;
            decimal auszahlungen;

            // On the flat-list path, entries with the savings type go to einsparungen, any other
            // non-empty type goes to payouts, and entries without a type are left out. For
            // example, computed payouts of 1000 and entries of 600 and 400 under "gem. BFRG/BFG"
            // give a control value of 0; a single entry of 600 gives -400.
            if (HasMoreThanFourDetailbudgets)
            {
                for (int jahr = 0; jahr < betrachtungszeitraum; jahr++)
                {
                    einsparungen = decimal.Zero;
                    auszahlungen = decimal.Zero;

                    foreach (var bedeckung in Bedeckungen)
                    {
                        // GetBetrag takes a 1-based year index, so loop year 0 reads the entry's
                        // first year.
                        betrag = bedeckung.GetBetrag(jahr + 1);
                        if (bedeckung.Bedeckungsart == "durch Einsparungen/reduzierte Auszahlungen")
                        {
                            einsparungen += betrag;
                        }
                        else if (!string.IsNullOrEmpty(bedeckung.Bedeckungsart))
                        {
                            auszahlungen += betrag;
                        }
                    }

                    // Entered minus computed: a positive value means more was entered than
                    // computed for that year.
                    BedeckungsKontrollsummen[jahr].Auszahlungen = auszahlungen - BedeckungsSummen[jahr].Auszahlungen;
                    BedeckungsKontrollsummen[jahr].Einsparungen = einsparungen - BedeckungsSummen[jahr].Einsparungen;
                }

                // Set after all years are done: true if, in any year, the entered savings exceed
                // the computed ones.
                EinsparungenAreNotFullyAllocated = BedeckungsKontrollsummen.Any(item => item.Einsparungen > decimal.Zero);
            }

            // Each shown detail budget is compared with its own target from DetailBudgetInfos.
            // Budgets that are not shown keep the zero payouts from the reset.
            if (Has1Detailbudget)
            {
                UpdateDetailbudgetKontrollsummen(BedeckungenDetailBudget1, KontrollsummenDetailBudget1, DetailBudgetInfos[0], betrachtungszeitraum);
            }

            if (Has2Detailbudgets)
            {
                UpdateDetailbudgetKontrollsummen(BedeckungenDetailBudget2, KontrollsummenDetailBudget2, DetailBudgetInfos[1], betrachtungszeitraum);
            }

            if (Has3Detailbudgets)
            {
                UpdateDetailbudgetKontrollsummen(BedeckungenDetailBudget3, KontrollsummenDetailBudget3, DetailBudgetInfos[2], betrachtungszeitraum);
            }

            if (Has4Detailbudgets)
            {
                UpdateDetailbudgetKontrollsummen(BedeckungenDetailBudget4, KontrollsummenDetailBudget4, DetailBudgetInfos[3], betrachtungszeitraum);
            }

            // Has1Detailbudget is true for every count from 1 to 4, so this block runs whenever
            // detail budgets are shown and skips the more-than-four case.
            if (Has1Detailbudget)
            {
                for (int jahr = 0; jahr < betrachtungszeitraum; jahr++)
                {
                    einsparungen = decimal.Zero;
                    auszahlungen = decimal.Zero;

                    if (Has1Detailbudget)
                    {
                        einsparungen += GetDetailbudgetEinsparungen(BedeckungenDetailBudget1, jahr);
                        // The combined payout side uses the targets, not the entries. The savings
                        // side sums only the entries typed as savings.
                        auszahlungen += DetailBudgetInfos[0].GetBetrag(jahr + 1);
                    }

                    if (Has2Detailbudgets)
                    {
                        einsparungen += GetDetailbudgetEinsparungen(BedeckungenDetailBudget2, jahr);
                        auszahlungen += DetailBudgetInfos[1].GetBetrag(jahr + 1);
                    }

                    if (Has3Detailbudgets)
                    {
                        einsparungen += GetDetailbudgetEinsparungen(BedeckungenDetailBudget3, jahr);
                        auszahlungen += DetailBudgetInfos[2].GetBetrag(jahr + 1);
                    }

                    if (Has4Detailbudgets)
                    {
                        einsparungen += GetDetailbudgetEinsparungen(BedeckungenDetailBudget4, jahr);
                        auszahlungen += DetailBudgetInfos[3].GetBetrag(jahr + 1);
                    }

                    KontrollsummenDetailBudgetGesamt[jahr].Auszahlungen = auszahlungen - BedeckungsSummen[jahr].Auszahlungen;
                    KontrollsummenDetailBudgetGesamt[jahr].Einsparungen = einsparungen - BedeckungsSummen[jahr].Einsparungen;

                    // Recomputed over all years after each year. During the earlier passes, later
                    // years still hold zero from the reset, so the value left after the last year
                    // is the one that counts.
                    DetailbudgetEinsparungenAreNotFullyAllocated = KontrollsummenDetailBudgetGesamt.Any(item => item.Einsparungen > decimal.Zero);
                }
            }
        }

        /// <summary>
        /// For each year, subtracts the sum of all the budget's entries, whatever their type, from
        /// the target and writes the result only to the Auszahlungen column. A target of 500 with
        /// entries of 300 and 100 leaves 100.
        /// </summary>
        private static void UpdateDetailbudgetKontrollsummen(ObservableCollection<BedeckungBundEintragDetailbudget> bedeckungen, ObservableCollection<BedeckungBundKontrollSummeJahr> kontrollsummen, BedeckungBundEintragDetailbudget detailbudgetInfo, int betrachtungszeitraum)
        {
            for (int jahr = 0; jahr < betrachtungszeitraum; jahr++)
            {
                var summe = decimal.Zero;
                foreach (var bedeckung in bedeckungen)
                {
                    summe += bedeckung.GetBetrag(jahr + 1);
                }
                kontrollsummen[jahr].Auszahlungen = detailbudgetInfo.GetBetrag(jahr + 1) - summe;
            }
        }

        /// <summary>
        /// Adds one year's amounts from the entries whose type is exactly the detail-budget savings
        /// text. jahr is 0-based and is converted to the 1-based index that GetBetrag takes.
        /// </summary>
        private static decimal GetDetailbudgetEinsparungen(ObservableCollection<BedeckungBundEintragDetailbudget> bedeckungen, int jahr)
        {
            var einsparungen = decimal.Zero;
            foreach (var bedeckung in bedeckungen)
            {
                var betrag = bedeckung.GetBetrag(jahr + 1);
                if (bedeckung.Bedeckungsart == "durch Einsparungen/reduzierte Auszahlungen *) in")
                {
                    einsparungen += betrag;
                }
            }
            return einsparungen;
        }

        /// <summary>
        /// Central recalculation. The sums must be rebuilt before the control sums, because the
        /// control sums subtract them. The result is true when any year has nonzero computed
        /// payouts or savings after rounding, and it also makes the overall explanation mandatory.
        /// Single throws unless exactly one question carries that ID.
        /// </summary>
        public bool UpdateCalculations()
        {
            UpdateBundSummen();
            UpdateBundKontrollSummen();

            var hasValues = BedeckungsSummen.Any(jahr => jahr.Auszahlungen != decimal.Zero || jahr.Einsparungen != decimal.Zero);
            Questions.Single(item => ((IElement)item).ID == "BedeckungBundGesamterlaeuterung").IsMandatory = hasValues;
            return hasValues;
        }

        /// <summary>
        /// Relabels all columns and rows for a new starting year, without changing their count or
        /// recomputing any amounts. LaufendesFinanzjahr is set last, so its change notification
        /// comes after all rows are relabelled. The next UpdateCalculations then reads source data
        /// for the new years.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Jahr1Bezeichnung = neuesFinanzjahr.ToString();
            Jahr2Bezeichnung = (neuesFinanzjahr + 1).ToString();
            Jahr3Bezeichnung = (neuesFinanzjahr + 2).ToString();
            Jahr4Bezeichnung = (neuesFinanzjahr + 3).ToString();
            Jahr5Bezeichnung = (neuesFinanzjahr + 4).ToString();

            for (int i = 0; i < BedeckungsSummen.Count; i++)
            {
                BedeckungsSummen[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < BedeckungsKontrollsummen.Count; i++)
            {
                BedeckungsKontrollsummen[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < KontrollsummenDetailBudget1.Count; i++)
            {
                KontrollsummenDetailBudget1[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < KontrollsummenDetailBudget2.Count; i++)
            {
                KontrollsummenDetailBudget2[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < KontrollsummenDetailBudget3.Count; i++)
            {
                KontrollsummenDetailBudget3[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < KontrollsummenDetailBudget4.Count; i++)
            {
                KontrollsummenDetailBudget4[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            for (int i = 0; i < KontrollsummenDetailBudgetGesamt.Count; i++)
            {
                KontrollsummenDetailBudgetGesamt[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }

            LaufendesFinanzjahr = neuesFinanzjahr;
        }
    }
}
