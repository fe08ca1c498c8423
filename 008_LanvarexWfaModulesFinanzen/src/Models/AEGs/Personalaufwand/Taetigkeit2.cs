using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
    #region Vorkalkulation

    /// <summary>
    /// Personalaufwand Tätigkeit
    /// </summary>
    [Serializable]
    public class Taetigkeit2 : AegItemBase, ITaetigkeit
    {
        /// <summary>
        /// Event tritt auf, wenn die Verwendungsgruppe sich ändert.
        /// </summary>
        public event VerwendungsgruppeChangedEventHandler VerwendungsgruppeChangedEvent;
        /// <summary>
        /// Handler für das Event der Änderung der Verwendungsgruppe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void VerwendungsgruppeChangedEventHandler(object sender, VerwendungsgruppeChangedEventArgs e);

        public Haushalt AuszahlungenFH;
        public bool isFHEnabled;

        // Backing fields
        decimal aufwandInVbae;
        decimal durchschnittlicherPersonalaufwand;
        CurrencySumElement durchschnittlicherPersonalaufwandSumElement;
        TextSingularSelectionQuestion koerperschaftQuestion;
        VerwendungsgruppeQuestion verwendungsgruppeQuestion;
        decimal personalaufwendungenEH;
        decimal pbbsaAufwendungenEH;
        int leistungsstunden;
        CurrencySumElement leistungsstundenSumElement;
        decimal prozentsatz;
        string verwendungsgruppe;
        DecimalQuestion aufwandInVbaeQuestion;

        /// <summary>
        /// Konstruktor der Klasse Taetigkeit
        /// </summary>
        /// <param name="number">In welcher Reihenfolge soll einen Tätigkeit bearbeitet werden?</param>
        /// <param name="laufendesFinanzjahr">Das laufende Finanzjahr</param>
        /// <param name="dauer">Wie viele Jahre dauert der Kostenverlauf an?</param>
        /// <param name="isInProject">Wird das laufende Jahr ins Projekt verrechnet?</param>
        /// <param name="isRepraesentativesJahr">Dient der Kalkulationswert als representatives Jahr für alle anderen Jahre der Dauer?</param>
        public Taetigkeit2(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr) : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            ID = "Taetigkeit" + number;
            UserFriendlyName = "Tätigkeit " + number;

            verwendungsgruppeQuestion = new VerwendungsgruppeQuestion();
            verwendungsgruppeQuestion.ID = "Verwendungsgruppe";
            verwendungsgruppeQuestion.Query = Resources.Verwendungsgruppe;
            verwendungsgruppeQuestion.PossibleAnswers = Wertebereichslisten.VerwendungsgruppeCopy;
            Children.Add(verwendungsgruppeQuestion);

            leistungsstundenSumElement = new CurrencySumElement();
            leistungsstundenSumElement.ID = "Leistungsstunden";
            leistungsstundenSumElement.Sum = Leistungsstunden;
            leistungsstundenSumElement.Text = Resources.Leistungsstunden;
            Children.Add(leistungsstundenSumElement);


            durchschnittlicherPersonalaufwandSumElement = new CurrencySumElement();
            durchschnittlicherPersonalaufwandSumElement.ID = "DurchschnittlicherPersonalaufwand";
            durchschnittlicherPersonalaufwandSumElement.Sum = DurchschnittlicherPersonalaufwand;
            durchschnittlicherPersonalaufwandSumElement.Text = Resources.DurchschnittlicherPersonalaufwand;
            Children.Add(durchschnittlicherPersonalaufwandSumElement);

            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften);
            koerperschaftQuestion.ID = "Oe_Id";
            koerperschaftQuestion.IsMandatory = true;
            koerperschaftQuestion.Query = Resources.Koerperschaft;
            Children.Add(koerperschaftQuestion);
            // Set defaul Answer
            koerperschaftQuestion.Answer = "Bund";
            // Set directly because SetEventHandler only runs at the end of the constructor. The
            // question's change handler is not attached yet and would not copy this default.
            Koerperschaft = koerperschaftQuestion.Answer;

            Children.Add(new TextQuestion()
            {
                ID = "durchfuehrende_OE",
                MaxLength = 50,
                Query = Resources.DurchfuehrendeOrganisationseinheit
            });

            // The answer is kept as a string and parsed in AufwandInVbaeQuestion_PropertyChanged.
            // A missing number is treated as 0.
            aufwandInVbaeQuestion = new DecimalQuestion(13, 7);
            aufwandInVbaeQuestion.ID = "Vbae";
            aufwandInVbaeQuestion.Query = Resources.AufwandInVbae;
            aufwandInVbaeQuestion.IsConsistent = false;
            Children.Add(aufwandInVbaeQuestion);

            Children.Add(new TextQuestion()
            {
                ID = "Kalkulationserlaeuterung",
                MaxLength = 200,
                Query = Resources.Erlaeuterung,
                Rows = 2
            });

            // Aufwendungen im Ergebnishaushalt (in Euro)
            Children.Add(new CurrencySumElement()
            {
                ID = "PersonalaufwendungenImErgebnishaushalt",
                Sum = PersonalaufwendungenEH,
                Text = Resources.AufwendungenImErgebnishaushalt
            });
            Children.Add(new CurrencySumElement()
            {
                ID = "PbbsaImErgebnishaushalt",
                Sum = PbbsaAufwendungenEH,
                Text = Resources.PBBSA
            });

            // Auszahlungen im Finanzierungshaushalt (in Euro)
            AuszahlungenFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(AuszahlungenFH);

            // A representative year inside the project gets locked payments. The amounts then come
            // only from the automatic sync in PbbsaAufwendungenEH.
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

            // Must stay last, so that assigning default answers above does not trigger
            // recalculation on a half-built object.
            SetEventHandler();
        }

        /// <summary>
        /// Prüft die Konsistenz der Tätigkeit.
        /// </summary>
        /// <returns></returns>
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            var checkErrorMessage = base.CheckConsistency();

            var jahresHaushalt = AuszahlungenFH.GetSum();
            var ergebnishaushaltPbbsa = PersonalaufwendungenEH + PbbsaAufwendungenEH;

            // Der Jahreshaushalt muss gleich der Summe der Personalaufwendungen sein.
            if (!CheckEHIsEqualToFHSum())
            {
                // The message is appended to the base result, so the caller receives all errors at
                // once, each on its own line.
                checkErrorMessage += GetBreadCrumb() + UserFriendlyName + " > " +
                                     String.Format(Resources.EHUngleichFH, jahresHaushalt.ToString("C"),
                                         ergebnishaushaltPbbsa.ToString("C")) + System.Environment.NewLine;
            }
            return checkErrorMessage;
        }

        /// <summary>
        /// Prüft ob alle Tätigkeiten (in dieser Tätigkeit) die FH Summe gleich ist wie die der Summe der EHs
        /// </summary>
        /// <returns></returns>
        public override bool CheckEHIsEqualToFHSum()
        {
            var fhSum = AuszahlungenFH.GetSum();
            var ehsum = PersonalaufwendungenEH + PbbsaAufwendungenEH;

            // This is an exact decimal comparison, so a one-cent difference already counts as a
            // mismatch.
            if (fhSum != ehsum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Überprüft ob der Finanzierungshaushalt Standardwerten hat, wie sie nach dem Öffnen des Fragebogens kommen.
        /// Standartwerte bedeutet: Nur im Startjahr Relativ zum laufendem Finanzjahr 
        /// hat es einen Wert, und dieser ist gleich dem wert des Ergebnishaushalts.
        /// </summary>
        /// <returns></returns>
        public override bool CheckFHHasDefaultValues()
        {
            // Default means exactly one non-zero row, and it lies in Jahr. An all-zero table
            // returns false here, as does any amount in another year.
            if (AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero) != 1
                || AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr != this.Jahr)
            {
                return false;
            }

            // Besides the default layout, the single amount must also equal both expense values
            // together.
            return CheckEHIsEqualToFHSum();
        }

        /// <summary>
        /// Erstellt eine Kopie dieser Tätigkeit für das angegebene Jahr und die angegebene Dauer.
        /// </summary>
        /// <returns></returns>
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            var taetigkeit = new Taetigkeit2(Number, LaufendesFinanzjahr, newDauer, IsInProject,
                IsRepraesentativesJahr, newYear);
            // The answers are copied before the properties. Handlers are already attached in the
            // new object, so answer changes can recalculate, and the direct property assignments
            // afterwards override anything derived.
            taetigkeit.aufwandInVbaeQuestion.Answer = aufwandInVbaeQuestion.Answer;
            taetigkeit.AufwandInVbae = AufwandInVbae;
            taetigkeit.DurchschnittlicherPersonalaufwand = DurchschnittlicherPersonalaufwand;
            taetigkeit.Leistungsstunden = Leistungsstunden;
            taetigkeit.verwendungsgruppeQuestion.Answer = verwendungsgruppeQuestion.Answer;
            taetigkeit.Verwendungsgruppe = Verwendungsgruppe;
            taetigkeit.Prozentsatz = Prozentsatz;
            taetigkeit.SetFHManually = SetFHManually;
            taetigkeit.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
            taetigkeit.Koerperschaft = Koerperschaft;

            // This matches the exact type only, so subclasses of TextQuestion are not copied.
            // First throws if the copy lacks a child with the same ID.
            foreach (var item in Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                var id = ((TextQuestion)item).ID;
                var copyItem = taetigkeit.Children.First(item2 => item2.ID == id);
                ((TextQuestion)copyItem).Answer = ((TextQuestion)item).Answer;
            }

            // The payments are copied last, so the values entered by hand replace whatever the
            // recalculations above synced into the table.
            this.AuszahlungenFH.CopyValues(taetigkeit.AuszahlungenFH);
            // Only after copying may the copy raise change notifications, which keeps the copy
            // process silent toward bound views.
            taetigkeit.ReadyToRaiseModelPropertyChangedEvent = true;

            return taetigkeit;
        }

        /// <summary>
        /// Liefert die im Defaultzustand vorhandenen Finanzierungshaushalt Werte zurück
        /// </summary>
        /// <returns></returns>
        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            // A single value is returned because the default state has exactly one non-zero row
            // (see CheckFHHasDefaultValues).
            var result = new List<decimal> { PersonalaufwendungenEH + PbbsaAufwendungenEH };

            return result;
        }

        /// <summary>
        /// Liefert die Summe der negativen Finanzierungshaushaltsdaten dieser
        /// Tätigkeit zurück.
        /// </summary>
        /// <returns>Die Summe der negativen FH Tabellenwerte.</returns>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            // Rows of other bodies count as zero, so sums per body can add every activity without
            // filtering.
            if (this.Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }

            // First throws InvalidOperationException when the table has no row for jahr. Callers
            // must ask only for years the table contains.
            var jahreswert = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;

            if (jahreswert < decimal.Zero)
            {
                decimal result = jahreswert;
                return result;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Liefert die Summe der negativen Finanzierungshaushaltsdaten dieser
        /// Tätigkeit zurück.
        /// </summary>
        /// <returns>Die Summe der negativen FH Tabellenwerte.</returns>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            // This activity has only payments and no receipts, so receipt sums are always zero.
            return decimal.Zero;
        }

        /// <summary>
        /// Liefert die Summe der positiven Finanzierungshaushaltsdaten dieser
        /// Tätigkeit zurück.
        /// </summary>
        /// <returns>Die Summe der positiven FH Tabellenwerte.</returns>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (this.Koerperschaft != koerperschaft)
            {
                return decimal.Zero;
            }

            // As in the negative case, a missing year throws, and zero counts as neither positive
            // nor negative.
            var jahreswert = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;

            if (jahreswert > decimal.Zero)
            {
                decimal result = jahreswert;
                return result;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Returns Vbae of the Item
        /// </summary>
        /// <param name="koerperschaft"></param>
        /// <returns></returns>
        public decimal GetVbaes(string koerperschaft)
        {
            // An empty or null body never matches, not even when the argument is empty too.
            if (!string.IsNullOrEmpty(Koerperschaft) && Koerperschaft == koerperschaft)
            {
                return AufwandInVbae;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Returns Vbae of the Item
        /// </summary>
        /// <param name="koerperschaft"></param>
        /// <param name="verwendungsgruppe"></param>
        /// <returns></returns>
        public decimal GetVbaes(string koerperschaft, string verwendungsgruppe)
        {
            // Both the body and the pay grade must be set and must match. Otherwise this activity
            // adds nothing to the totals.
            if (!string.IsNullOrEmpty(Koerperschaft) && !string.IsNullOrEmpty(Verwendungsgruppe)
                && Koerperschaft == koerperschaft && Verwendungsgruppe == verwendungsgruppe)
            {
                return AufwandInVbae;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Liefert die Summe der positiven Finanzierungshaushaltsdaten dieser
        /// Tätigkeit zurück.
        /// </summary>
        /// <returns>Die Summe der positiven FH Tabellenwerte.</returns>
        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            // Same as for negative receipts: this activity never contributes receipts.
            return decimal.Zero;
        }

        /// <summary>
        /// Abfrage, ob ein ein leeres Item ist (per definitionem ist dies true, wird kann von einer
        /// bestimmten Tätigkeit überschrieben werden)
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // This always returns true for this activity, whatever has been entered.
                return true;
            }
        }

        /// <summary>
        /// Abfrage des Namens dieser Tätigkeit
        /// </summary>
        public override string Name => string.Format(Resources.Taetigkeit, Number, "2");

        /// <summary>
        /// Setzt alle Event Handler. Vorallem wichtig wenn Objekte zerstört und neu geupdated oder deserialisiert werden.
        /// </summary>
        protected internal override void SetEventHandler()
        {
            verwendungsgruppeQuestion.PropertyChanged += VerwendungsgruppeQuestion_PropertyChanged;
            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
            aufwandInVbaeQuestion.PropertyChanged += AufwandInVbaeQuestion_PropertyChanged;
        }

        /// <summary>
        /// Aktuailiert den Haushalt (den relativen Wert zum laufenden Finanzjahr)
        /// </summary>
        /// <param name="value"></param>
        public override void SetFinanzierungshaushalt(decimal value)
        {
            // The row for Jahr takes the value and every other year is cleared. If no row for Jahr
            // exists, all rows end up zero.
            var jahreswert = AuszahlungenFH.Data.FirstOrDefault(item => item.Jahr == this.Jahr);

            if (jahreswert != null)
            {
                jahreswert.Betrag = value;
            }

            foreach (var item in AuszahlungenFH.Data.Where(item => item.Jahr != this.Jahr))
            {
                item.Betrag = decimal.Zero;
            }
        }

        /// <summary>
        /// The IsEnabled property of 'Finanzierungshaushalt' needs to be updated from 
        /// outside the UI Thread. Therefore it has to be made public.
        /// </summary>
        /// <param name="dauer"></param>
        /// <param name="isRepresentativeYear"></param>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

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
                    // Outside the project, a representative year allows input only in the first
                    // row; every later row is locked.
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
                    // Rows inside the duration stay editable. Example: LaufendesFinanzjahr 2024
                    // and dauer 3 enable 2024 to 2026 and lock 2027 and later.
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
        /// Updatet das Kostenverlaufhaushalt und Finanzierungshaushalt in dieser Tätigkeit
        /// </summary>
        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // This only moves the year window of the payment table. Recalculating the amounts is
            // left to the caller, UpdateLaufendesFinanzjahr.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        /// <summary>
        /// Updated die Tätigkeit wenn sich das laufende Finanzjahr ändert
        /// </summary>
        /// <param name="newYear"></param>
        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Jahr and LaufendesFinanzjahr move by the same difference, so their distance stays
            // the same. Example: Jahr 2024 to 2026 gives difference 2.
            var difference = newYear - Jahr;
            Jahr += difference;
            LaufendesFinanzjahr += difference;

            UpdateHaushalte(difference);
            // The salary is scaled by the factor for the new Jahr, so it must be recalculated
            // before the expenses that depend on it.
            CalculateDurchschnittlichenPersonalaufwand();
            UpdateCalculations();

            return "";
        }

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
        public decimal AufwandInVbae
        {
            get { return aufwandInVbae; }
            set
            {
                if (aufwandInVbae != value)
                {
                    aufwandInVbae = value;

                    // While the object is being built or copied, the value is stored without
                    // raising a notification.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AufwandInVbae);
                    }
                }
            }
        }

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
        public decimal DurchschnittlicherPersonalaufwand
        {
            get { return durchschnittlicherPersonalaufwand; }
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

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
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

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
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


        /// <summary>
        /// Eine gewünschte Eigenschaft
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

                    // Both expense setters write the yearly payment as the sum of both expense
                    // values. UpdateCalculations sets PersonalaufwendungenEH first, so this setter
                    // sees its new value.
                    if (!SetFHManually)
                    {
                        SetFinanzierungshaushalt(value + PersonalaufwendungenEH);
                    }

                    ergebnisEH = PersonalaufwendungenEH + value;
                    ((CurrencySumElement)Children[8]).Sum = value;

                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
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

                    if (!SetFHManually)
                    {
                        SetFinanzierungshaushalt(value + PbbsaAufwendungenEH);
                    }

                    ergebnisEH = PbbsaAufwendungenEH + value;
                    ((CurrencySumElement)Children[7]).Sum = value;
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value, this));
                }
            }
        }

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
        public decimal Prozentsatz
        {
            get { return prozentsatz; }
            set
            {
                if (prozentsatz != value)
                {
                    // This keeps only the value; no notification is raised and nothing is
                    // recalculated here.
                    prozentsatz = value;
                }
            }
        }

        /// <summary>
        /// Eine gewünschte Eigenschaft
        /// </summary>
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

        // Methods
        #region private Methods

        private void AufwandInVbaeQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unparsable or empty input counts as 0 VBÄ. The expenses are then recalculated to
            // zero and not left at their old values.
            if (decimal.TryParse(aufwandInVbaeQuestion.Value, out decimal value))
            {  // We have a number
                AufwandInVbae = value;
            }
            else
            {
                AufwandInVbae = 0;
            }

            UpdateCalculations();
        }

        private void KoerperschaftQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Assigning the body does not trigger recalculation; it only changes which totals this
            // activity counts toward.
            Koerperschaft = koerperschaftQuestion.Value;
        }

        /// <summary>
        /// Löst das VerwendungsgruppeChanged-Event aus
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnVerwendungsgruppeChanged(VerwendungsgruppeChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed during the check cannot cause a
            // null call.
            var handler = VerwendungsgruppeChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected internal void VerwendungsgruppeQuestion_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Verwendungsgruppe = verwendungsgruppeQuestion.Answer;

            // Update nur wenn änderung in der Liste der VErwendungsgruppen zu finden ist. Dies ist der Fall wenn
            // die Verwendungsgruppe neu berechnet wird
            if (Wertebereichslisten.Verwendungsgruppe.Contains(Verwendungsgruppe))
            {
                CalculateDurchschnittlichenPersonalaufwand();
                UpdateCalculations();
            }
            // löse im Arbeitsergebnis das Event "VerwendungsgruppeChanged" aus um einen Tabellen Update auszulösen
            OnVerwendungsgruppeChanged(new VerwendungsgruppeChangedEventArgs(Verwendungsgruppe));
        }

        private void CalculateDurchschnittlichenPersonalaufwand()
        {
            int verwendungsgruppeIndex = Wertebereichslisten.Verwendungsgruppe.IndexOf(Verwendungsgruppe);

            // An unknown pay grade leaves the previous hours and average cost unchanged.
            if (verwendungsgruppeIndex < 0)
            {
                return;
            }

            // The three lists share one index, so they must stay the same length and in the same
            // order.
            int verwLeistungsstunden = Wertebereichslisten.VerwendungsgruppeLeistungsstunden[verwendungsgruppeIndex];
            decimal gehalt = Wertebereichslisten.VerwendungsgruppeGehalt[verwendungsgruppeIndex];

            Leistungsstunden = verwLeistungsstunden;
            leistungsstundenSumElement.Sum = verwLeistungsstunden;
            // The average cost is the base salary scaled by the valorisation factor of Jahr.
            // Example: 40000 × 1.05 = 42000.
            DurchschnittlicherPersonalaufwand = gehalt * Wertebereichslisten.GetValorisierungsfaktor(Jahr);
            durchschnittlicherPersonalaufwandSumElement.Sum = gehalt * Wertebereichslisten.GetValorisierungsfaktor(Jahr);
        }

        /// <summary>
        /// Berechnet anhand des eingegebenen VBAE bei derzeitigen Verwendungsgruppe den
        /// Personalaufwand. Sollte eine Leistung diese Tätigkeit als Parent haben, so 
        /// bekommt sie den Prozentsatz aus der Leistung. Sollte hingegen keine
        /// Leistung als Parent vorhanden sein, so wird der eigene Prozentsatz verwendet.
        /// </summary>
        public override void UpdateCalculations()
        {
            var leistungen = Parent as Leistung;

            // PersonalaufwendungenEH must be set before PbbsaAufwendungenEH, because the Pbbsa
            // setter reads it when it syncs the payments. Example: 50000 × 1.5 VBÄ = 75000, at 20
            // % Pbbsa = 15000.00, and the payment for Jahr becomes 90000.
            PersonalaufwendungenEH = DurchschnittlicherPersonalaufwand * AufwandInVbae;

            if (leistungen != null)
            {
                // Rounded to two decimals, so the overhead share can differ from the exact product
                // by up to half a cent. The personnel value itself is not rounded.
                PbbsaAufwendungenEH = Math.Round(PersonalaufwendungenEH * (leistungen.Prozentsatz / 100), 2);
                // With a Leistung as parent, its percentage wins and is copied here. Prozentsatz
                // raises no change notification.
                Prozentsatz = leistungen.Prozentsatz;
            }
            else
            {
                PbbsaAufwendungenEH = Math.Round(PersonalaufwendungenEH * (Prozentsatz / 100), 2);
            }
        }

        #endregion private Methods
    }
    #endregion Vorkalkulation
}
