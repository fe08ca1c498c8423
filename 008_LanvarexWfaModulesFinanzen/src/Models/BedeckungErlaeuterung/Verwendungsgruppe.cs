/*
 * Collects the VBAE amounts of one named Verwendungsgruppe across 31 consecutive years.
 * VbaeProjektNeu creates one instance per distinct name while calculating, adds into Jahre by year
 * index, and then sums those rows into its own totals. Each year row keeps a reference back to
 * this group.
 */
using System.Collections.Generic;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class Verwendungsgruppe
    {
        #region Fields

        protected int laufendesFinanzjahr;
        #endregion

        #region Constructor

        public Verwendungsgruppe(bool gesamt, int laufendesFinanzjahr)
        {
            this.Gesamt = gesamt;
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            this.Jahre = new List<VerwendungsgruppeJahr>();
            // Creates 31 rows, so a start year of 2024 gives 2024 through 2054, the same range as
            // the project rows.
            for (var j = 0; j <= 30; j++)
            {
                this.Jahre.Add(new VerwendungsgruppeJahr(laufendesFinanzjahr + j, this));
            }
            
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Only stored here; VbaeProjektNeu always passes false.
        /// </summary>
        public bool Gesamt { get; set; }

        public List<VerwendungsgruppeJahr> Jahre { get; set; }

        public int LaufendesFinanzjahr
        {
            get
            {
                return this.laufendesFinanzjahr;
            }
            set
            {
                // Unlike in the row classes, this setter raises no change notification.
                if (this.laufendesFinanzjahr != value)
                {
                    this.laufendesFinanzjahr = value;
                }
            }
        }

        /// <summary>
        /// The key by which VbaeProjektNeu finds the group, using an exact string comparison.
        /// </summary>
        public string Name { get; set; }

        #endregion //Properties

        #region Public Methods

        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            this.LaufendesFinanzjahr = neuesFinanzjahr;
            for (int i = 0; i < this.Jahre.Count; i++)
            {
                this.Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }

        #endregion
    }
}
