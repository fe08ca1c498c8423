/*
 * Totals the yearly work-service sums into one figure shown in a sum element. The way years are
 * combined depends on whether a representative year applies and whether the group is in a project.
 */
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Resources;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen
{
    public class Werkleistungen : AegBase<Jahr>
    {
        public override string Name
        {
            get { return Properties.Resources.Werkleistungen; }
        }

        protected internal override void UpdateCalculations()
        {
            decimal result = decimal.Zero;
            // With a representative year only the first year counts, taken once inside a project
            // and times Dauer outside it (e.g. 2000 × 3 = 6000).
            if (RepraesentativesJahr == YesNoUndefined.Yes)
            {
                var jahr0 = Jahre[0] as Jahr;
                if (IsInProject)
                {
                    result = jahr0.SummeErgebnisEH;
                }
                else
                {
                    result = jahr0.SummeErgebnisEH * Dauer;
                }

            }
            else
            {
                // Years are summed in order and the loop stops at the first disabled year, so
                // enabled years after it are not counted.
                foreach (Jahr jahr in Jahre)
                {
                    if (!jahr.IsEnabled)
                    {
                        break;
                    }
                    result += jahr.SummeErgebnisEH;
                }
            }
            SummeErgebnisEH = result;
            ((CurrencySumElement)Children.First(item => item.ID == "SummeAufwendungenImErgebnishaushalt")).Sum = result;
        }

        public Werkleistungen(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
            : base(laufendesFinanzjahr, dauer, isInProject, aegId)
        {
            ID = "Werkleistungen";
            UserFriendlyName = "Werkleistungen";

            Children.Add(new CurrencySumElement { ID = "SummeAufwendungenImErgebnishaushalt", Sum = SummeErgebnisEH, Text = Properties.Resources.AufwendungenImErgebnishaushalt});
            
            // The group starts disabled; enabling it is left to other code.
            IsEnabled = false;
        }
    }
}
