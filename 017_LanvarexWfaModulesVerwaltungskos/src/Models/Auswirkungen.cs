/*
 * Builds a questionnaire page whose selection question drives the rest of the page: answer index 1
 * enables the free-text question, answer index 2 enables every sub-page, and any change then tells
 * the model that component availability changed. The question's calculation button runs a quick
 * scan over the Schaetzung child, and a true result selects the third possible answer. The
 * handlers find their questions by position in Children, so the order in which the constructor
 * adds them must stay fixed.
 */
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views.QuickScan;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.ComponentModel;
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    public class Auswirkungen : Page
    {
        /// <summary>
        /// Kept as a field so the calculation handler can pass this same child to the quick scan.
        /// </summary>
        public Schaetzung Schaetzung;

        public Auswirkungen()
        {
            ID = "Auswirkungen";

            var auswirkungenWesl = new EssentialCriterionSelectionQuestion()
                                  {
                                      ID = "Auswirkungen_Wes",
                                      Calculation = true,
                                      CalculationTitle = "Schätzung",
                                      IsEnabledCalculation = true
                                  };
            auswirkungenWesl.CalculationClicked += Auswirkungen_CalculationClicked;
            auswirkungenWesl.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(auswirkungenWesl);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Auswirkungen_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000,
            });

            Schaetzung = new Schaetzung() { ID = "Schaetzung", IsEnabled = true};
            Children.Add(Schaetzung);
        }

        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var auswirkungenWesQuestion = sender as EssentialCriterionSelectionQuestion;
            if (auswirkungenWesQuestion != null)
            {
                var auswirkungenTxtQuestion = (IQuestion) Children[1];
                auswirkungenTxtQuestion.IsEnabled = auswirkungenWesQuestion.AnswerIndex == 1;
                // Any other index, including 0, disables all sub-pages.
                var auswirkungenVariablenPage = auswirkungenWesQuestion.AnswerIndex == 2;
                foreach (var subPage in SubPages)
                    subPage.IsEnabled = auswirkungenVariablenPage;

                Model.OnModelComponentsAvailabilityChanged(null);
            }
        }


        private void Auswirkungen_CalculationClicked(object sender, EventArgs e)
        {
            var quickScanResult = QuickScanWrapper.GetQuickScanResult(Schaetzung);

            // A null or false result leaves the current answer unchanged.
            if (quickScanResult.HasValue)
            {
                if (quickScanResult.Value)
                {
                    var wesQuestion = (EssentialCriterionSelectionQuestion)Children[0];
                    wesQuestion.Answer = wesQuestion.PossibleAnswers[2];
                }
            }
        }
    }
}
