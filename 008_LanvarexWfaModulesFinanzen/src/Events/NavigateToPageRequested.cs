/*
 * Declares a Prism event whose subscribers receive a payload naming an AEG by ID, a year and a
 * LaufendeAuswirkungen object.
 */
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    /// <summary>
    /// The class has no members of its own, so publishing and subscribing come entirely from
    /// CompositePresentationEvent.
    /// </summary>
    public class NavigateToPageRequested : CompositePresentationEvent<NavigateToPageRequestedPayload>
    {
    }

    public class NavigateToPageRequestedPayload
    {
        public string AegID { get; set; }
        public int Jahr { get; set; }
        public LaufendeAuswirkungen ProjektOrLaufendeAuswirkungen { get; set; }
    }
}
