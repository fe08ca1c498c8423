using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models
{
    /// <summary>
    /// Screening page for financial effects on businesses. The answer decides whether the
    /// explanation or the FinanzielleAuswirkungen sub-page applies.
    /// </summary>
    public class Finanzen : Page
    {
        public Finanzen()
        {
            ID = "Finanzen";

            var finanzenWes = new EssentialCriterionSelectionQuestion { ID = "Finanzen_Wes", Calculation = false };
            finanzenWes.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(finanzenWes);

            Children.Add(new TextQuestionTextTop { ID = "Finanzen_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 });
        }

        /// <summary>
        /// Index 1 enables the explanation, index 2 enables the sub-pages; any other answer
        /// disables both.
        /// </summary>
        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var question = sender as EssentialCriterionSelectionQuestion;
            if (question != null)
            {
                ((IQuestion)Children[1]).IsEnabled = question.AnswerIndex == 1;

                foreach (Page subPage in SubPages)
                    subPage.IsEnabled = question.AnswerIndex == 2;

                Model.OnModelComponentsAvailabilityChanged(null);
            }
        }
    }
}
