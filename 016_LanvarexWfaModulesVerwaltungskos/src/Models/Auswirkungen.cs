/*
 * Builds a questionnaire page whose first question controls the rest. Choosing the answer at index
 * 1 unlocks a free-text field, and choosing the answer at index 2 enables every sub-page. When the
 * calculation button is clicked, a quick-scan over the Schaetzung child can pick the index-2
 * answer automatically. The handlers find children by position, so the order in which the
 * constructor adds them matters.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views.QuickScan;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
    public class Auswirkungen : Page
    {
        public Schaetzung Schaetzung;

        public Auswirkungen()
        {
            ID = "Auswirkungen";

            var question = new EssentialCriterionSelectionQuestion
            {
                ID = "Auswirkungen_Wes",
                Calculation = true,
                CalculationTitle = "Schätzung",
                IsEnabledCalculation = true,
            };

            question.CalculationClicked += Auswirkungen_CalculationClicked;
            question.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(question);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Auswirkungen_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000
            });
            Schaetzung = new Schaetzung {ID = "Schaetzung", IsEnabled = true};
            this.Children.Add(Schaetzung);
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var question = sender as EssentialCriterionSelectionQuestion;
            if (question != null)
            {
                // Index 1 is the text question, because it is the second child the constructor
                // adds; reordering Children breaks this cast.
                var textQuestion = (IQuestion) this.Children[1];
                textQuestion.IsEnabled = question.AnswerIndex == 1;
                // Any answer other than index 2 disables every sub-page.
                var isTrue = question.AnswerIndex == 2;
                foreach (var page in this.SubPages)
                    page.IsEnabled = isTrue;
                // This is raised only after both enabled flags are updated, so listeners see the
                // final state.
                this.Model.OnModelComponentsAvailabilityChanged();
            }
        }

        private void Auswirkungen_CalculationClicked(object sender, System.EventArgs e)
        {
            var result = QuickScanWrapper.GetQuickScanResult(Schaetzung);
            if (result != null)
            {
                // A null result or false leaves the current answer unchanged; only true selects
                // possible answer 2.
                if ((bool) result)
                {
                    var question = (EssentialCriterionSelectionQuestion) Children[0];
                    question.Answer = question.PossibleAnswers[2];
                }
            }
        }
    }
}
