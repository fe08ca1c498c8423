/*
 * Builds and manages one yearly object of type T per year of a duration, creating each through
 * reflection and keeping it both in Jahre and among the questionnaire children, after a mandatory
 * explanation text question. A change reported by any year triggers UpdateCalculations and is then
 * passed upward. SetJahrAvailability switches years on or off according to the representative-year
 * answer. UpdateLaufendesFinanzjahr renumbers the years consecutively from a new start.
 * CheckConsistency gathers the messages of enabled children.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs
{
    public abstract class AegBase<T>: AegBase
        where T : AegJahrBase
    {
        /// <summary>
        /// Returns an empty string when this item is disabled. Otherwise it joins the untrimmed
        /// messages of enabled children without separators and skips messages that are only
        /// whitespace.
        /// </summary>
        public override string CheckConsistency()
        {
            string result = "";
            if (IsEnabled)
            {
                foreach (IParentElement item in ChildIParentElements.Where(p => p.IsEnabled))
                {
                    string tempResult = item.CheckConsistency();
                    if (tempResult.Trim().Length > 0)
                    {
                        result += tempResult;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stores both inputs, then visits every year: an active year copies this item's own
        /// IsEnabled, any other year is forced off, and every year receives UpdateAegItems with the
        /// same arguments.
        /// </summary>
        protected internal override void SetJahrAvailability(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
            Dauer = dauer;
            RepraesentativesJahr = isRepresentativeYear;

            // With a representative year, only the first entry may be active, whatever the
            // duration.
            if (RepraesentativesJahr == YesNoUndefined.Yes)
            {
                Jahre[0].IsEnabled = IsEnabled;
                Jahre[0].UpdateAegItems(dauer, isRepresentativeYear);
                for (int i = 1; i < Jahre.Count; i++)
                {
                    Jahre[i].IsEnabled = false;
                    Jahre[i].UpdateAegItems(dauer, isRepresentativeYear);
                }
            }
            else if (RepraesentativesJahr == YesNoUndefined.No)
            {
                // Without one, entries whose index is below Dauer are active and later entries are
                // kept but disabled. For example, Dauer 2 with four entries enables indices 0 and
                // 1 and disables 2 and 3.
                for (int i = 0; i < Jahre.Count; i++)
                {
                    if (i < Dauer)
                    {
                        Jahre[i].IsEnabled = IsEnabled;
                    }
                    else
                    {
                        Jahre[i].IsEnabled = false;
                    }
                    Jahre[i].UpdateAegItems(dauer, isRepresentativeYear);
                }
            }
            else
            {
                // For Undefined no year is touched; only Dauer and RepraesentativesJahr have been
                // stored.
                Debug.Print("überhaupt möglich?");
            }
        }

        public AegBase()
            : base()
        {
            // The parameterised constructor chains here, so this question always comes before the
            // year objects in Children.
            Children.Add(new TextQuestionTextTopWithXamlRemark
            {
                ID = "ErlaeuterungProAEG",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Properties.Resources.ErlaeuterungProAEG,
                Remark = Properties.Resources.ErlaeuterungProAEG_Remark,
                Rows = 8
            });
        }

        public AegBase(int laufendesFinanzjahr, int dauer, bool isInProject, string aegId)
            : this()
        {
            AegId = aegId;
            Dauer = dauer;
            IsInProject = isInProject;
            Jahre = new ObservableCollection<AegJahrBase>();
            LaufendesFinanzjahr = laufendesFinanzjahr;
            // Years run consecutively from the start year: laufendesFinanzjahr 100 and dauer 3
            // create years 100, 101 and 102.
            for (int i = 0; i < dauer; i++)
            {
                AegJahrBase tmpAegJahrBase = CreateInstance(laufendesFinanzjahr + i, AegId, IsInProject, this);
                tmpAegJahrBase.CalculationResultChangedEvent += HandleAegJahrBaseCalculationResultChangedEvent;
                Jahre.Add(tmpAegJahrBase);
                Children.Add(tmpAegJahrBase);
            }
        }

        protected virtual void HandleAegJahrBaseCalculationResultChangedEvent(object sender, Lanvarex.Wfa.Modules.Finanzen.Events.CalculationResultChangedEventArgs e)
        {
            // Listeners of this item are notified only after UpdateCalculations has finished. They
            // receive the original event arguments.
            UpdateCalculations();
            OnCalculationResultChanged(e);
        }

        internal static AegJahrBase CreateInstance(int year, string aegId, bool isInProject, AegBase parent)
        {
            // Invokes the public instance constructor declared on T that takes (int, string, bool,
            // AegBase). If T declares no matching constructor, InvokeMember throws
            // MissingMethodException.
            Type myObjectType = typeof(T);
            return (AegJahrBase)myObjectType.InvokeMember(null,
            BindingFlags.DeclaredOnly |
            BindingFlags.Public | BindingFlags.Instance |
            BindingFlags.CreateInstance, null, null,
                new object[] { year, aegId, isInProject, parent }
            );
        }

        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            string result = "";
            string temp = "";
            LaufendesFinanzjahr = newYear;

            // Entry i receives newYear + i, so newYear 200 gives 200, 201 and so on. Each
            // non-empty message is followed by a line break.
            for (int i = 0; i < Jahre.Count; i++)
            {
                AegJahrBase aegJahr = Jahre[i];
                temp = aegJahr.UpdateLaufendesFinanzjahr(newYear + i);
                if (!string.IsNullOrEmpty(temp))
                {
                    result += temp + Environment.NewLine;
                }
            }
            return result;
        }
    }
}
