/*
 * Questionnaire page view model with a selection flag.
 */
namespace Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire
{
    public interface IQuestionnairePage : IQuestionnaireParentElement
    {
        bool IsSelected { get; set; }
    }
}
