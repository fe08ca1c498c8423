/*
 * Models the operating material cost block of the quick scan as a percentage of a base amount that
 * the owner supplies through SetBaseAufwendungen. A percentage question feeds Prozentsatz.
 * UpdateCalculations writes Prozentsatz × base / 100 into a currency sum element, whose change is
 * parsed back into AufwendungenEH. A real change of AufwendungenEH raises AufwendungenHaveChanged
 * so the owner can recompute its totals. Until both a percentage and a base are set, the result is
 * zero.
 */
using System;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    public class BetrieblicherSachaufwand : ParentElement
    {
        /// <summary>
        /// Base amount the percentage is applied to; it is set only through SetBaseAufwendungen and
        /// stays zero until then.
        /// </summary>
        private decimal baseAufwendungen;
        private decimal _aufwendungenEH;

        public decimal AufwendungenEH
        {
            get
            {
                return _aufwendungenEH;
            }
            set
            {
                // The notification and the event fire only on a real change, so setting the same
                // amount again triggers no recalculation in the owner.
                if (_aufwendungenEH != value)
                {
                    _aufwendungenEH = value;
                    RaisePropertyChanged(() => AufwendungenEH);
                    if (AufwendungenHaveChanged!=null)
                    {
                        AufwendungenHaveChanged(this, new EventArgs());
                    }
                }
            }
        }

        public event EventHandler AufwendungenHaveChanged;

        private decimal _prozentsatz;

        public decimal Prozentsatz
        {
            get
            {
                return _prozentsatz;
            }
            set
            {
                if (_prozentsatz != value)
                {
                    _prozentsatz = value;
                    UpdateCalculations();
                    RaisePropertyChanged(() => Prozentsatz);
                }
            }
        }


        private DecimalQuestion _prozentsatzQuestion;
        private CurrencySumElement aufwendungenEHSumElement;

        public static decimal DefaultProzentsatz = 35m;

        public BetrieblicherSachaufwand()
        {
            ID = "BetrieblicherSachaufwand";

            // Both AnswerChanged and PropertyChanged of the question go to the same handler, so
            // the percentage is re-read on either notification.
            _prozentsatzQuestion = new DecimalQuestion(5, 2) { ID = "Prozentsatz", Query = "Prozentsatz" };
            Children.Add(_prozentsatzQuestion);
            _prozentsatzQuestion.AnswerChanged += prozentsatzQuestion_AnswerChanged;
            _prozentsatzQuestion.PropertyChanged += prozentsatzQuestion_AnswerChanged;

            // The initial Sum is AufwendungenEH, which is still zero at this point.
            aufwendungenEHSumElement = new CurrencySumElement() { ID = "AufwendungenEH", Sum = AufwendungenEH, 
                Text = "Aufwendungen im Ergebnishaushalt" };
            Children.Add(aufwendungenEHSumElement);

            aufwendungenEHSumElement.PropertyChanged += aufwendungenEHSumElement_PropertyChanged;

            ReadyToRaiseModelPropertyChangedEvent = true;
            
        }

        private void aufwendungenEHSumElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal aufwendungen;
            // Text that does not parse, including empty text, counts as zero.
            if (decimal.TryParse(aufwendungenEHSumElement.Value, out aufwendungen))
            {
                AufwendungenEH = aufwendungen;
            }
            else
            {
                AufwendungenEH = decimal.Zero;
            }
        }

        private void prozentsatzQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            decimal prozentsatz;

            // An unparsable or empty answer resets the percentage to zero rather than keeping the
            // last value.
            if (decimal.TryParse(_prozentsatzQuestion.Value, out prozentsatz))
            {
                Prozentsatz = prozentsatz;
            }
            else
            {
                Prozentsatz = decimal.Zero;
            }
            UpdateCalculations();
        }

        private void UpdateCalculations()
        {
            // Example: Prozentsatz 35 and a base of 100000 give 35 × 100000 / 100 = 35000.
            aufwendungenEHSumElement.Sum = Prozentsatz * baseAufwendungen / 100m;
        }

        internal void SetBaseAufwendungen(decimal aufwendungen)
        {
            // The base is stored before recomputing, so the new sum already uses the current
            // personnel total.
            baseAufwendungen = aufwendungen;
            UpdateCalculations();
        }
    }
}
