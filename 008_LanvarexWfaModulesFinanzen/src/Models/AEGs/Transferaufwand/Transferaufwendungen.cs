/*
 * Totals the transfer expenses of the Jahr children into SummeErgebnisEH and the sum element with
 * ID SummeAufwendungenImErgebnishaushalt, treating a representative year differently from
 * individually entered years.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand
{
  using System.Linq;
  using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
  using Lanvarex.Wfa.DataStructures.CustomAttributes;
  using Lanvarex.Wfa.Modules.Finanzen.Util;
  using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
  using Lanvarex.Wfa.Modules.Finanzen.Properties;

  public class Transferaufwendungen : AegBase<Jahr>
  {
    public override string Name
    {
      get
      {
        return Resources.Transferaufwendungen;
      }
    }

    protected internal override void UpdateCalculations()
    {
      decimal result = 0;

      // With a representative year only Jahre[0] counts: taken once in a project, otherwise
      // multiplied by Dauer, e.g. 1,000 × 5 = 5,000.
      if (this.RepraesentativesJahr == YesNoUndefined.Yes)
      {
        var representativesJahr = this.Jahre[0] as Jahr;
        if (this.IsInProject)
        {
          result = representativesJahr.SummeErgebnisEH;
        }
        else
        {
          result = representativesJahr.SummeErgebnisEH * this.Dauer;
        }
      }
      else
      {
        foreach (Jahr item in this.Jahre)
        {
          // Summation stops at the first disabled year, so later years are ignored even if
          // enabled.
          if (item.IsEnabled == false) break;
          result += item.SummeErgebnisEH;
        }
      }

      SummeErgebnisEH = result;

      ((CurrencySumElement) this.Children.First(item => item.ID == "SummeAufwendungenImErgebnishaushalt")).Sum = result;
    }

    public Transferaufwendungen(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
      : base(laufendesFinanzjahr, dauer, isInProject, aegId)
    {
      this.ID = "Transferaufwand";
      this.UserFriendlyName = "Transferaufwand";

      this.Children.Add(new CurrencySumElement {ID = "SummeAufwendungenImErgebnishaushalt", Sum = this.SummeErgebnisEH, Text = Resources.AufwendungenImErgebnishaushalt});

      this.IsEnabled = false;
    }
  }
}
