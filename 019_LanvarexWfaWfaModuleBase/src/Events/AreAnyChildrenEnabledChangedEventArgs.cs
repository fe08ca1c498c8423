
/*
 * Carries one flag telling handlers whether at least one child is enabled; the value stays
 * settable after construction.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Events
{
    public class AreAnyChildrenEnabledChangedEventArgs
    {
        public AreAnyChildrenEnabledChangedEventArgs(bool areAnyChildrenEnabled)
        {
            this.AreAnyChildrenEnabled = areAnyChildrenEnabled;
        }

        public bool AreAnyChildrenEnabled { get; set; }
    }
}
