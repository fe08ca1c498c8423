/*
 * Prism event whose payload pairs a flag for showing non-EU elements with the view model
 * concerned.
 */
using Lanvarex.Wfa.Interfaces.ViewModels;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class ToggleNonEUModulesVisibilityChangeRequestedEvent :
        CompositePresentationEvent<ToggleNonEUModulesVisibilityChangeRequestedEventPayload>
    { }

    public class ToggleNonEUModulesVisibilityChangeRequestedEventPayload
    {
        public bool ShowNonEuElements { get; set; }
        public IWfaModuleViewModel BasisViewModel { get; set; }

        public ToggleNonEUModulesVisibilityChangeRequestedEventPayload(bool showNonEUElements, IWfaModuleViewModel basisViewModel)
        {
            // Values are stored unchecked, so a null view model reaches subscribers, and the
            // public setters let anyone change them later.
            ShowNonEuElements = showNonEUElements;
            BasisViewModel = basisViewModel;
        }

    }
}
