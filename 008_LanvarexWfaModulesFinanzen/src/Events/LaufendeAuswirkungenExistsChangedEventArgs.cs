using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    /// <summary>
    /// EventArgs for laufende Auswirkungen and Projekt changed event
    /// </summary>
    public class ItemAvailabilityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Whether the aeg item is available
        /// </summary>
        public bool ItemIsAvailable { get; set; }

        /// <summary>
        /// Shared base so one handler can serve both the running-effects and the project
        /// availability events.
        /// </summary>
        public ItemAvailabilityChangedEventArgs(bool itemIsAvailable)
        {
            this.ItemIsAvailable = itemIsAvailable;
        }
    }

    /// <summary>
    /// EventArgs for laufende Auswirkungen changed event
    /// </summary>
    public class LaufendeAuswirkungenExistsChangedEventArgs : ItemAvailabilityChangedEventArgs
    {
        /// <summary>
        /// Adds nothing to the base; the separate type lets subscribers tell the event apart by its
        /// class.
        /// </summary>
        public LaufendeAuswirkungenExistsChangedEventArgs(bool itemIsAvailable) : base(itemIsAvailable)
        {
        }
    }

    /// <summary>
    /// EventArgs for Projekt changed event
    /// </summary>
    public class ProjektExistsChangedEventArgs : ItemAvailabilityChangedEventArgs
    {
        /// <summary>
        /// Like the running-effects variant, this exists only so handlers can tell the two events
        /// apart by type.
        /// </summary>
        public ProjektExistsChangedEventArgs(bool itemIsAvailable) : base(itemIsAvailable)
        {
        }
    }
}
