/*
 * Event data that carries one Groessenordnung value, passed in the constructor and exposed through
 * a property that handlers may also reassign.
 */
using System;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class GroessenordnungChangedEventArgs : EventArgs
    {
        #region Constructors

        public GroessenordnungChangedEventArgs(Groessenordnung groessenordnung)
        {
            Groessenordnung = groessenordnung;
        }

        #endregion

        #region Properties

        public Groessenordnung Groessenordnung { get; set; }

        #endregion
    }
}
