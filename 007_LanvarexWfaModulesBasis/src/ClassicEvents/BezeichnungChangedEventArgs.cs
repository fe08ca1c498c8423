/*
 * Event argument, derived from EventArgs, that hands one settable string to event handlers.
 */
using System;

namespace Lanvarex.Wfa.Modules.Basis.ClassicEvents
{
    public class BezeichnungChangedEventArgs : EventArgs
    {
        public string Bezeichnung { set; get; }

        public BezeichnungChangedEventArgs(string bezeichnung)
        {
            Bezeichnung = bezeichnung;
        }
    }
}
