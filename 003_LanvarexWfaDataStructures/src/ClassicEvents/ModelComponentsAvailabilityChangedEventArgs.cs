/*
 * Event arguments carrying an untyped payload and the object that raised the event; the
 * constructor sets both, and both stay writable afterwards.
 */
using System;

namespace Lanvarex.Wfa.DataStructures.ClassicEvents {
    public class ModelComponentsAvailabilityChangedEventArgs : EventArgs {
        public object EventData { get; set; }
        public object EventSource { get; set; }

        public ModelComponentsAvailabilityChangedEventArgs(object eventData, object eventSource) {
            EventData = eventData;
            EventSource = eventSource;
        }
    }
}
