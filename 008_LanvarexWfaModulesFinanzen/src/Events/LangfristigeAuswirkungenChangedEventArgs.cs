/*
 * Event data that carries one YesNoUndefined value for LangfristigeAuswirkungen, set in the
 * constructor and exposed through a property with a public setter.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class LangfristigeAuswirkungenChangedEventArgs : EventArgs
    {
        public YesNoUndefined LangfristigeAuswirkungen { get; set; }

        public LangfristigeAuswirkungenChangedEventArgs(YesNoUndefined langfristigeAuswirkungen)
        {
            this.LangfristigeAuswirkungen = langfristigeAuswirkungen;
        }
    }
}
