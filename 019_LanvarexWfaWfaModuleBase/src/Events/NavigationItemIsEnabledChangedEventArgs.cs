/*
 * Event data holding the new enabled state of a navigation item; handlers can still overwrite the
 * value afterwards.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Events
{
    public class NavigationItemIsEnabledChangedEventArgs : EventArgs
    {
        public NavigationItemIsEnabledChangedEventArgs(bool isEnabled)
        {
            this.IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; set; }
    }
}
