using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Modules.Basis.Events
{
    /// <summary>
    /// Is to be used when toggling the ShowNonEuElements property in the <see cref="Lanvarex.Wfa.WfaModuleBase.Models.WfaModel"/>-class
    /// </summary>
    public class ToggleNonEUElementsVisibilityChangeRequestedEvent : CompositePresentationEvent<ToggleNonEUElementsVisibilityChangeRequestedEventPayload>
    {
    }

    /// <summary>
    /// Is to be used when navigating to a page from the main view.
    /// </summary>
    public class NavigateToPageRequested : CompositePresentationEvent<NavigateToPageRequestedPayload>
    {
    }

    /// <summary>
    /// Data event for the <see cref="NavigateToPageRequested"/>-event
    /// </summary>
    public class NavigateToPageRequestedPayload
    {
        /// <summary>
        /// The target view's IWfaModuleModel's GUID
        /// </summary>
        public Guid IWfaModuleModelGuid { get; set; }
        /// <summary>
        /// The parent view's directing master element. Usually this is of type <c>Abschnitt</c>
        /// </summary>
        public IParentElement Model { get; set; }
        /// <summary>
        /// The requested page's view model. The ViewModel must implement <see cref="IQuestionnairePage"/>.
        /// This view model governs the view, which is navigated to.
        /// </summary>
        public IQuestionnairePage Page { get; set; }
    }

    /// <summary>
    /// Gets sent to change visibility of non-eu elements
    /// </summary>
    public class ToggleNonEUElementsVisibilityChangeRequestedEventPayload
    {
        /// <summary>
        /// Shows or Hides non-eu elements
        /// </summary>
        public bool ShowNonEuElements { get; set; }
        /// <summary>
        /// To find a specific <c>Abschnitt</c> instance inside a larger hierarchy of elements.
        /// </summary>
        public WfaSiblingId SiblingID { get; set; }
    }
}
