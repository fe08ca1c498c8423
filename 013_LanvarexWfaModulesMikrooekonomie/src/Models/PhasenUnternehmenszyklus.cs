using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models
{
    /// <summary>
    /// Screening page for the phases of the business life cycle. The answer decides whether the
    /// explanation or the Unternehmenszyklus sub-page applies.
    /// </summary>
    public class PhasenUnternehmenszyklus : Page
    {
        public PhasenUnternehmenszyklus()
        {
            ID = "PhasenUnternehmenszyklus";

            var phasenWes = new EssentialCriterionSelectionQuestion { ID = "Internat_Innov_Phasen_Wes", Calculation = false };
            phasenWes.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(phasenWes);

            Children.Add(new TextQuestionTextTop { ID = "Internat_Innov_Phasen_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 });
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
