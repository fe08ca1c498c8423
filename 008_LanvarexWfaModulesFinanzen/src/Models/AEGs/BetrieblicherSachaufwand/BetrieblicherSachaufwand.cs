/*
 * Adds up the results-budget (EH) expense of all operating-expense years and shows the total in a
 * sum element that the constructor creates. For a representative year, the first year's sum stands
 * for the whole period.
 */
using System.Linq;
using System.Windows.Markup;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand
{
    public class BetrieblicherSachaufwand : AegBase<Jahr>
    {      
        public override string Name
        {
            get { return Properties.Resources.BetrieblicherSachaufwand; }
        }

        protected internal override void UpdateCalculations()
        {
            decimal res = 0;

            // With a first-year sum of 1,000 and Dauer 3, the total is 1,000 inside a project and
            // 3,000 outside one.
            if (RepraesentativesJahr == YesNoUndefined.Yes)
            {
                Jahr first = (Jahre[0] as Jahr);
                if (IsInProject)
                {
                    res = first.SummeErgebnisEH;
                }
                else
                {
                    res = first.SummeErgebnisEH * Dauer;
                }
            }
            else
            {                
                foreach (Jahr jahr in Jahre)
                {
                    // Summation stops at the first disabled year, so years after it are ignored
                    // even if they are enabled.
                    if (!jahr.IsEnabled) break;
                    res += jahr.SummeErgebnisEH;
                }
            }

            SummeErgebnisEH = res;//setzen des Wertes der Summe

            (Children.First(item => item.ID == "SummeAufwendungenImErgebnishaushalt") as CurrencySumElement).Sum = res;

        }

        public BetrieblicherSachaufwand(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
            : base(laufendesFinanzjahr, dauer, isInProject, aegId)
        {
            ID = "BetrieblicherSachaufwand";
            UserFriendlyName = "Betrieblicher Sachaufwand";
           
            Children.Add(new CurrencySumElement()
            {
                ID = "SummeAufwendungenImErgebnishaushalt",
                Sum = SummeErgebnisEH,
                Text = Properties.Resources.AufwendungenImErgebnishaushalt
            });

            IsEnabled = false;
        }
    }
}
