/*
 * Builds the "ZukunftssicherungWes" page from an essential-criterion selection question and a text
 * question. The page's own AnswerChanged method is subscribed to the selection question, so every
 * answer change reruns it. The chosen answer index then switches the text field and this page's
 * sub-pages on or off.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models
{
    public class ZukunftssicherungWes : Page
    {
        #region Constructor

        public ZukunftssicherungWes()
            : base()
        {
            //Page
            ID = "ZukunftssicherungWes";

            var Zukunftssicherung_Wes = new EssentialCriterionSelectionQuestion
            {
                ID = "Zukunftssicherung_Wes",
                Calculation = false
            };
            Zukunftssicherung_Wes.AnswerChanged += AnswerChanged;
            Children.Add(Zukunftssicherung_Wes);

            // This child must stay second, because AnswerChanged reaches it through Children[1].
            Children.Add(new TextQuestionTextTop
            {
                ID = "ZukunftssicherungWes_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000,
            });
        }
        #endregion

        #region Methods
        public void AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            EssentialCriterionSelectionQuestion Zukunftssicherung_Wes = sender as EssentialCriterionSelectionQuestion;
            // Events from senders of any other type are ignored.
            if (Zukunftssicherung_Wes != null)
            {
                var Zukunftssicherung_Txt = (IQuestion)Children[1];
                // For example, AnswerIndex 1 enables the text and disables every sub-page, and 2
                // does the reverse. Any other index disables both.
                Zukunftssicherung_Txt.IsEnabled = Zukunftssicherung_Wes.AnswerIndex == 1;

                bool bEnableOptPage = Zukunftssicherung_Wes.AnswerIndex == 2;
                foreach (Page page in SubPages)
                    page.IsEnabled = bEnableOptPage;

                // Runs after each availability update from this handler.
                Model.OnModelComponentsAvailabilityChanged();
            }
        }


        #endregion
    }
}
