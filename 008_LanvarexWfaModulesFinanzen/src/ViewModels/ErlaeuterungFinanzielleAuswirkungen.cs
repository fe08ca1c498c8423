/*
 * Questionnaire page for its matching model that asks the model to recalculate whenever the page's
 * selection state is set.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Lanvarex.Wfa.Modules.Finanzen.Models.ErlaeuterungFinanzielleAuswirkungen))]
    public class ErlaeuterungFinanzielleAuswirkungen : QuestionnairePage
    {
        /// <summary>
        /// Recalculation runs before the base setter, on every assignment, whether selecting or
        /// deselecting.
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

        public ErlaeuterungFinanzielleAuswirkungen(IModelBase model)
            : base(model)
        {
        }

        /// <summary>
        /// The cast throws an InvalidCastException if the page was built with another model type.
        /// </summary>
        public void UpdateCalculations()
        {
            ((Lanvarex.Wfa.Modules.Finanzen.Models.ErlaeuterungFinanzielleAuswirkungen)Model).UpdateCalculations();
        }
    }
}
