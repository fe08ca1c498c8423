/*
 * Prism aggregator event whose payload is the questionnaire page that has just become selected.
 */
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.WfaModuleBase.Events
{
    public class SelectedQuestionnairePageChangedEvent : CompositePresentationEvent<QuestionnairePage>
    {
    }
}
