/*
 * Models one year of transfer expenses whose children are two text questions, a sum element at
 * index 2 and any number of Transferaufwand entries. UpdateCalculations totals the entries'
 * AufwandEH into SummeErgebnisEH and that sum element. CopyTo fills an existing year with this
 * year's answers and non-empty entries, while DeepCopy builds a fresh Jahr holding copies of all
 * entries; both recompute the target afterwards.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand
{
  using System;
  using System.Linq;
  using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
  using Lanvarex.Wfa.DataStructures.CustomAttributes;
  using Lanvarex.Wfa.Modules.Finanzen.Properties;
  using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

  [Serializable]
  [DefaultAddableElement(typeof(Transferaufwand), DisplayName = "Transferaufwand")]
  public class Jahr : AegJahrBase
  {
    /// <summary>
    /// copies the data of the current instance in the provided target-year
    /// </summary>
    /// <param name="targetYear">The AegJahr in which the data of the current instance shall be inserted in</param>
    public override void CopyTo(AegJahrBase targetYear)
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

      // Handle the questions
      ((TextQuestion) targetYear.Children[0]).Answer = ((TextQuestion) this.Children[0]).Answer;
      ((TextQuestion) targetYear.Children[1]).Answer = ((TextQuestion) this.Children[1]).Answer;

      // Handle the Buchungsstellen
      foreach (Transferaufwand originalBuchungsstelle in this.Children.Where(item => item.GetType() == typeof(Transferaufwand)))
      {
        // Empty entries are not copied.
        if (originalBuchungsstelle.IsEmpty) continue;
        // The copy is numbered by the target year and sized by the Dauer of the target's parent.
        var targetBuchungsstelle = originalBuchungsstelle.DeepCopy(targetYear.Number, (targetYear.Parent as AegBase).Dauer) as Transferaufwand;
        targetBuchungsstelle.IsInProject = targetYear.IsInProject;
        targetBuchungsstelle.UpdateCalculations();

        // Unless the FH values were set by hand, they are derived from the recalculated AufwandEH.
        if (targetBuchungsstelle.SetFHManually == false)
        {
          targetBuchungsstelle.SetFinanzierungshaushalt(targetBuchungsstelle.AufwandEH);
        }

        targetYear.Children.Add(targetBuchungsstelle);

        // Correct the numbers
        targetBuchungsstelle.Number = targetYear.Children.Count(item => item.GetType() == typeof(Transferaufwand));
      }

      targetYear.UpdateCalculations();
    }

    public override AegJahrBase DeepCopy()
    {
      this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name);

      // The constructor already adds the two questions, the sum element and one new entry; that
      // entry is removed before the copies are appended.
      Jahr targetYear = new Jahr(this.Number, this.AegId, this.IsInProject, (AegBase) this.Parent);
      targetYear.RepraesentativesJahr = this.RepraesentativesJahr;

      // Handle the questions
      ((TextQuestion) targetYear.Children[0]).Answer = ((TextQuestion) this.Children[0]).Answer;
      ((TextQuestion) targetYear.Children[1]).Answer = ((TextQuestion) this.Children[1]).Answer;

      // Handle the Buchungsstellen
      foreach (var constructorItem in targetYear.Children.Where(item => item.GetType() == typeof(Transferaufwand)).ToList())
      {
        targetYear.Children.Remove(constructorItem);
      }

      Transferaufwand newBuchungsstelle;
      foreach (Transferaufwand originalBuchungsstelle in this.Children.Where(item => item.GetType() == typeof(Transferaufwand)))
      {
        // Unlike CopyTo, empty entries are copied too, and they keep this year's number.
        newBuchungsstelle = originalBuchungsstelle.DeepCopy(this.Number, (this.Parent as AegBase).Dauer) as Transferaufwand;
        newBuchungsstelle.UpdateCalculations();
        targetYear.Children.Add(newBuchungsstelle);
      }

      targetYear.UpdateCalculations();

      return targetYear;
    }

    public Jahr(int number, string aegId, bool isInProject, AegBase parent)
      : base(number, aegId, isInProject, parent)
    {
      this.ID = "Jahr" + number;
      this.UserFriendlyName = "Jahr " + number;

      // Added after the base's children, this is the element at index 2 that UpdateCalculations
      // overwrites.
      this.Children.Add(new CurrencySumElement {ID = "SummeAufwendungenImErgebnishaushalt", Sum = this.SummeErgebnisEH, Text = Resources.AufwendungenImErgebnishaushalt});

      this.AddNewAegItem();
    }

    public override void UpdateCalculations()
    {
      decimal result = 0;
      foreach (Transferaufwand item in this.AegItems)
      {
        result += item.AufwandEH;
      }

      // The total goes both to the property and to the sum element at index 2.
      SummeErgebnisEH = result;
      ((CurrencySumElement) this.Children[2]).Sum = result;
    }
  }
}
