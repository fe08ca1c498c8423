/*
 * Event payload carrying one settable flag, set through the constructor, telling handlers whether
 * non-EU elements are to be shown.
 */
namespace Lanvarex.Wfa.Modules.Basis.ClassicEvents {
    public class ToggleNonEUElementsVisibilityEventArgs {
        public bool ShowNonEUElements { get; set; }

        public ToggleNonEUElementsVisibilityEventArgs(bool showNonEUElements) {
            ShowNonEUElements = showNonEUElements;
        }
    }
}
