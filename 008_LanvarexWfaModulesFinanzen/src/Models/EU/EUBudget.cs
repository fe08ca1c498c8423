/*
 * Builds the EU budget section from two children created for the same current year, the EU budget
 * and the Austrian budget, and wires the first to the second. When EUHaushalt raises its coverage
 * or total-funds events, the handlers pass the new per-year amounts on to ATHaushalt, which
 * recomputes the matching contributions and totals.
 */
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Rendering;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    public class EUBudget : ParentElement
    {
        #region Properties

        public override string Name
        {
            get
            {
                return Resources.EUBudget;
            }
        }

        public EUHaushalt EUHaushalt { get; set; }
        public ATHaushalt HaushaltOesterreich { get; set; }
        #endregion

        #region Constructors

        public EUBudget(int laufendesFinanzjahr)
        {
            this.ID = "EUBudget";
            this.UserFriendlyName = "EU-Haushalt";
            this.EUHaushalt = new EUHaushalt(laufendesFinanzjahr);
            this.Children.Add(this.EUHaushalt);
            this.HaushaltOesterreich = new ATHaushalt(laufendesFinanzjahr);
            this.Children.Add(HaushaltOesterreich);

            // Through these subscriptions, changed EU amounts reach ATHaushalt while the
            // questionnaire is edited.
            this.EUHaushalt.BedeckungErhoehungChangedEvent += this.EUHaushalt_BedeckungErhoehungChangedEvent;
            this.EUHaushalt.GesamtmittelChangedEvent += this.EUHaushalt_GesamtmittelChangedEvent;
        }

        #endregion


        #region EventHandlers

        private void EUHaushalt_BedeckungErhoehungChangedEvent(object sender, BedeckungErhoehungChangedEventArgs e)
        {
            this.HaushaltOesterreich.UpdateBedeckungFinanzrahmenerhoehung(e.BedeckungErhoehung);
        }

        private void EUHaushalt_GesamtmittelChangedEvent(object sender, GesamtmittelChangedEventArgs e)
        {
            this.HaushaltOesterreich.UpdateGesamtmittel(e.Gesamtmittel);
        }

        #endregion

        internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            // EUHaushalt is updated first so that its Jahre reflect the new year before their
            // amounts are read below. ATHaushalt must shift and resize its rows before
            // CalculateAllSums, which pairs the two projected lists with its rows by index and
            // needs at least as many EU entries as Austrian rows.
            this.EUHaushalt.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);
            HaushaltOesterreich.UpdateLaufendesFinanzjahr(neuesLaufendesFinanzjahr);            
            HaushaltOesterreich.CalculateAllSums(this.EUHaushalt.Jahre.Select(item => item.Gesamtmittel).ToList(), this.EUHaushalt.Jahre.Select(item => item.BedeckungErhoehung).ToList());
        }
    }
}
