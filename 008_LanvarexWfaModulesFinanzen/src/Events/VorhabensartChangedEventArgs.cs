/*
 * Event data that carries one Vorhabensart string, set once through the constructor.
 */
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class VorhabensartChangedEventArgs : EventArgs
    {
        public String Vorhabensart { get; set; }
        public VorhabensartChangedEventArgs(string vorhabensart)
        {
            this.Vorhabensart = vorhabensart;
        }
    }
}
