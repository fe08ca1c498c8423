/*
 * Builds a page that starts disabled, with a selection question and a free-text question. The
 * selection's answer index decides whether the text question (index 1) or the subpages (index 2)
 * are enabled.
 */
using System.ComponentModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class Europa2020 : Page
    {
        public Europa2020()
        {
            ID = "Europa2020";

            IsEnabled = false;

            var aw = new EssentialCriterionSelectionQuestionXamlOption
            {
                ID = "Europa2020_Wes",
                Calculation = false
            };
            aw.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(aw);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Europa2020_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000
            });
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // A sender that doesn't cast to EssentialCriterionSelectionQuestion leaves the page
            // unchanged and sends no notification.
            var es = sender as EssentialCriterionSelectionQuestion;
            if (es != null)
            {
                // This relies on the text question being the second child added in the
                // constructor.
                var textantwort = Children[1] as TextQuestionTextTop;
                textantwort.IsEnabled = es.AnswerIndex == 1;

                var Untersucht = es.AnswerIndex == 2;
                foreach (var subpage in SubPages)
                {
                    subpage.IsEnabled = Untersucht;
                }

                Model.OnModelComponentsAvailabilityChanged();
            }
        }
    }
}
