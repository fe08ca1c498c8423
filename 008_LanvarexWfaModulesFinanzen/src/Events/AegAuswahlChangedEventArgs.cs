/*
 * Event data that carries one AegBase object, given in the constructor and replaceable later
 * through the public setter.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class AegAuswahlChangedEventArgs : EventArgs
    {
        public AegAuswahlChangedEventArgs(AegBase aeg)
        {
            Aeg = aeg;
        }

        public AegBase Aeg { get; set; }
    }
}
