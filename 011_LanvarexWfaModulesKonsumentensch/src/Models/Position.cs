/*
 * Builds the "Position" questionnaire page: a mandatory multiple-selection question followed by
 * four text questions and a three-column table, all starting disabled. A handler on the
 * selection's change events turns the follow-up questions on and off to match the chosen answers.
 * The enabled state is therefore recomputed on each selection change and never set anywhere else
 * after construction.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class Position : Page
    {
        public Position()
        {
            ID = "Position";
            // The page itself starts disabled, independent of its questions.
            IsEnabled = false;
            var question1 = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Position_Ent",
                IsMandatory = true,
                Remark = "",
            };
            Children.Add(question1);

            var question2 = new TextQuestionTextTopWithRemark
            {
                ID = "Angebot_Txt",
                IsMandatory = true,
                IsEnabled = false,
                Rows = 8, MaxLength = 50000,
            };
            Children.Add(question2);

            var question3 = new TextQuestionTextTopWithRemark
            {
                ID = "Versorgungssicherheit_Txt",
                IsMandatory = true,
                IsEnabled = false,
                Rows = 8, MaxLength = 50000,
            };
            Children.Add(question3);

            var question4 = new TextQuestionTextTopWithRemark
            {
                ID = "Rechtsdurchsetzung_Txt",
                IsMandatory = true,
                IsEnabled = false,
                Rows = 8, MaxLength = 50000,
            };
            Children.Add(question4);

            var question5 = new FlexibleThreeColumnTable
            {
                ID = "Position_Tab",
                IsEnabled = false,
                IsMandatory = true,
            };
            Children.Add(question5);

            var question6 = new TextQuestionTextTopWithRemark
            {
                ID = "Rechtsposition_Txt",
                IsMandatory = true,
                IsEnabled = false,
                Rows = 8, MaxLength = 50000,
            };
            Children.Add(question6);

            //Verknüpfungen
            question1.SelectedAnswers.CollectionChanged += (s,e) =>
            {
                // Every flag is recomputed from PossibleAnswers on each change rather than from
                // the change event, so adds and removes are handled alike. This relies on
                // question1 holding at least four possible answers by the time its selection
                // changes.
                question2.IsEnabled = question1.PossibleAnswers[0].IsSelected;
                question3.IsEnabled = question1.PossibleAnswers[1].IsSelected;
                question4.IsEnabled = question1.PossibleAnswers[2].IsSelected;
                // The table follows the first three answers together: if only the second answer is
                // selected, question3 becomes enabled and so does the table.
                question5.IsEnabled = (question2.IsEnabled || question3.IsEnabled) || question4.IsEnabled;
                // The fourth answer controls question6 alone and has no effect on the table.
                question6.IsEnabled = question1.PossibleAnswers[3].IsSelected;
            };
        }
    }
}
