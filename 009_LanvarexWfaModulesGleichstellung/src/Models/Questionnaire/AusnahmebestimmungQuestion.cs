/*
 * Models a yes/no questionnaire answer with a caption text, keeping the boolean Answer and the
 * checkbox-style OptionIsChecked equal in both directions. Either setter updates the other's
 * state. Changes surface as Answer notifications only when ReadyToRaiseModelPropertyChangedEvent
 * allows. The constructor loads the caption from resources and sets the answer to false.
 */
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class AusnahmebestimmungQuestion : Question<bool>
    {
        protected string buttonText;

        public override bool Answer
        {

            get { return answer; }
            set
            {
                if (answer != value)
                {
                    answer = value;
                    // Writes the field, not the property, so the mirror is updated without raising
                    // a separate OptionIsChecked notification.
                    optionIsChecked = answer;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public string ButtonText
        {
            get { return this.buttonText; }
            set
            {
                if (this.buttonText != value)
                {
                    this.buttonText = value;
                    RaisePropertyChanged(() => ButtonText);
                }
            }
        }
        protected bool optionIsChecked = false;
        public bool OptionIsChecked
        {
            get { return this.optionIsChecked; }
            set
            {
                if (this.optionIsChecked != value)
                {
                    this.optionIsChecked = value;
                    // Routes through the Answer setter, which stores the value and raises the
                    // Answer notification when allowed.
                    Answer = this.optionIsChecked;
                }
            }
        }

        public string AnswerXml
        {
            get
            { 
                    return Answer ? "J" : "N"; 
            }
        }

        public AusnahmebestimmungQuestion()
            : base()
        {
            ButtonText = Resources.AusnahmebestimmungOption;

            Answer = false;
        }
    }
}
