using System;
using System.Linq;

using System.Reflection;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;



namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand
{
    /// <summary>
    /// Modell Element, entsprechende des Anlagenübersichtsbogen-Jahrs in der Liste der ausfüllbaren Jahre
    /// </summary>
    [Serializable]
    [DataStructures.CustomAttributes.DefaultAddableElementAttribute(typeof(Aufwand), DisplayName = "Sachaufwand")]
    public class Jahr : AegJahrBase
    {
        #region Methods

        /// <summary>
        /// Kopiert die Eigenschaften des allgemeinen Teils dieses Jahres in das angegeben Jahr
        /// </summary>
        /// <param name="targetYear">Anlagenübersichtsbogen-Jahr, in das die Informationen kopiert werden sollen</param>
        public override void CopyTo(AegJahrBase targetYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            ((TextQuestion)targetYear.Children[0]).Answer = ((TextQuestion)this.Children[0]).Answer;
            ((TextQuestion)targetYear.Children[1]).Answer = ((TextQuestion)this.Children[1]).Answer;

            // Only plain Aufwand items are copied, because the exact type check leaves out the sum
            // element and the two text questions.
            foreach (Aufwand ae in Children.Where(item => (item.GetType() == typeof(Aufwand))))
            {
                // Empty items are not carried over, so a year with only empty items adds nothing
                // to the target.
                if (ae.IsEmpty) continue;

                // The copy takes the target year's number and the target parent's Dauer, so it is
                // valued for the year it lands in, not the year it came from.
                Aufwand clonedAegItem = (Aufwand)ae.DeepCopy(targetYear.Number, ((AegBase)targetYear.Parent).Dauer);
                clonedAegItem.IsInProject = targetYear.IsInProject;

                // Calculations run before the FH default is set, so SetFinanzierungshaushalt gets
                // the AufwandEH recomputed for the new year.
                clonedAegItem.UpdateCalculations();
                // Manually entered FH values are kept as copied and are not overwritten with the
                // EH amount.
                if (!clonedAegItem.SetFHManually)
                {
                    clonedAegItem.SetFinanzierungshaushalt(clonedAegItem.AufwandEH);
                }

                targetYear.Children.Add(clonedAegItem);
                // Numbering continues after the Aufwand items already in the target. For example,
                // if the target already holds 1 Aufwand, the first copied item becomes 2 and the
                // next becomes 3.
                clonedAegItem.Number = targetYear.Children.Count(item => (item.GetType() == typeof(Aufwand)));
            }

            // The target's totals are refreshed once, after all copies are added.
            targetYear.UpdateCalculations();
        }
        /// <summary>
        /// Erstellt eine neue Instanz von einem deep copy dieses Anlagenübersichtsbogen-Jahr-Elements.
        /// </summary>
        /// <returns>Returns a new instance of an deep copy of this anlagenübersichtsbogen-year element.</returns>
        public override AegJahrBase DeepCopy()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            Jahr cloned = new Jahr(this.Number, this.AegId, this.IsInProject, (AegBase)this.Parent)
            {
                RepraesentativesJahr = this.RepraesentativesJahr
            };

            ((TextQuestion)cloned.Children[0]).Answer = ((TextQuestion)this.Children[0]).Answer;
            ((TextQuestion)cloned.Children[1]).Answer = ((TextQuestion)this.Children[1]).Answer;
            foreach (Aufwand initial in cloned.Children.Where(item => (item.GetType() == typeof(Aufwand))).ToList())
            {
                cloned.Children.Remove(initial);
            }

            //the old number has to be transfered to set the correct valorization factor
            foreach (Aufwand ae in Children.Where(item => (item.GetType() == typeof(Aufwand))))
            {
                // Unlike CopyTo, the clone keeps this year's number, so valorization stays as it
                // was in the source.
                Aufwand cloneAegItem = (Aufwand)ae.DeepCopy(this.Number, ((AegBase)this.Parent).Dauer);
                cloneAegItem.UpdateCalculations();
                cloned.Children.Add(cloneAegItem);
            }

            cloned.UpdateCalculations();
            return cloned;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Jahr"/>-Klasse.
        /// </summary>        
        public Jahr(int number, string aegId, bool isInProject, AegBase parent)
            : base(number, aegId, isInProject, parent)
        {
            ID = "Jahr" + number.ToString();
            UserFriendlyName = "Jahr " + number.ToString();
            
            // UpdateCalculations writes this sum element through Children[2], so it has to stay
            // third, after the two text questions used by CopyTo and DeepCopy.
            Children.Add(new CurrencySumElement() { ID = "SummeAufwendungenImErgebnishaushalt", Sum = SummeErgebnisEH, Text = Properties.Resources.AufwendungenImErgebnishaushalt });

            // Sicher stellen, dass immer mindestens ein Aufwand vorhanden ist.
            AddNewAegItem();
        }
        #endregion

        #region Explicitly Interface
        /// <summary>
        /// Summiert die Aufwendungen, die in diesem Jahr entstehen.
        /// </summary>
        public override void UpdateCalculations()
        {
            // With no Aufwand items the sum is 0.
            decimal aufwandEH = 0;

            foreach (Aufwand aufwand in this.AegItems)
            {
                aufwandEH += aufwand.AufwandEH;
            }

            SummeErgebnisEH = aufwandEH;
            ((CurrencySumElement)this.Children[2]).Sum = aufwandEH;
        }
        #endregion
    }
}
