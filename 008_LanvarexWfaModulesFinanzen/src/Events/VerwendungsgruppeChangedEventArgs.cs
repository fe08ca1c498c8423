/*
 * Holds one Verwendungsgruppe string for a change notification.
 */
using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.Events
{
    /// <summary>
    /// Unlike the other argument classes here, this one does not derive from EventArgs.
    /// </summary>
    public class VerwendungsgruppeChangedEventArgs
    {
        public string Verwendungsgruppe { get; set; }

        /// <summary>
        /// Public constructor
        /// </summary>
        public VerwendungsgruppeChangedEventArgs(string verwendungsgruppe)
        {
            this.Verwendungsgruppe = verwendungsgruppe;
        }
    }
}
