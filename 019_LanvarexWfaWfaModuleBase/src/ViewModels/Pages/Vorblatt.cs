/*
 * View model of the cover page. Its Save and Render commands publish the page model's Model, cast
 * to a module model, through the event aggregator. A third command jumps to the base module: it
 * finds the loaded module whose model is a base-module model, makes it the active module and then
 * navigates to that module's last page.
 */
namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages
{
  using System.Collections.ObjectModel;
  using System.Linq;
  using Lanvarex.Wfa.DataStructures.Interfaces.Models;
  using Lanvarex.Wfa.Infrastructure.Events;
  using Lanvarex.Wfa.Interfaces.Models;
  using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
  using Lanvarex.Wfa.Interfaces.Services;
  using Lanvarex.Wfa.Interfaces.ViewModels;
  using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
  using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
  using Microsoft.Practices.Prism.Commands;
  using Microsoft.Practices.ServiceLocation;

  public class Vorblatt : QuestionnairePage
  {
    public DelegateCommand NavigateToBaseModuleVorblattCommand { get; set; }

    public DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt> SaveCommand { get; private set; }

    public DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt> RenderCommand { get; private set; }

    public Vorblatt(IModelBase model) : base(model)
    {
      this.NavigateToBaseModuleVorblattCommand = new DelegateCommand(this.ExecuteNavigateToBaseModuleVorblatt);
      // No can-execute delegate is given, so both commands are always enabled.
      SaveCommand = new DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt>(ExecuteSave);
      RenderCommand = new DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt>(ExecuteRender);
    }

    protected void ExecuteNavigateToBaseModuleVorblatt()
    {
      var service = ServiceLocator.Current.GetInstance<IWfaModuleService>();
      // Picks the first loaded module view model whose model type implements IWfaBaseModuleModel;
      // if none is found, nothing happens.
      var baseModule = service.LoadedIWfaModuleViewModels.FirstOrDefault(vm => typeof(IWfaBaseModuleModel).IsAssignableFrom(vm.Model.GetType()));

      if (baseModule != null)
      {
        // The active-module event is published before navigation starts. The casts require a
        // WfaModuleViewModel whose page source is an ObservableCollection of IParentElement, and
        // Last throws if that collection is empty.
        this.EventAggregator.GetEvent<ActiveIWfaModuleModelChangedEvent>().Publish(baseModule.Model.Guid);
        ((WfaModuleViewModel)baseModule).NavigateToCommand.Execute(((ObservableCollection<IParentElement>)baseModule.QuestionnairePageViews.SourceCollection).Last());
      }
    }

    protected virtual void ExecuteRender(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt model)
    {
      // A model that is not null and not an IWfaModuleModel makes this cast throw
      // InvalidCastException.
      EventAggregator.GetEvent<RenderModuleRequested>().Publish((IWfaModuleModel)model.Model);
    }

    protected virtual void ExecuteSave(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt model)
    {
      EventAggregator.GetEvent<SaveRequestedEvent>().Publish((IWfaModuleModel)model.Model);
    }
  }
}
