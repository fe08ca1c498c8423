/*
 * View model for the financial part of the Vorblatt. Its only behaviour is a static command that
 * finds the loaded module whose model is a given FinanzenModel, marks it active and opens that
 * module's last questionnaire page. The static constructor resolves the event aggregator and
 * builds the command once per type. The service locator must therefore be ready before the type is
 * first touched.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Linq;
using Vorblatt = Lanvarex.Wfa.Modules.Basis.Models.Vorblatt;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class VorblattFinanzen : QuestionnairePage
    {
        protected static IEventAggregator StaticEventAggregator;

        #region partial ViewModel

        public class StaticCommands
        {
            public static DelegateCommand<FinanzenModel> NavigateToModuleCommand { get; set; }
        }

        public static StaticCommands Commands { get; set; }

        static VorblattFinanzen()
        {
            // This is held statically because the static navigation handler has no instance event
            // aggregator.
            StaticEventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            Commands = new StaticCommands();
            StaticCommands.NavigateToModuleCommand = new DelegateCommand<FinanzenModel>(NavigateToFinanzenModule);

        }

        public static void NavigateToFinanzenModule(FinanzenModel finanzenModul)
        {
            IWfaModuleService ms = ServiceLocator.Current.GetInstance<IWfaModuleService>();
            var moduleVM = (from vm in ms.LoadedIWfaModuleViewModels
                            where vm.Model == finanzenModul
                            select vm).FirstOrDefault();
            // If no loaded module owns the given finance model, nothing happens.
            if (moduleVM != null)
            {
                // Last() throws if the module has no questionnaire pages.
                StaticEventAggregator.GetEvent<ActiveIWfaModuleModelChangedEvent>().Publish(moduleVM.Model.Guid);
                ((WfaModuleViewModel)moduleVM).NavigateToCommand.Execute(((WfaModuleViewModel)moduleVM).QuestionnairePages.Last());
            }
        }
        #endregion


        public VorblattFinanzen(IModelBase model)
            : base(model)
        {
        }
    }
}
