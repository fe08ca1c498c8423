/*
 * Builds a questionnaire page that starts disabled, with a selection question that decides what
 * else is enabled. Answer index 1 enables the free-text question, index 2 enables every subpage,
 * and any other index disables both. The model is then told that availability changed.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class Arbeitsbedingungen : Page
    {
        public Arbeitsbedingungen()
        {
            ID = "Arbeitsbedingungen";

            IsEnabled = false;

            var aw = new EssentialCriterionSelectionQuestion
            {
                ID = "Arbeitsbedingungen_Wes",
                Calculation = false
            };
            // The handler finds the text question by position, so it must stay the second child.
            aw.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(aw);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Arbeitsbedingungen_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000
            });

            Children.Add(new MakroArbeitsmarktExistsQuestion {ID = "MakroArbeitsmarktExists"});
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var es = sender as EssentialCriterionSelectionQuestion;
            if (es != null)
            {
                var textantwort = Children[1] as TextQuestionTextTop;
                textantwort.IsEnabled = es.AnswerIndex == 1;

                // Only index 2 enables the subpages, so choosing 1 disables them again.
                var Untersucht = es.AnswerIndex == 2;
                foreach (var subpage in SubPages)
                {
                    subpage.IsEnabled = Untersucht;
                }

                // This runs after all the toggles, so listeners see the final state.
                Model.OnModelComponentsAvailabilityChanged();
            }
        }
    }
}
