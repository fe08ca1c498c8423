/*
 * Models one personnel-expense item: a questionnaire entry whose answers for headcount, cost per
 * employee and a percentage produce two result-budget amounts, personnel cost and the
 * percentage-based surcharge. Each question's PropertyChanged handler parses the answer into a
 * property and calls UpdateCalculations, which sets PersonalaufwendungenEH first and
 * PbbsaAufwendungenEH second. The second setter pushes their sum into the AuszahlungenFH table for
 * year Jahr unless SetFHManually is set. Consistency checks compare that table's total with the
 * two amounts, and the FH getters report its per-year values split by sign for one Koerperschaft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
    [Serializable]
    public class Aufwendung : AegItemBase
    {
        private int anzahl;
        private PositiveIntegerQuestion anzahlQuestion;
        private decimal aufwand;
        private DecimalQuestion aufwandQuestion;
        public Haushalt AuszahlungenFH;
        public bool isFHEnabled;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        private decimal pbbsaAufwendungenEH;
        private decimal personalaufwendungenEH;
        private decimal prozentsatz;
        private DecimalQuestion prozentsatzQuestion;

        public Aufwendung(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            // ID is built from the constructor argument and the display name from the Number
            // property; DeepCopy passes Number back in, so a copy gets the same ID.
            ID = "Aufwand" + number;
            UserFriendlyName = "Aufwand " + Number;
            // Child order matters: the setters address the two sum elements by index 8 and 9, so
            // inserting or removing a child before them shifts those indices and breaks the casts.
            Children.Add(new TextQuestion
            {
                ID = "Bezeichnung",
                IsMandatory = true,
                MaxLength = 50,
                Query = Resources.Bezeichnung
            });

            Children.Add(new TextQuestion
            {
                ID = "Beschreibung",
                MaxLength = 200,
                Query = Resources.Beschreibung,
                Rows = 2
            });

            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
            {
                ID = "Oe_Id",
                IsMandatory = true,
                Query = Resources.Koerperschaft
            };
            Children.Add(koerperschaftQuestion);
            // The answer is set before SetEventHandler runs, so no handler fires here and the
            // property is mirrored explicitly on the next line.
            koerperschaftQuestion.Answer = "Bund";
            Koerperschaft = koerperschaftQuestion.Answer;

            anzahlQuestion = new PositiveIntegerQuestion(7)
            {
                ID = "Anzahl",
                IsConsistent = false,
                Query = Resources.AnzahlBetroffeneMitarbeiter
            };
            Children.Add(anzahlQuestion);

            aufwandQuestion = new DecimalQuestion(13, 2)
            {
                ID = "Aufwand",
                Query = Resources.AufwandMitarbeiter
            };
            Children.Add(aufwandQuestion);

            prozentsatzQuestion = new DecimalQuestion(5, 2)
            {
                DefaultValue = decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue),
                ID = "Pbbsa_Prozentsatz",
                IsMandatory = true,
                Query = Resources.Prozentsatz
            };
            Children.Add(prozentsatzQuestion);
            // decimal.Parse uses the current culture and throws if the resource text is not a
            // number; the same text also serves as the question's default.
            Prozentsatz = decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue);

            Children.Add(new TextQuestion
            {
                ID = "Pbbsa_Erlaeuterung",
                MaxLength = 200,
                Query = Resources.Pbbsa_Erlaeuterung,
                Rows = 2
            });

            Children.Add(new TextQuestion
            {
                ID = "Kalkulationserlaeuterung",
                MaxLength = 200,
                Query = Resources.Erlaeuterung,
                Rows = 2
            });

            Children.Add(new CurrencySumElement
            {
                ID = "PersonalaufwendungenImErgebnishaushalt",
                Sum = PersonalaufwendungenEH,
                Text = Resources.AufwendungenImErgebnishaushalt
            });

            Children.Add(new CurrencySumElement
            {
                ID = "PbbsaImErgebnishaushalt",
                Sum = PbbsaAufwendungenEH,
                Text = Resources.PBBSA
            });

            AuszahlungenFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(AuszahlungenFH);
            // In a project's representative year the payment table is locked and the item's FH
            // flag is cleared; UpdateAegItem applies the same rule later.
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

            // Handlers are attached last, so the initial answers above do not start a calculation
            // during construction.
            SetEventHandler();
        }

        /// <summary>
        /// Like the other notifying properties, an equal value returns early, and events are raised
        /// only once ReadyToRaiseModelPropertyChangedEvent is true.
        /// </summary>
        public int Anzahl
        {
            get { return anzahl; }
            set
            {
                if (anzahl == value)
                {
                    return;
                }
                anzahl = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => Anzahl);
                }
            }
        }

        public decimal Aufwand
        {
            get { return aufwand; }
            set
            {
                if (aufwand == value)
                {
                    return;
                }
                aufwand = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => Aufwand);
                }
            }
        }

        public bool IsFHEnabled
        {
            get { return isFHEnabled; }
            set
            {
                if (isFHEnabled == value)
                {
                    return;
                }
                isFHEnabled = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsFHEnabled);
                }
            }
        }

        /// <summary>
        /// Unlike PersonalaufwendungenEH, this setter also writes the FH table, outside the change
        /// check. UpdateCalculations always assigns this property last, so the table follows every
        /// recalculation even when the surcharge itself is unchanged.
        /// </summary>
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
                    // ergebnisEH holds the combined result-budget amount, built from the stored
                    // personnel amount plus the new surcharge.
                    ergebnisEH = PersonalaufwendungenEH + value;
                    ((SumElement) Children[9]).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
                if (!SetFHManually)
                {
                    // Example: personnel 150000 and surcharge 30000 put 180000 into the row for
                    // Jahr.
                    SetFinanzierungshaushalt(value + PersonalaufwendungenEH);
                }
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
                    // This setter does not touch the FH table; the PbbsaAufwendungenEH assignment
                    // that follows in UpdateCalculations does.
                    ergebnisEH = PbbsaAufwendungenEH + value;
                    ((SumElement) Children[8]).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// Changing this property alone does not recalculate; Prozentsatz_PropertyChanged calls
        /// UpdateCalculations after setting it.
        /// </summary>
        public decimal Prozentsatz
        {
            get { return prozentsatz; }
            set
            {
                if (prozentsatz == value)
                {
                    return;
                }
                prozentsatz = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => Prozentsatz);
                }
            }
        }

        public override bool IsEmpty
        {
            // Returns true regardless of the answers given.
            get { return true; }
        }

        public override string Name
        {
            get { return Resources.Aufwendung; }
        }

        /// <summary>
        /// Starts from the base result and appends one breadcrumb line when the FH total differs
        /// from the two result-budget amounts, showing both as currency.
        /// </summary>
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            string result = base.CheckConsistency();
            decimal ausgabenFG = AuszahlungenFH.GetSum();
            decimal ehSumme = PersonalaufwendungenEH + PbbsaAufwendungenEH;
            if (!CheckEHIsEqualToFHSum())
            {
                result = result + GetBreadCrumb() + UserFriendlyName + " > " +
                         string.Format(Resources.EHUngleichFH, ausgabenFG.ToString("C"), ehSumme.ToString("C")) +
                         Environment.NewLine;
            }
            return result;
        }

        public override bool CheckEHIsEqualToFHSum()
        {
            decimal isSum = AuszahlungenFH.GetSum();
            decimal shouldSum = PersonalaufwendungenEH + PbbsaAufwendungenEH;

            // Exact decimal comparison: any difference, including rounding in the percentage
            // result, counts as a mismatch.
            if (isSum != shouldSum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only if exactly one FH row is non-zero, that row is for year Jahr, and the table
        /// total equals the result-budget sum, which is the shape SetFinanzierungshaushalt
        /// produces.
        /// </summary>
        public override bool CheckFHHasDefaultValues()
        {
            if (AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero) != 1 ||
                AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr != Jahr)
            {
                return false;
            }
            return CheckEHIsEqualToFHSum();
        }

        /// <summary>
        /// Builds a fresh item for the new year and duration and copies answers into its questions.
        /// The copy's handlers are already attached, so each copied answer recalculates it; the
        /// properties are then also set directly.
        /// </summary>
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            Aufwendung copy = new Aufwendung(Number, LaufendesFinanzjahr, newDauer, IsInProject, IsRepraesentativesJahr,
                newYear);

            copy.anzahlQuestion.Answer = anzahlQuestion.Answer;
            copy.Anzahl = Anzahl;

            copy.aufwandQuestion.Answer = aufwandQuestion.Answer;
            copy.Aufwand = Aufwand;

            copy.prozentsatzQuestion.Answer = prozentsatzQuestion.Answer;
            copy.Prozentsatz = Prozentsatz;

            // Copied before the FH values so the copy keeps the same choice between manual and
            // derived payments.
            copy.SetFHManually = SetFHManually;

            copy.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
            copy.Koerperschaft = Koerperschaft;

            // The exact type comparison matches only plain TextQuestion children. First throws if
            // an ID is missing, but both items are built by this constructor and share the same
            // IDs.
            foreach (TextQuestion tempquestion in Children.Where(item => item.GetType() == typeof (TextQuestion)))
            {
                string id = tempquestion.ID;
                ((TextQuestion) (copy.Children.First(item => item.ID == id))).Answer = tempquestion.Answer;
            }

            AuszahlungenFH.CopyValues(copy.AuszahlungenFH);

            // Events are enabled last so none of the copying above raises property-change
            // notifications.
            copy.ReadyToRaiseModelPropertyChangedEvent = true;
            return copy;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            // A single value: the total the FH table should carry for year Jahr.
            return new List<decimal> { PersonalaufwendungenEH + PbbsaAufwendungenEH };
        }

        /// <summary>
        /// Returns a payment only when the item belongs to the requested Koerperschaft and that
        /// year's amount is below zero. First throws if the table has no row for jahr.
        /// </summary>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }
            decimal betrag = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (betrag < decimal.Zero)
            {
                return betrag;

            }
            return decimal.Zero;
        }

        /// <summary>
        /// This item records only payments, so both incoming-payment getters return zero.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Mirror of the negative getter: keeps only amounts above zero, e.g. 180000 is returned,
        /// while -500 and 0 give zero.
        /// </summary>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }
            decimal betrag = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;
            if (betrag > decimal.Zero)
            {
                return betrag;

            }
            return decimal.Zero;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        /// <summary>
        /// Each handler is attached once, from the constructor; calling this again would attach it
        /// twice.
        /// </summary>
        protected internal override void SetEventHandler()
        {
            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
            anzahlQuestion.PropertyChanged += AnzahlQuestion_PropertyChanged;
            aufwandQuestion.PropertyChanged += AufwandQuestion_PropertyChanged;
            prozentsatzQuestion.PropertyChanged += Prozentsatz_PropertyChanged;
        }


        /// <summary>
        /// Writes value into the row for Jahr, if such a row exists, and zeroes every other row, so
        /// the table total equals value.
        /// </summary>
        public override void SetFinanzierungshaushalt(decimal value)
        {
            HaushaltsItem item = AuszahlungenFH.Data.FirstOrDefault(item1 => item1.Jahr == Jahr);
            if (item != null)
            {
                item.Betrag = value;
            }
            foreach (HaushaltsItem tempHaushaltsItem in AuszahlungenFH.Data.Where(item1 => item1.Jahr != Jahr))
            {
                tempHaushaltsItem.Betrag = decimal.Zero;
            }
        }

        /// <summary>
        /// Recomputes which FH rows are editable after the duration or the representative-year
        /// answer changes.
        /// </summary>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            Dauer = dauer;
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;
                if (IsInProject)
                {
                    AuszahlungenFH.IsEnabled = false;
                    // Clearing SetFHManually makes the locked table follow the computed
                    // result-budget sum again.
                    SetFHManually = false;
                    IsFHEnabled = false;
                }
                else
                {
                    AuszahlungenFH.IsEnabled = true;
                    IsFHEnabled = true;
                    // Outside a project, a representative year allows editing only the first row.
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
                foreach (HaushaltsItem item in AuszahlungenFH.Data)
                {
                    // Enables rows inside the runtime: with LaufendesFinanzjahr Y and dauer 3,
                    // rows for Y, Y+1 and Y+2 are enabled and Y+3 onward disabled.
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
        /// Example: Anzahl 3, Aufwand 50000 and Prozentsatz 20 give 150000 and then 30000. The
        /// order matters, since the second line reads the value just set.
        /// </summary>
        public override void UpdateCalculations()
        {
            PersonalaufwendungenEH = Anzahl*Aufwand;
            PbbsaAufwendungenEH = PersonalaufwendungenEH*(Prozentsatz/100);
        }

        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            // Only the payment table is shifted by the year difference; the empty string means no
            // message is returned.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        private void AnzahlQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            int tempint;
            // Parsing failures, including an empty answer, count as zero, so the amounts
            // recalculate to zero rather than keep stale values.
            if (int.TryParse(anzahlQuestion.Value, out tempint))
            {
                Anzahl = tempint;
            }
            else
            {
                Anzahl = 0;
            }
            UpdateCalculations();
        }

        private void AufwandQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal tempdecimal;
            // decimal.TryParse uses the current culture, so the decimal separator must match it.
            if (decimal.TryParse(aufwandQuestion.Value, out tempdecimal))
            {
                Aufwand = tempdecimal;
            }
            else
            {
                Aufwand = decimal.Zero;
            }
            UpdateCalculations();
        }

        /// <summary>
        /// Only mirrors the selection; no recalculation is needed because the Koerperschaft affects
        /// only the FH getters' filter.
        /// </summary>
        private void KoerperschaftQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Koerperschaft = koerperschaftQuestion.Value;
        }

        /// <summary>
        /// An unparsable percentage becomes zero, which makes the surcharge zero on recalculation.
        /// </summary>
        private void Prozentsatz_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal tempdecimal;
            if (decimal.TryParse(prozentsatzQuestion.Value, out tempdecimal))
            {
                Prozentsatz = tempdecimal;
            }
            else
            {
                Prozentsatz = decimal.Zero;
            }
            UpdateCalculations();
        }
    }
}
