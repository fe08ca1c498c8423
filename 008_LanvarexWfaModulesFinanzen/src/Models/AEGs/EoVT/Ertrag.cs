/*
 * Models one income entry ("Ertrag") of a budget year and the year ("Jahr") that holds such
 * entries. An entry's Ergebnishaushalt amount is units times amount per unit, recomputed whenever
 * either question changes. Unless the cash figures are set by hand, that amount is pushed into the
 * current year's row of the EinzahlungenFH table and the other rows are zeroed. Consistency checks
 * compare the table's total with that amount. A Jahr totals the Ertrag amounts of its AegItems
 * into its own sum element and can deep-copy its entries into another year, renumbering them as it
 * goes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;

using static Lanvarex.Wfa.DataStructures.AuswahllistenAEG;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT
{
    /// <summary>
    /// A single income line item: question children collect its description, public body, quantity
    /// and unit amount, and a Haushalt table holds its per-year receipts.
    /// </summary>
    [Serializable]
    public class Ertrag : AegItemBase
    {
        #region fields
        /// <summary>
        /// Backing value of ErtragEH; it is also returned by GetFinanzierungshaushaltDefaultValues
        /// as the one default FH value.
        /// </summary>
        private decimal ertragEH;

        /// <summary>
        /// Per-year receipt rows (Jahr, Betrag, IsEnabled); its sum must equal ErtragEH for the
        /// consistency checks to pass.
        /// </summary>
        public Haushalt EinzahlungenFH;

        private DecimalQuestion betrag_Pro_EinheitQuestion;
        private PositiveIntegerQuestion einheitenQuestion;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        private TextQuestion Bezeichnung;
        #endregion
        #region constructors

        /// <summary>
        /// The order of Children.Add calls fixes the indexes used elsewhere: the ErtragEH setter
        /// expects the CurrencySumElement at Children[6].
        /// </summary>
        public Ertrag(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            // Entries of the same year get distinct IDs only as long as their numbers differ.
            this.ID = "Ertrag" + number.ToString();
            this.UserFriendlyName = "Ertrag " + number.ToString();
            //Objekt bezeichnung
            Children.Add(Bezeichnung = new TextQuestion
            {
                ID = "Bezeichnung",
                IsMandatory = true,
                MaxLength = 100,
                Query = Properties.Resources.Bezeichnung
            });
            // Only a non-empty name is added to the shared autocomplete list, so blank names never
            // show up as suggestions.
            if (Bezeichnung.Answer != "")
            {
                ErträgeVerwaltungTransfersBezeichnung.Add(Bezeichnung.Answer);
            }

            Children.Add(new TextQuestion
            {
                ID = "Beschreibung",
                MaxLength = 200,
                Query = Properties.Resources.Beschreibung,
                Rows=2
            });


            //Objekt körperschaft
            Children.Add(koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften) { ID = "Oe_Id", IsMandatory = true, Query = Properties.Resources.Koerperschaft });

            // Defaults the body to "Bund"; Koerperschaft is copied here directly because the
            // change handler is attached only on the next line.
            koerperschaftQuestion.Answer = "Bund";
            Koerperschaft = koerperschaftQuestion.Answer;

            koerperschaftQuestion.PropertyChanged += new PropertyChangedEventHandler(KoerperschaftQuestion_PropertyChanged);

            //Objekt einheiten
            Children.Add(einheitenQuestion = new PositiveIntegerQuestion(7)
            {
                ID = "Einheiten",
                IsMandatory = true,
                Query = Properties.Resources.Menge
            });
            // A change to the quantity or to the unit amount both run UpdateCalculations, which
            // keeps ErtragEH equal to their product.
            einheitenQuestion.PropertyChanged += new PropertyChangedEventHandler(Einheiten_PropertyChanged);

            //Objekt betrag pro einheit
            Children.Add(betrag_Pro_EinheitQuestion = new DecimalQuestion(12, 2)
            {
                ID = "Betrag_Pro_Einheit",
                IsMandatory = true,
                Query = Properties.Resources.Ertrag2
            });
            betrag_Pro_EinheitQuestion.PropertyChanged += new PropertyChangedEventHandler(Betrag_Pro_Einheit_PropertyChanged);

            Children.Add(new TextQuestion
            {
                ID = "Kalkulationserlaeuterung",
                MaxLength = 200,
                Query = Properties.Resources.Kalkulationserlaeuterung,
                Rows=2
            });

            //Ertrag
            Children.Add(new CurrencySumElement { ID = "ErtraegeImErgebnishaushalt", Sum = this.ErtragEH, Text = Properties.Resources.ErtraegeImErgebnishaushalt });

            //Einzahlungen im FH
            EinzahlungenFH = CreateHaushaltsDataTable(Properties.Resources.EinzahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(EinzahlungenFH);

            // In a representative project year, the FH table is read-only and its values come only
            // from ErtragEH; UpdateAegItem applies the same rule later.
            if (isInProject && isRepraesentativesJahr)
            {
                EinzahlungenFH.IsEnabled = false;
                IsFHEnabled = false;
            }
            else
            {
                IsFHEnabled = true;
            }

            UserMayDeleteThisElement = true;

            // Shares the global list object, so names added by any Ertrag become suggestions for
            // all of them.
            this.AutoCompleteListe = Lanvarex.Wfa.DataStructures.AuswahllistenAEG.ErträgeVerwaltungTransfersBezeichnung;
        }

        private void Betrag_Pro_Einheit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        private void Einheiten_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        /// <summary>
        /// Keeps Koerperschaft in step with the selection; the FH getters filter by this value.
        /// </summary>
        void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Koerperschaft = koerperschaftQuestion.Value;
        }
        #endregion

        #region properties

        public ObservableCollection<string> AutoCompleteListe { get; set; }


        /// <summary>
        /// Setting the value raises PropertyChanged (when the model is ready), mirrors it into
        /// ergebnisEH and the sum element, and fires CalculationResultChanged, but only if it
        /// differs. The FH sync below runs on every set.
        /// </summary>
        public decimal ErtragEH
        {
            get
            {
                return this.ertragEH;
            }
            set
            {
                if (this.ertragEH != value)
                {
                    this.ertragEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.ErtragEH);
                    }
                    ergebnisEH = value;
                    (Children[6] as CurrencySumElement).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }

                // This runs even when the value did not change, so setting the same amount again
                // still overwrites hand-edited FH rows unless SetFHManually is on.
                if (!SetFHManually)
                {
                    SetFinanzierungshaushalt(value);
                }
            }
        }

        /// <summary>
        /// Writing this field directly skips the change notification that the property raises.
        /// </summary>
        public bool isFHEnabled;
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
                        RaisePropertyChanged(() => this.IsFHEnabled);
                    }
                }
            }
        }
        #endregion

        public override bool IsEmpty
        {
            get
            {
                // An entry counts as empty only if all three hold: blank name, zero units and zero
                // unit amount. A description or explanation alone does not make it non-empty.
                if (string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Bezeichnung").Value) && (Children.First(question => question.ID == "Einheiten") as PositiveIntegerQuestion).Answer == 0 && (Children.First(question => question.ID == "Betrag_Pro_Einheit") as DecimalQuestion).Answer == 0M)
                {
                    return true;
                }
                return false;
            }
        }

        public override string Name => Properties.Resources.Ertrag;

        #region public methods

        public override string CheckConsistency()
        {
            base.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            string consistencyMessage = "";
            // Empty entries skip the base checks, but the EH/FH comparison below still runs for
            // them.
            if (!IsEmpty)
            {
                consistencyMessage = base.CheckConsistency();
            }
            decimal FHSum = this.EinzahlungenFH.GetSum();
            decimal EHErtrag = this.ErtragEH;

            if (!CheckEHIsEqualToFHSum())
            {
                // Amounts are formatted as currency ("C") under the current culture; each message
                // ends with a newline so that messages from several items can be concatenated.
                consistencyMessage += GetBreadCrumb() + this.UserFriendlyName + " > " + string.Format(Resources.EHUngleichFH, FHSum.ToString("C"), EHErtrag.ToString("C")) + Environment.NewLine;
            }

            return consistencyMessage;
        }

        public override bool CheckEHIsEqualToFHSum()
        {
            decimal FHSum = this.EinzahlungenFH.GetSum();
            decimal EHErtrag = this.ErtragEH;
            // An exact decimal comparison: 750.00 in EH against 749.99 summed in FH counts as
            // unequal.
            if (FHSum != EHErtrag)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool CheckFHHasDefaultValues()
        {
            if (IsEmpty)
            {
                return true;
            }
            // Non-zero FH rows pass only if there is exactly one and it lies in this entry's own
            // year. For example, 500 in the row for Jahr+1 returns false before the EH/FH sum is
            // checked.
            if (EinzahlungenFH.Data.Count(item => item.Betrag != 0) != 0)
            {
                if (!(EinzahlungenFH.Data.Count(item => item.Betrag != 0) == 1 && EinzahlungenFH.Data.First(item => item.Betrag != 0).Jahr == this.Jahr))
                {
                    return false;
                }
            }
            return CheckEHIsEqualToFHSum();
        }

        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            AegJahrBase parentYear = null;
            // The parent may be the year's view model rather than the year model; either way the
            // year model is needed to number the copy.
            if (Parent is ViewModels.AEGs.AegJahrBase)//Parent is modifiableQuestionaire
            {
                parentYear = (Parent as ViewModels.AEGs.AegJahrBase).Model as AegJahrBase;
            }
            else
            {
                parentYear = Parent as AegJahrBase;
            }
            // The copy is numbered after the parent's current item count; Jahr.CopyTo renumbers it
            // after adding it to the target year.
            var copy = new Ertrag(parentYear.AegItems.Count + 1, LaufendesFinanzjahr, newDauer, IsInProject, this.IsRepraesentativesJahr, newYear);

            copy.betrag_Pro_EinheitQuestion.Answer = this.betrag_Pro_EinheitQuestion.Answer;
            copy.einheitenQuestion.Answer = this.einheitenQuestion.Answer;
            // The copy starts in automatic FH mode, so a later UpdateCalculations or
            // SetFinanzierungshaushalt writes into its FH rows.
            copy.SetFHManually = false;
            copy.koerperschaftQuestion.Answer = this.koerperschaftQuestion.Answer;
            copy.Koerperschaft = this.Koerperschaft;

            //ID of copy equal to ID of original
            foreach (TextQuestion item in this.Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                string id = item.ID;
                (copy.Children.First(item2 => item2.ID == id) as TextQuestion).Answer = item.Answer;
            }

            // The FH values are copied after the answers, so the original's rows replace whatever
            // the answer assignments may have written into the copy's table.
            EinzahlungenFH.CopyValues(copy.EinzahlungenFH);

            // Model change events of the copy are enabled only once it is fully populated.
            copy.ReadyToRaiseModelPropertyChangedEvent = true;
            return copy;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            return new List<decimal> { ertragEH };
        }

        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            return 0M;
        }

        /// <summary>
        /// Only the matching body contributes. The table must contain a row for jahr; First throws
        /// InvalidOperationException otherwise. The positive getter follows the same rule.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (this.Koerperschaft != koerperschaft)
            {
                return 0M;
            }
            // Negative and positive receipts are reported separately, so a row holding -200
            // appears here and yields 0 from GetPositiveEinzahlungenFH.
            decimal wert = EinzahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (wert < 0)
            {
                return wert;
            }
            else
            {
                return 0M;
            }
        }

        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            return 0M;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (this.Koerperschaft != koerperschaft)
            {
                return 0M;
            }
            decimal wert = EinzahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (wert > 0)
            {
                return wert;
            }
            else
            {
                return 0M;
            }
        }

        protected internal override void SetEventHandler()
        {

        }

        public override void SetFinanzierungshaushalt(decimal value)
        {
            // If no row matches this entry's year, nothing receives the value, but the other rows
            // are still zeroed. For example, with ErtragEH 750, the row for Jahr becomes 750 and
            // every other row becomes 0.
            HaushaltsItem haushaltsItem = EinzahlungenFH.Data.FirstOrDefault(item => item.Jahr == this.Jahr);
            if (haushaltsItem != default(HaushaltsItem))
            {
                haushaltsItem.Betrag = value;
            }
            foreach (HaushaltsItem item in EinzahlungenFH.Data.Where(item => item.Jahr != this.Jahr))
            {
                item.Betrag = 0M;
            }
        }

        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            this.Dauer = dauer;
            // There are three cases. A representative year in a project gets a locked, automatic
            // FH table. A representative year outside a project leaves only the first row
            // editable. Otherwise, rows are enabled only before the end of the duration.
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;
                if (IsInProject == true)
                {
                    EinzahlungenFH.IsEnabled = false;
                    SetFHManually = false;
                    IsFHEnabled = false;
                }
                else
                {
                    EinzahlungenFH.IsEnabled = true;
                    IsFHEnabled = true;
                    EinzahlungenFH.Data[0].IsEnabled = true;
                    for (int i = 1; i < EinzahlungenFH.Data.Count; i++)
                    {
                        EinzahlungenFH.Data[i].IsEnabled = false;
                    }
                }
            }
            else
            {
                IsRepraesentativesJahr = false;
                EinzahlungenFH.IsEnabled = true;
                IsFHEnabled = true;
                foreach (HaushaltsItem item in EinzahlungenFH.Data)
                {
                    // With LaufendesFinanzjahr 10 and dauer 3, rows for Jahr 10, 11 and 12 are
                    // enabled and Jahr 13 is disabled.
                    if (((LaufendesFinanzjahr + dauer) > item.Jahr))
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
            // For example, 3 units at 250.00 give ErtragEH 750.00 through the setter, which also
            // updates the FH table when automatic.
            ErtragEH = betrag_Pro_EinheitQuestion.Answer * einheitenQuestion.Answer;
        }
        #endregion

        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            // Shifts the FH table's years by difference and returns no message.
            EinzahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }
    }

    /// <summary>
    /// A budget year whose children are two module-level text questions, its sum element and the
    /// Ertrag entries added through the default addable element attribute.
    /// </summary>
    [Serializable]
    [Lanvarex.Wfa.DataStructures.CustomAttributes.DefaultAddableElementAttribute(typeof(Ertrag), DisplayName = "Ertrag")]
    public class Jahr : AegJahrBase
    {
        #region constructors

        public Jahr(int number, string aegId, bool isInProject, AegBase parent)
            : base(number, aegId, isInProject, parent)
        {
            this.ID = "Jahr" + number.ToString();
            this.UserFriendlyName = "Jahr " + number.ToString();
            //Summe der Erträge im Haushaltsjahr
            Children.Add(new CurrencySumElement { ID = "SummeErtraegeImErgebnishaushalt", Sum = SummeErgebnisEH, Text = Properties.Resources.ErtraegeImErgebnishaushalt });

            // A new year always starts with one Ertrag entry, which DeepCopy has to remove again.
            AddNewAegItem();
        }
        #endregion

        public override void CopyTo(AegJahrBase targetYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            //copies text questions on modul level
            (targetYear.Children[0] as TextQuestion).Answer = (Children[0] as TextQuestion).Answer;
            (targetYear.Children[1] as TextQuestion).Answer = (Children[1] as TextQuestion).Answer;

            Ertrag ertrag;
            foreach (Ertrag item in Children.Where(item => item.GetType() == typeof(Ertrag)))
            {
                // Empty entries are not carried over to the target year.
                if (item.IsEmpty)
                {
                    continue;
                }
                // The copy takes the target year's number and the duration of the target's parent
                // AEG.
                ertrag = item.DeepCopy(targetYear.Number, (targetYear.Parent as AegBase).Dauer) as Ertrag;
                ertrag.IsInProject = targetYear.IsInProject;
                ertrag.UpdateCalculations();
                if (!ertrag.SetFHManually)
                {
                    ertrag.SetFinanzierungshaushalt(ertrag.ErtragEH);
                }
                targetYear.Children.Add(ertrag);

                // Numbers are reassigned by position, so with empty entries skipped, the copied
                // entries in the target are numbered 1, 2, 3 without gaps.
                ertrag.Number = targetYear.Children.Count(item2 => item2.GetType() == typeof(Ertrag));
            }
            // The target's total is recomputed once, after all entries are added.
            targetYear.UpdateCalculations();
        }

        public override AegJahrBase DeepCopy()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name, "");
            var copy = new Jahr(Number, AegId, IsInProject, (AegBase)Parent);
            copy.RepraesentativesJahr = RepraesentativesJahr;
            (copy.Children[0] as TextQuestion).Answer = (Children[0] as TextQuestion).Answer;
            (copy.Children[1] as TextQuestion).Answer = (Children[1] as TextQuestion).Answer;
            // ToList takes a snapshot so that removing the entry created by the constructor does
            // not change the sequence being enumerated.
            foreach (Ertrag initial in copy.Children.Where(item => item.GetType() == typeof(Ertrag)).ToList())
            {
                copy.Children.Remove(initial);
            }

            Ertrag subItemCopy;
            foreach (Ertrag item in this.Children.Where(item => item.GetType() == typeof(Ertrag)))
            {
                // Unlike CopyTo, empty entries are kept and the year number stays the same.
                subItemCopy = item.DeepCopy(Number, (Parent as AegBase).Dauer) as Ertrag;
                subItemCopy.UpdateCalculations();
                copy.Children.Add(subItemCopy);
            }

            copy.UpdateCalculations();

            return copy;
        }

        public override void UpdateCalculations()
        {
            decimal sum;

            sum = 0;
            // Only the ErtragEH values of AegItems are summed; for example, entries of 750 and
            // 1,250 give SummeErgebnisEH 2,000.
            foreach (Ertrag item in this.AegItems)
            {
                sum = sum + item.ErtragEH;
            }

            this.SummeErgebnisEH = sum;
            (Children[2] as CurrencySumElement).Sum = sum;
        }
    }
}
