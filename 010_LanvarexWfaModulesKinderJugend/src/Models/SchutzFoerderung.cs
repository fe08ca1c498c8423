/*
 * Builds the "SchutzFoerderung" page the same way as the other questionnaire pages: a
 * multiple-selection question, then two mandatory long text questions and a mandatory three-column
 * table, all disabled at first. Each time the selection question raises AnswerChanged, the handler
 * enables each text question from one possible answer and derives the table's state from the two
 * texts.
 */
using Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models
{
    public class SchutzFoerderung : Page
    {
        public SchutzFoerderung()
            :base()
        {
            #region Page
            ID = "SchutzFoerderung";
            // The page is created disabled and stays so unless other code enables it.
            IsEnabled = false;
            #endregion

            #region FirstLevel

            var Gefaehrdungsrisiko_Mfa = new TextMultipleSelectionQuestionTextTopWithMaster()
            {
                ID = "Gefaehrdungsrisiko_Mfa",
                Remark = "",
            };
            Children.Add(Gefaehrdungsrisiko_Mfa);

            var Gefaehrdungsrisiko_Txt = new TextQuestionTextTopWithXamlRemark
            {
                ID = "Gefaehrdungsrisiko_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000,
            };
            Children.Add(Gefaehrdungsrisiko_Txt);

            var Foerderung_Txt = new TextQuestionTextTopWithXamlRemark
            {
                ID = "Foerderung_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000,
            };
            Children.Add(Foerderung_Txt);

            var Gefaehrdungsrisiko_Tab = new FlexibleThreeColumnTable
            {
                ID = "Gefaehrdungsrisiko_Tab",
                IsEnabled = false,
                IsMandatory = true,
            };
            Children.Add(Gefaehrdungsrisiko_Tab);

            #endregion


            // Possible answer 0 drives Gefaehrdungsrisiko_Txt and answer 1 drives Foerderung_Txt.
            // Each needs the answer to be both enabled and selected, and the selection question
            // must offer at least two answers for the indexing to succeed.
            Gefaehrdungsrisiko_Mfa.AnswerChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                Gefaehrdungsrisiko_Txt.IsEnabled = Gefaehrdungsrisiko_Mfa.PossibleAnswers[0].IsEnabled && Gefaehrdungsrisiko_Mfa.PossibleAnswers[0].IsSelected;
                Foerderung_Txt.IsEnabled = Gefaehrdungsrisiko_Mfa.PossibleAnswers[1].IsEnabled && Gefaehrdungsrisiko_Mfa.PossibleAnswers[1].IsSelected;

                // For example, if only answer 1 is selected and enabled, Foerderung_Txt and the
                // table turn on. If neither answer qualifies, all three stay disabled.
                Gefaehrdungsrisiko_Tab.IsEnabled = Gefaehrdungsrisiko_Txt.IsEnabled || Foerderung_Txt.IsEnabled;
            };
        }
    }
}
