/*
 * Plain settable payload for a new-questionnaire-page request: the page to insert before, the
 * parent element and a parent page, none checked here.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class NewQuestionnairePageRequestedEventPayload : INewQuestionnairePageRequestedEventPayload
    {
        public IQuestionnairePage InsertBeforePage { get; set; }
        public IParentElement Model { get; set; }
        public IQuestionnairePage ParentPage { get; set; }
    }
}
