/*
 * Models one numbered personnel cost row: a selected group, an average cost per full-time
 * equivalent and a count of full-time equivalents, which are multiplied into AufwendungenEH.
 * Choosing a group fills in the average cost with a fixed amount for that group. The average cost
 * question and the count question each parse their answer and call UpdateCalculations. The product
 * goes into a currency sum element and is copied back to AufwendungenEH. Its setter raises
 * AufwendungenHaveChanged only on a real change, so the owning window can re-add all rows, and
 * IsEmpty reports a row with nothing entered.
 */
using System;
using System.Collections.Generic;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    public class Personalaufwand : NumberedParentElement
    {
        private DecimalQuestion durchschnittlicherPersonalaufwandQuestion;
        private DecimalQuestion vbaeQuestion;
        private TextSingularSelectionQuestion verwendungsgruppeQuestion;
        private decimal _aufwendungenEH;

        public decimal AufwendungenEH
        {
            get
            {
                return _aufwendungenEH;
            }
            set
            {
                // With this guard the event fires once per new amount, however often
                // UpdateCalculations runs with unchanged inputs.
                if (_aufwendungenEH != value)
                {
                    _aufwendungenEH = value;
                    RaisePropertyChanged(() => AufwendungenEH);
                    if (AufwendungenHaveChanged != null)
                    {
                        AufwendungenHaveChanged(this, new EventArgs());
                    }
                }
            }
        }

        CurrencySumElement aufwendungenEHSumElement;
        private decimal _durchschnittlicherPersonalaufwand;
        private decimal _vbae;
        private string _verwendungsgruppe;

        public event EventHandler AufwendungenHaveChanged;

        public decimal DurchschnittlicherPersonalaufwand
        {
            get
            {
                return _durchschnittlicherPersonalaufwand;
            }
            set
            {
                if (_durchschnittlicherPersonalaufwand != value)
                {
                    _durchschnittlicherPersonalaufwand = value;
                    RaisePropertyChanged(() => DurchschnittlicherPersonalaufwand);
                }
            }
        }

        /// <summary>
        /// True only when the amount and both numbers are zero and no group is chosen; a zero
        /// amount alone is not enough.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return
                    AufwendungenEH == decimal.Zero &&
                    DurchschnittlicherPersonalaufwand== decimal.Zero &&
                    Vbae == decimal.Zero &&
                    string.IsNullOrEmpty(Verwendungsgruppe);
            }
        }

        public decimal Vbae
        {
            get
            {
                return _vbae;
            }
            set
            {
                if (_vbae != value)
                {
                    _vbae = value;
                    RaisePropertyChanged(() => Vbae);
                }
            }
        }

        public string Verwendungsgruppe
        {
            get
            {
                return _verwendungsgruppe;
            }
            set
            {
                if (_verwendungsgruppe != value)
                {
                    _verwendungsgruppe = value;
                    RaisePropertyChanged(() => Verwendungsgruppe);
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call and is passed to the selection question as the method
        /// that supplies its choices.
        /// </summary>
        internal static List<string> GetVerwendungsgruppen()
        {
            return new List<string>( new string[] {"V1", "V2", "V3"} );
        }

        

        public Personalaufwand(int number)
            : base(number)
        {
            ID = "Personalaufwand";

            verwendungsgruppeQuestion = new TextSingularSelectionQuestion(GetVerwendungsgruppen) { ID = "Verwendungsgruppe", Query = "Verwendungsgruppe" };
            Children.Add(verwendungsgruppeQuestion);
            verwendungsgruppeQuestion.AnswerChanged += verwendungsgruppeQuestion_AnswerChanged;
 
            // Only AnswerChanged is wired here, while the count question below also listens to
            // PropertyChanged and so re-reads its value on either notification.
            durchschnittlicherPersonalaufwandQuestion = new DecimalQuestion(8, 2) { ID = "durchschnittlicherPersonalaufwand", Query = "Durchschnittlicher Personalaufwand" };
            Children.Add(durchschnittlicherPersonalaufwandQuestion);
            durchschnittlicherPersonalaufwandQuestion.AnswerChanged += durchschnittlicherPersonalaufwandQuestion_AnswerChanged;
            
            vbaeQuestion = new DecimalQuestion(8, 2) { ID = "Vbae", Query = "VollbeschäftigtenÄquivalente" };
            Children.Add(vbaeQuestion);
            vbaeQuestion.AnswerChanged += vbaeQuestion_AnswerChanged;
            vbaeQuestion.PropertyChanged += vbaeQuestion_AnswerChanged;

            // The initial Sum is AufwendungenEH, which is still zero at this point.
            aufwendungenEHSumElement = new CurrencySumElement()  { ID = "AufwendungenEH", Sum = AufwendungenEH, 
                Text = "Aufwendungen im Ergebnishaushalt" };
            Children.Add(aufwendungenEHSumElement);

            aufwendungenEHSumElement.PropertyChanged += aufwendungenEHSumElement_PropertyChanged;

            ReadyToRaiseModelPropertyChangedEvent = true;
        }

        private void aufwendungenEHSumElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal aufwendungen;
            // Text that does not parse, including empty text, sets the amount to zero.
            if (decimal.TryParse(aufwendungenEHSumElement.Value, out aufwendungen))
            {
                AufwendungenEH = aufwendungen;
            }
            else
            {
                AufwendungenEH = decimal.Zero;
            }
        }

        /// <summary>
        /// Stores the chosen group and looks up its average cost; this handler itself does not call
        /// UpdateCalculations.
        /// </summary>
        private void verwendungsgruppeQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Verwendungsgruppe = verwendungsgruppeQuestion.Answer;
            UpdateDurchschnittlicherPersonalaufwand();
        }

        private void vbaeQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal vbae;

            // Unparsable or empty text sets the count to zero, which also makes the product zero.
            if (decimal.TryParse(vbaeQuestion.Value, out vbae))
            {
                Vbae = vbae;
            }
            else
            {
                Vbae = decimal.Zero;
            }
            UpdateCalculations();
        }

        private void durchschnittlicherPersonalaufwandQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal durchschnittlicherPersonalaufwand;

            // An unparsable or empty answer sets the average cost to zero before the product is
            // recomputed.
            if (decimal.TryParse(durchschnittlicherPersonalaufwandQuestion.Value, out durchschnittlicherPersonalaufwand))
            {
                DurchschnittlicherPersonalaufwand = durchschnittlicherPersonalaufwand;
            }
            else
            {
                DurchschnittlicherPersonalaufwand = decimal.Zero;
            }
            UpdateCalculations();
        }

        public void UpdateCalculations()
        {
            // Example: group V2 gives 58217.98, and with 2.5 full-time equivalents the product is
            // 58217.98 × 2.5 = 145544.95.
            aufwendungenEHSumElement.Sum = DurchschnittlicherPersonalaufwand * Vbae;
            // Reading the sum back sets AufwendungenEH directly, so the owner is notified without
            // depending on the sum element's change handler.
            AufwendungenEH = aufwendungenEHSumElement.Sum;
        }

        public void UpdateDurchschnittlicherPersonalaufwand()
        {
            var verwendungsgruppe = verwendungsgruppeQuestion.Answer;
            // With no group chosen, nothing changes and any average cost already entered is kept.
            if (!string.IsNullOrEmpty(verwendungsgruppe))
            {
                switch (verwendungsgruppe)
                {
                    case "V1":
                        // Both the property and the question answer are set, so the field shows
                        // the same amount that the calculation uses.
                        DurchschnittlicherPersonalaufwand = 81589.95m;
                        durchschnittlicherPersonalaufwandQuestion.Answer = 81589.95m;
                        break;
                    case "V2":
                        DurchschnittlicherPersonalaufwand = 58217.98m;
                        durchschnittlicherPersonalaufwandQuestion.Answer = 58217.98m;
                        break;
                    case "V3":
                        DurchschnittlicherPersonalaufwand = 41057.82m;
                        durchschnittlicherPersonalaufwandQuestion.Answer = 41057.82m;
                        break;
                    // Any text other than the three listed groups resets the average cost to zero.
                    default:
                        DurchschnittlicherPersonalaufwand = decimal.Zero;
                        durchschnittlicherPersonalaufwandQuestion.Answer = decimal.Zero;
                        break;
                }
            }
        }
    }
}
