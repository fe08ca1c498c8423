/*
 * Questionnaire element holding display text that raises change notification only when the value
 * really changes; ToString returns that text, which is null until set.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
    public class Label : Element
    {
        protected string text;
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    RaisePropertyChanged(() => Text);
                }
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
