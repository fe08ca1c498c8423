/*
 * Models one transfer-expense entry of a yearly budget questionnaire. The constructor builds its
 * child questions, a currency sum element and the payout table AuszahlungenFH. Editing the unit
 * count or the amount per unit calls UpdateCalculations, which stores their product in AufwandEH.
 * The AufwandEH setter updates the sum element and raises events. Unless SetFHManually is set, it
 * also writes the amount into the payout row for Jahr and zeroes every other row. Consistency
 * checks compare the payout sum with AufwandEH, and the signed getters report a year's payout only
 * when the requested Koerperschaft matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using System.Collections.ObjectModel;
using System.Reflection;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs;
using AegJahrBaseViewModel = Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.AegJahrBase;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand
{
    [Serializable]
    public class Transferaufwand : AegItemBase
    {
        /// <summary>
        /// Backing value for AufwandEH; written only through the property so that the sum element
        /// and the payout table stay in step.
        /// </summary>
        private decimal aufwandEH;
        public Haushalt AuszahlungenFH;
        private DecimalQuestion betrag_Pro_EinheitQuestion;
        private PositiveIntegerQuestion einheitenQuestion;
        public bool isFHEnabled;
        private TextSingularSelectionQuestion koerperschaftQuestion;
        private TextQuestion Bezeichnung;

        /// <summary>
        /// Prüft die Konsistenz des Aeg. Überprüft beispielsweise ob die Fehlermarker in allen Fragen Null sind.<br/>
        /// Gibt einen String zurück welcher eine menschenlesbar Darstellung von allen Fehlern enthält.
        /// </summary>
        public override string CheckConsistency()
        {
            // The base question check runs only for a non-empty item, but the mismatch check below
            // runs in every case. An empty item with stale payout rows is therefore still
            // reported.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var result = "";

            //Alle Fragen daraufhin prüfen, ob jede beantwortet wurde
            if (!IsEmpty)
                result = base.CheckConsistency();

            // Both sums are read here only to format the message; the comparison itself is done by
            // CheckEHIsEqualToFHSum.
            var sumAuszahlungenUster = AuszahlungenFH.GetSum();
            var sumAufwand = AufwandEH;

            //Prüfung, ob Summe Auszahlungen in FH == Aufwand EH
            if (!CheckEHIsEqualToFHSum())
                result += GetBreadCrumb() + UserFriendlyName + " > " + String.Format(Resources.EHUngleichFH, sumAuszahlungenUster.ToString("C"), sumAufwand.ToString("C")) + Environment.NewLine;

            return result;
        }

        public override bool CheckEHIsEqualToFHSum()
        {
            // Exact decimal comparison with no tolerance. An expense of 100.00 against payouts
            // totalling 99.99 counts as unequal.
            var sumAusszahlungenFinanzierungsaushaltUster = AuszahlungenFH.GetSum();
            var sumAufwand = AufwandEH;
            if (sumAusszahlungenFinanzierungsaushaltUster != sumAufwand)
                return false;
            return true;
        }

        public override bool CheckFHHasDefaultValues()
        {
            // An empty item is treated as carrying default payouts, whatever its table holds.
            if (IsEmpty)
                return true;

            //Genau eine Zeile darf einen Wert ungleich 0 enthalten
            var countNonZero = AuszahlungenFH.Data.Count(item => item.Betrag != decimal.Zero);
            // Zero non-zero rows fall through to the sum check, so they pass only when AufwandEH
            // is also 0. One non-zero row must lie in Jahr, and two or more always fail. With Jahr
            // 2024, AufwandEH 500 and rows 2024:500, 2025:0, the result is true. With 2025:500
            // instead, it is false.
            if (countNonZero != 0)
                if (countNonZero == 1)
                {
                    if (AuszahlungenFH.Data.First(item => item.Betrag != decimal.Zero).Jahr != Jahr)
                        return false;
                }
                else
                    return false;

            return CheckEHIsEqualToFHSum();
        }

        /// <summary>
        /// Erstellt eine Kopie dieses AEG. Die Kopie wird vollständig neu erstellt, es handelt sich
        /// nicht um eine Flachkopie.
        /// </summary>
        /// <param name="newYear">Das Jahr, welches Bestandteil der Indexer-ID für Bezeichnung einer Gruppe etc.</param>
        /// <param name="newDauer">Die Dauer des AEGs.</param>
        /// <returns>Die Kopie des AEG</returns>     
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            // The parent may be the year model itself or a view model wrapping it; both branches
            // end with the model, whose AegItems count numbers the copy.
            AegJahrBase parent = null;
            
            if (Parent is AegJahrBase)
            {
                parent = (AegJahrBase)Parent;
            }
            else
            {
                //Ein AegItem ist immer ein Kind der AegItemsGruppe (welche aber kein Interface besitzt in welchem GetChildren definiert ist)        
                parent = (AegJahrBase)((AegJahrBaseViewModel)Parent).Model;
            }

            // The copy gets the next free number, so its ID and display name differ from the
            // source, while the year and duration come from the arguments.
            var copy = new Transferaufwand(parent.AegItems.Count + 1, LaufendesFinanzjahr, newDauer, IsInProject, IsRepraesentativesJahr, newYear);

            //Antworten der Fragen werden übernommen
            copy.betrag_Pro_EinheitQuestion.Answer = betrag_Pro_EinheitQuestion.Answer;
            copy.einheitenQuestion.Answer = einheitenQuestion.Answer;
            // With manual mode off, any AufwandEH recomputed on the copy writes straight into its
            // payout table.
            copy.SetFHManually = false;
            copy.koerperschaftQuestion.Answer = koerperschaftQuestion.Answer;
            copy.Koerperschaft = Koerperschaft;

            // The exact type match picks the plain text questions (Bezeichnung, Beschreibung,
            // Kalkulationserlaeuterung) and skips subclasses. The Transfertyp selection is
            // therefore copied separately by its ID.
            foreach (var item in Children.Where(item => item.GetType() == typeof(TextQuestion)))
            {
                var id = ((TextQuestion)item).ID;
                ((TextQuestion)copy.Children.First(item2 => item2.ID == id)).Answer = ((TextQuestion)item).Answer;
            }
            ((TextSingularSelectionQuestion)copy.Children.First(item => item.ID == "Transfertyp_Id")).Answer = ((TextSingularSelectionQuestion)Children.First(item => item.ID == "Transfertyp_Id")).Answer;

            //und die Finanzierungshaushalte werden auch kopiert.        
            AuszahlungenFH.CopyValues(copy.AuszahlungenFH);

            // The copy raises model property-change events only from here on, after its answers
            // and payout values are in place.
            copy.ReadyToRaiseModelPropertyChangedEvent = true;
            return copy;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            // A single default value: the whole expense, which SetFinanzierungshaushalt places in
            // the row for Jahr.
            return new List<decimal> { AufwandEH };
        }

        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            // Items of another Koerperschaft contribute nothing to that body's totals.
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;

            // First throws InvalidOperationException when the table has no row for the requested
            // year.
            var value = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;

            if (value < decimal.Zero)
                return value;

            return decimal.Zero;
        }

        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            // This item records payouts only, so both deposit getters always return zero.
            return decimal.Zero;
        }

        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft)
                return decimal.Zero;

            // Only positive payouts are reported here; a negative value in the same row goes to
            // GetNegativeAuszahlungenFH.
            var value = AuszahlungenFH.Data.First(item => item.Jahr == jahr).Betrag;

            if (value > decimal.Zero)
                return value;

            return decimal.Zero;
        }

        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }

        public override bool IsEmpty
        {
            get
            {
                // The item counts as empty only when all four hold: blank Bezeichnung, no
                // Transfertyp selected (position -1 or below), zero units and zero amount.
                // Beschreibung, Kalkulationserlaeuterung and the preset Koerperschaft are ignored.
                if (string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Bezeichnung").Value) && ((TextSingularSelectionQuestion)Children.First(question => question.ID == "Transfertyp_Id")).Options.CurrentPosition <= -1 && ((PositiveIntegerQuestion)Children.First(question => question.ID == "Einheiten")).Answer == 0 && ((DecimalQuestion)Children.First(question => question.ID == "Betrag_Pro_Einheit")).Answer == decimal.Zero)
                    return true;
                return false;
            }
        }

        public override string Name
        {
            get { return Resources.Transferaufwand; }
        }

        protected internal override void SetEventHandler()
        {
            //Eventhandler nicht mehr nötig da keine Finanzierungsarten-Combobox mehr vorhanden ist und die Auszahlungen
            //im Finanzierungshaushalt obligatorisch sind.
        }

        public override void SetFinanzierungshaushalt(decimal value)
        {
            // If no row matches Jahr, no row receives the value, and the loop below still zeroes
            // all the others.
            var positiveHaushaltsItem = AuszahlungenFH.Data.FirstOrDefault(item => item.Jahr == Jahr);
            if (positiveHaushaltsItem != null)
            {
                positiveHaushaltsItem.Betrag = value;
            }

            // Clearing every other year keeps the table sum equal to the value. With Jahr 2024 and
            // value 300, rows 2024:100, 2025:50 become 2024:300, 2025:0.
            foreach (var item in AuszahlungenFH.Data.Where(item => item.Jahr != Jahr))
            {
                item.Betrag = decimal.Zero;
            }
        }

        /// <summary>
        /// Setzt die Enabled-Eigenschaften der Felder im AegItem auf Enabled.
        /// </summary>
        /// <param name="dauer">Die Dauer, für welche das AegItem gezahlt wird.</param>
        /// <param name="isRepresentativeYear">Handelt es sich bei dem Laufenden Finanzjahr um ein Repräsentationsjahr.</param>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            // Called with the current duration and flag; it sets the stored state before adjusting
            // which payout rows can be edited.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            Dauer = dauer;

            //bei einem Repräsentationsjahr:
            if (isRepresentativeYear == YesNoUndefined.Yes)
            {
                IsRepraesentativesJahr = true;

                // In a representative year inside a project, the whole payout table is locked and
                // manual entry is switched off, so it follows AufwandEH again.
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

                    // Outside a project only the first row stays editable; this assumes the table
                    // has at least one row, otherwise the index throws.
                    AuszahlungenFH.Data[0].IsEnabled = true;

                    for (var index = 1; index < AuszahlungenFH.Data.Count; index++)
                    {
                        AuszahlungenFH.Data[index].IsEnabled = false;
                    }
                }

            }
            else //bei einem normalen Jahr:
            {
                IsRepraesentativesJahr = false;

                AuszahlungenFH.IsEnabled = true;
                IsFHEnabled = true;

                foreach (var haushaltsItem in AuszahlungenFH.Data)
                {
                    // A row is editable when its year is before LaufendesFinanzjahr + dauer. With
                    // 2024 and dauer 3, rows 2024 to 2026 open and 2027 closes.
                    if ((LaufendesFinanzjahr + dauer) > haushaltsItem.Jahr)
                    {
                        haushaltsItem.IsEnabled = true;
                    }
                    else
                    {
                        haushaltsItem.IsEnabled = false;
                    }
                }
            }
        }

        public override void UpdateCalculations()
        {
            // Triggered by both numeric questions' change handlers. The product goes through the
            // AufwandEH setter, so every dependent update below runs.
            AufwandEH = betrag_Pro_EinheitQuestion.Answer * einheitenQuestion.Answer;
        }

        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            // Shifts the payout table by the given number of years; the empty string signals that
            // there is no message to report.
            AuszahlungenFH.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        /// <summary>
        /// Der Aufwand im Ergebnishaushalt (Betrag pro Einheit mal Anzahl der Einheiten).
        /// </summary>
        public decimal AufwandEH
        {
            get { return aufwandEH; }
            set
            {
                if (aufwandEH != value)
                {
                    aufwandEH = value;
                    // Events are held back until ReadyToRaiseModelPropertyChangedEvent is set, as
                    // DeepCopy does at its end.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => AufwandEH);
                    //Update des Summenfeldes in Element
                    ergebnisEH = value;
                    ((CurrencySumElement)Children[7]).Sum = value;
                    // Change notification, the sum element and the calculation event run only when
                    // the amount really changed.
                    OnCalculationResultChanged(new CalculationResultChangedEventArgs(value,this));
                }
                // Unlike the block above, this runs on every assignment, so even an unchanged
                // amount rewrites the payout table unless manual mode is on.
                if (!SetFHManually)
                    SetFinanzierungshaushalt(value);
            }
        }

        public bool IsFHEnabled
        {
            get { return isFHEnabled; }

            set
            {
                // Setting the current value again is ignored, so no redundant change notification
                // is raised.
                if (isFHEnabled == value) return;

                isFHEnabled = value;

                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => IsFHEnabled);
                }
            }
        }

        /// <summary>
        /// Liste der erfassten Produktbezeichnungen für Autovervollständigung in der Datenerfassung
        /// </summary>
        public ObservableCollection<String> AutoCompleteListe { get; set; }

        public Transferaufwand(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            // The number makes the ID and display name unique among sibling items, as DeepCopy's
            // count + 1 shows.
            ID = "Aufwand" + number;
            UserFriendlyName = "Aufwand " + number;

            //1. Bezeichnung
            Bezeichnung = new TextQuestion
                              {
                                  ID = "Bezeichnung",
                                  IsMandatory = true,
                                  MaxLength = 100,
                                  Query = Resources.Bezeichnung
                              };
            // Children are added in a fixed order, which the AufwandEH setter relies on through
            // its index 7.
            Children.Add(Bezeichnung);
            //Fehlende AV einfügen
            if (Bezeichnung.Answer != "")
                AuswahllistenAEG.TransferaufwandBezeichnung.Add(Bezeichnung.Answer);

            Children.Add(new TextSingularSelectionQuestion(Wertebereichslisten.GetTransfertypen)
                             {
                                 ID = "Transfertyp_Id",
                                 Query = Resources.AEG_Transferaufwand_Transfertyp
                             });

            Children.Add(new TextQuestion
                             {
                                 ID = "Beschreibung",
                                 
                                 MaxLength = 200,
                                 Query = Resources.AEG_Transferaufwand_Beschreibung,
                                 Rows = 2
                             });


            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
                                        {
                                            ID = "Oe_Id",
                                            IsMandatory = true,
                                            Query = Resources.Koerperschaft
                                        };
            Children.Add(koerperschaftQuestion);
            // The Koerperschaft field is set from the preset answer before the change handler is
            // attached, so it holds a value without any event firing.
            koerperschaftQuestion.Answer = "Bund";
            Koerperschaft = koerperschaftQuestion.Answer;
            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;

            //Anzahl
            einheitenQuestion = new PositiveIntegerQuestion(7)
            {
                ID = "Einheiten",
                IsMandatory = true,
                Query = Resources.AEG_Transferaufwand_AnzahlEmpfänger
            };
            Children.Add(einheitenQuestion);
            // Both numeric questions share the same reaction: any change recomputes AufwandEH.
            einheitenQuestion.PropertyChanged += Einheiten_PropertyChanged;

            //Höhe
            betrag_Pro_EinheitQuestion = new DecimalQuestion(12, 2)
            {
                ID = "Betrag_Pro_Einheit",
                IsMandatory = true,
                Query = Resources.AEG_Transferaufwand_Hoehe
            };
            Children.Add(betrag_Pro_EinheitQuestion);
            betrag_Pro_EinheitQuestion.PropertyChanged += Betrag_Pro_Einheit_PropertyChanged;


            Children.Add(new TextQuestion
                             {
                                 ID = "Kalkulationserlaeuterung",
                                 
                                 MaxLength = 200,
                                 Query = Resources.Kalkulationserlaeuterung,
                                 Rows = 2
                             });


            //Finanzierung AEG im Ergebnishaushalt
            Children.Add(new CurrencySumElement
            {
                ID = "AufwendungenImErgebnishaushalt",
                Sum = AufwandEH,
                Text = Resources.AufwendungenImErgebnishaushalt
            });

            //8. Auszahlungen im Finanzhaushalt
            AuszahlungenFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            Children.Add(AuszahlungenFH);

            // Both flags are plain bools, so the non-short-circuit & gives the same result as &&;
            // only a representative year inside a project locks the table.
            if (isInProject & isRepraesentativesJahr)
            {
                AuszahlungenFH.IsEnabled = false;
                IsFHEnabled = false;
            }
            else
            {
                IsFHEnabled = true;
            }

            //Setzen der Delete-Eigenschaft auf true, damit bei der Kopie der Modul-Daten
            //der Inhalt des AegXXX-Tags gelöscht wird, da die AegItems in Children nicht
            //über die Property AegItems angesprungen werden.
            UserMayDeleteThisElement = true;

            // Assigns the shared list itself, not a copy, so entries added to it appear in every
            // item's autocomplete list.
            AutoCompleteListe = AuswahllistenAEG.TransferaufwandBezeichnung;
        }

        void Betrag_Pro_Einheit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        void Einheiten_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCalculations();
        }

        void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Uses the question's Value rather than Answer, so the Koerperschaft field follows the
            // displayed value on every property change of that question.
            Koerperschaft = koerperschaftQuestion.Value;
        }
    }
}
