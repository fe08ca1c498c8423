using System;
using Lanvarex.Wfa.Modules.Basis.Util;

namespace Lanvarex.Wfa.Modules.Basis.Events
{
    /// <summary>
    /// Indicates a change in the <see cref="ArtWfa"/>.
    /// </summary>
    public class ArtWfaChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the new ArtWfa value that the constructor was given.
        /// </summary>
        public ArtWfa ArtWfa { get; set; }

        public ArtWfaChangedEventArgs(ArtWfa artWfa) 
        {
            ArtWfa = artWfa;
        }
    }
}
