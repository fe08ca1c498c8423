/*
 * Models one numbered row of further costs that holds a single total amount entered directly. The
 * question's answer is copied into Gesamtaufwand. A real change of that amount raises
 * GesamtaufwandChanged so the owning window can re-add all rows.
 */
using System;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    public class WeitererAufwand : NumberedParentElement
    {
        private DecimalQuestion gesamtaufwandQuestion;
        private decimal _gesamtaufwand;

        public WeitererAufwand(int number)
            : base(number)
        {
            ID = "WeitereAufwendungen";

            // The answer is read as a decimal without parsing text, and only AnswerChanged is
            // wired.
            gesamtaufwandQuestion = new DecimalQuestion(15, 2) { ID = "Gesamtaufwand", Query = "Gesamtaufwand" };
            Children.Add(gesamtaufwandQuestion);
            gesamtaufwandQuestion.AnswerChanged += gesamtaufwandQuestion_AnswerChanged;

            ReadyToRaiseModelPropertyChangedEvent = true;
        }

        void gesamtaufwandQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Gesamtaufwand = gesamtaufwandQuestion.Answer;
        }

        public event EventHandler GesamtaufwandChanged;

        public decimal Gesamtaufwand
        {
            get
            {
                return _gesamtaufwand;
            }
            set
            {
                // The guard means the owner recalculates only when the amount actually differs.
                if (_gesamtaufwand != value)
                {
                    _gesamtaufwand = value;
                    RaisePropertyChanged(() => Gesamtaufwand);
                    if (GesamtaufwandChanged != null)
                    {
                        GesamtaufwandChanged(this, new EventArgs());
                    }
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                // A row counts as empty whenever its amount is zero, whether or not anything was
                // typed.
                return Gesamtaufwand == decimal.Zero;
            }
        }
    }
}
