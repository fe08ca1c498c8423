/*
 * Event data that carries a nullable bool, so null can travel as a third state beside true and
 * false.
 */
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class FuenftesJahrIstRepraesentativChangedEventArgs : EventArgs
    {
        public bool? FuenftesJahrIstRepraesentativ { get; set; }

        public FuenftesJahrIstRepraesentativChangedEventArgs(bool? fuenftesJahrIstRepraesentativ)
        {
            this.FuenftesJahrIstRepraesentativ = fuenftesJahrIstRepraesentativ;
        }
    }
}
