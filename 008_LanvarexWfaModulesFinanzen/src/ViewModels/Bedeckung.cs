/*
 * Questionnaire page for the Bedeckung model that refreshes the model's calculations whenever the
 * page's selection state is set, and exposes a help view model filled with one fixed help text.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Views;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Lanvarex.Wfa.Modules.Finanzen.Models.Bedeckung))]
    public class Bedeckung : QuestionnairePage
    {
        /// <summary>
        /// A single Hilfe instance kept per page; the getter below overwrites its text and button
        /// flag on each read.
        /// </summary>
        Hilfe help = new Hilfe();
        public Hilfe gethelp
        {
            get
            {
                help.HelpText = Finanzen.Properties.Hilfe.Help23;
                help.buttonisvisible = true;
                return help;
            }
        }

        /// <summary>
        /// The setter recalculates on both selecting and deselecting, and before the base setter
        /// runs.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                UpdateCalculations();
                base.IsSelected = value;
            }
        }

        public Bedeckung(IModelBase model)
            : base(model)
        {
        }

        /// <summary>
        /// The cast throws if the page was built with a model of another type.
        /// </summary>
        public void UpdateCalculations()
        {
            ((Lanvarex.Wfa.Modules.Finanzen.Models.Bedeckung)Model).UpdateCalculations();
        }
    }
}
