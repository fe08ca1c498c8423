/*
 * Event data that carries a list of decimals for BedeckungErhoehung.
 */
using System;
using System.Collections.Generic;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class BedeckungErhoehungChangedEventArgs : EventArgs
    {
        public List<decimal> BedeckungErhoehung { get; set; }

        public BedeckungErhoehungChangedEventArgs(List<decimal> bedeckungErhoehung)
        {
            // The list reference is stored as given, so the sender and every handler share one
            // list instance.
            this.BedeckungErhoehung = bedeckungErhoehung;
        }
    }
}
