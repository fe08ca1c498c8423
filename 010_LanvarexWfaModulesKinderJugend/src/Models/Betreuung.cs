/*
 * Builds the "Betreuung" questionnaire page from four children added in order: a
 * multiple-selection question, two long text questions and a three-column table. The text fields
 * and the table start disabled. A handler on the selection question's AnswerChanged recomputes
 * their enabled state from the first two possible answers each time it fires.
 */
using Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models
{
    public class Betreuung : Page
    {
        public Betreuung()
            : base()
        {
            #region Page
            ID = "Betreuung";
            // The page starts disabled, and nothing in this constructor enables it.
            IsEnabled = false;
            #endregion

            #region FirstLevel

            var Betreuungssituation_Mfa = new TextMultipleSelectionQuestionTextTopWithMaster()
            {
                ID = "Betreuungssituation_Mfa",
                Remark = "",
            };
            Children.Add(Betreuungssituation_Mfa);

            var Betreuung_Txt = new TextQuestionTextTopWithXamlRemark
            {
                ID = "Betreuung_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000,
            };
            Children.Add(Betreuung_Txt);

            var Zugang_Txt = new TextQuestionTextTopWithXamlRemark
            {
                ID = "Zugang_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000,
            };
            Children.Add(Zugang_Txt);

            var Betreuungssituation_Tab = new FlexibleThreeColumnTable
            {
                ID = "Betreuungssituation_Tab",
                IsEnabled = false,
                IsMandatory = true,
            };
            Children.Add(Betreuungssituation_Tab);
            #endregion


            // Reads possible answers 0 and 1 directly, so the selection question needs at least
            // two. An answer counts only when it is both enabled and selected.
            Betreuungssituation_Mfa.AnswerChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                Betreuung_Txt.IsEnabled = Betreuungssituation_Mfa.PossibleAnswers[0].IsEnabled && Betreuungssituation_Mfa.PossibleAnswers[0].IsSelected;
                Zugang_Txt.IsEnabled = Betreuungssituation_Mfa.PossibleAnswers[1].IsEnabled && Betreuungssituation_Mfa.PossibleAnswers[1].IsSelected;

                // For example, if answer 0 is selected and enabled and answer 1 is not,
                // Betreuung_Txt and the table are enabled and Zugang_Txt is disabled. The table
                // turns off only when both text fields are off.
                Betreuungssituation_Tab.IsEnabled = Betreuung_Txt.IsEnabled || Zugang_Txt.IsEnabled;
            };
        }

    }
}
