/*
 * Builds a disabled questionnaire page with a criterion selection question and a documentation
 * text question, and hooks the selection's AnswerChanged event to a page handler. Depending on the
 * chosen answer index, the handler enables either the text question or the page's sub-pages, then
 * tells the model that component availability changed.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class Pflegegeld : Page
    {
        public Pflegegeld()
            : base()
        {
            #region Page Settings

            ID = "Pflegegeld";
            IsEnabled = false;

            #endregion

            #region EssentialCriterionSelectionQuestion - Pflegegeld_Wes


            EssentialCriterionSelectionQuestion pflegegeld = new EssentialCriterionSelectionQuestion()
                {
                    ID = "Pflegegeld_Wes",
                    Calculation = false
                };

            pflegegeld.AnswerChanged += new PropertyChangedEventHandler(this.Auswirkungen_AnswerChanged);

            // Must stay the first child, because the handler expects the text question added next
            // to be at Children[1].
            Children.Add(pflegegeld);

            #endregion

            #region TextReadQuestionTextTop - Pflegegeld_Txt

            Children.Add(new TextQuestionTextTop()
            {
                ID = "Pflegegeld_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var answer = sender as EssentialCriterionSelectionQuestion;
            if (answer != null)
            {

                IQuestion docu = (IQuestion)Children[1];
                docu.IsEnabled = answer.AnswerIndex == 1;

                // Sub-pages are enabled only for index 2; index 1 enables the text and disables
                // every sub-page, so the two outcomes exclude each other.
                bool enable = answer.AnswerIndex == 2;

                foreach (Page kindergeldPage in SubPages)
                    kindergeldPage.IsEnabled = enable;

                Model.OnModelComponentsAvailabilityChanged(null);
            }
        }
    }
}
