/*
 * Defines a yearly container of Werkleistung items together with a sum element showing their total
 * AufwandEH. Both copy methods transfer the two text answers, clone Werkleistung children through
 * their own DeepCopy, recompute each clone and then recompute the year, so the sums always follow
 * the copied items. Child positions are fixed: text questions at 0 and 1, the sum element at 2.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Element = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element;
using Lanvarex.Wfa.DataStructures.CustomAttributes;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen
{

    [Serializable]
    [DefaultAddableElement(typeof(Werkleistung), DisplayName = "Werkleistung")]
    public class Jahr : AegJahrBase
    {
        /// <summary>
        /// Appends the copies to the target year and leaves its existing items in place; empty
        /// sources are skipped.
        /// </summary>
        public override void CopyTo(AegJahrBase targetYear)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);

            ((TextQuestion)targetYear.Children[0]).Answer = ((TextQuestion)this.Children[0]).Answer;
            ((TextQuestion)targetYear.Children[1]).Answer = ((TextQuestion)this.Children[1]).Answer;

            foreach (
                var source in
                    this.Children.Where(item => item.GetType() == typeof (Werkleistung)).Cast<Werkleistung>()) {

                if (source.IsEmpty)
                    continue ;

                var target = source.DeepCopy(targetYear.Number, ((AegBase) targetYear.Parent).Dauer) as Werkleistung;
                target.IsInProject = targetYear.IsInProject;
                target.UpdateCalculations();
                // When the item is not set manually, its Finanzierungshaushalt follows the freshly
                // computed AufwandEH.
                if (target.SetFHManually == false) {
                    target.SetFinanzierungshaushalt(target.AufwandEH);
                }
                targetYear.Children.Add(target);
                // Numbers the copy by its position: with two Werkleistungen already in the target,
                // the new one gets 3.
                target.Number = targetYear.Children.Where(item => item.GetType() == typeof (Werkleistung)).Count();
            }
            targetYear.UpdateCalculations();
        }

        public override AegJahrBase DeepCopy()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name);

            // The constructor adds a default item, and the loop below removes it so the result
            // holds only the copies.
            var result = new Jahr(this.Number, this.AegId, this.IsInProject, (AegBase) this.Parent);
            result.RepraesentativesJahr = this.RepraesentativesJahr;
            ((TextQuestion) result.Children[0]).Answer = ((TextQuestion) this.Children[0]).Answer;
            ((TextQuestion) result.Children[1]).Answer = ((TextQuestion) this.Children[1]).Answer;
            // ToList takes a snapshot first, so removing children does not alter the sequence
            // being enumerated.
            foreach (var initial in result.Children.Where(item => item.GetType() == typeof (Werkleistung)).ToList()) {
                result.Children.Remove(initial);
            }

            foreach (
                var source in this.Children.Where(item => item.GetType() == typeof (Werkleistung)).Cast<Werkleistung>()) {
                // Unlike CopyTo, this keeps empty items and the source year number, and it leaves
                // IsInProject and Finanzierungshaushalt unchanged.
                var target = source.DeepCopy(this.Number, ((AegBase) this.Parent).Dauer) as Werkleistung;
                target.UpdateCalculations();
                result.Children.Add(target);
            }
            result.UpdateCalculations();

            return result;
        }

        public Jahr(int number, string aegId, bool isInProject, AegBase parent) : base(number, aegId, isInProject, parent)
        {
            this.ID = "Jahr" + number;
            this.UserFriendlyName = "Jahr " + number;

            // Sum is only the value at construction time; UpdateCalculations later writes new
            // totals to this element at index 2.
            this.Children.Add(new CurrencySumElement()
            {
                ID = "SummeAufwendungenImErgebnishaushalt",
                Sum = this.SummeErgebnisEH,
                Text = Resources.AufwendungenImErgebnishaushalt
            });

            this.AddNewAegItem();
        }

        public override void UpdateCalculations()
        {
            decimal sum = 0;
            // Every item in AegItems must be a Werkleistung, since the loop variable's type forces
            // a cast.
            foreach (Werkleistung aegItem in this.AegItems) {
                sum += aegItem.AufwandEH;
            }
            this.SummeErgebnisEH = sum;
            ((CurrencySumElement) this.Children[2]).Sum = sum;
        }
    }
}
