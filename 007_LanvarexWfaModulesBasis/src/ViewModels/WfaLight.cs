/*
 * Questionnaire page view model for a WfaLight model. Each time its selection state is set, it
 * walks from the model to the Vorblatt's financial section. When a finance model is attached, it
 * recalculates coverage explanations, refreshes the financial-impact flag and updates bindings.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class WfaLight : QuestionnairePage
    {
        public WfaLight(IModelBase model)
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
                var vorblattliste = ((Models.WfaLight)this.Model).BasisModel.Wfa.Vorblatt.VorblattListe;
                // The chain BasisModel.Wfa.Vorblatt.VorblattFinanzen must be non-null, and the
                // refresh also runs on deselection.
                if (((Models.WfaLight)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.HasFinanzenModel)
                {
                    ((FinanzenModel)((Models.WfaLight)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.FinanzenModel).BedeckungErlaeuterungen.UpdateCalculations();
                    ((Models.WfaLight)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.UpdateFinanzenModulHasFinanzielleAuswirkungen();
                    ((Models.WfaLight)this.Model).BasisModel.Wfa.Vorblatt.VorblattFinanzen.UpdateBindings();
                }

            }
        }
        #endregion
    }
}
