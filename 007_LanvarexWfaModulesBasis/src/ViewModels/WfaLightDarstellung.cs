/*
 * Questionnaire page view model for a WfaLightDarstellung model, doing the same selection-time
 * refresh as WfaLight. Setting IsSelected reaches the Vorblatt's financial section through the
 * model. If a finance model is present, it recalculates coverage explanations, updates the
 * financial-impact flag and then the bindings.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class WfaLightDarstellung : QuestionnairePage
    {
        public WfaLightDarstellung(IModelBase model)
            : base(model)
        {
        }

        #region partial ViewModel

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                var vorblattliste = ((Models.WfaLightDarstellung)this.Model).BasisModel.Wfa.Vorblatt.VorblattListe;
                // Every link from the model down to VorblattFinanzen must be non-null, and the
                // refresh runs when the page is deselected too.
                if (((Models.WfaLightDarstellung)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.HasFinanzenModel)
                {
                    ((FinanzenModel)((Models.WfaLightDarstellung)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.FinanzenModel).BedeckungErlaeuterungen.UpdateCalculations();
                    ((Models.WfaLightDarstellung)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.UpdateFinanzenModulHasFinanzielleAuswirkungen();
                    ((Models.WfaLightDarstellung)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.UpdateBindings();
                }

            }
        }
        #endregion
    }
}
