using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    /// <summary>
    /// EventArgs for a changed number of aeg items
    /// </summary>
    public class AegItemBaseCountChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Number of aeg items
        /// </summary>
        public int NumberOfAegItems { get; set; }

        /// <summary>
        /// The count is stored without checks; zero means no items and negative values are not
        /// rejected.
        /// </summary>
        public AegItemBaseCountChangedEventArgs(int numberOfAegItems)
        {
            this.NumberOfAegItems = numberOfAegItems;
        }
    }
}
