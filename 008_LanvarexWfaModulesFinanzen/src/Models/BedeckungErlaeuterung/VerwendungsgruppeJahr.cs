/*
 * Holds one year's amount of a Verwendungsgruppe, numbered with its calendar year and linked back
 * to the owning group, whose Jahre list contains this row.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class VerwendungsgruppeJahr : NumberedParentElement
    {
        #region Fields

        private decimal betrag;

        #endregion

        #region Constructor

        public VerwendungsgruppeJahr(int jahr, Verwendungsgruppe parent) : base(jahr)
        {
            // The back reference is set once here, and the owning group's Jahre list holds this
            // row as well.
            this.Verwendungsgruppe = parent;
        }
        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                return string.Format(Resources.Jahr, this.Number);
            }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        public decimal Betrag
        {
            get
            {
                return this.betrag;
            }

            set
            {
                // VbaeProjektNeu adds to this with +=, so the notification fires only when a
                // nonzero value is added.
                if (this.betrag != value)
                {
                    this.betrag = value;
                    this.RaisePropertyChanged(() => this.Betrag);
                }
            }
        }

        public Verwendungsgruppe Verwendungsgruppe { get; set; }
        #endregion //Properties

        /// <summary>
        /// Only changes Number, which the Name display follows; Betrag stays as it is.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.Number = neuesFinanzjahr;
        }
    }
}
