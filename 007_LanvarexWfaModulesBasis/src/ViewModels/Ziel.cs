/*
 * View model for a single goal page. It offers a command that shows the indicator help text. When
 * the model's Erfolge collection is empty at construction, it adds one numbered Erfolg child to
 * the goal.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class Ziel : QuestionnairePage
    {
        public Ziel(IModelBase model)
            : base(model)
        {
            IndikatorHelp = new DelegateCommand(ExecuteShowHelpIndikator);

            // This runs only at construction, so a goal whose Erfolge are removed later is not
            // refilled here.
            if (((Models.Ziel)this.Model).Erfolge.Count == 0) ExecuteAddErfolg();
        }

        public DelegateCommand IndikatorHelp { get; protected set; }

        protected virtual void ExecuteShowHelpIndikator()
        {
            Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new Hilfe();
            hilfe.ShowHelpText(Lanvarex.Wfa.Modules.Basis.Properties.Resources.Indikator_HelpText);
        }

        #region partial Model

        protected void ExecuteAddErfolg()
        {
            Models.Ziel ziel = ((Models.Ziel)this.Model);
            // Only children whose exact runtime type is Erfolg are counted, so with two existing
            // the new one gets number 3.
            var countErfolge = ziel.ChildIParentElements.Count(item => item.GetType() == typeof(Erfolg));
            Erfolg erfolg = new Erfolg(ID, countErfolge + 1);
            // Model-change raising is switched on for the new Erfolg only after it has joined the
            // children.
            ziel.Children.Add(erfolg);
            ((ModelBase)erfolg).ReadyToRaiseModelPropertyChangedEvent = true;
        }
        #endregion
    }
}
