/*
 * Event payload holding one settable Ziel reference, set through the constructor; like the
 * Massnahme counterpart it derives from object, not EventArgs.
 */
using Lanvarex.Wfa.Modules.Basis.Models;

namespace Lanvarex.Wfa.Modules.Basis.ClassicEvents {
    public class ZielIndexChangedEventArgs {
        #region Properties

        public Ziel ReplacedZiel { get; set; }

        #endregion

        #region Constructors

        public ZielIndexChangedEventArgs(Ziel replacedZiel) {
            ReplacedZiel = replacedZiel;
        }

        #endregion
    }
}
