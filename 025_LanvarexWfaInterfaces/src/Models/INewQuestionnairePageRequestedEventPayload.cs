/*
 * Request for a new questionnaire page for a model, placed under a parent page and before a given
 * page.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface INewQuestionnairePageRequestedEventPayload
    {
        IQuestionnairePage InsertBeforePage { get; set; }
        IParentElement Model { get; set; }
        IQuestionnairePage ParentPage { get; set; }
    }
}
