/*
 * Models one operating-expense item: the entered quantity times the amount per unit gives the
 * expense in the results budget (EH), and that value feeds the item's year table of payments in
 * the financial budget (FH). A change to either question reaches UpdateCalculations through its
 * PropertyChanged handler and then goes through the AufwandEH setter. The setter updates the shown
 * sum, raises CalculationResultChanged, and, unless SetFHManually is set, writes the value into
 * the FH year table. The consistency and default checks compare that table against AufwandEH.
 * UpdateAegItem decides which FH years the user may edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand
{
    /// <summary>
    /// Klasse Aufwand ist ein AegItem fuer den BetrieblichenSachaufwand
    /// </summary>
    [Serializable]
    public class Aufwand : AegItemBase
    {
        #region Properties

        /// <summary>
        /// Bezeichnung
        /// </summary>
        private TextQuestion Bezeichnung;

        /// <summary>
        /// Koerperschaft, auf die sich der spezifische Aufwand bezieht.
        /// </summary>
        private TextSingularSelectionQuestion koerperschaftQuestion;

        /// <summary>
        ///  Anzahl der benoetigten Einheiten zum Ansatz 
        /// </summary>
        private PositiveIntegerQuestion einheitenQuestion;

        /// <summary>
        /// Aufwand pro Einheit in EUR
        /// </summary>
        private DecimalQuestion betrag_Pro_EinheitQuestion;

        /// <summary>
        /// Backing field for AufwandEH, the product of amount per unit and number of units.
        /// </summary>
        private decimal aufwandEH;

        /// <summary>
        /// Ungeplanter Aufwand im FH
        /// </summary>
        public Haushalt AuszahlungenFH;

        /// <summary>
        /// AutoComplete Liste
        /// </summary>
        public ObservableCollection<string> AutoCompleteListe { get; set; }

        /// <summary>
        /// Backing field for IsFHEnabled, which raises its change notification only once
        /// ReadyToRaiseModelPropertyChangedEvent is set.
        /// </summary>
        public bool isFHEnabled;
        #endregion

        /// <summary>
        /// Check auf Konsistenz
        /// </summary>
        public override string CheckConsistency()
        {
            // The base consistency check runs only for non-empty items, but the EH/FH comparison
            // below runs in every case and appends its own line.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            string message = "";
            if (!IsEmpty)
            {
                message = base.CheckConsistency();
            }
            decimal sum = AuszahlungenFH.GetSum();
            decimal ehSum = AufwandEH;

            if (!CheckEHIsEqualToFHSum())
            {
                // The message shows the FH sum first and the EH value second, both formatted as
                // currency, prefixed with the breadcrumb and the item name.
                message += GetBreadCrumb() + UserFriendlyName + " > " + String.Format(Properties.Resources.EHUngleichFH, sum.ToString("C"), ehSum.ToString("C")) + Environment.NewLine;
            }
            return message;
        }

        /// <summary>
        /// Exact decimal comparison: for example, an EH of 50.00 against FH entries 30.00 and 20.00
        /// counts as equal, while 50.00 against 49.99 does not.
        /// </summary>
        public override bool CheckEHIsEqualToFHSum()
        {
            decimal sum = AuszahlungenFH.GetSum();
            decimal ehSum = AufwandEH;
            if (sum != ehSum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prueft ab, ob alle Haushaltsdaten dem Default-Wert entsprechen.
        /// </summary>
        public override bool CheckFHHasDefaultValues()
        {
            // An item with no description, zero units and a zero amount counts as holding
            // defaults, whatever its FH table contains.
            if (IsEmpty) // am Anfang als noch nichts eingetragen wird!
            {
                return true;
            }
            // Any nonzero amount outside the item's own year Jahr means the FH was edited away
            // from the default distribution.
            var count = AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero);
            if (count != 0)
            {
                if (!(count == 1 && AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr == Jahr))
                {
                    return false;
                }
            }

            // With FH entries of 50 in Jahr and 0 elsewhere and an AufwandEH of 50, the result is
            // true; if AufwandEH were 40, it would be false.
            return CheckEHIsEqualToFHSum();
        }

        /// <summary>
        /// Erfragt die negative Auszahlung im FH fuer das angegebene Jahr.
        /// </summary>
        /// <param name="jahr">Haushaltsjahr</param>
        /// <param name="koerperschaft">Koerperschaft, auf die sich der Aufwand bezieht.</param>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            // Items booked to another Koerperschaft contribute nothing, so callers can sum over
            // all items for each Koerperschaft.
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;

            // Enumerable.First throws InvalidOperationException if the FH table has no entry for
            // the requested year.
            decimal sum = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (sum < decimal.Zero)
                return sum;

            return decimal.Zero;
        }

        /// <summary>
        /// Erfragt die positive Auszahlung im FH fuer das angegebene Jahr.
        /// </summary>
        /// <param name="jahr">Haushaltsjahr</param>
        /// <param name="koerperschaft">Koerperschaft, auf die sich der Aufwand bezieht.</param>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;

            // Only positive amounts are returned here; negative ones are reported by
            // GetNegativeAuszahlungenFH, so each amount is counted once.
            decimal sum = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (sum > decimal.Zero)
                return sum;

            return decimal.Zero;
        }


        /// <summary>
        /// Erfragt die negative Einzahlung im FH; ein Aufwand hat keine Einzahlungen.
        /// </summary>
        /// <param name="jahr">Haushaltsjahr</param>
        /// <param name="koerperschaft">Koerperschaft, auf die sich der Aufwand bezieht.</param>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Erfragt die positive Einzahlung im FH; ein Aufwand hat keine Einzahlungen.
        /// </summary>
        /// <param name="jahr">Haushaltsjahr</param>
        /// <param name="koerperschaft">Koerperschaft, auf die sich der Aufwand bezieht.</param>
        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            // The parent may be a view-model wrapper or the model itself; in both cases the copy
            // is numbered one past the parent's current item count.
            AegJahrBase parentModel = Parent is ViewModels.AEGs.AegJahrBase ? (Parent as ViewModels.AEGs.AegJahrBase).Model as AegJahrBase : Parent as AegJahrBase;

            Aufwand Copyby = new Aufwand(parentModel.AegItems.Count + 1, LaufendesFinanzjahr, newDauer, IsInProject, IsRepraesentativesJahr, newYear);

            Copyby.betrag_Pro_EinheitQuestion.Answer = betrag_Pro_EinheitQuestion.Answer;
            Copyby.einheitenQuestion.Answer = einheitenQuestion.Answer;
            // The copy starts with its FH derived from EH, as a new item would.
            Copyby.SetFHManually = false;
            Copyby.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
            Copyby.Koerperschaft = Koerperschaft;

            // GetType() == typeof(TextQuestion) matches only exact TextQuestion instances, not
            // subclasses; the answers are carried over by matching ID.
            foreach (TextQuestion item in Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                string id = item.ID;
                (Copyby.Children.First(item2 => item2.ID == id) as TextQuestion).Answer = item.Answer;
            }

            // FH amounts are copied after all answers have been set.
            AuszahlungenFH.CopyValues(Copyby.AuszahlungenFH);

            // Change notifications on the copy are switched on only once it is fully populated.
            Copyby.ReadyToRaiseModelPropertyChangedEvent = true;

            return Copyby;
        }

        /// <summary>
        /// Diese Methode gibt eine Liste von Jahren zurueck.
        /// </summary>
        /// <returns>Liste von Jahren in der jedes Jahr den EH Wert hat.</returns>
        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            return new List<decimal>() { AufwandEH };
        }

        #region INotifyPropertyChanged Members

        public override bool IsEmpty
        {
            get
            {
                // Empty only if all three hold: a blank description, zero units and a zero amount
                // per unit.
                return (string.IsNullOrWhiteSpace((Children.First(question => question.ID == "Bezeichnung") as TextQuestion).Value)
                        && (Children.First(question => question.ID == "Einheiten") as PositiveIntegerQuestion).Answer == 0
                        && (Children.First(question => question.ID == "Betrag_Pro_Einheit") as DecimalQuestion).Answer == 0);
            }
        }
        #endregion

        public override string Name
        {
            get { return Properties.Resources.Sachaufwand; }
        }

        public decimal AufwandEH
        {
            get
            {
                return aufwandEH;
            }
            set
            {
                // Notifications, ergebnisEH, the sum element and the CalculationResultChanged
                // event are updated only when the value really changes.
                if (aufwandEH != value)
                {
                    aufwandEH = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AufwandEH);
                    }
                    ergebnisEH = value;
                    (Children[6] as CurrencySumElement).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
                // Outside the equality check, so the FH distribution is rewritten on every
                // assignment while SetFHManually is false, even with an unchanged value.
                if (!SetFHManually)
                {
                    SetFinanzierungshaushalt(value);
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

        public override void SetFinanzierungshaushalt(decimal value)
        {
            // The whole EH amount goes to the item's own year and every other year is zeroed; for
            // example, 50 gives {Jahr: 50, others: 0}. If there is no entry for Jahr, the other
            // years are still cleared.
            HaushaltsItem item = AuszahlungenFH.Data.FirstOrDefault(i => i.Jahr == Jahr);
            if (item != null)
            {
                item.Betrag = value;
            }
            foreach (var hhItem in AuszahlungenFH.Data.Where(i => i.Jahr != Jahr))
            {
                hhItem.Betrag = decimal.Zero;
            }
        }

        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            Dauer = dauer;
            // For a representative year inside a project, FH is locked and follows EH
            // automatically; outside a project, only the first FH entry stays editable.
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;
                if (this.IsInProject)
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
                foreach (var haushalt in AuszahlungenFH.Data)
                {
                    // Entries before the end of the duration are editable: with running fiscal
                    // year J and duration 3, the years J to J+2 are enabled and J+3 onward are
                    // disabled.
                    if ((LaufendesFinanzjahr + dauer) > haushalt.Jahr)
                        haushalt.IsEnabled = true;
                    else
                        haushalt.IsEnabled = false;
                }
            }
        }

        public override void UpdateCalculations()
        {
            AufwandEH = betrag_Pro_EinheitQuestion.Answer * einheitenQuestion.Answer;
        }

        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            // Shifts the FH table by the given number of years; the empty return string means no
            // message.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }



        #region EventHandler Methods
        private void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps Koerperschaft in step with the selection, which the FH getters use for
            // filtering.
            Koerperschaft = koerperschaftQuestion.Value;
        }

        private void Betrag_Pro_Einheit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        private void Einheiten_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        #endregion

        protected internal override void SetEventHandler()
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="number">Nummer des AEGItem</param>
        public Aufwand(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            ID = "Aufwand" + number.ToString();
            UserFriendlyName = "Aufwand " + number.ToString();
            // The description is mandatory and at most 100 characters long.
            Bezeichnung = new TextQuestion { ID = "Bezeichnung", IsMandatory = true, MaxLength = 100, Query = Properties.Resources.Bezeichnung };

            Children.Add(Bezeichnung);
            // for suggestion list
            if (Bezeichnung.Answer != "")
                AuswahllistenAEG.SonstBetrSachaufwandBezeichnung.Add(Bezeichnung.Answer);

            Children.Add(new TextQuestion { ID = "Beschreibung", MaxLength = 200, Query = Properties.Resources.Beschreibung, Rows = 2 });

            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften) { ID = "Oe_Id", IsMandatory = true, Query = Properties.Resources.Koerperschaft };
            Children.Add(koerperschaftQuestion);
            // The default is set and copied to Koerperschaft before the handler is attached, so
            // the two start out the same.
            koerperschaftQuestion.Answer = "Bund"; // Default Wert fuer Koerperschaft
            Koerperschaft = koerperschaftQuestion.Answer;
            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;


            einheitenQuestion = new PositiveIntegerQuestion(7) { ID = "Einheiten", IsConsistent = false, IsMandatory = true, Query = Properties.Resources.Menge };
            Children.Add(einheitenQuestion);
            einheitenQuestion.PropertyChanged += Einheiten_PropertyChanged;

            betrag_Pro_EinheitQuestion = new DecimalQuestion(11, 2) { ID = "Betrag_Pro_Einheit", IsMandatory = true, Query = Properties.Resources.Aufwand };
            Children.Add(betrag_Pro_EinheitQuestion);
            betrag_Pro_EinheitQuestion.PropertyChanged += Betrag_Pro_Einheit_PropertyChanged;

            Children.Add(new TextQuestion { ID = "Kalkulationserlaeuterung", MaxLength = 200, Query = Properties.Resources.Kalkulationserlaeuterung, Rows = 2 });

            // Shows AufwandEH; the AufwandEH setter updates it through Children[6].
            Children.Add(new CurrencySumElement
            {
                ID = "AufwendungenImErgebnishaushalt",
                Sum = AufwandEH,
                Text = Properties.Resources.AufwendungenImErgebnishaushalt
            });

            AuszahlungenFH = CreateHaushaltsDataTable(Properties.Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(AuszahlungenFH);
            // Same rule as the representative-year branch of UpdateAegItem: inside a project, a
            // representative year gets an FH that cannot be edited.
            if ((isInProject) && (isRepraesentativesJahr))
            {
                AuszahlungenFH.IsEnabled = false;
                IsFHEnabled = false;
            }
            else
                IsFHEnabled = true;

            UserMayDeleteThisElement = true;

            // Description suggestions come from the module-wide selection list in
            // AuswahllistenAEG.
            AutoCompleteListe = AuswahllistenAEG.SonstBetrSachaufwandBezeichnung;
        }

    }
}
