/*
 * View model for the Vorblatt questionnaire page. Its render and save commands pass the model's
 * BasisModel to event aggregator events. It navigates to another loaded module by finding that
 * module's view model through the service locator. Each time the page's selection state is set, it
 * refreshes the financial section of its Vorblatt model, provided a finance model is attached.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Linq;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    [CorrespondingModel(typeof(Models.Vorblatt))]
    public class Vorblatt : QuestionnairePage
    {
        public Vorblatt(Lanvarex.Wfa.DataStructures.Interfaces.Models.IModelBase model)
            : base(model)
        {
            NavigateToModuleCommand = new DelegateCommand<ModulVorblatt>(NavigateToModule);
            Commands = new StaticCommands();
            // Every construction replaces both static commands, so they call the handlers of the
            // most recently constructed Vorblatt.
            StaticCommands.RenderCommand = new DelegateCommand<Models.Vorblatt>(ExecuteRender, CanExecuteRender);
            StaticCommands.SaveCommand = new DelegateCommand<Models.Vorblatt>(ExecuteSave, CanExecuteSave);
        }

        public class StaticCommands
        {
            public static DelegateCommand<Models.Vorblatt> SaveCommand { get; set; }
            public static DelegateCommand<Models.Vorblatt> RenderCommand { get; set; }
        }

        public static StaticCommands Commands { get; set; }

        /// <summary>
        /// These checks are virtual so subclasses can restrict them; here both commands are always
        /// enabled.
        /// </summary>
        protected virtual bool CanExecuteRender(Models.Vorblatt model)
        {
            return true;
        }

        protected virtual bool CanExecuteSave(Models.Vorblatt model)
        {
            return true;
        }

        protected virtual void ExecuteRender(Models.Vorblatt model)
        {
            // Subscribers get the enclosing BasisModel, not this page's Vorblatt model; the same
            // holds for saving.
            EventAggregator.GetEvent<RenderModuleRequested>().Publish(model.BasisModel);
        }

        protected virtual void ExecuteSave(Models.Vorblatt model)
        {
            EventAggregator.GetEvent<SaveRequestedEvent>().Publish(model.BasisModel);
        }

        #region partial ViewModel

        public DelegateCommand<ModulVorblatt> NavigateToModuleCommand { get; set; }
        public void NavigateToModule(ModulVorblatt moduleData)
        {
            IWfaModuleService ms = ServiceLocator.Current.GetInstance<IWfaModuleService>();
            // The first loaded module view model whose Model equals the requested module wins.
            IWfaModuleViewModel moduleVM = (from vm in ms.LoadedIWfaModuleViewModels
                                            where vm.Model == moduleData.Module
                                            select vm).FirstOrDefault();
            // If no loaded module matches, the call does nothing.
            if (moduleVM != null)
            {
                // The active module change is published before navigating, and the cast requires
                // the match to be a WfaModuleViewModel.
                EventAggregator.GetEvent<ActiveIWfaModuleModelChangedEvent>().Publish(moduleVM.Model.Guid);
                ((WfaModuleViewModel)moduleVM).NavigateToCommand.Execute(moduleData.Vorblatt);
            }
        }
        #endregion
        #region partial ViewModel

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                // The base setter runs first, and the refresh follows on both selection and
                // deselection.
                base.IsSelected = value;
                UpdateFinanzielleAuswirkungenVisibility();
            }
        }

        public void UpdateFinanzielleAuswirkungenVisibility()
        {
            // Calculations are recomputed first, then the financial-impact flag, and the bindings
            // are updated last.
            if (((Models.Vorblatt)this.Model).VorblattFinanzen.HasFinanzenModel)
            {
                ((FinanzenModel)((Models.Vorblatt)this.Model).VorblattFinanzen.FinanzenModel).BedeckungErlaeuterungen.UpdateCalculations();
                ((Models.Vorblatt)this.Model).VorblattFinanzen.UpdateFinanzenModulHasFinanzielleAuswirkungen();
                ((Models.Vorblatt)this.Model).VorblattFinanzen.UpdateBindings();
            }
        }
        #endregion
    }
}
