/*
 * Coordinates the module tabs of the main region. Each loaded module is a model, a view model and
 * a view, and modules are grouped into projects by a sibling id. The service creates, loads,
 * saves, closes, exports, imports, checks and renders these projects, mostly in response to
 * event-aggregator events subscribed in the constructor. Shared state is the registry
 * LoadedIWfaModuleViewModels, which sibling and model lookups search, and the main region's view
 * collection, which maps a view model back to its view. ExportedWfaModules and ModuleDependencies
 * are also shared. Module controllers must be announced through
 * WfaModuleControllerInitializedEvent before any create, load, export or render step looks them
 * up.
 */
namespace Lanvarex.Wfa.WfaModuleService
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Lanvarex.Wfa.DataStructures;
    using Lanvarex.Wfa.DataStructures.Exceptions;
    using Lanvarex.Wfa.DataStructures.Models;
    using Lanvarex.Wfa.Infrastructure.Events;
    using Lanvarex.Wfa.Infrastructure.Exceptions;
    using Lanvarex.Wfa.Interfaces.Controller;
    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.Interfaces.Services;
    using Lanvarex.Wfa.Interfaces.ViewModels;
    using Lanvarex.Wfa.Interfaces.Views;
    using Lanvarex.Wfa.LogService;
    using Lanvarex.Wfa.RenderDocx;
    using Lanvarex.Wfa.WfaModuleService.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Util;
    using Lanvarex.Wfa.WfaModuleBase.ViewModels;
    using Lanvarex.Wfa.WfaModuleBase.Data;
    using Lanvarex.Wfa.WfaModuleBase.Interfaces;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using Lanvarex.Wfa.DataStructures.Interfaces.Models;
    using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.WfaModuleBase.Views;
    using Lanvarex.Wfa.WfaModuleBase.Models;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.ViewModel;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Prism.Modularity;
    using Lanvarex.Wfa.DialogService;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Registered with MEF as the IWfaModuleService export. The importing constructor below
    /// receives only the data and dialog services. The event aggregator, module manager and region
    /// manager are pulled from the service locator, so that locator must be configured before this
    /// part is composed.
    /// </summary>
    [Export(typeof(IWfaModuleService))]
    public class WfaModuleService
        : NotificationObject, IWfaModuleService
    {
        #region Attribute

        /// <summary>
        /// Caches the runtime type name that every log call in this class passes as its class
        /// label. It is filled lazily by ClassTypeName.
        /// </summary>
        private string classTypeName;

        /// <summary>
        /// Load, save, export, import and close of modules go through this service. Its
        /// LoadedWfaModules dictionary maps a model Guid to the text shown as the tab prefix and
        /// used as the save-location token.
        /// </summary>
        protected IDataService DataService;
        protected IEventAggregator EventAggregator;
        /// <summary>
        /// Backing field for LogService. It stays null until the first log call resolves it.
        /// </summary>
        private Lanvarex.Wfa.LogService.LogService logService;
        protected IModuleManager ModuleManager;
        /// <summary>
        /// Counter behind NextProjectNumber. It starts at 0 and is pre-incremented, so the first
        /// blank project is numbered 1. As a byte in unchecked arithmetic it wraps from 255 back to
        /// 0 on the 256th increment.
        /// </summary>
        protected byte nextProjectNumber;
        protected IRegionManager RegionManager;

        /// <summary>
        /// Maps a source module TypeId to a list of "TypeId~Name" strings for the modules it
        /// depends on. ModuleDependencyChangedEventHandler maintains it, and
        /// StandaloneKonsistenzpruefungGesamt reads it and splits each entry at '~'. A key is
        /// removed as soon as its list becomes empty.
        /// </summary>
        private Dictionary<string, IList<string>> ModuleDependencies;

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt den View zurück, der den Fokus besitzt bzw. besessen hat.
        /// </summary>
        public IWfaModuleView ActiveView
        {
            // Set by ActiveIWfaModuleViewModelChangedEventHandler, Load and ExportWfaModule, and
            // reset to null by Close when the closed view was active. The save-active,
            // close-active, render and dialog methods all work on the sibling group of this view.
            get;
            set;
        }

        /// <summary>
        /// Gibt einen Wert zurück, ob mindestens eines der Anwender-Module geladen ist.
        /// </summary>
        public bool AreAnyWfaModulesLoaded
        {
            // Looks only at the registry of loaded view models, not at the region's views. A view
            // added to the region but not yet announced by WfaModuleLoadedEvent does not count.
            get { return LoadedIWfaModuleViewModels.Count > 0; }
        }

        /// <summary>
        /// Recomputed from ActiveView on every read. Nothing is cached, so the result follows tab
        /// switches and exports immediately.
        /// </summary>
        public WfaModuleExportState ExportStateOfCurrentWfaModule
        {
            get
            {
                // Undefined when no module is active or its view has been detached. A module with
                // an ExportId shows as IntegratedExported if it is closeable, or as
                // Exported if its tab is the non-closeable stub.
                if (ActiveView == null || !ActiveView.HasViewModelAndModel)
                {
                    return WfaModuleExportState.Undefined;
                }

                IWfaModuleViewModel viewModel = ActiveView.ViewModel;

                // An ExportId of Guid.Empty means the model is not exported. CancelExport and
                // ImportWfaModule reset the id to that value when a module comes back for editing.
                if (viewModel.Model.ExportId != Guid.Empty)
                {
                    if (viewModel.IsCloseable)
                    {
                        return WfaModuleExportState.IntegratedExported;
                    }
                    else
                    {
                        return WfaModuleExportState.Exported;
                    }
                }
                else
                {
                    return WfaModuleExportState.NotExported;
                }
            }
        }

        /// <summary>
        /// Dictionary mit den exportierten Modulen. Der Schlüssel ist die Export-GUID, der Wert ist der Type ID.
        /// </summary>
        public Dictionary<Guid, string> ExportedWfaModules
        {
            // Filled by CreateViewModelAndView for read-only models coming from a file and by
            // ExportWfaModule. Entries are removed by CancelExport and ImportWfaModule. Load and
            // the unlock checks ask it whether a sibling is still exported.
            get;
            set;
        }

        /// <summary>
        /// Gibt die Liste der initialisierten IWfaModuleControllers zurück.
        /// </summary>
        public List<IWfaModuleController> InitializedIWfaModuleControllers
        {
            // WfaModuleControllerInitializedEventHandler appends controllers here. Every lookup by
            // Guid, TypeId or model type takes the first match, so an earlier registration shadows
            // a later one with the same key.
            get; protected set;
        }

        /// <summary>
        /// Gibt eine Liste der mit dem <see cref="WfaModuleService"/> verbundenen IWfaModuleModels zurück.
        /// </summary>
        public List<IWfaModuleModel> LoadedIWfaModuleModels
        {
            get
            {
                // The empty case returns a new list without running the projection. In both
                // branches the caller gets its own list and can change it without touching the
                // registry.
                if (LoadedIWfaModuleViewModels.Count == 0)
                {
                    return new List<IWfaModuleModel>();
                }

                // Projects each registered view model to its Model in registry order. A view model
                // whose Model has been cleared contributes a null entry.
                return LoadedIWfaModuleViewModels.Select(item => item.Model).ToList();
            }
        }

        /// <summary>
        /// Gibt eine Liste der mit dem <see cref="WfaModuleService"/> verbundenen IWfaModuleViewModels zurück.
        /// </summary>
        public List<IWfaModuleViewModel> LoadedIWfaModuleViewModels
        {
            // Central registry of live modules. WfaModuleLoadedEventHandler adds entries, while
            // Close and ExportWfaModule remove them. Sibling grouping, GetView(model) and the
            // base-module lookup all scan this list in insertion order.
            get; protected set;
        }


        /// <summary>
        /// Gibt eine Liste der mit dem <see cref="WfaModuleService"/> verbundenen IWfaModuleViews zurück.
        /// </summary>
        public List<IWfaModuleView> LoadedIWfaModuleViews
        {
            get
            {
                List<IWfaModuleView> wfaModuleViews = new List<IWfaModuleView>();

                // Rebuilt on every read from the main region. Region content that does not
                // implement IWfaModuleView is left out, so the result can be shorter than Views.
                if (Views.Count() == 0)
                {
                    return wfaModuleViews;
                }

                foreach (object viewInstance in Views)
                {
                    IWfaModuleView wfaModuleView = viewInstance as IWfaModuleView;

                    if (wfaModuleView != null)
                    {
                        wfaModuleViews.Add(wfaModuleView);
                    }
                }

                return wfaModuleViews;
            }
        }

        /// <summary>
        /// Gibt eine Auflistung der im Main Region vorhandenen Views zurück.
        /// </summary>
        public IViewsCollection Views
        {
            // Looks up the main region by name on every access. The constructor checks
            // ContainsRegionWithName before touching the region, but this getter does not check.
            get { return RegionManager.Regions[RegionNames.MainRegion].Views; }
        }

        /// <summary>
        /// Gibt den Region zurück, in dem die WFA-Module angezeigt werden.
        /// </summary>
        public IRegion ViewsRegion
        {
            // Same lookup as Views, but returns the region itself. Activate, Show, Hide and Remove
            // are called on it.
            get { return RegionManager.Regions[RegionNames.MainRegion]; }
        }

        /// <summary>
        /// Gibt den Namen der Klasse zurück.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(this.classTypeName))
                {
                    // GetType() gives the runtime type, so a derived service logs under its own
                    // class name.
                    this.classTypeName = this.GetType().Name;
                }

                return this.classTypeName;
            }
        }

        /// <summary>
        /// Holds the concrete DialogService. The constructor casts the injected IDialogService to
        /// it, and that cast throws InvalidCastException for any other implementation.
        /// </summary>
        public Lanvarex.Wfa.DialogService.DialogService DialogService
        {
            get;
            set;
        }

        /// <summary>
        /// Gibt einen <see cref="LogService"/> zurück.
        /// </summary>
        protected Lanvarex.Wfa.LogService.LogService LogService
        {
            get
            {
                if (this.logService == null)
                {
                    // Resolved on first access rather than in the constructor, then reused for
                    // later calls.
                    this.logService = ServiceLocator.Current.GetInstance<Lanvarex.Wfa.LogService.LogService>();
                }

                return this.logService;
            }
        }

        /// <summary>
        /// Gibt die nächste verfügbare Projekt-Nummer zurück.
        /// </summary>
        protected byte NextProjectNumber
        {
            get
            {
                // Each read consumes a number, so reading the property twice skips one. Example:
                // after start-up the first blank project created by CreateViewModelAndView reads 1
                // and the next reads 2. Load relies on number 1 when it looks for the untouched
                // first project.
                this.nextProjectNumber++;
                return this.nextProjectNumber;
            }
        }

        #endregion

        /// <summary>
        /// Views hidden by the non-EU toggle. StandaloneKonsistenzpruefungGesamt skips them, and
        /// ShowManageWfaModulesDialog leaves them out of both its save check and the dialog list.
        /// </summary>
        List<IWfaModuleView> InvisibleViews = new List<IWfaModuleView>();

        #region Konstruktor

        /// <summary>
        /// Erstellt eine neue Instanz der Klasse <see cref="WfaModuleService"/>.
        /// </summary>
        /// <param name="dataService">Ein <see cref="IDataService"/>.</param>
        /// <param name="dialogService">Ein <see cref="IDialogService"/>.</param>
        [ImportingConstructor]
        public WfaModuleService(IDataService dataService, IDialogService dialogService)
        {
            // Die Collection anlegen.
            this.ExportedWfaModules = new Dictionary<Guid, string>();

            // Die Liste anlegen.
            this.InitializedIWfaModuleControllers = new List<IWfaModuleController>();

            // Die Liste anlegen.
            this.LoadedIWfaModuleViewModels = new List<IWfaModuleViewModel>();

            // Den nächsten Projekt-Zähler setzen.
            this.nextProjectNumber = 0;

            // Den Dienst zum Laden/Speichern setzen.
            this.DataService = dataService;

            // Den Dialog-Dienst setzen.
            this.DialogService = (Lanvarex.Wfa.DialogService.DialogService)dialogService;

            // Den Event Aggregator holen.
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();

            // Die Events abonnieren.
            this.EventAggregator.GetEvent<WfaModuleControllerInitializedEvent>().Subscribe(this.WfaModuleControllerInitializedEventHandler);

            // Den Modul-Manager holen.
            this.ModuleManager = ServiceLocator.Current.GetInstance<IModuleManager>();

            // Den Regions-Manager holen.
            this.RegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

            // Die Regionen ordnen.
            System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Sorting is assigned later, at ApplicationIdle on the dispatcher of the constructing
            // thread. The main region may not exist yet while the service is being composed. If
            // the region is still missing at that point, the check below skips the assignment and
            // it is not tried again.
            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                        new ThreadStart(() =>
                                        {
                                            // With CompareViews as SortComparison, the region
                                            // orders tabs by sibling id and then by model TypeId,
                                            // so the tabs of one project stay next to each other.
                                            if (this.RegionManager.Regions.ContainsRegionWithName("MainRegion"))
                                                this.RegionManager.Regions["MainRegion"].SortComparison = CompareViews;
                                        }));

            // Die Events abonnieren.
            this.EventAggregator.GetEvent<ActiveIWfaModuleModelChangedEvent>().Subscribe(this.ActiveIWfaModuleModelChangedEventHandler);
            // From here on, create, close, save, import, export, render, dependency and visibility
            // requests reach this service as events handled by the private methods below.
            this.EventAggregator.GetEvent<ActiveIWfaModuleViewModelChangedEvent>().Subscribe(this.ActiveIWfaModuleViewModelChangedEventHandler);
            this.EventAggregator.GetEvent<BaseDataChangedEvent>().Subscribe(this.BaseDataChangedEventHandler);
            this.EventAggregator.GetEvent<CancelExportRequestedEvent>().Subscribe(this.CancelExportRequestedEventHandler);
            this.EventAggregator.GetEvent<DeleteWfaModuleRequestedEvent>().Subscribe(this.DeleteWfaModuleRequestedEventHandler);
            this.EventAggregator.GetEvent<ImportRequestedEvent>().Subscribe(this.ImportRequestedEventHandler);
            this.EventAggregator.GetEvent<NewWfaModuleRequestedEvent>().Subscribe(this.NewWfaModuleRequestedEventHandler);
            this.EventAggregator.GetEvent<ProblematicBaseDataChangeEvent>().Subscribe(this.ProblematicBaseDataChangeEventHandler);
            this.EventAggregator.GetEvent<RenderModuleRequested>().Subscribe(this.RenderModuleRequestedEventHandler);
            this.EventAggregator.GetEvent<SaveRequestedEvent>().Subscribe(this.SaveRequestedEventHandler);
            this.EventAggregator.GetEvent<SaveLocationChangedEvent>().Subscribe(this.SaveLocationChangedEventHandler);
            this.EventAggregator.GetEvent<ToggleNonEUModulesVisibilityChangeRequestedEvent>().Subscribe(this.ToggleNonEUModulesVisibilityChangeRequestedEventHandler);
            this.EventAggregator.GetEvent<WfaModuleCloseRequestedEvent>().Subscribe(this.WfaModuleCloseRequestedEventHandler);
            this.EventAggregator.GetEvent<WfaModuleLoadedEvent>().Subscribe(this.WfaModuleLoadedEventHandler);
            this.EventAggregator.GetEvent<ModuleDependencyChangedEvent>().Subscribe(this.ModuleDependencyChangedEventHandler);

            this.ModuleDependencies = new Dictionary<string, IList<string>>();
        }

        #endregion

        #region Ereignisbehandlung

        /// <summary>
        /// Brings the tab whose model has the given Guid to the front. The lookup runs only when
        /// every listed view still has a view model and model, because the predicate dereferences
        /// both. If any view is detached, or no model has the Guid, nothing is activated.
        /// </summary>
        private void ActiveIWfaModuleModelChangedEventHandler(Guid modelGuid)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            List<IWfaModuleView> activatableViews = this.LoadedIWfaModuleViews;

            if (activatableViews.Count > 0)
            {
                if (this.CheckViewsHaveViewModelsAndModels(activatableViews))
                {
                    IWfaModuleView possibleActiveView = activatableViews.FirstOrDefault(item => item.ViewModel.Model.Guid == modelGuid);

                    if (possibleActiveView != null)
                    {
                        //Aktiven Tab setzen
                        this.ViewsRegion.Activate(possibleActiveView);
                    }
                }
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis, wenn das ausgewählte <see cref="IWfaModuleViewModel" /> geändert wird.
        /// </summary>
        /// <param name="viewModel">Ein <see cref="IWfaModuleViewModel" />.</param>
        private void ActiveIWfaModuleViewModelChangedEventHandler(IWfaModuleViewModel viewModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Maps the view model back to its view by scanning the region. A view model without a
            // tab there leaves ActiveView unchanged instead of clearing it.
            IWfaModuleView activeView = this.GetView(viewModel);

            if (activeView != null)
            {
                this.ActiveView = activeView;
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis, wenn Basisdaten geändert wurden.
        /// </summary>
        /// <param name="payload">Ein <see cref="IBaseDataChangedEventPayload" />.</param>
        private void BaseDataChangedEventHandler(IBaseDataChangedEventPayload payload)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // The payload's base module is cast to IWfaModuleModel. Any other type gives null, and
            // the handler then does nothing after setting the busy state.
            IWfaModuleModel sourceModel = payload.WfaBaseModuleModel as IWfaModuleModel;

            // Busy state is set before the type check, so it is raised even when the payload does
            // not come from a base module.
            UIServices.SetBusyState();

            // Nur wenn es sich um ein Build-in-Modul handelt, kann die Datenübernahme erfolgen.
            if (sourceModel != null && sourceModel is IWfaBaseModuleModel)
            {
                // The base view is found through the registry. A base model without a registered
                // view model ends the handler here, before the base model is told that processing
                // is about to start.
                IWfaModuleView basisView = this.GetView(sourceModel);

                if (basisView != null)
                {
                    ((IWfaBaseModuleModel)sourceModel).HandleBaseDataAreAboutToBeProcessed();

                    // The base module is notified first. Then every sibling that is not itself a
                    // base module receives the payload on both its model and its view model. The
                    // base view is one of the siblings and is skipped by the type test.
                    foreach (IWfaModuleView view in this.GetSiblingViews(basisView))
                    {
                        // Views that have lost their view model or model are skipped, so one
                        // detached tab does not stop the others from receiving the change.
                        if (view.HasViewModelAndModel)
                        {
                            IWfaModuleModel targetModel = view.ViewModel.Model;

                            if (targetModel != null && !(targetModel is IWfaBaseModuleModel))
                            {
                                targetModel.HandleBaseDataChanged(payload);

                                // Die Methode "HandleBaseDataChanged" des ViewModels muss auch aufgerufen werden, weil z.B. der AM-Einleitungstext im ViewModel abgelegt ist und nicht im Model.
                                view.ViewModel.HandleBaseDataChanged(payload);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis der Abbruch-Anforderung eines Export-Vorgangs.
        /// </summary>
        /// <param name="viewModel">Das zu exportierende <see cref="IWfaModuleViewModel"/>.</param>
        private void CancelExportRequestedEventHandler(IWfaModuleViewModel viewModel)
        {
            // GetView returns null when the view model has no tab. CancelExport then logs and
            // returns null without changing anything.
            this.CancelExport(this.GetView(viewModel));
        }

        /// <summary>
        /// Verarbeitet das Ereignis des Export-Manager-Dialogs, das ein IWfaModule aus der Editier-Umgebung entfernt werden soll.
        /// </summary>
        /// <param name="payload">Der Typ des zu entfernenden IWfaModule.</param>
        private void DeleteWfaModuleRequestedEventHandler(IDeleteWfaModuleRequestedEventPayload payload)
        {
            // The payload names the project through its base module Guid and the module to remove
            // through its TypeId.
            this.DeleteWfaModule(payload);
        }

        /// <summary>
        /// Verarbeitet das Ereignis des Export-Manager-Dialogs, das ein Import für ein IWfaModule gestartet werden soll.
        /// </summary>
        /// <param name="viewModel">Das ViewModel des zu importierenden IWfaModule.</param>
        private void ImportRequestedEventHandler(IWfaModuleViewModel viewModel)
        {
            // As with cancelling, a view model without a tab becomes a null view, and
            // ImportWfaModule returns null after logging it.
            this.ImportWfaModule(this.GetView(viewModel));
        }

        /// <summary>
        /// Verarbeitet das Ereignis für die Anforderung eines neuen <see cref="IWfaModuleModel" />.
        /// </summary>
        /// <param name="payload">Ein <see cref="INewWfaModuleRequestedEventPayload" />.</param>
        private void NewWfaModuleRequestedEventHandler(INewWfaModuleRequestedEventPayload payload)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (payload == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "payload ist null.");
                return;
            }

            // Every module requested through this event is placed after the base module, whatever
            // position the sender set. In CreateViewModelAndView this makes its tab non-closeable
            // and leaves its name without a path prefix.
            payload.ModulePosition = WfaModulePosition.SecondOrLater;

            // The base lookup below and the duplicate check in CreateNewWfaModule both dereference
            // item.Model. The request is therefore dropped when the registry is empty or any entry
            // has lost its model.
            if (this.CheckViewModelsHaveModels(this.LoadedIWfaModuleViewModels))
            {
                // The base module is matched by model Guid so the new module can inherit its
                // sibling id and join the same project. The next line reads the result without a
                // check, so the base module must already be registered when this event is
                // published.
                IWfaModuleViewModel possibleBaseViewModel = this.LoadedIWfaModuleViewModels.FirstOrDefault(item => item.Model.Guid == ((IWfaModuleModel)payload.BaseModule).Guid);

                payload.SiblingId = possibleBaseViewModel.SiblingId;

                // CreateNewWfaModule returns without a view when the project already has a module
                // of the controller's TypeId, so repeated requests do not add duplicate tabs.
                this.CreateNewWfaModule(payload);

                // The view looked up here is the base module's own tab, found from the base view
                // model rather than from the module just created.
                IWfaModuleView possibleActiveView = this.GetView(possibleBaseViewModel);

                // Neuen View aktivieren.
                if (possibleActiveView != null)
                {
                    this.ViewsRegion.Activate(possibleActiveView);
                }
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis, daß eine Anpassung der Basisdatenänderung an den IWfaModuleService zurückgemeldet wurde.
        /// </summary>
        /// <param name="model">Das IWfaModuleModel, das das Ereignis verursacht hat.</param>
        private void ProblematicBaseDataChangeEventHandler(IWfaModuleModel model)
        {
        }

        /// <summary>
        /// Verarbeitet das Ereignis, daß ein Modul gerendert werden soll.
        /// </summary>
        private void RenderModuleRequestedEventHandler(IWfaModuleModel model)
        {
            // The payload model is not passed on. RenderWfaModule renders whatever model
            // ActiveView holds when the event arrives.
            this.RenderWfaModule();
        }

        /// <summary>
        /// Verarbeitet das Ereignis für das Speichern eines IWfaModuleModels unter einem neuen Pfad.
        /// </summary>
        /// <param name="views">Eine List der zu speichernden IWfaModuleViews.</param>
        private void SaveLocationChangedEventHandler(Dictionary<IWfaModuleView, string> views)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return;
            }

            // Every key must still have a view model and model, because the renaming below reads
            // both. Otherwise nothing is renamed.
            if (!this.CheckViewsHaveViewModelsAndModels(views.Keys))
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Nicht alle Views haben ein ViewModel und ein Model.");
                return;
            }

            // Die Eigenschaft "DisplayedModuleName" der ViewModel-Instanzen wird hier angepasst, damit auf dem Tab der Pfad angezeigt werden kann.
            if (views.Count == 1)
            {
                // With a single entry, the path goes onto that view's own tab. Example: value "P"
                // and model name "N" produce the tab text "P - N".
                IWfaModuleViewModel viewModel = views.First().Key.ViewModel;
                viewModel.DisplayedModuleName = views.First().Value + " - " + viewModel.Model.Name;
            }
            else
            {
                // With several entries, only the view whose model TypeId is "1000" is renamed.
                // First throws InvalidOperationException when none of the keys has that TypeId.
                KeyValuePair<IWfaModuleView, string> siblingViewPair = views.Where(item => item.Key.ViewModel.Model.TypeId == "1000").First();
                var viewModel = siblingViewPair.Key.ViewModel;
                viewModel.DisplayedModuleName = siblingViewPair.Value + " - " + viewModel.Model.Name;
            }
        }


        /// <summary>
        /// Regen einkommendes Ereignis: <see cref="SaveRequestedEvent" /> 
        /// Ereignis für das Speichern eines IWfaModuleModels.
        /// </summary>
        /// <param name="model">IWfaModuleModel das gespeichert werden soll.</param>
        private void SaveRequestedEventHandler(IWfaModuleModel model)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // The whole project is saved, not just the requesting model: its view is found, then
            // every view sharing its sibling id. An unregistered model gives an empty list, which
            // Save rejects, so it returns false.
            List<IWfaModuleView> views = this.GetSiblingViews(this.GetView(model));

            this.Save(views);
        }

        private void ToggleNonEUModulesVisibilityChangeRequestedEventHandler(ToggleNonEUModulesVisibilityChangeRequestedEventPayload payload)
        {
            List<IWfaModuleViewModel> loadedWfaModulesViewModels = LoadedIWfaModuleViewModels;
            // Works on the whole project of the base view model carried in the payload. An empty
            // project, including one with sibling id 0, leaves everything as it is.
            IEnumerable<IWfaModuleView> siblingViews = this.GetSiblingViews(payload.BasisViewModel.SiblingId);

            if (siblingViews != null && siblingViews.Count() > 0)
            {
                if (payload.ShowNonEuElements)
                {
                    // Every sibling of the project is shown again, and InvisibleViews is emptied
                    // entirely, including any entries recorded for other projects.
                    foreach (IWfaModuleView view in siblingViews)
                    {
                        ViewsRegion.Show(view);
                        InvisibleViews.Clear();
                    }
                }
                else
                {
                    foreach (IWfaModuleView view in siblingViews)
                    {
                        if (view != null && view.HasViewModelAndModel)
                        {
                            // Modules with TypeId "1000" or "2000" stay visible. Every other
                            // sibling with a live view model and model is hidden and recorded in
                            // InvisibleViews. Hidden views remain in the registry, so sibling
                            // lookups, save and close still include them.
                            if (view.ViewModel.Model.TypeId == "1000" ||
                                view.ViewModel.Model.TypeId == "2000")
                            {
                                continue;
                            }

                            ViewsRegion.Hide(view);
                            InvisibleViews.Add(view);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis der Schließen-Anforderung eines WfaModuleViewModels.
        /// </summary>
        /// <param name="viewModel">Das zu schließende <see cref="IWfaModuleViewModel"/>.</param>
        private void WfaModuleCloseRequestedEventHandler(IWfaModuleViewModel viewModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName,
                                                                MethodInfo.GetCurrentMethod().Name);

            if (viewModel != null)
            {
                // Closing one tab closes its whole project. CloseWfaFile asks whether to save when
                // any sibling is unsaved, and the user can cancel the close there.
                this.CloseWfaFile(this.GetSiblingViews(this.GetView(viewModel)));
            }
        }

        /// <summary>
        /// Verarbeitet das Ereignis, daß ein <see cref="IWfaModuleController" /> initialisiert wurde.
        /// </summary>
        /// <param name="moduleController">Der IWfaModuleController.</param>
        private void WfaModuleControllerInitializedEventHandler(IWfaModuleController moduleController)
        {
            // The log call reads moduleController.TypeId, so a null payload throws before anything
            // is stored. Registration order matters, because later lookups take the first matching
            // controller.
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "TypeID des moduleControllers ist " + moduleController.TypeId);

            this.InitializedIWfaModuleControllers.Add(moduleController);
        }

        /// <summary>
        /// Verarbeitet das Ereignis, daß ein Modul geladen wurde.
        /// </summary>
        /// <param name="viewModel">Das <see cref="IWfaModuleViewModel"/> für das Modul.</param>
        private void WfaModuleLoadedEventHandler(IWfaModuleViewModel viewModel)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (viewModel != null)
            {
                // This is the only place in this class where a view model enters the registry. A
                // view made by CreateViewModelAndView is therefore found by GetView(model) and by
                // sibling lookups only after WfaModuleLoadedEvent arrives for it.
                LoadedIWfaModuleViewModels.Add(viewModel);

                // The base view model is the first registry entry with the same sibling id whose
                // model is an IWfaBaseModuleModel. When the loaded module is itself the first base
                // module of its project, it finds itself and is told about its own loading.
                IWfaModuleViewModel possibleBaseViewModel = this.GetWfaBaseModuleViewModel(viewModel);

                if (possibleBaseViewModel != null)
                {
                    IWfaBaseModuleModel baseViewModel = (IWfaBaseModuleModel)possibleBaseViewModel.Model;
                    baseViewModel.HandleNewWfaModuleLoaded(viewModel.Model);
                }
            }
        }

        private void ModuleDependencyChangedEventHandler(IModuleDependency dependency)
        {
            // Targets are stored as TypeId and name joined by '~'. Example: TypeId "T" and name
            // "N" become "T~N". The consistency check later splits the entry back into two parts,
            // and a name containing another '~' gives more than two parts and is ignored there.
            var targetModule = dependency.TargetModuleTypeId + "~" + dependency.TargetModuleName;

            // An existing dependency adds the target once per source TypeId. A target already in
            // the list is not added again, and a new source gets a fresh one-element list.
            if (dependency.Exists)
            {
                if (this.ModuleDependencies.ContainsKey(dependency.SourceModuleTypeId))
                {
                    var targetModules = this.ModuleDependencies[dependency.SourceModuleTypeId];

                    if (targetModules.FirstOrDefault(item => item == targetModule) == null)
                    {
                        targetModules.Add(targetModule);
                    }
                }
                else
                {
                    this.ModuleDependencies.Add(dependency.SourceModuleTypeId, new List<string>() { targetModule });
                }
            }
            else
            {
                // Removing the last target of a source drops the whole key, so the consistency
                // check never iterates an empty list.
                if (this.ModuleDependencies.ContainsKey(dependency.SourceModuleTypeId))
                {
                    var targetModules = this.ModuleDependencies[dependency.SourceModuleTypeId];

                    if (targetModules.FirstOrDefault(item => item == targetModule) != null)
                    {
                        targetModules.Remove(targetModule);

                        if (targetModules.Count == 0)
                        {
                            this.ModuleDependencies.Remove(dependency.SourceModuleTypeId);
                        }
                    }
                }
            }
        }
        #endregion

        #region Interfacemethoden

        /// <summary>
        /// Builds a read-only placeholder: a fresh model from the controller paired with an
        /// ExportedWfaModuleStubViewModel. Both callers immediately replace that model with the
        /// real exported one and set the name, closeability and sibling id. The callers also create
        /// the view.
        /// </summary>
        public IWfaModuleViewModel CreateExportedWfaModuleStub(IWfaModuleController moduleController)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (moduleController == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "moduleController ist null.");
                return null;
            }

            // Busy-Zustand setzen.
            UIServices.SetBusyState();

            // Die Instanz des exportierten Stub-Modells erstellen.
            IWfaModuleModel stubModel = moduleController.CreateIWfaModuleModelInstance();

            // Die Instanz des exportierten Stub-ViewModells erstellen.
            IWfaModuleViewModel stubViewModel = new ExportedWfaModuleStubViewModel();
            stubViewModel.Model = stubModel;

            return stubViewModel;
        }

        public void CreateNewWfaBaseModule()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            try
            {
                // The base controller is found by the well-known base module Guid. If it has not
                // been initialized, the code below logs and throws
                // WfaModuleControllerNotLoadedException, which the catch here does not handle.
                IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.Guid == WellKnownNames.BasisModulGuid);

                if (moduleController != null)
                {
                    // Den nächsten Frei-Wert des Zeichens für die Sibling ID ermitteln.
                    WfaSiblingId siblingId = WfaSiblingIdManager.GetNextWfaSiblingId();

                    // Passing no model makes CreateViewModelAndView build a blank model, number
                    // its tab with NextProjectNumber and mark it closeable.
                    IWfaModuleView view = this.CreateViewModelAndView(moduleController, siblingId, WfaModulePosition.First);

                    if (view != null)
                    {
                        // A blank project starts as Saved, so closing it without edits brings no
                        // save prompt. Load also depends on this when it discards an untouched
                        // first project.
                        if (view.HasViewModelAndModel)
                        {
                            // Nicht speichern.
                            view.ViewModel.Model.SaveState = SaveState.Saved;
                        }
                    }

                    // Die Erstellung des neuen Vorhabens melden.
                    this.NotifyNewWfaBaseModuleCreated();
                    return;
                }

                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul Basis wurde nicht gefunden.");
                throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotLoadedException, "BasisController"));
            }
            catch (NoFreeWfaSiblingIdFoundException)
            {
                this.LogService.LogMessage(this.LogService.GetCallerInfoString(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Keine freie Sibling ID gefunden.");
                this.DialogService.ShowNoAvailableWfaSiblingIdFoundDialog();
            }
        }

        public void CreateNewWfaModule(INewWfaModuleRequestedEventPayload payload)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // The controller is picked by payload.WfaModuleControllerGuid. A missing one is logged
            // and raised as WfaModuleControllerNotLoadedException, using the controller name from
            // the payload.
            IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.Guid == payload.WfaModuleControllerGuid);

            if (moduleController != null)
            {
                // A project holds at most one module per TypeId. If a registry entry already has
                // the payload's sibling id and the controller's TypeId, the request is ignored.
                IWfaModuleViewModel viewModel = this.LoadedIWfaModuleViewModels.FirstOrDefault(item =>item.SiblingId == payload.SiblingId && item.Model.TypeId == moduleController.TypeId);

                if (viewModel != null)
                {
                    return;
                }

                // The new model is linked to its base module, filled with the payload's
                // initialization data and then with base data. Property-change tracking is
                // switched on only after the model has been filled.
                IWfaModuleModel model = moduleController.CreateIWfaModuleModelInstance();
                model.BaseModule = payload.BaseModule;
                model.InitializeModel(payload.InitializationData);
                model.InitializeBaseData(payload.BaseData);
                model.ActivateModelPropertyChangedEventHandler();

                // The caller's position is passed through. For a writable model, SecondOrLater
                // gives a non-closeable tab whose name is the plain model name.
                this.CreateViewModelAndView(moduleController, payload.SiblingId, payload.ModulePosition, model);
            }
            else
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul mit der GUID " + (payload.WfaModuleControllerGuid).ToString() + " wurde nicht gefunden.");
                throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotLoadedException, payload.WfaModuleControllerName));
            }
        }


        /// <summary>
        /// Convenience overload that passes no model, so a blank model is created by the main
        /// overload.
        /// </summary>
        public IWfaModuleView CreateViewModelAndView(IWfaModuleController moduleController, WfaSiblingId siblingId, WfaModulePosition modulePosition)
        {
            return this.CreateViewModelAndView(moduleController, siblingId, modulePosition, null);
        }

        public IWfaModuleView CreateViewModelAndView(IWfaModuleController moduleController, WfaSiblingId siblingId, WfaModulePosition modulePosition, IWfaModuleModel model)
        {
            IWfaModuleModel localModel = model;
            IWfaModuleViewModel localViewModel;
            IWfaModuleView viewInstance = null;

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Rejects a null controller, sibling id 0 and an undefined position, and adds nothing
            // to the region. Id 0 is the value Load holds before reserving a real id, and
            // GetSiblingViews treats it as no project.
            if (moduleController == null || siblingId == WfaSiblingId.SiblingId0 || modulePosition == WfaModulePosition.Undefined)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "moduleController, siblingID oder modulePosition hat einen ungültigen Wert: " + Environment.NewLine +
                                "moduleController = " + ((moduleController == null) ? "null" : "nicht null" + Environment.NewLine +
                                "siblingId = " + ((siblingId == WfaSiblingId.SiblingId0) ? "0" : "nicht 0") + Environment.NewLine +
                                "modulePosition = " + ((modulePosition == WfaModulePosition.Undefined) ? "nicht definiert" : "definiert")));
                return null;
            }

            // Busy-Zustand setzen.
            UIServices.SetBusyState();

            // Das Model nur erstellen, wenn es nicht vorhanden ist.
            if (localModel == null)
            {
                // Die Instanz des Models erstellen.
                localModel = moduleController.CreateIWfaModuleModelInstance();
                // The blank model is initialized with null data, and only then starts tracking
                // property changes.
                localModel.InitializeModel(null);
                localModel.ActivateModelPropertyChangedEventHandler();

                // Die Instanz des Modul-ViewModels erstellen.
                localViewModel = moduleController.CreateIWfaModuleViewModelInstance(localModel, siblingId);
                // The tab text formats Resources.NeuesVorhaben with the next project number.
                // Example: the first blank project gets the text for 1 and the second the text for
                // 2. Load searches for the text for 1 to find the untouched first project.
                localViewModel.DisplayedModuleName = String.Format(Resources.NeuesVorhaben, this.NextProjectNumber);
                // Blank projects are closeable regardless of modulePosition.
                localViewModel.IsCloseable = true;

                // Die Instanz des Modul-Views erstellen.
                viewInstance = moduleController.CreateIWfaModuleViewInstance(localViewModel);
            }
            else
            {
                // SE #04859 
                // Die ViewModel-Instanz erstellen.
                if (!localModel.IsReadOnly)
                {
                    // Wenn das Model nicht schreibgeschützt ist, wird das reguläre ViewModel instanziert.

                    // Die Instanz des Modul-ViewModels erstellen.
                    localViewModel = moduleController.CreateIWfaModuleViewModelInstance(localModel, siblingId);
                    // For a writable model from a file or a request, only the First position gets
                    // a closeable tab. Later modules of the project are not closeable on their
                    // own.
                    localViewModel.IsCloseable = (modulePosition == WfaModulePosition.First);
                    // LoadedWfaModules is indexed without a check when IsCloseable is true, so a
                    // model passed in at position First must already be registered there by
                    // its Guid. This holds for models coming from DataService.Load.
                    localViewModel.DisplayedModuleName = (localViewModel.IsCloseable ? this.DataService.LoadedWfaModules[localModel.Guid] + " - " : "") + localModel.Name;

                    // Die Instanz des Modul-Views erstellen.
                    viewInstance = moduleController.CreateIWfaModuleViewInstance(localViewModel);
                }
                else
                {
                    // Wenn das Model schreibgeschützt ist, wird das ViewModel für die Exportansicht instanziert.

                    // Die Instanz des Modul-ViewModels erstellen.
                    localViewModel = this.CreateExportedWfaModuleStub(moduleController);

                    // A null placeholder ends creation without adding anything to the region or to
                    // ExportedWfaModules.
                    if (localViewModel == null)
                    {
                        this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "this.CreateExportedWfaModuleStub hat als Wert für das ViewModel null zurückgeliefert." + Environment.NewLine +
                            "moduleController.TypeId: " + moduleController.TypeId.ToString());

                        return null;
                    }

                    // The placeholder's own fresh model is replaced by the read-only one passed
                    // in. The tab shows the name in parentheses and cannot be closed.
                    localViewModel.Model = localModel;
                    localViewModel.DisplayedModuleName = "(" + localModel.Name + ")";
                    localViewModel.IsCloseable = false;

                    // The ContainsKey guard means a second registration of the same ExportId is
                    // skipped instead of throwing on a duplicate key.
                    if (!this.ExportedWfaModules.ContainsKey(localModel.ExportId))
                    {
                        this.ExportedWfaModules.Add(localModel.ExportId, localModel.TypeId);
                    }

                    localViewModel.SiblingId = siblingId;

                    // Die Instanz des Modul-Views erstellen.
                    viewInstance = new ExportedWfaModuleStubView(localViewModel);
                }
            }

            // Den View der Ansicht hinzufügen.
            RegionManager.AddToRegion(RegionNames.MainRegion, viewInstance);

            // Das WFA-Modul-View in den Fokus setzen (InView aktivieren!).
            this.ViewsRegion.Activate(viewInstance);

            // Every branch that gets this far has added its view to the main region and activated
            // it. This method does not put the view model into LoadedIWfaModuleViewModels.
            return viewInstance;
        }

        public void DeleteWfaModule(IDeleteWfaModuleRequestedEventPayload payload)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (payload == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "payload ist null.");
                return;
            }

            // The project is identified from the base module Guid in the payload. First throws
            // InvalidOperationException when no registered model has that Guid.
            WfaSiblingId siblingId = LoadedIWfaModuleViewModels.First(item => item.Model.Guid == payload.WfaBaseModuleGuid).SiblingId;

            IWfaModuleModel model = null;

            // Within that project, the module to delete is matched by TypeId. CreateNewWfaModule
            // allows one module per TypeId, and the first match is taken.
            IEnumerable<IWfaModuleViewModel> query = LoadedIWfaModuleViewModels.Where(item => item.SiblingId == siblingId);

            IWfaModuleViewModel viewModel = query.FirstOrDefault(item => item.Model.TypeId == payload.ModelToBeDeletedTypeId);

            if (viewModel != null)
            {
                model = viewModel.Model;

                if (model != null)
                {
                    // The view is found by reference equality on the model. Close then unregisters
                    // it and publishes WfaModuleClosedEvent without asking about unsaved changes.
                    IWfaModuleView view = LoadedIWfaModuleViews.FirstOrDefault(item => item.ViewModel.Model == model);

                    if (view != null)
                    {
                        this.Close(view);
                    }
                }
            }
        }

        public bool CheckAllWfaModulesAreSaved(List<IWfaModuleView> views)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return false;
            }

            // An empty list fails this check, so an empty project counts as not saved.
            // CloseWfaFile would then ask whether to save it.
            if (!this.CheckViewsHaveViewModelsAndModels(views))
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Nicht alle Views haben ein ViewModel und ein Model.");
                return false;
            }

            // Das aktive Projekt gilt als gespeichert, wenn alle Modelle den Zustand "gespeichert" haben.
            bool returnValue = true;

            // One unsaved model is enough to return false, and the loop stops at the first one.
            foreach (IWfaModuleView view in views)
            {
                if (view.ViewModel.Model.SaveState != SaveState.Saved)
                {
                    returnValue = false;
                    break;
                }
            }

            return returnValue;
        }

        public string GetErrorsFromConsistencyCheck(IWfaModuleModel model)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Trimming makes a result of only whitespace or line breaks count as no errors,
            // because callers compare the result with the empty string.
            return model.CheckConsistency().Trim();
        }

        public object GetInformationFromWfaModule(IWfaModuleModel requestingModel, string queriedModelTypeId,
                                                  string requestString)
        {
            // The search starts from the requesting model's own view, so only modules of that
            // model's project can answer.
            IWfaModuleView requestingView = this.GetView(requestingModel);

            if (requestingView == null || !requestingView.HasViewModelAndModel)
            {
                return null;
            }

            // Alle Views der Familie ermitteln.
            List<IWfaModuleViewModel> siblingsViewModels = LoadedIWfaModuleViewModels.Where(viewModel => viewModel.SiblingId == requestingView.ViewModel.SiblingId).ToList();

            if (siblingsViewModels == null || siblingsViewModels.Count == 0)
            {
                // Das Modul ist vermutlich noch nicht aktiv.
                return null;
            }

            // Das ViewModel für das gesuchte Modell ermitteln.
            IWfaModuleViewModel queriedViewModel = siblingsViewModels.FirstOrDefault(viewModel => viewModel.Model.TypeId == queriedModelTypeId);

            // Looks for the sibling with the queried TypeId. A project without that module, or a
            // module without a model, gives null.
            if (queriedViewModel == null || !queriedViewModel.HasModel)
            {
                // Das Modul ist vermutlich noch nicht aktiv.
                return null;
            }

            return queriedViewModel.Model.GetInformation("Arbeitsmarkt_IsEmpty");
        }

        public string GetSaveLocationToken(IWfaModuleViewModel viewModel)
        {
            if (viewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "viewModel ist null.");
                return "";
            }

            if (viewModel.Model == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "viewModel.Model ist null.");
                return "";
            }

            // A model registered in DataService.LoadedWfaModules returns its stored token
            // directly.
            if (DataService.LoadedWfaModules.ContainsKey(viewModel.Model.Guid))
            {
                return DataService.LoadedWfaModules[viewModel.Model.Guid];
            }
            else
            {
                // Otherwise the token comes from the base module's tab text, with " - Allgemeiner
                // Teil" removed. Example: the tab text "P - Allgemeiner Teil" yields "P".
                IWfaModuleModel possibleBaseModuleModel = viewModel.Model.BaseModule;

                if (possibleBaseModuleModel != null)
                {
                    IWfaModuleView possibleBaseView = this.GetView(possibleBaseModuleModel);

                    if (possibleBaseView != null && possibleBaseView.ViewModel != null)
                    {
                        return possibleBaseView.ViewModel.DisplayedModuleName.Replace(" - Allgemeiner Teil", "");
                    }
                }
            }

            // Empty string covers every remaining case: no base module, or a base module without a
            // tab or view model.
            return "";
        }

        /// <summary>
        /// Gibt eine Liste der WfaModuleViews zurück, deren ViewModels über die Eigenschaft "SiblingId" verknüpft sind.
        /// </summary>
        /// <param name="siblingId">Ein <see cref="WfaSiblingId"/>.</param>
        /// <returns>Eine Liste von <see cref="IWfaModuleView"/>.</returns>
        public List<IWfaModuleView> GetSiblingViews(WfaSiblingId siblingId)
        {
            List<IWfaModuleView> siblingViews = new List<IWfaModuleView>();

            // Sibling id 0 marks no project, so it returns an empty list without scanning.
            if (siblingId == WfaSiblingId.SiblingId0)
            {
                return siblingViews;
            }

            List<IWfaModuleViewModel> viewModels = LoadedIWfaModuleViewModels.Where(item => item.SiblingId == siblingId).ToList();

            if (viewModels != null && viewModels.Count > 0)
            {
                foreach (IWfaModuleViewModel viewModel in viewModels)
                {
                    // Each view model of the project is expected to have a tab, because the sort
                    // below dereferences every entry's view model and model.
                    siblingViews.Add(this.GetView(viewModel));
                }
            }
            // Sorted by TypeId with string.CompareTo, which compares text, not numbers. Example:
            // "1000" sorts before "900".
            siblingViews.Sort((IWfaModuleView x, IWfaModuleView y) => x.ViewModel.Model.TypeId.CompareTo(y.ViewModel.Model.TypeId));
            return siblingViews;
        }

        /// <summary>
        /// Gibt eine Liste der WfaModuleViews zurück, deren ViewModels über die Eigenschaft "SiblingId" verknüpft sind.
        /// </summary>
        /// <param name="view">Ein IWfaModuleView, dessen ViewModel den <see cref="WfaSiblingId"/> enthält.</param>
        /// <returns>Eine Liste von <see cref="IWfaModuleView"/>.</returns>
        public List<IWfaModuleView> GetSiblingViews(IWfaModuleView view)
        {
            List<IWfaModuleView> siblingViews = new List<IWfaModuleView>();

            // Only a view whose view model is in the registry yields siblings. A null view, a
            // detached view or an unregistered one gives an empty result.
            if (view != null && view.HasViewModelAndModel && this.LoadedIWfaModuleViewModels.Contains(view.ViewModel))
            {
                try
                {
                    // ToList takes a snapshot of the matches, so Close can change the registry
                    // while a caller walks the returned views.
                    IEnumerable<IWfaModuleViewModel> viewModels = this.LoadedIWfaModuleViewModels.Where(item => item.SiblingId == view.ViewModel.SiblingId).ToList();

                    if (viewModels != null && viewModels.Count() > 0)
                    {
                        foreach (IWfaModuleViewModel viewModel in viewModels)
                        {
                            siblingViews.Add(this.GetView(viewModel));
                        }
                    }
                }
                catch (Exception)
                {
                    this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Die Liste der Geschwister-Views konnte nicht ermittelt werden.");
                    throw;
                }
            }

            // Same TypeId order as the id-based overload, so both return a project's views in the
            // same order.
            siblingViews.Sort((IWfaModuleView x, IWfaModuleView y) => x.ViewModel.Model.TypeId.CompareTo(y.ViewModel.Model.TypeId));
            return siblingViews;
        }

        /// <summary>
        /// Gibt das IWfaModuleView des angegebenen <see cref="IWfaModuleModel"/> zurück.
        /// </summary>
        /// <param name="model">Ein <see cref="IWfaModuleModel"/>.</param>
        /// <returns>Ein <see cref="IWfaModuleView"/>.</returns>
        public IWfaModuleView GetView(IWfaModuleModel model)
        {
            // Two-step lookup: the registry finds the view model holding this exact model
            // instance, then the other overload scans the region for its view. A model missing
            // from the registry gives null.
            if (model != null)
            {
                foreach (IWfaModuleViewModel viewModel in this.LoadedIWfaModuleViewModels)
                {
                    if (viewModel != null)
                    {
                        if (viewModel.Model == model)
                        {
                            return this.GetView(viewModel);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gibt das IWfaModuleView des angegebenen <see cref="IWfaModuleViewModel"/> zurück.
        /// </summary>
        /// <param name="viewModel">Ein <see cref="IWfaModuleViewModel"/>.</param>
        /// <returns>Ein <see cref="IWfaModuleView"/>.</returns>
        public IWfaModuleView GetView(IWfaModuleViewModel viewModel)
        {
            if (viewModel != null)
            {
                // Scans the region's views directly and compares view models by reference, so a
                // view model that was replaced on its view is not found.
                foreach (object view in this.ViewsRegion.Views)
                {
                    if (view is IWfaModuleView)
                    {
                        if (((IWfaModuleView)view).ViewModel == viewModel)
                        {
                            return ((IWfaModuleView)view);
                        }
                    }
                }
            }

            return null;
        }

        public IWfaModuleViewModel GetWfaBaseModuleViewModel(IWfaModuleViewModel viewModel)
        {
            if (viewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "viewModel ist null.");
                return null;
            }

            // Returns the first registered entry in the same project whose model implements
            // IWfaBaseModuleModel. An entry with a null Model fails the type test and is skipped.
            foreach (IWfaModuleViewModel vM in this.LoadedIWfaModuleViewModels)
            {
                if (vM.SiblingId == viewModel.SiblingId && vM.Model is IWfaBaseModuleModel)
                {
                    return vM;
                }
            }

            return null;
        }

        /// <summary>
        /// This overload returns a model, not a view model: the first loaded model whose Guid
        /// matches, whether or not it is a base module.
        /// </summary>
        public IWfaModuleModel GetWfaBaseModuleViewModel(Guid wfaBaseModuleGuid)
        {
            // Guid.Empty is refused with a log entry rather than matching a model whose Guid is
            // unset.
            if (wfaBaseModuleGuid == Guid.Empty)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "wfaBaseModuleGuid ist nicht gesetzt.");
                return null;
            }

            foreach (IWfaModuleModel model in this.LoadedIWfaModuleModels)
            {
                if (model.Guid == wfaBaseModuleGuid)
                {
                    return model;
                }
            }

            return null;
        }

        public void ShowHelpAboutDialog()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            string WfaVersionHashItem = string.Empty;

            // Without an active view, the dialog receives an empty hash text.
            if (ActiveView != null)
            {
                IWfaModuleModel currentModel = ActiveView.ViewModel.Model;
                // The hash comes from the project's base module: a child module's BaseModule, or
                // the active model itself when it is the base module.
                IWfaBaseModuleModel baseModel = currentModel.BaseModule ?? currentModel as IWfaBaseModuleModel;
                WfaVersionHashItem = baseModel.HashID.ToString();
            }

            this.DialogService.ShowHelpAboutDialog(WfaVersionHashItem);
        }

        #region Projektdatei-Verwaltung

        public void Close(IWfaModuleView view)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // A view without view model or model is left untouched, with no event published.
            if (view.HasViewModelAndModel)
            {
                // The data service is told first, while the view still has its model. The name and
                // sibling id are captured next because the model reference is cleared further down
                // and the pair is published at the end.
                this.DataService.CloseWfaModule(view);
                KeyValuePair<string, WfaSiblingId> siblingPair = new KeyValuePair<string, WfaSiblingId>(view.ViewModel.Model.Name, view.ViewModel.SiblingId);

                if (ActiveView == view)
                {
                    ActiveView = null;
                }

                // The count is taken before this view model leaves the registry. A value of 1
                // means this is the project's last module, so its sibling id is handed back for
                // reuse.
                if (this.LoadedIWfaModuleViewModels.Where(item => item.SiblingId == view.ViewModel.SiblingId).Count() == 1)
                {
                    WfaSiblingIdManager.ReleaseSiblingId(view.ViewModel.SiblingId);
                }

                // Removed from the region first and then from the registry. After this, neither
                // GetView nor sibling lookups find it.
                this.ViewsRegion.Remove(view);
                this.LoadedIWfaModuleViewModels.Remove(view.ViewModel);

                string displayedModuleName = view.ViewModel.Model.Name;

                // The Model is cleared before PrepareForClose, so PrepareForClose runs on a view
                // model that no longer has a model.
                view.ViewModel.Model = null;

                // Referenztypen freigeben
                view.ViewModel.PrepareForClose();
                view.ViewModel = null;
                view = null;

                GC.Collect();

                // Subscribers receive the name and sibling id captured earlier, because the view
                // model has already been released.
                this.EventAggregator.GetEvent<WfaModuleClosedEvent>().Publish(siblingPair);
            }
        }

        public bool CloseActive()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Closes the whole project of ActiveView through the save-prompting path. With no
            // active view, the sibling list is empty.
            return this.CloseWfaFile(this.GetSiblingViews(this.ActiveView));
        }

        public bool CloseAll()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // With nothing loaded, there is nothing to close and the result is true.
            if (this.AreAnyWfaModulesLoaded)
            {
                // A list built before the loop, so views closed during the loop do not disturb the
                // grouping.
                List<IWfaModuleView> activatableViews = this.LoadedIWfaModuleViews;

                if (activatableViews.Count > 0)
                {
                    // Views are grouped by sibling id so each project gets its own save prompt.
                    // The first project whose close is cancelled or whose save fails stops the
                    // loop and returns false. Projects closed before it stay closed, and later
                    // ones stay open.
                    var siblings = from item in activatableViews group item by item.ViewModel.SiblingId;

                    foreach (var sibling in siblings)
                    {
                        var siblingViews = sibling.ToList();

                        if (!this.CloseWfaFile(siblingViews))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private bool CloseWfaFile(List<IWfaModuleView> views)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return false;
            }

            // Prompts only when some view is unsaved. Cancel aborts, Yes saves and aborts if
            // saving fails, and No closes without saving.
            if (!this.CheckAllWfaModulesAreSaved(views))
            {
                YesNoCancel result = this.DialogService.ShowSaveChangesDialog();

                if (result == YesNoCancel.Cancel)
                {
                    return false;
                }

                if (result == YesNoCancel.Yes && !this.Save(views))
                {
                    return false;
                }
            }

            // Every view of the group goes through Close. The last one of the project releases its
            // sibling id there.
            views.ForEach(this.Close);

            return true;
        }

        public void Load()
        {
            this.Load(null);
        }

        public void Load(string filename)
        {
            // Sibling id 0 is the unset value until an id has been reserved below.
            WfaSiblingId siblingId = WfaSiblingId.SiblingId0;

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // Den nächsten Frei-Wert des Zeichens für die SBA ID ermitteln.
            try
            {
                // A sibling id is reserved before the file is read, and if none is free the load
                // is refused. The id is released again when the file turns out to be empty or
                // fails to load.
                siblingId = WfaSiblingIdManager.GetNextWfaSiblingId();
            }
            catch (NoFreeWfaSiblingIdFoundException)
            {
                this.DialogService.ShowNoAvailableWfaSiblingIdFoundDialog();
                return;
            }

            List<IWfaModuleModel> models;

            // The parameterless DataService.Load is used when no file name is given, and the named
            // overload otherwise.
            if (string.IsNullOrEmpty(filename))
            {
                models = DataService.Load();
            }
            else
            {
                models = DataService.Load(filename);
            }

            // An empty result ends loading and frees the id reserved above.
            if (models.Count == 0)
            {
                // Vorhaben-Datei konnte nicht korrekt geladen werden.
                WfaSiblingIdManager.ReleaseSiblingId(siblingId);
                return;
            }

            //Projekt-Module laden.
            var modulePosition = WfaModulePosition.First;

            // Models are processed in list order. The first gets position First, which gives a
            // closeable tab with the path prefix, and every later one gets SecondOrLater. A base
            // module links every model after it. A model before any base module gets no base data
            // unless its Name is "Soziales".
            IWfaBaseModuleModel basisModel = null;

            foreach (IWfaModuleModel model in models)
            {
                // A model after the base module is linked to it and receives its Data as base data
                // before its view is built.
                if (model is IWfaBaseModuleModel)
                {
                    basisModel = (IWfaBaseModuleModel)model;
                }
                else if (basisModel != null)
                {
                    model.BaseModule = basisModel;
                    model.InitializeBaseData(basisModel.Data);
                }
                else if (model.Name == "Soziales")
                {
                    //SOZIALES STUB == BASISMODUL
                    model.InitializeBaseData((IParentElement)null);
                }

                // Den zum IWfaModuleModel passenden IWfaModuleController holen.
                IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.GetIWfaModuleModelType() == model.GetType());

                // The controller is matched by exact model type. An unknown type aborts the load
                // with WfaModuleControllerNotLoadedException after the earlier models of the file
                // already have views.
                if (moduleController != null)
                {
                    this.CreateViewModelAndView(moduleController, siblingId, modulePosition, model);
                }
                else
                {
                    this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul des Typs " + model.GetType().Name + " wurde nicht gefunden.");
                    throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotFoundException, model.GetType().Name));
                }

                // Folgeladevorgänge sollen das Model.BaseModule zudweisen.
                modulePosition = WfaModulePosition.SecondOrLater;

                // Nach dem Laden wird der Save-Zustand explizit gesetzt.
                // SE #59336
                if (DataService.LastVorhabenWasUpdated)
                {
                    model.SaveState = SaveState.Unsaved;
                }
                else
                {
                    model.SaveState = SaveState.Saved;
                }
                // One notification per model, carrying the model's Guid so it can be tied to that
                // module.
                this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                    new Notification()
                    {
                        Category = NotificationCategory.WfaModuleSpecific,
                        Message = string.Format(Resources.Notification_WfaModuleLoaded, model.Name),
                        ModelGuid = model.Guid
                    }
                );
            }

            // Exported modules were registered in ExportedWfaModules by CreateViewModelAndView
            // during the loop above. The lock on the base data is restored here.
            // ExportedWfaModules is never cleared when projects are closed, so its entries come
            // from every loaded project. Only entries belonging to the models just loaded count.
            if (models.Any(item => this.ExportedWfaModules.ContainsKey(item.ExportId)))
            {
                // Das Basis-Modul in den readonly-Modus schalten, wenn exportierte Module geladen wurden.
                if (basisModel != null)
                {
                    // Base data are locked once for the project. Then the choice block is locked
                    // for each exported model of this file.
                    basisModel.LockBaseData();

                    foreach(var kvp in ExportedWfaModules)
                    {
                        // Matching is by ExportId against the models of this project only.
                        var exportedModel = models.FirstOrDefault(item => item.ExportId == kvp.Key);

                        if (exportedModel != null)
                        {
                            basisModel.LockWfaModuleChoiceBlock(exportedModel);
                        }
                    }
                }
            }

            // Wenn nur das Basis-Modul in den Fragebogen-Akkordeons bearbeitet wurde, soll keine Sicherheitsabfrage erscheinen.

            //Gibt es das leere Vorhaben1 von Beginn an?
            var leererBasisModel = this.LoadedIWfaModuleViewModels.FirstOrDefault(vm => vm.DisplayedModuleName == string.Format(Resources.NeuesVorhaben, 1));

            // The untouched first blank project is closed once a file has been loaded. It is found
            // by the tab text the first new project gets, and only while its model is still Saved,
            // so any edit keeps it open. Because it is Saved, CloseWfaFile closes it without a
            // prompt.
            if (leererBasisModel != null)
            {
                if (leererBasisModel.Model != null)
                {
                    if (leererBasisModel.Model.SaveState == SaveState.Saved)
                    {
                        //Ja und im Basismodul wurde nichts verändert
                        IWfaModuleView temporaryWfaModuleView = this.GetView(leererBasisModel);
                        if (temporaryWfaModuleView != null)
                        {
                            this.CloseWfaFile(this.GetSiblingViews(temporaryWfaModuleView));
                        }
                    }
                }
            }

            // Finally, the base module's tab, or the first model's tab when the file has no base
            // module, becomes ActiveView and is activated in the region.
            if (this.Views != null && this.Views.Count() > 0)
            {
                if (basisModel != null)
                {
                    IWfaModuleView baseView = this.GetView(basisModel);
                    //Das BasisModul wird in eine eigenen Tab aktiviert.
                    this.ActiveView = baseView;
                }
                else
                {
                    IWfaModuleView view = this.GetView(models.First());
                    this.ActiveView = view;
                }

                this.ViewsRegion.Activate(this.ActiveView);
            }
        }

        protected bool Save(List<IWfaModuleView> views)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return false;
            }

            if (!this.CheckViewsHaveViewModelsAndModels(views))
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Nicht alle Views haben ein ViewModel und ein Model.");
                return false;
            }

            // SaveState changes only after the data service reports success. A failed save leaves
            // every model's state as it was and returns false.
            if (DataService.Save(views))
            {
                // Den Save-Zustand setzen.
                foreach (IWfaModuleView view in views)
                {
                    if (view.HasViewModelAndModel)
                    {
                        view.ViewModel.Model.SaveState = SaveState.Saved;
                    }
                }

                return true;
            }

            return false;
        }

        public bool SaveActive()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (this.ActiveView == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "this.ActiveView ist null.");
                return false;
            }

            if (!this.ActiveView.HasViewModelAndModel)
            {
                // ObjectDisposer setzt den Wert des nicht aktiven Views auf Null.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "this.ActiveView hat kein ViewModel oder Model.");
                return false;
            }

            // Saves the whole project of the active tab, not only the active module.
            return this.Save(this.GetSiblingViews(this.ActiveView));
        }

        public bool SaveAll()
        {
            bool result = true;
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // With no module views there is nothing to save and the result is false, while
            // CloseAll returns true when nothing is loaded.
            if (this.LoadedIWfaModuleViews.Count == 0)
            {
                return false;
            }

            // Projects are saved one at a time. The first failure stops the loop and returns
            // false, and later projects are not saved.
            var siblings = from item in this.LoadedIWfaModuleViews group item by item.ViewModel.SiblingId;

            foreach (var sibling in siblings)
            {
                var siblingViews = sibling.ToList();

                if (!this.Save(siblingViews))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        protected bool SaveAs(List<IWfaModuleView> views)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return false;
            }

            if (!this.CheckViewsHaveViewModelsAndModels(views))
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Nicht alle Views haben ein ViewModel und ein Model.");
                return false;
            }

            // Follows Save, except that the models become Saved only when DataService.SaveAs
            // succeeds.
            if (DataService.SaveAs(views))
            {
                // Den Save-Zustand setzen.
                foreach (IWfaModuleView view in views)
                {
                    if (view.HasViewModelAndModel)
                    {
                        view.ViewModel.Model.SaveState = SaveState.Saved;
                    }
                }

                return true;
            }

            return false;
        }

        public bool SaveAsActive()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (this.ActiveView == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "this.ActiveView ist null.");
                return false;
            }

            if (!this.ActiveView.HasViewModelAndModel)
            {
                // ObjectDisposer setzt den Wert des nicht aktiven Views auf Null.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "this.ActiveView hat kein ViewModel oder Model.");
                return false;
            }

            // Applies Save As to the whole project of the active tab.
            return this.SaveAs(this.GetSiblingViews(this.ActiveView));
        }

        #endregion

        public IWfaModuleView CancelExport(IWfaModuleView view)
        {
            IWfaModuleModel newModel;
            IWfaModuleView returnView = null;

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // The sibling views are listed now, but the Select is deferred. It reads each view's
            // current Model every time it is enumerated, which happens after this module's entry
            // has left ExportedWfaModules.
            IEnumerable<IWfaModuleModel> siblingModels = this.GetSiblingViews(view).Select(item => item.ViewModel.Model);

            if (view == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "view ist null.");
                return null;
            }

            if (!view.HasViewModelAndModel)
            {
                // ObjectDisposer setzt den Wert des nicht aktiven Views auf Null.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.");
                return null;
            }

            IWfaModuleViewModel activeViewModel = view.ViewModel;

            // Only an export placeholder can have its export cancelled. The exact type is
            // compared, so a subclass of ExportedWfaModuleStubViewModel is refused as well.
            if (activeViewModel.GetType() != typeof(ExportedWfaModuleStubViewModel))
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Export soll aufgehoben werden, aber das ViewModel ist nicht vom Typ ExportedWfaModuleStubViewModel.");
                return null;
            }

            // Das zum ViewModel gehörende Basis-ViewModel ermitteln, von dem die Kind-ViewModels abgeleitet sind.
            IWfaModuleViewModel possibleBaseViewModel = this.GetWfaBaseModuleViewModel(activeViewModel);

            if (possibleBaseViewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Für das ViewModel des übergebenen Views kann kein Basis-ViewModel ermittelt werden.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            if (possibleBaseViewModel.Model == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das ermittelte Basis-ViewModel hat kein Model.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            // The data service builds the editable model from the placeholder view and the base
            // model. Null means nothing was changed, and the placeholder stays.
            newModel = this.DataService.CancelExport(view, possibleBaseViewModel.Model);

            if (newModel == null)
            {
                this.LogService.LogMessage(this.LogService.GetCallerInfoString(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name) + "Der Export wurde nicht aufgehoben.");
                return null;
            }

            //SE #64898
            newModel.ExportId = Guid.Empty;
            // With ExportId cleared above and the state set to Unsaved, the restored model counts
            // as not exported and the project must be saved again.
            newModel.SaveState = SaveState.Unsaved;

            // Den Controller holen.
            IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.TypeId == newModel.TypeId);

            // The controller is found by the restored model's TypeId. A missing one throws after
            // the data service has already produced the model.
            if (moduleController == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul des Typs " + newModel.GetType().Name + " wurde nicht gefunden.");
                throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotFoundException, newModel.GetType().Name));
            }

            // This entry is removed before the check below. Base data is unlocked only when this
            // was the project's last exported module. Example: with two exported modules,
            // cancelling one leaves the other and the base data stays locked.
            this.ExportedWfaModules.Remove(activeViewModel.Model.ExportId);

            IWfaBaseModuleModel baseViewModelModel = possibleBaseViewModel.Model as IWfaBaseModuleModel;

            if (baseViewModelModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das Model des Basis-ViewModels implementiert die Schnittstelle IWfaBaseModuleModel nicht.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            // The restored model is linked to the base module and gets its current base data
            // before its view is built.
            newModel.BaseModule = baseViewModelModel;
            newModel.InitializeBaseData(baseViewModelModel.Data);

            // Den neuen View erstellen und aktivieren.
            if (!siblingModels.Any(item => this.ExportedWfaModules.ContainsKey(item.ExportId)))
            {
                baseViewModelModel.UnlockBaseData();
            }

            // The choice block is unlocked for the restored model. The list passed along holds the
            // other siblings, leaving out the restored TypeId and TypeId "1000".
            baseViewModelModel.UnlockWfaModuleChoiceBlock(newModel, siblingModels.Where(item => item.TypeId != newModel.TypeId && item.TypeId != "1000").ToList());

            // The new editable view joins the same project at SecondOrLater, so its tab is not
            // closeable. It is created before the placeholder is closed.
            returnView = this.CreateViewModelAndView(moduleController, activeViewModel.SiblingId, WfaModulePosition.SecondOrLater, newModel);

            if (returnView == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der neu generierte View ist leer.");
            }

            // Closing the placeholder publishes WfaModuleClosedEvent before ExportCancelledEvent
            // below.
            this.Close(view);

            // ExportCancelledEvent carries the view model of the newly created editable tab.
            this.EventAggregator.GetEvent<ExportCancelledEvent>().Publish(returnView.ViewModel);

            return returnView;
        }

        public IWfaModuleView ExportWfaModule(IWfaModuleView view, bool showSeparately)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (view == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "view ist null.");
                return null;
            }

            if (!view.HasViewModelAndModel)
            {
                // ObjectDisposer setzt den Wert des nicht aktiven Views auf Null.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.");
                return null;
            }

            IWfaModuleViewModel activeViewModel = view.ViewModel;
            IWfaModuleModel exportableModel = activeViewModel.Model;

            // A model exported before keeps its ExportId, and a model without one gets a fresh
            // Guid.
            Guid oldExportId = exportableModel.ExportId;
            if (oldExportId == Guid.Empty)
            {
                exportableModel.ExportId = Guid.NewGuid();
            }

            // #72572
            var oldSaveState = exportableModel.SaveState;

            // #72572
            exportableModel.SaveState = SaveState.Unsaved;

            // The model is Unsaved while the data service exports it. On failure, both the id and
            // the previous save state are put back and null is returned, leaving the project as it
            // was.
            if (!this.DataService.ExportWfaModule(view, showSeparately))
            {
                // Die Setzung der "ExportId" war nur für die Ermittlung des Dateinamens temporär!
                exportableModel.ExportId = oldExportId;

                // #72572
                exportableModel.SaveState = oldSaveState;

                return null;
            }

            // Den Controller holen.
            IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.TypeId == view.ViewModel.Model.TypeId);

            // The checks from here on run after the data service has exported the module. A
            // missing controller or base module therefore throws with that export already done.
            if (moduleController == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul des Typs " + exportableModel.GetType().Name + " wurde nicht gefunden.");
                throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotFoundException, exportableModel.GetType().Name));
            }

            // Das zum ViewModel gehörende Basis-ViewModel ermitteln, von dem die Kind-ViewModels abgeleitet sind.
            IWfaModuleViewModel possibleBaseViewModel = this.GetWfaBaseModuleViewModel(activeViewModel);

            if (possibleBaseViewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Für das ViewModel des übergebenen Views kann kein Basis-ViewModel ermittelt werden.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            if (possibleBaseViewModel.Model == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das ermittelte Basis-ViewModel hat kein Model.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            IWfaBaseModuleModel baseViewModelModel = possibleBaseViewModel.Model as IWfaBaseModuleModel;

            if (baseViewModelModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das Model des Basis-ViewModels implementiert die Schnittstelle IWfaBaseModuleModel nicht.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            // Das ViewModel am zugehörigen Basis-ViewModel sperren.
            baseViewModelModel.LockBaseData();
            // After the base data, the choice block of the exported model is locked too.
            // CancelExport and ImportWfaModule unlock both again.
            baseViewModelModel.LockWfaModuleChoiceBlock(exportableModel);

            // Den View-Platzhalter erzeugen.
            IWfaModuleViewModel exportedModelStubViewModel = this.CreateExportedWfaModuleStub(moduleController);

            if (exportedModelStubViewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Die Export-Ansicht des Moduls konnte nicht erstellt werden.");
                throw new UnableToCreateExportedWfaModuleStubException(String.Format(Resources.UnableToCreateExportedWfaModuleStubException, exportableModel.Name));
            }

            // Die Daten am Platzhalter setzen.
            exportedModelStubViewModel.Model = exportableModel;
            // The placeholder tab shows the name in parentheses, the same as
            // CreateViewModelAndView produces for a read-only model coming from a file.
            exportedModelStubViewModel.DisplayedModuleName = "(" + exportableModel.Name + ")";
            exportedModelStubViewModel.IsCloseable = false;
            exportedModelStubViewModel.SiblingId = activeViewModel.SiblingId;

            // The placeholder view wraps the stub view model and belongs to the same project
            // through the copied sibling id.
            IWfaModuleView viewInstance = new ExportedWfaModuleStubView(exportedModelStubViewModel);

            // Den View der Ansicht hinzufügen.
            RegionManager.AddToRegion(RegionNames.MainRegion, viewInstance);

            // Das existierende WFA-Modul-View ausblenden.
            // ***** workaround for this ActiveTab switch behavior ***
            if (this.ActiveView == view)
            {
                // When the exported tab was active, ActiveView moves to the placeholder before the
                // original view leaves the region.
                this.ActiveView = viewInstance;
            }
            this.ViewsRegion.Remove(view);

            // The original view model leaves the registry without going through Close.
            // DataService.CloseWfaModule is not called for it and no WfaModuleClosedEvent is
            // published.
            this.LoadedIWfaModuleViewModels.Remove(view.ViewModel);

            // Das Speichern erfolgt erst nach Abarbeitung der Dispatcher-Warteschlange,
            // weil zuerst der View entfernt werden muss.
            if(Application.Current != null) Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(
                                        () =>
                                        {

                                        }));

            this.SaveActive();

            // ModuleExportedEvent carries the placeholder's view model.
            this.EventAggregator.GetEvent<ModuleExportedEvent>().Publish(viewInstance.ViewModel);

            // Das exportierte Model in die Liste aufnehmen.
            this.ExportedWfaModules.Add(exportableModel.ExportId, exportableModel.TypeId);

            return viewInstance;
        }

        public IWfaModuleView ImportWfaModule(IWfaModuleView view)
        {
            IWfaModuleModel newModel;
            IWfaModuleView returnView = null;

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // As in CancelExport, the sibling views are fixed here while Select reads their models
            // lazily later on.
            IEnumerable<IWfaModuleModel> siblingModels = this.GetSiblingViews(view).Select(item => item.ViewModel.Model);

            if (view == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "view ist null.");
                return null;
            }

            if (!view.HasViewModelAndModel)
            {
                // ObjectDisposer setzt den Wert des nicht aktiven Views auf Null.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der View hat kein ViewModel oder Model.");
                return null;
            }

            IWfaModuleViewModel activeViewModel = view.ViewModel;
            IWfaModuleModel activeModel = activeViewModel.Model;

            // The base view model's Model is read directly here, so the project must have a base
            // module before the explicit base checks further down are reached.
            newModel = this.DataService.ImportWfaModule(view, this.GetWfaBaseModuleViewModel(view.ViewModel).Model);

            // Null means nothing was imported, and nothing has been changed.
            if (newModel == null)
            {
                return null;
            }

            //SE #64898
            newModel.ExportId = Guid.Empty;
            // As in CancelExport, the imported model loses its export id and is marked Unsaved.
            newModel.SaveState = SaveState.Unsaved;

            // Den Controller holen.
            IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(item => item.TypeId == newModel.TypeId);

            if (moduleController == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der Modul-Controller für das Modul des Typs " + activeModel.GetType().Name + " wurde nicht gefunden.");
                throw new WfaModuleControllerNotLoadedException(String.Format(Resources.WfaModuleControllerNotFoundException, newModel.GetType().Name));
            }

            // The placeholder's export entry is removed before the unlock check. Base data are
            // unlocked only when no other sibling is still registered as exported.
            this.ExportedWfaModules.Remove(activeModel.ExportId);

            // Das zum ViewModel gehörende Basis-ViewModel ermitteln, von dem die Kind-ViewModels abgeleitet sind.
            IWfaModuleViewModel possibleBaseViewModel = this.GetWfaBaseModuleViewModel(activeViewModel);

            if (possibleBaseViewModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Für das ViewModel des übergebenen Views kann kein Basis-ViewModel ermittelt werden.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            if (possibleBaseViewModel.Model == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das ermittelte Basis-ViewModel hat kein Model.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            IWfaBaseModuleModel baseViewModelModel = possibleBaseViewModel.Model as IWfaBaseModuleModel;

            if (baseViewModelModel == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Das Model des Basis-ViewModels implementiert die Schnittstelle IWfaBaseModuleModel nicht.");
                throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
            }

            newModel.BaseModule = baseViewModelModel;
            newModel.InitializeBaseData(baseViewModelModel.Data);

            // Den neuen View erstellen und aktivieren.
            if (!siblingModels.Any(item => this.ExportedWfaModules.ContainsKey(item.ExportId)))
            {
                baseViewModelModel.UnlockBaseData();
            }

            baseViewModelModel.UnlockWfaModuleChoiceBlock(newModel, siblingModels.Where(item => item.TypeId != newModel.TypeId && item.TypeId != "1000").ToList());

            // Same order as CancelExport: the new view is created first and then the placeholder
            // is closed. ModuleImportedEvent carries the new view model.
            returnView = this.CreateViewModelAndView(moduleController, activeViewModel.SiblingId, WfaModulePosition.SecondOrLater, newModel);

            if (returnView == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Der neu generierte View ist leer.");
            }

            this.Close(view);

            this.EventAggregator.GetEvent<ModuleImportedEvent>().Publish(returnView.ViewModel);

            return returnView;
        }

        public void ShowManageWfaModulesDialog()
        {
            string displayName = "";

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            if (this.ActiveView != null)
            {
                // Views hidden by the non-EU toggle are left out of both the save check and the
                // list handed to the dialog.
                List<IWfaModuleView> siblingViews = this.GetSiblingViews(ActiveView).Except(InvisibleViews).ToList();

                // Unsaved modules must be saved first. Any answer other than Yes aborts, and so
                // does a failed save.
                if (!this.CheckAllWfaModulesAreSaved(siblingViews))
                {
                    YesNoCancel result = this.DialogService.ShowSaveChangesDialog(Resources.NonSavedModulesCannotBeExported);

                    if (result != YesNoCancel.Yes)
                    {
                        return;
                    }

                    if (!this.Save(siblingViews))
                    {
                        return;
                    }
                }

                // Views whose model TypeId is "1000" are taken as the project's base tab. More
                // than one raises WfaBaseModuleCountException below.
                var possibleBaseViewModel = siblingViews.Where(item => item.ViewModel.Model.TypeId == "1000");

                if (possibleBaseViewModel == null || siblingViews.Count() == 0)
                {
                    // Das sollte nicht sein.
                    // Wenn die Liste der Ansichten keine Ansicht mit einem WfaBaseModuleViewModel besitzt, wurde evtl. die falsche Methode zur Anzeige des Dialogs verwendet.
                    // Mögliche Ursache: "ManageWfaModulesDialog" kann nur dann verwendet werden, wenn ein Projekt bereits gestartet wurde.

                    this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Für das ViewModel des aktiven Views kann kein Basis-ViewModel ermittelt werden.");
                    throw new NoWfaBaseModuleFoundException(Resources.NoWfaBaseModuleFoundException);
                }

                if (possibleBaseViewModel.Count() > 1)
                {
                    // Das sollte auch nicht sein.
                    // Durch diese Überprüfung wird sichergestellt, dass für ein ViewModel die SiblingId auch das WfaBaseModuleViewModel identifiziert.

                    this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Für das ViewModel des aktiven Views wurden mehr als ein Basis-ViewModel ermittelt.");
                    throw new WfaBaseModuleCountException(Resources.WfaBaseModuleCountException);
                }

                IWfaModuleView baseView = possibleBaseViewModel.First();

                // Export management needs a saved file. A base module unknown to
                // DataService.LoadedWfaModules shows the not-saved dialog and stops here.
                if (this.DataService.LoadedWfaModules.ContainsKey(baseView.ViewModel.Model.Guid))
                {
                    displayName = this.DataService.LoadedWfaModules[baseView.ViewModel.Model.Guid];
                }
                else
                {
                    this.DialogService.ShowFileNotSavedDialog();
                    return;
                }

                // The dialog receives this service's export, import and cancel-export methods as
                // callbacks, together with the visible sibling views.
                this.DialogService.ShowManageWfaModulesDialog(displayName, this.ExportWfaModule, this.ImportWfaModule, this.CancelExport, siblingViews);
            }
        }

        public void RenderFile(bool IsWfaLight, bool checkConsistency = true)
        {
            List<IWfaModuleModel> wfaModelsToRender;

            // A full WFA render and a checked light render both go through the consistency check,
            // which returns null when errors were found. Only an unchecked light render prepares
            // the active project's models directly.
            if (!IsWfaLight)
            {
                wfaModelsToRender = this.StandaloneKonsistenzpruefungGesamt(true);
            }
            else if (checkConsistency)
            {
                wfaModelsToRender = this.StandaloneKonsistenzpruefungGesamt(true);
            }
            else
            {
                this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

                List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);

                wfaModelsToRender = new List<IWfaModuleModel>();

                // Each sibling is prepared in sibling order. Unlike in the checked path, views
                // hidden by the non-EU toggle are included.
                foreach (IWfaModuleView item in siblingViews)
                {
                    IWfaModuleModel model = item.ViewModel.Model;
                    IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                    WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                    this.LogService.LogMessage("Bereite " + model.Name  + " für das Ergebnisdokument vor.");
                    model.PrepareForRender();

                    wfaModelsToRender.Add(model);

                    this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet.");
                }
            }

            // Null means the consistency check found errors and has already shown its dialog, so
            // nothing is rendered.
            if (wfaModelsToRender == null)
                return;

            try
            {
                this.LogService.LogMessage("Das Ergebnisdokument wird generiert...");
                RenderService renderService = new RenderService();
                RenderDocxCategory type = RenderDocxCategory.FinalDocument;
                // Only an unchecked light render uses the draft-with-limits category. Every other
                // path renders the final document.
                if (IsWfaLight && !checkConsistency)
                {
                    type = RenderDocxCategory.DraftWholeDocumentWithLimits;
                }
                renderService.PresentDocxDocument(wfaModelsToRender, type, IsWfaLight);
            }
            catch (System.IO.IOException exc)
            {
                // IO errors and other errors are handled the same way: logged with the exception,
                // shown in an information dialog and reported by a warning notification.
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein IO-Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
            catch (Exception exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
        }

        public bool IsWFA()
        {
            List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);
            List<IWfaModuleModel> wfaModelsToRender = new List<IWfaModuleModel>();

            foreach (IWfaModuleView item in siblingViews)
            {
                IWfaModuleModel model = item.ViewModel.Model;
                // Only the first sibling with TypeId "1000" is examined, and the loop stops after
                // it.
                if (model.TypeId == "1000")
                {
                    IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                    WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                    // Returns false only if a direct child with ID "Wfa" is disabled. A missing
                    // child, a project without that sibling, or no active view at all gives true.
                    foreach (IElement element in model.Data.Children)
                    {
                        if (((IModelBase)element).ID == "Wfa")
                        {
                            if (element.IsEnabled == false)
                            {
                                return false;
                            }
                        }
                    }

                    break;
                }
            }
            return true;
        }

        public bool IsWFALight()
        {
            List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);
            List<IWfaModuleModel> wfaModelsToRender = new List<IWfaModuleModel>();

            foreach (IWfaModuleView item in siblingViews)
            {
                IWfaModuleModel model = item.ViewModel.Model;
                // Same scan as IsWFA, but for a direct child with ID "WfaLight".
                if (model.TypeId == "1000")
                {
                    IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                    WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                    foreach (IElement element in model.Data.Children)
                    {
                        if (((IModelBase)element).ID == "WfaLight")
                        {
                            if (element.IsEnabled == false)
                            {
                                return false;
                            }
                        }
                    }

                    break;
                }
            }
            return true;
        }

        public void RenderFileDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // No consistency check here: every sibling, including hidden ones, is prepared and
            // rendered as a draft with limits, with the light flag off.
            List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);

            List<IWfaModuleModel> wfaModelsToRender = new List<IWfaModuleModel>();

            foreach (IWfaModuleView item in siblingViews)
            {
                IWfaModuleModel model = item.ViewModel.Model;
                IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                this.LogService.LogMessage("Bereite " + model.Name + " für das Ergebnisdokument vor.");
                model.PrepareForRender();

                wfaModelsToRender.Add(model);

                this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet.");
            }

            try
            {
                this.LogService.LogMessage("Das Ergebnisdokument wird generiert...");
                RenderService renderService = new RenderService();
                renderService.PresentDocxDocument(wfaModelsToRender, RenderDocxCategory.DraftWholeDocumentWithLimits, false);
            }
            catch (System.IO.IOException exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein IO-Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
            catch (Exception exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
        }

        public void RenderTotalFileDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            //send notification event.
            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
            new Notification()
            {
                Category = NotificationCategory.Shell,
                Type = NotificationType.Information,
                Message = "Generierung des Ergebnisdokuments gestartet..."
            });

            // Same flow as RenderFileDraft, but announced by a start notification and rendered in
            // the draft category without limits.
            List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);

            List<IWfaModuleModel> wfaModelsToRender = new List<IWfaModuleModel>();

            foreach (IWfaModuleView item in siblingViews)
            {
                IWfaModuleModel model = item.ViewModel.Model;
                IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                this.LogService.LogMessage("Bereite " + model.Name + " für das Ergebnisdokument vor.");
                model.PrepareForRender();

                wfaModelsToRender.Add(model);

                this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet.");
            }

            try
            {
                this.LogService.LogMessage("Das Ergebnisdokument wird generiert...");
                RenderService renderService = new RenderService();
                renderService.PresentDocxDocument(wfaModelsToRender, RenderDocxCategory.DraftWholeDocumentNoLimits, false);
            }
            catch (System.IO.IOException exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein IO-Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
            catch (Exception exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
        }

        public void RenderWfaModule()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = "Generierung des Ergebnisdokuments gestartet..."
                });

            // Only the active tab's model is rendered, as a module-only draft, so ActiveView must
            // be set when this runs.
            IWfaModuleModel model = this.ActiveView.ViewModel.Model;

            IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
            WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

            this.LogService.LogMessage("Bereite " + model.Name + " für das Ergebnisdokument vor.");
            model.PrepareForRender();
            this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet.");


            try
            {
                this.LogService.LogMessage("Das Ergebnisdokument wird generiert...");
                RenderService renderService = new RenderService();

                List<IXmlModel> parameterList = new List<IXmlModel>();
                List<IWfaModuleModel> models = new List<IWfaModuleModel>();
                models.Add(model);

                renderService.PresentDocxDocument(models, RenderDocxCategory.DraftModuleOnly, false);
            }
            catch (System.IO.IOException exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein IO-Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
            catch (Exception exc)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Beim Generieren des Ergebnisdokuments ist ein Fehler aufgetreten:", exc);
                this.DialogService.ShowInformationDialog("Beim Generieren des Dokuments ist ein Fehler aufgetreten. Der Fehler wurde in der Log-Datei vermerkt.", "OK", "Dokument generieren");
                this.NotifyOutputDocumentNotGenerated();
            }
        }

        public List<IWfaModuleModel> StandaloneKonsistenzpruefungGesamt(bool outDokGenerierung)
        {
            string errors = "";
            string errorsTemp;
            bool isCorrect = false;

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = "Konsistenzprüfung gestartet..."
                });

            // Checks the active project: each visible sibling is prepared for rendering and
            // checked, and the errors of all siblings are collected into one text.
            List<IWfaModuleView> siblingViews = GetSiblingViews(ActiveView);

            List<IWfaModuleModel> wfaModelsToRender = new List<IWfaModuleModel>();

            foreach (IWfaModuleView item in siblingViews)
            {
                // Views hidden by the non-EU toggle are neither checked nor returned for
                // rendering.
                if (this.InvisibleViews.Contains(item))
                    continue;

                IWfaModuleModel model = item.ViewModel.Model;

                // An exported model still linked to a base module is not checked. It adds a fixed
                // error line instead, so such a project cannot produce the final document.
                if (model.ExportId != Guid.Empty)
                {
                    // Ein exportiertes Model mit zugewiesenem BaseModule wird nicht geprüft, sondern als Fehler gemeldet.
                    if (model.BaseModule != null)
                    {
                        errors = errors + model.Name + Resources.KonsistenzpruefungModulExportiertFehler + System.Environment.NewLine;
                        continue;
                    }
                }

                IWfaModuleController moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());
                WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

                this.LogService.LogMessage("Bereite " + model.Name + " für das Ergebnisdokument vor.");
                model.PrepareForRender();

                wfaModelsToRender.Add(model);

                this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet. Konsistenzprüfung startet...");

                // Each module's messages are appended with a trailing line break, and an empty
                // result adds nothing.
                errorsTemp = this.GetErrorsFromConsistencyCheck(model);

                if (errorsTemp != "")
                    errors = errors + errorsTemp + Environment.NewLine;

                // The log line reflects every error collected so far, not just this module's.
                this.LogService.LogMessage(string.Format("Konsistenzprüfung beendet - {0}.", (errors == "" ? "kein Fehler gefunden." : "es wurden Fehler gefunden.")));
            }

            //Haben alle angezeigten Module die notwendigen Abhängigkeiten?
            foreach (var sourceTypeId in this.ModuleDependencies.Keys)
            {
                // For each source TypeId present among the checked models, every listed target
                // TypeId must also be present. Example: entry "T~N" under a source with no model
                // of TypeId "T" adds "<source name> > N > Modul fehlt". Hidden and skipped
                // exported modules are not in the list, so dependencies on them count as missing.
                IWfaModuleModel sourceModel = wfaModelsToRender.FirstOrDefault(item => item.TypeId == sourceTypeId);

                if(sourceModel != null)
                {
                    foreach(string targetModuleAlias in this.ModuleDependencies[sourceTypeId])
                    {
                        string[] items = targetModuleAlias.Split('~');

                        // Entries that do not split into exactly two parts are skipped.
                        if (items.Length == 2)
                        {
                            if (wfaModelsToRender.FirstOrDefault(item => item.TypeId == items[0]) == null)
                            {
                                errors = errors + sourceModel.Name + " > " + items[1] + " > Modul fehlt" + Environment.NewLine;
                            }
                        }
                    }
                }
            }

            // With errors, a warning notification is sent only when the check is part of document
            // generation, then the error dialog appears and WfaModuleUpdateShowKonsistenzEvent
            // carries false. Without errors, the event carries true.
            if (errors != "")
            {
                if(outDokGenerierung)this.NotifyOutputDocumentNotGenerated(Resources.Notification_ConsistencyErrorsFound);
                this.DialogService.ShowConsistencyCheckErrorsDialog(errors);

                // Wenn Konsistenzfehler gefunden wurden, soll das ResultTab auf jeden Fall angezeigt werden. Notify the "WfaModuleServiceModule".
                this.EventAggregator.GetEvent<WfaModuleUpdateShowKonsistenzEvent>().Publish(false);

                isCorrect = false;
            }
            else
            {
                isCorrect = true;

                // Wenn keine Konsistenzfehler gefunden wurden, wird der Resultat-Tab ausgeblendet. Notify the "WfaModuleServiceModule".
                this.EventAggregator.GetEvent<WfaModuleUpdateShowKonsistenzEvent>().Publish(true);
            }

            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = "Konsistenzprüfung beendet."
                });
            // The prepared models are returned only when the check passed. Null tells RenderFile
            // to stop.
            return isCorrect ? wfaModelsToRender : null;
        }

        public void StandaloneKonsistenzpruefungSeite()
        {
            string errors = "";

            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = "Konsistenzprüfung gestartet..."
                });

            // Checks only the questionnaire page currently shown in the active tab.
            IWfaModuleModel model = this.ActiveView.ViewModel.Model;

            // An exported model linked to a base module returns right away, after the start
            // notification but without the end notification.
            if (model.ExportId != Guid.Empty && model.BaseModule != null)
                return;

            var moduleController = this.InitializedIWfaModuleControllers.FirstOrDefault(undef => undef.GetIWfaModuleModelType() == model.GetType());

            WfaModuleDataTransformer dataTransformer = (WfaModuleDataTransformer)moduleController.CreateIWfaModuleDataTransformer();

            // The model is prepared for rendering before the page check, as in the full check.
            model.PrepareForRender();

            this.LogService.LogMessage(model.Name + " wurde für das Ergebnisdokument vorbereitet. Konsistenzprüfung startet...");

            IQuestionnaireParentElement currentPage = (IQuestionnaireParentElement)this.ActiveView.ViewModel.CurrentQuestionnairePage;

            string currentErrors;

            // Pages whose model type derives directly from Page use the check without depth.
            // Example: a class deriving from a subclass of Page fails this test and goes to the
            // full check. Elements with ID "Ziele" or "Massnahmen" yield no errors here.
            if (currentPage.Model.GetType().BaseType == typeof(Page))
            {
                currentErrors = (((Page)currentPage.Model).CheckConsistencyWhitoutDepth());
            }
            else
            {
                if (currentPage.Model.ID == "Ziele" || currentPage.Model.ID == "Massnahmen")
                    currentErrors = string.Empty;
                else
                    currentErrors = ((IParentElement)currentPage.Model).CheckConsistency();
            }

            this.LogService.LogMessage(string.Format("Konsistenzprüfung beendet - {0}.", (errors == "" ? "kein Fehler gefunden." : "es wurden Fehler gefunden.")));

            // Errors publish the result event with false and then show the dialog. No errors
            // publish true.
            if (currentErrors != "")
            {
                errors = errors + currentErrors + Environment.NewLine;
          
                // Wenn Konsistenzfehler gefunden wurden, soll der Resultat-Tab angezeigt werden. Notify the "WfaModuleServiceModule".
                this.EventAggregator.GetEvent<WfaModuleUpdateShowKonsistenzEvent>().Publish(false);
                this.DialogService.ShowConsistencyCheckErrorsDialog(errors);
            }
            else
            {
                // Wenn keine Konsistenzfehler gefunden wurden, wird der Resultat-Tab ausgeblendet. Notify the "WfaModuleServiceModule".
                this.EventAggregator.GetEvent<WfaModuleUpdateShowKonsistenzEvent>().Publish(true);
            }

            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = "Konsistenzprüfung beendet."
                });
        }

        public bool CheckViewsHaveViewModelsAndModels(IEnumerable<IWfaModuleView> views)
        {
            if (views == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "views ist null.");
                return false;
            }

            // An empty sequence fails, so callers treat an empty project the same as one with a
            // detached view.
            if (views.Count() == 0)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Die Anzahl der übergebenen Views ist Null.");
                return false;
            }

            // Returns false at the first view that is missing its view model or model.
            foreach (IWfaModuleView view in views)
            {
                if (!view.HasViewModelAndModel)
                {
                    return false;
                }
            }

            return true;
        }

        public bool CheckViewModelsHaveModels(IEnumerable<IWfaModuleViewModel> viewModels)
        {
            if (viewModels == null)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "viewModels ist null.");
                return false;
            }

            // Same rules for view models: null or empty input fails, as does any entry without a
            // model.
            if (viewModels.Count() == 0)
            {
                this.LogService.LogErrorMessage(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name, "Die Anzahl der übergebenen ViewModels ist Null.");
                return false;
            }

            foreach (IWfaModuleViewModel viewModel in viewModels)
            {
                if (!viewModel.HasModel)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Interfacemethoden

        private static int CompareViews(object x, object y)
        {
            // Orders views by sibling id and then by model TypeId as text. Any pair that involves
            // other region content returns 1.
            if (x is IWfaModuleView && y is IWfaModuleView)
            {
                IWfaModuleView vX = (IWfaModuleView)x;
                IWfaModuleView vY = (IWfaModuleView)y;

                // Example: two views of the same project tie on sibling id and are then ordered by
                // TypeId, while views of different projects are ordered by sibling id alone.
                int r = vX.ViewModel.SiblingId.CompareTo(vY.ViewModel.SiblingId);

                if (r != 0)
                {
                    return r;
                }

                r = vX.ViewModel.Model.TypeId.CompareTo(vY.ViewModel.Model.TypeId);
                
                return r;
            }
            else
                return 1;
        }

        #region Benachrichtigung

        /// <summary>
        /// Publishes a Shell information notification with the resource text for a newly created
        /// project.
        /// </summary>
        private void NotifyNewWfaBaseModuleCreated(string optionalMessage = "")
        {
            //send notification event.
            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Information,
                    Message = string.Format(Resources.Notification_NewWfaBaseModuleCreated)
                });
        }

        /// <summary>
        /// Publishes a Shell warning. optionalMessage fills the resource format, and it is empty
        /// except when the consistency check passes its own text.
        /// </summary>
        private void NotifyOutputDocumentNotGenerated(string optionalMessage = "")
        {
            //send notification event.
            this.EventAggregator.GetEvent<NotificationEvent>().Publish(
                new Notification()
                {
                    Category = NotificationCategory.Shell,
                    Type = NotificationType.Warning,
                    Message = String.Format(Resources.Notification_OutputDocumentNotGenerated, optionalMessage)
                });
        }

        #endregion

    }
}
