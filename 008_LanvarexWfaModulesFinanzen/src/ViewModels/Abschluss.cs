/*
 * A view model for a questionnaire page that wraps a Finanzen Abschluss model and turns save and
 * render requests into Prism events. The constructor copies the model's ModuleMainModel and points
 * the static SaveCommand and RenderCommand at this instance's handlers. Each command can always
 * run. It publishes either SaveRequestedEvent or RenderModuleRequested through the event
 * aggregator, carrying the command parameter's ModuleMainModel.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Lanvarex.Wfa.Controls;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    #region Model

    [CorrespondingModelAttribute(typeof(Modules.Finanzen.Models.Abschluss))]
    public class Abschluss : QuestionnairePage
    {
        #region Commands

        /// <summary>
        /// Every constructor call reassigns this. StaticCommands declares only static properties,
        /// so callers reach the commands through the type and not through this instance.
        /// </summary>
        public static StaticCommands Commands { get; set; }

        #region StaticCommands

        public class StaticCommands
        {
            #region Public Properties

            /// <summary>
            /// Both commands are shared by all instances, and each construction replaces them, so
            /// they always run the handlers of the view model built last.
            /// </summary>
            public static DelegateCommand<Modules.Finanzen.Models.Abschluss> SaveCommand { get; set; }
            public static DelegateCommand<Modules.Finanzen.Models.Abschluss> RenderCommand { get; set; }

            #endregion
        }

        #endregion

        #endregion

        #region Constructors

        public Abschluss(IModelBase model)
            : base(model)
        {
            // The model must be a Finanzen Abschluss: for any other type the as cast gives null
            // and this line throws before the commands are built.
            ModuleMainModel = (model as Modules.Finanzen.Models.Abschluss).ModuleMainModel;
            Commands = new StaticCommands();
            StaticCommands.RenderCommand = new DelegateCommand<Modules.Finanzen.Models.Abschluss>(ExecuteRender, CanExecuteRender);
            StaticCommands.SaveCommand = new DelegateCommand<Modules.Finanzen.Models.Abschluss>(ExecuteSave, CanExecuteSave);
        }

        #endregion

        #region Protected Properties

        protected IWfaModuleModel ModuleMainModel { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Always allows execution; being virtual, a subclass can restrict it per model.
        /// </summary>
        protected virtual bool CanExecuteRender(Modules.Finanzen.Models.Abschluss model)
        {
            return true;
        }

        protected virtual bool CanExecuteSave(Modules.Finanzen.Models.Abschluss model)
        {
            return true;
        }

        protected virtual void ExecuteRender(Modules.Finanzen.Models.Abschluss model)
        {
            // Publishes the ModuleMainModel of the command parameter, not the ModuleMainModel
            // property of this instance, so a null parameter throws here.
            this.EventAggregator.GetEvent<RenderModuleRequested>().Publish(model.ModuleMainModel);
        }

        protected virtual void ExecuteSave(Modules.Finanzen.Models.Abschluss model)
        {
            this.EventAggregator.GetEvent<SaveRequestedEvent>().Publish(model.ModuleMainModel);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Forwards to the base unchanged; this is an overridable point that adds no behaviour yet.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
            }
        }

        #endregion
    }

    #endregion
}
