/*
 * View model of the closing page that offers Save and Render commands. Each command publishes,
 * through the event aggregator, the module model carried by the page model it is given, and leaves
 * the actual work to subscribers. The commands live in static properties, so every construction
 * replaces them and the most recently built page handles all bindings to them.
 */
namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages
{
  using Lanvarex.Wfa.DataStructures.CustomAttributes;
  using Lanvarex.Wfa.DataStructures.Interfaces.Models;
  using Lanvarex.Wfa.Infrastructure.Events;
  using Lanvarex.Wfa.Interfaces.Models;
  using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
  using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
  using Microsoft.Practices.Prism.Commands;

  [CorrespondingModel(typeof(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss))]
  public class Abschluss : QuestionnairePage
  {
    /// <summary>
    /// Holds a StaticCommands instance whose members are static and therefore shared by all pages.
    /// </summary>
    public static StaticCommands Commands { get; set; }

    protected IWfaModuleModel ModuleMainModel { get; set; }

    public Abschluss(IModelBase model) : base(model)
    {
      // The model must be the Models.Pages.Abschluss type; any other type makes the as-cast null
      // and this line throws.
      this.ModuleMainModel = (model as Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss).ModuleMainModel;
      Abschluss.Commands = new StaticCommands();
      StaticCommands.RenderCommand = new DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss>(this.ExecuteRender, this.CanExecuteRender);
      StaticCommands.SaveCommand = new DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss>(this.ExecuteSave, this.CanExecuteSave);
    }

    protected virtual bool CanExecuteRender(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss model)
    {
      return true;
    }

    protected virtual bool CanExecuteSave(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss model)
    {
      return true;
    }

    /// <summary>
    /// Publishes the ModuleMainModel of the command parameter, not the one stored on this instance.
    /// </summary>
    protected virtual void ExecuteRender(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss model)
    {
      EventAggregator.GetEvent<RenderModuleRequested>().Publish(model.ModuleMainModel);
    }

    protected virtual void ExecuteSave(Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss model)
    {
      EventAggregator.GetEvent<SaveRequestedEvent>().Publish(model.ModuleMainModel);
    }

    public class StaticCommands
    {
      public static DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss> SaveCommand { get; set; }

      public static DelegateCommand<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Abschluss> RenderCommand { get; set; }
    }
  }
}
