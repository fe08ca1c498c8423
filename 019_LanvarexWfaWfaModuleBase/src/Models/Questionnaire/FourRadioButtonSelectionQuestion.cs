using System;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.Interfaces.Models;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    /// <summary>
    /// Klasse für eine Frage mit 4 RadioButton 
    /// Für die Beantwortung der Frage muss genau einer der Buttons gewählt werden.
    /// </summary>
    [Serializable]
    public class FourRadioButtonSelectionQuestion : SingularSelectionQuestion<string>
    {
        /// <summary>
        /// Exactly four options; index i of answertext pairs with index i of answerIsChecked.
        /// </summary>
        string[] answertext;

        bool[] answerIsChecked;

        public DelegateCommand FourRadioButtonQuestionClick { get; set; }
        
        /// <summary>
        /// Angewählte Antwort. Wenn das Element gesetzt wird dann muss die anzuwählende Antwort 
        /// angegeben werden.
        /// </summary>
        public override string Answer
        {
            // Returns the last checked option, or an empty string when none is checked.
            get
            {
                String ans = "";

                for (int i = 0; i < 4; i++)
                {
                    if (this.answerIsChecked[i])
                    {
                        ans = this.answertext[i];
                    }
                }
                return ans;
            }
            // Unchecks every button that does not match, so a value matching no option clears the
            // selection.
            set
            {
                // durchlaufe das Array mit den RadioButton und prüfe welcher der Antworten dem Wert des übergebenen 
                // string und aktualisiere entsprechend den Wert der Eigenschaft IsChecked der RadioButton

                for (int i = 0; i < 4; i++)
                {
                    if (value == this.answertext[i])
                    {
                        this.answerIsChecked[i] = true;
                    }
                    else
                    {
                        this.answerIsChecked[i] = false;
                    }
                }

                //Informiert WPF über Änderung des letzten Wertes
                RaisePropertyChanged(() => Answer);
            }
        }

        public string[] Option
        {
            get { return answertext; }
        }

        public bool[] AnswerIsChecked
        {
            get { return answerIsChecked; }
        }

        /// <summary>
        /// Leaves the arrays null, so Answer and Option fail until the other constructor is used.
        /// </summary>
        public FourRadioButtonSelectionQuestion()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the FourRadioButtonSelectionQuestion class
        /// </summary>
        /// <param name="options">der ViewModel liefert in der Liste zunächst die Fragenstellung dann die Antwortvarianten</param>
        public FourRadioButtonSelectionQuestion(Func<ObservableCollection<string>> options)
        {
            ObservableCollection<string> localOptions = options();

            this.FourRadioButtonQuestionClick = new DelegateCommand(ExecuteButtonQuestionClick, CanExecuteButtonQuestionClick);

            answertext = new string[4];

            answerIsChecked = new bool[4];

            this.answertext[0] = localOptions.ElementAt(1);

            this.answertext[1] = localOptions.ElementAt(2);

            this.answertext[2] = localOptions.ElementAt(3);

            this.answertext[3] = localOptions.ElementAt(4);
        }


        protected virtual bool CanExecuteButtonQuestionClick()
        {
            return true;
        }

        /// <summary>
        /// Re-raises Answer so bindings read the checked state after a click.
        /// </summary>
        protected virtual void ExecuteButtonQuestionClick()
        {
            RaisePropertyChanged(() => Answer);
        }
    }
}
