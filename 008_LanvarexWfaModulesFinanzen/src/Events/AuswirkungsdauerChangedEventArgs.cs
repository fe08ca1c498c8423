/*
 * Event data that carries a single integer Auswirkungsdauer, set in the constructor; handlers can
 * also overwrite it through the public setter.
 */
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    public class AuswirkungsdauerChangedEventArgs : EventArgs
    {
        #region Constructors

        public AuswirkungsdauerChangedEventArgs(int auswirkungsdauer)
        {
            Auswirkungsdauer = auswirkungsdauer;
        }

        #endregion

        #region Properties

        public int Auswirkungsdauer { get; set; }

        #endregion
    }
}
