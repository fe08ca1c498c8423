/*
 * Event payload holding one settable Massnahme reference, set through the constructor; it derives
 * from object rather than EventArgs.
 */
using Lanvarex.Wfa.Modules.Basis.Models;

namespace Lanvarex.Wfa.Modules.Basis.ClassicEvents {
    public class MassnahmeIndexChangedEventArgs {
        #region Properties

        public Massnahme ReplacedMassnahme { get; set; }

        #endregion

        #region Constructors

        public MassnahmeIndexChangedEventArgs(Massnahme replacedMassnahme) {
            ReplacedMassnahme = replacedMassnahme;
        }

        #endregion
    }
}
