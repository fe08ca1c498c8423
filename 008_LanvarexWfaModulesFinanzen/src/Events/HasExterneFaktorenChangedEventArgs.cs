/*
 * Event data that carries a nullable bool HasExterneFaktoren, so null can be passed besides true
 * and false.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class HasExterneFaktorenChangedEventArgs : EventArgs
    {
        public bool? HasExterneFaktoren { get; set; }

        public HasExterneFaktorenChangedEventArgs(bool? hasExterneFaktoren)
        {
            this.HasExterneFaktoren = hasExterneFaktoren;
        }
    }
}
