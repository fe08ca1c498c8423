/*
 * Builds the GesundheitSicherheit page: a selection question whose answer decides between a
 * free-text answer and the nested sub pages. The text question starts disabled, and the handler
 * sets its state together with the state of every sub page on each answer change.
 */
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class GesundheitSicherheit : Page
    {
        public GesundheitSicherheit()
        {
            ID = "GesundheitSicherheit";

            var essCrit = new EssentialCriterionSelectionQuestion
            {
                ID = "Gesundheit_Sicherheit_Wes",
                Calculation = false
                
            };
            essCrit.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(essCrit);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Gesundheit_Sicherheit_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000

            });
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var question = sender as EssentialCriterionSelectionQuestion;
            if (question != null)
            {
                // The handler reads the text question by position, which works only while it is
                // added second in the constructor.
                var txtElement = (IQuestion)Children[1];
                txtElement.IsEnabled = question.AnswerIndex == 1;
                
                // For example, AnswerIndex 2 disables the text and enables Gesundheit, while
                // AnswerIndex 1 does the reverse.
                var subGroups = question.AnswerIndex == 2;
                // Each element is cast to Page, so a sub page of another type throws
                // InvalidCastException.
                foreach (Page subPage in SubPages)
                {
                    subPage.IsEnabled = subGroups;

                }
                Model.OnModelComponentsAvailabilityChanged((ModelComponentsAvailabilityChangedEventArgs)null);
            }
        }
    }
}
