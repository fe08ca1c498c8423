/*
 * Event data that carries a list of decimals for Gesamtmittel.
 */
using System;
using System.Collections.Generic;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class GesamtmittelChangedEventArgs : EventArgs
    {
        public List<decimal> Gesamtmittel { get; set; }

        public GesamtmittelChangedEventArgs(List<decimal> gesamtmittel)
        {
            // The list is kept by reference, so changes to it are visible to everyone holding it.
            this.Gesamtmittel = gesamtmittel;
        }
    }
}
