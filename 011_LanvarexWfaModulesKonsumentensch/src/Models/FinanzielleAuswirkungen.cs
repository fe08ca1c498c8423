/*
 * Builds the FinanzielleAuswirkungen page from an essential-criterion selection question followed
 * by a free-text question that starts disabled. Each answer change runs
 * Auswirkungen_AnswerChanged, which sets the enabled state of the text question and of every sub
 * page, then notifies the owning model.
 */
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class FinanzielleAuswirkungen : Page
    {
        public FinanzielleAuswirkungen()
        {
            ID = "FinanzielleAuswirkungen";

            var essCrit = new EssentialCriterionSelectionQuestion
            {
                ID = "Finanzielle_Auswirkungen_Wes",
                Calculation = false
                
            };
            // The handler finds the text question as Children[1], so it must stay the second child
            // added here.
            essCrit.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(essCrit);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Finanzielle_Auswirkungen_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000

            });
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var question = sender as EssentialCriterionSelectionQuestion;
            if (question != null)
            {
                var txtElement = (IQuestion)Children[1];
                txtElement.IsEnabled = question.AnswerIndex == 1;
                
                // Answer index 1 enables only the text and index 2 only the sub pages; any other
                // index, such as 0, disables both.
                var subGroups = question.AnswerIndex == 2;
                foreach (Page subPage in SubPages)
                {
                    subPage.IsEnabled = subGroups;

                }
                // Null is passed, typed as the event-args class, so the model learns that enabled
                // states changed.
                Model.OnModelComponentsAvailabilityChanged((ModelComponentsAvailabilityChangedEventArgs)null);
            }
        }
    }
}
