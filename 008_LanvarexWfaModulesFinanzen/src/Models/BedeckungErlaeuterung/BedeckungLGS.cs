/*
 * Builds a questionnaire section that covers five consecutive fiscal years and a free-text
 * explanation, and fills it from a Finanzierungshaushalt. The constructor creates the five year
 * elements, starting at the current fiscal year, and adds them to Children. It then adds the
 * explanation question after them. UpdateCalculations copies each year's payouts and receipts by
 * position and sets BedeckungHasValues. UpdateLaufendesFinanzjahr renumbers the years while
 * keeping them consecutive.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungLGS : ParentElement
    {
        private bool bedeckungHasValues;
        private EUBudget EUBudget;
        private Finanzierungshaushalt Finanzierungshaushalt;
        private bool IsInProject;

        public string Koerperschaft;
        protected int laufendesFinanzjahr;

        public override string Name
        {
            get { return Resources.Bedeckung; }
        }

        /// <summary>
        /// Raises a change notification only when the flag actually flips, so repeated
        /// recalculations with the same outcome stay silent.
        /// </summary>
        public bool BedeckungHasValues
        {
            get { return bedeckungHasValues; }
            set
            {
                if (bedeckungHasValues != value)
                {
                    bedeckungHasValues = value;
                    RaisePropertyChanged(() => BedeckungHasValues);
                }
            }
        }

        public List<BedeckungLGSJahr> Jahre { get; set; }

        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        public BedeckungLGS(int laufendesFinanzjahr, string koerperschaft, bool isInProject,
            Finanzierungshaushalt finanzierungsHaushalt, EUBudget eUBudget)
        {
            EUBudget = eUBudget;
            Finanzierungshaushalt = finanzierungsHaushalt;
            IsInProject = isInProject;
            Koerperschaft = koerperschaft;
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // Jahre and the first five Children refer to the same objects, so later updates to
            // Jahre show in the questionnaire. For example, a start year n yields years n to n+4.
            Jahre = new List<BedeckungLGSJahr>();
            for (int index = 0; index < 5; index++)
            {
                Jahre.Add(new BedeckungLGSJahr(laufendesFinanzjahr + index));
                Children.Add(Jahre.Last());
            }

            // Added after the year loop, so the explanation always follows the five years in
            // Children.
            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "BedeckungLGSErlaeuterung",
                MaxLength = 2000,
                Query = Resources.Erlaeuterung,
                Rows = 5
            });
        }

        /// <summary>
        /// Matches years by position, so Finanzierungshaushalt.Jahre must have at least Jahre.Count
        /// entries. Setting Ausgaben and Einnahmen makes each year recompute its own Netto and
        /// ZusaetzlicheAusgaben.
        /// </summary>
        public bool UpdateCalculations()
        {
            bool hasValues = false;
            for (int index = 0; index < Jahre.Count; index++)
            {
                BedeckungLGSJahr bedeckungJahr = Jahre[index];
                bedeckungJahr.Ausgaben = Finanzierungshaushalt.Jahre[index].Auszahlungen;

                if (Koerperschaft == "Länder" && EUBudget.IsEnabled)
                {
                }
                bedeckungJahr.Einnahmen = Finanzierungshaushalt.Jahre[index].Einzahlungen;

                // A single year with a non-zero payout or receipt is enough. If all ten amounts
                // are zero, the result is false.
                if (bedeckungJahr.Ausgaben != 0 || bedeckungJahr.Einnahmen != 0)
                {
                    hasValues = true;
                }
            }

            // Both stored and returned, so callers can react right away while bindings see the
            // property.
            BedeckungHasValues = hasValues;
            return hasValues;
        }

        /// <summary>
        /// Year i gets neuesFinanzjahr + i, so the sequence stays gap-free. For example, a new
        /// start n gives n to n+4.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            LaufendesFinanzjahr = neuesFinanzjahr;
            for (int index = 0; index < Jahre.Count; index++)
            {
                Jahre[index].UpdateLaufendesFinanzjahr(neuesFinanzjahr + index);
            }
        }
    }
}
