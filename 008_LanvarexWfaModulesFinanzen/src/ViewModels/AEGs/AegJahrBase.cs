/*
 * Base view model for the AEG year pages. The constructor takes the item collection from the model
 * it is given, exposes it as AegItems for binding, and sets the page's navigation name from a
 * resource. Subclasses pass their model straight to this constructor, so each of them depends on
 * it to fill AegItems.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Security.Permissions;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Leistung = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand.Leistung;
using Aufwendung = Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand.Aufwendung;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Hilfe = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs
{
    public class AegJahrBase : QuestionnairePage
    {
        #region Fields

        /// <summary>
        /// This field holds the model's own collection instance, not a copy, so items added through
        /// the view also appear in the model's AegItems.
        /// </summary>
        private ObservableCollection<AegItemBase> aegItems;

        #endregion

        #region Properties

        public ObservableCollection<AegItemBase> AegItems
        {
            get
            {
                return aegItems;
            }
            set
            {
                // Only a new collection reference raises PropertyChanged here; item additions and
                // removals are reported by the ObservableCollection itself.
                if (aegItems != value)
                {
                    aegItems = value;
                    RaisePropertyChanged(() => AegItems);
                }
            }
        }

        #endregion

        #region Constructors

        public AegJahrBase(IModelBase model) : base(model)
        {
            // The as-cast yields null for a model that is not a Models.AEGs.AegJahrBase, and the
            // next line then throws a NullReferenceException, so callers must pass a model of that
            // type.
            var jahrBase = model as Models.AEGs.AegJahrBase;
            // The assignment goes through the setter, so PropertyChanged for AegItems is already
            // raised during construction.
            AegItems = jahrBase.AegItems;
            NavigationName = Finanzen.Properties.Resources.AegMatrixDerzeitBearbeiteterAEGTeil;
        }

        #endregion
    }
}
