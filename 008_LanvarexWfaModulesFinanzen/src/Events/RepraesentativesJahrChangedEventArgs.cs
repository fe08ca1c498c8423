/*
 * Event data that carries one YesNoUndefined value for RepraesentativesJahr, set in the
 * constructor and exposed through a property with a public setter.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class RepraesentativesJahrChangedEventArgs : EventArgs
    {
        public YesNoUndefined RepraesentativesJahr { get; set; }

        public RepraesentativesJahrChangedEventArgs(YesNoUndefined repraesentativesJahr)
        {
            this.RepraesentativesJahr = repraesentativesJahr;
        }
    }
}
