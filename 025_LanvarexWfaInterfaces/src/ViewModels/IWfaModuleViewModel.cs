/*
 * View model of one module: it holds the model and its sibling id, the page views and the current
 * page, the displayed name, and the activity and close flags. It handles base data changes and
 * prepares the module for closing.
 */
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.ViewModels
{
    public interface IWfaModuleViewModel
    {
        IQuestionnairePage CurrentQuestionnairePage { get; set; }
        string DisplayedModuleName { get; set; }
        bool HasModel { get; }
        bool IsActive { get; set; }
        bool IsCloseable { get; set; }
        IWfaModuleModel Model { get; set; }
        ICollectionView QuestionnairePageViews { get; }
        WfaSiblingId SiblingId { get; set; }
        void HandleBaseDataChanged(IBaseDataChangedEventPayload payload);
        void PrepareForClose();
    }
}
