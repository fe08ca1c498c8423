/*
 * Builds the Verhaeltnis page: a selection question that toggles a free-text question and the
 * nested sub pages. The model adds Position beneath it.
 */
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class Verhaeltnis : Page
    {
        public Verhaeltnis()
        {
            ID = "Verhaeltnis";

            var essCrit = new EssentialCriterionSelectionQuestion
            {
                ID = "Verhaeltnis_Wes",
                Calculation = false
                
            };
            // Subscribing here means each answer change reaches AnswerChanged; senders of any
            // other type are ignored by its type check.
            essCrit.AnswerChanged += AnswerChanged;
            Children.Add(essCrit);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Verhaeltnis_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000

            });
        }

        public void AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var question = sender as EssentialCriterionSelectionQuestion;
            if (question != null)
            {
                // Index 1 in Children is the text question added second; reordering the Add calls
                // would break this cast.
                var txtElement = (IQuestion)Children[1];
                txtElement.IsEnabled = question.AnswerIndex == 1;
                
                // Only index 2 enables the sub pages; every other index disables them.
                var subGroups = question.AnswerIndex == 2;
                foreach (Page subPage in SubPages)
                {
                    subPage.IsEnabled = subGroups;

                }
                Model.OnModelComponentsAvailabilityChanged((ModelComponentsAvailabilityChangedEventArgs)null);
            }
        }
    }
}
