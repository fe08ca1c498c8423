/*
 * A yes/no/unknown question that keeps its check-state fields in step with Answer and carries a
 * quick-scan button caption and a result text, both taken from resources.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class GroessenordnungFrage : YesNoUnknownQuestion
    {
        /// <summary>
        /// Named constants for the two bool answers; a null Answer matches neither.
        /// </summary>
        private const bool YES = true;
        private const bool NO = false;

        public override bool? Answer
        {
            get { return answer; }
            set
            {
                // Writes the backing fields directly and raises PropertyChanged only for the side
                // that is now checked; that notification is not gated by
                // ReadyToRaiseModelPropertyChangedEvent, unlike the Answer notification below.
                if (answer != value)
                {
                    answer = value;

                    if (value == YES)
                    {
                        yesIsChecked = true;
                        noIsChecked = false;
                        RaisePropertyChanged(() => YesIsChecked);
                    }
                    else if (value == NO)
                    {
                        yesIsChecked = false;
                        noIsChecked = true;
                        RaisePropertyChanged(() => NoIsChecked);
                    }

                    // Any new value, including null, marks the question consistent.
                    IsConsistent = true;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Answer);
                }
            }
        }

        private string quickScanResult;

        public string QuickScanButtonText
        {
            get
            {
                return Properties.Resources.Groessenordnung_ButtonText;
            }
        }

        public string QuickScanResult
        {
            get { return quickScanResult; }
            set
            {
                if (quickScanResult != value)
                {
                    quickScanResult = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => QuickScanResult);
                }
            }
        }

        public GroessenordnungFrage()
        {
            NoButtonText = Properties.Resources.Groessenordnung_Ueber100000;
            // Starts with the no-result resource text; a later QuickScanResult assignment replaces
            // it.
            QuickScanResult = Properties.Resources.Groessenordnung_QuickScanNoResult;
            YesButtonText = Properties.Resources.Groessenordnung_Unter100000;
        }
    }
}
