/*
 * Acts as the main window's view model: it links the menu service, the module service and the
 * event aggregator into the shell's commands, window title and status notifications. The
 * constructor casts the injected menu service, seeds the notification list with Ready, subscribes
 * to the aggregator's events and then builds every DelegateCommand in ConfigureCommands, attaching
 * most of them to menu items. Module events update the window title and re-query CanExecute on the
 * non-public command properties by reflection. Most Execute methods log their start and hand the
 * work to the module service, while the CanExecute methods read its loaded state, product variant
 * and export state. Command-line arguments queue file names and load the first file after a short
 * background delay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wpf.Prism.Menu;
using Microsoft.Practices.ServiceLocation;
using System.Reflection;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Infrastructure.Menu;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;
using System.Diagnostics;

namespace Lanvarex.Wfa.Shell.ViewModels
{
    /// <summary>
    /// MEF exports the class under its own type, and the container builds it through the importing
    /// constructor below.
    /// </summary>
    [Export]
    public class ShellViewModel : NotificationObject, IShellViewModel
    {
        /// <summary>
        /// Static, so every instance of the class shares this one list for the whole process;
        /// AddCommandLineArgs fills it and FileNames hands it out.
        /// </summary>
        private static List<string> fileNames = new List<string>();
        /// <summary>
        /// Cache for ClassTypeName, empty until that property is first read.
        /// </summary>
        private string classTypeName;
        /// <summary>
        /// Resolved from the service locator in the constructor rather than injected; it must be
        /// set before any of the Subscribe calls there.
        /// </summary>
        protected IEventAggregator EventAggregator;
        private Notification lastNotification;
        /// <summary>
        /// Backing field for the lazily resolved LogService property; it stays null until first
        /// use.
        /// </summary>
        private LogService.LogService _LogService;
        protected IWfaModuleService WfaModuleService;
        /// <summary>
        /// Runtime type name, computed on first read and then reused. A subclass therefore logs
        /// under its own name; it is passed as the class label to every log call.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(this.classTypeName))
                {
                    this.classTypeName = this.GetType().Name;
                }
                return this.classTypeName;
            }
        }
        
        /// <summary>
        /// Returns the shared static list itself, not a copy, so a caller that adds to it changes
        /// what every instance sees.
        /// </summary>
        public List<string> FileNames
        {
            get { return fileNames; }  
        }
        /// <summary>
        /// Bound by the view; PropertyChanged is raised only when the new value differs according
        /// to Notification's != operator, so setting the same value again causes no UI update.
        /// </summary>
        public Notification LastNotification 
        {
            get
            {
                return this.lastNotification;
            }
            set
            {
                if (this.lastNotification != value)
                {
                    this.lastNotification = value;
                    this.RaisePropertyChanged(() => this.LastNotification);
                }
            }
        }

        /// <summary>
        /// Resolved from the service locator on first access and cached. The final log call in the
        /// constructor is the first use here, so the locator must be able to supply a LogService by
        /// then.
        /// </summary>
        protected LogService.LogService LogService
        {
            get
            {
                if (this._LogService == null)
                {
                    this._LogService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return this._LogService;
            }
        }

        /// <summary>
        /// Held as the concrete MenuService because ConfigureCommands needs its named menu items,
        /// which it reads through this type.
        /// </summary>
        public MenuService MenuService { get; protected set; }

        /// <summary>
        /// Grows by one entry for each notification event that passes the subscription filter; the
        /// handler only appends to it.
        /// </summary>
        public List<Notification> Notifications { get; set; }

        /// <summary>
        /// Same change-only notification pattern as LastNotification; the event handlers below
        /// build the title from module names and save-location tokens.
        /// </summary>
        public string WindowTitle
        {
            get { return this.windowTitle; }
            set
            {
                if (this.windowTitle != value)
                {
                    this.windowTitle = value;
                    this.RaisePropertyChanged(() => this.WindowTitle);
                }
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the title starts as the plain
        /// resource text before any module is active.
        /// </summary>
        private string windowTitle = Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;

        /// <summary>
        /// MEF calls this constructor with the resolved menu and module services.
        /// </summary>
        [ImportingConstructorAttribute]
        public ShellViewModel
        (
            IMenuService menuService,
            IWfaModuleService wfaModuleService)
        {
            // The explicit cast throws InvalidCastException if the supplied IMenuService is not a
            // MenuService, so construction depends on that concrete implementation.
            this.MenuService = (MenuService)menuService;
            this.Notifications = new List<Notification>();
            // Ready becomes both the current notification and the first entry of the history, so
            // the status area shows it before any event arrives.
            this.LastNotification = Notification.Ready;
            this.Notifications.Add(Notification.Ready);
            this.WfaModuleService = wfaModuleService;
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // The plain Subscribe overloads used here run the handler on the publishing thread and
            // keep only a weak reference to it.
            this.EventAggregator.GetEvent<ActiveIWfaModuleViewModelChangedEvent>().Subscribe(
                this.ActiveIWfaModuleViewModelChangedEventHandler);
            // Notifications are delivered on the UI thread because LastNotification feeds a
            // binding. Passing false holds the handler by a weak reference. Only events whose
            // Category is NotificationCategory.Shell or the DataService's FileOperation reach the handler.
            this.EventAggregator.GetEvent<NotificationEvent>().Subscribe(
                this.NotificationEventHandler,
                ThreadOption.UIThread,
                false,
                notification => notification.Category == NotificationCategory.Shell || notification.Category == NotificationCategory.FileOperation);
            // Only the title is updated for a save-location change; command availability is not
            // refreshed by that handler.
            this.EventAggregator.GetEvent<SaveLocationChangedEvent>().Subscribe(
            this.SaveLocationChangedEventHandler);
            this.EventAggregator.GetEvent<WfaModuleLoadedEvent>().Subscribe(
                this.WfaModuleLoadedEventHandler);
            this.EventAggregator.GetEvent<WfaModuleClosedEvent>().Subscribe(
                this.WfaModuleClosedEventHandler);
            this.EventAggregator.GetEvent<UpdateCommandsAvailabilityRequested>().Subscribe(this.UpdateCommandsAvailabilityRequestedHandler);
            // Must run after MenuService is assigned, since it writes commands into its menu
            // items. It must also run before any handler calls
            // RaiseCanExecuteChangedForAllCommands, which dereferences every command property.
            ConfigureCommands();
            LogService.LogMessage(this.GetType().Name + ": ShellViewModel instanziiert.");
        }        

        /// <summary>
        /// Rebuilds the title for the newly active module. A base-module model gives
        /// "DisplayedModuleName - WindowTitle"; any other model gets the module service's
        /// save-location token in front, for example "token - name - WindowTitle". A null view
        /// model only logs an error and leaves the title and commands as they were.
        /// </summary>
        private void ActiveIWfaModuleViewModelChangedEventHandler(
            IWfaModuleViewModel viewModel)
        {
            if (viewModel != null)
            {
                if (viewModel.Model is IWfaBaseModuleModel)
                {
                    this.WindowTitle = viewModel.DisplayedModuleName + " - " + Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;
                }
                else
                {
                    this.WindowTitle =
                        this.WfaModuleService.GetSaveLocationToken(viewModel) + " - " +
                        viewModel.DisplayedModuleName + " - " + Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;
                }
                // The export state and module type that the CanExecute methods read depend on the
                // active module, so every bound menu item re-queries its availability here.
                this.RaiseCanExecuteChangedForAllCommands();

            }
            else
            {
                LogService.LogErrorMessage(
                    ClassTypeName,
                    MethodBase.GetCurrentMethod().Name,
                    "viewModel ist null.",
                    null);
            }
        }

        /// <summary>
        /// Called on the UI thread and only for Shell or FileOperation notifications, as the
        /// subscription specifies; the history and the bound status change together.
        /// </summary>
        private void NotificationEventHandler(Notification notification)
        {
            this.Notifications.Add(notification);
            this.LastNotification = notification;
        }

        /// <summary>
        /// Receives views mapped to their new save locations and updates the title only when the
        /// active view is among them. It uses Model.Name, whereas the active-change handler uses
        /// DisplayedModuleName. For base-module models it uses the new location from the
        /// dictionary; for others it uses the service's token.
        /// </summary>
        private void SaveLocationChangedEventHandler(Dictionary<IWfaModuleView, string> views)
        {
            // Interface-typed keys are compared by reference. A null ActiveView matches no key,
            // because a dictionary cannot hold a null key, so that case also logs and returns.
            if (views.Where(item =>
                item.Key == this.WfaModuleService.ActiveView).Count() == 0)
            {
                LogService.LogErrorMessage(
                    ClassTypeName,
                    MethodBase.GetCurrentMethod().Name,
                    "In der übergebenen Liste der Views war der aktive View laut WfaModuleService nicht enthalten.",
                    null);
                return;
            }

            // First cannot throw here, because the check above has already found at least one
            // matching key.
            KeyValuePair<IWfaModuleView, string> activeItem = views.Where(item =>
                item.Key == this.WfaModuleService.ActiveView).First();
            // Guards the ViewModel and Model dereferences below; without it, a view that is still
            // being set up would cause a NullReferenceException.
            if (activeItem.Key.HasViewModelAndModel == false)
            {
                LogService.LogErrorMessage(
                    ClassTypeName,
                    MethodBase.GetCurrentMethod().Name,
                    "Der aktive View hat kein ViewModel oder Model.",
                    null);
                return;
            }
            IWfaModuleViewModel activeViewModel = activeItem.Key.ViewModel;
            if (activeViewModel.Model is IWfaBaseModuleModel)
            {
                this.WindowTitle = activeItem.Value + " - " + activeViewModel.Model.Name + " - " + Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;
            }
            else
            {
                this.WindowTitle =
                    this.WfaModuleService.GetSaveLocationToken(activeViewModel) + " - " +
                    activeViewModel.Model.Name + " - " + Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;
            }
        }

        /// <summary>
        /// The passed view model is ignored; any request refreshes all commands.
        /// </summary>
        private void UpdateCommandsAvailabilityRequestedHandler(IWfaModuleViewModel wfaModuleViewModel)
        {
            this.RaiseCanExecuteChangedForAllCommands();
        }

        private void WfaModuleLoadedEventHandler(
            IWfaModuleViewModel viewModel)
        {
            RaiseCanExecuteChangedForAllCommands();
        }

        /// <summary>
        /// Resets the title to its plain resource text only once no module remains loaded.
        /// Otherwise the title stays until an active-change event sets it again.
        /// </summary>
        private void WfaModuleClosedEventHandler(
            KeyValuePair<string, WfaSiblingId> moduleInfo)
        {
            if (this.WfaModuleService.AreAnyWfaModulesLoaded == false)
            {
                this.WindowTitle = Lanvarex.Wfa.Shell.Properties.Resources.WindowTitle;
            }
            RaiseCanExecuteChangedForAllCommands();
        }

        /// <summary>
        /// The command properties are non-public, which is why RaiseCanExecuteChangedForAllCommands
        /// finds them by reflection. ConfigureCommands assigns each of them once.
        /// </summary>
        protected DelegateCommand CloseAllCommand { get; private set; }

        protected DelegateCommand CloseCommand { get; private set; }

        protected DelegateCommand ExitCommand { get; private set; }

        protected DelegateCommand GenerateOutputDocument { get; private set; }

        protected DelegateCommand GenerateWFALightOutputDocument { get; private set; }

        protected DelegateCommand GenerateWFALightOutputDocumentDraft { get; private set; }

        protected DelegateCommand GenerateOutputDocumentDraft { get; private set; }

        protected DelegateCommand GenerateTotalOutputDocumentDraft { get; private set; }

        protected DelegateCommand GenerateOutputDocumentModuleDraft { get; private set; }

        protected DelegateCommand HelpAboutCommand { get; private set; }

        protected DelegateCommand HelpDatengrundlagenCommand { get; private set; }

        protected DelegateCommand HelpHandbuchCommand { get; private set; }

        protected DelegateCommand HelpLinkCommand { get; private set; }       
        
        protected DelegateCommand ManageWfaModulesCommand { get; private set; }
       
        protected DelegateCommand NewCommand { get; private set; }

        protected DelegateCommand OpenCommand { get; private set; }       

        protected DelegateCommand SaveAllCommand { get; private set; }      

        protected DelegateCommand SaveAsCommand { get; private set; }

        protected DelegateCommand SaveCommand { get; set; }

        /// <summary>
        /// The four public ShortCut commands are not found by the NonPublic-only reflection scan in
        /// RaiseCanExecuteChangedForAllCommands, so they are never told to re-query.
        /// </summary>
        public DelegateCommand ShortCutNewCommand { get; set; }

        public DelegateCommand ShortCutOpenCommand { get; set; }

        public DelegateCommand ShortCutSaveCommand { get; set; }

        public DelegateCommand ShortCutCloseCommand { get; set; }

        protected DelegateCommand KonsistenzAktivesVorhabenCommand { get; set; }

        protected DelegateCommand KonsistenzAktiveSeiteCommand { get; set; }

        protected virtual bool CanExecuteClose()
        {
            return this.WfaModuleService.AreAnyWfaModulesLoaded;
        }

        /// <summary>
        /// Closing all modules follows exactly the same rule as closing the active one: at least
        /// one module must be loaded.
        /// </summary>
        protected virtual bool CanExecuteCloseAll()
        {
            return CanExecuteClose();
        }

        protected virtual bool CanExecuteExit()
        {
            return true;
        }

        /// <summary>
        /// Final-document rule for the full variant. Nothing loaded, a non-WFA product, or an
        /// Undefined or Exported state gives false. For example, a loaded WFA module in the
        /// NotExported state gives true. Unknown enum values fall to default and also give false.
        /// </summary>
        protected virtual bool CanExecuteGenerateOutputDocument()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;

            if (!this.WfaModuleService.IsWFA())
                return false;

            // A final document is allowed for a module that is not exported or is integrated
            // from an export. Undefined and exported modules block it.
            switch (this.WfaModuleService.ExportStateOfCurrentWfaModule)
            {
                case WfaModuleExportState.Undefined:
                    return false;
                case WfaModuleExportState.Exported:
                    return false;
                case WfaModuleExportState.IntegratedExported:
                    return true;
                case WfaModuleExportState.NotExported:
                    return true;
                default:
                    return false;
            };
        }

        /// <summary>
        /// Same state rule as the final WFA document, but it requires IsWFALight instead of IsWFA.
        /// </summary>
        protected virtual bool CanExecuteGenerateWFALightOutputDocument()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;

            if (!this.WfaModuleService.IsWFALight())
                return false;

            switch (this.WfaModuleService.ExportStateOfCurrentWfaModule)
            {
                case WfaModuleExportState.Undefined:
                    return false;
                case WfaModuleExportState.Exported:
                    return false;
                case WfaModuleExportState.IntegratedExported:
                    return true;
                case WfaModuleExportState.NotExported:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses exactly the same checks as the Light final document, so both Light commands are
        /// always enabled together.
        /// </summary>
        protected virtual bool CanExecuteGenerateWFALightOutputDocumentDraft()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;

            if (!this.WfaModuleService.IsWFALight())
                return false;

            switch (this.WfaModuleService.ExportStateOfCurrentWfaModule)
            {
                case WfaModuleExportState.Undefined:
                    return false;
                case WfaModuleExportState.Exported:
                    return false;
                case WfaModuleExportState.IntegratedExported:
                    return true;
                case WfaModuleExportState.NotExported:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The loaded check is repeated inside CanExecuteGenerateOutputDocument, so the draft is
        /// enabled exactly when the final WFA document is, including the IsWFA requirement.
        /// </summary>
        protected virtual bool CanExecuteGenerateOutputDocumentDraft()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;
            return CanExecuteGenerateOutputDocument();
        }

        /// <summary>
        /// Also delegates to the final-document rule, so the total draft is enabled only for WFA
        /// modules that are NotExported or IntegratedExported.
        /// </summary>
        protected virtual bool CanExecuteGenerateTotalOutputDocumentDraft()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;
            return CanExecuteGenerateOutputDocument();
        }

        /// <summary>
        /// Has no product-variant check, so it applies to both variants. For example, an Exported
        /// module allows a module draft but blocks the final document.
        /// </summary>
        protected virtual bool CanExecuteGenerateOutputDocumentModuleDraft()
        {
            if (!this.WfaModuleService.AreAnyWfaModulesLoaded)
                return false;

            // The opposite of the final-document rule applies to Exported and IntegratedExported.
            // A module draft is allowed for an exported module but not for an integrated one.
            switch (this.WfaModuleService.ExportStateOfCurrentWfaModule)
            {
                case WfaModuleExportState.Undefined:
                    return false;
                case WfaModuleExportState.Exported:
                    return true;
                case WfaModuleExportState.IntegratedExported:
                    return false;
                case WfaModuleExportState.NotExported:
                    return true;
                default:
                    return false;
            };
        }
        
        protected virtual bool CanExecuteHelpAbout()
        {
            return true;
        }
        
        protected virtual bool CanExecuteHelpDatengrundlagen()
        {
            return true;
        }
        
        protected virtual bool CanExecuteHelpHandbuch()
        {
            return true;
        }
        
        protected virtual bool CanExecuteHelpLink()
        {
            return true;
        }        

        /// <summary>
        /// Enabled only when an active view with a view model exists, the module is not a closeable
        /// one carrying a non-empty ExportId, and GetSiblingViews returns at least two views. For
        /// example, ExportId Guid.Empty with three siblings gives true, and one sibling gives
        /// false.
        /// </summary>
        protected virtual bool CanExecuteManageWfaModules()
        {
            if (this.WfaModuleService.ActiveView != null)
            {
                IWfaModuleViewModel activeViewModel = this.WfaModuleService.ActiveView.ViewModel;
                if (activeViewModel != null)
                {
                    if (activeViewModel.IsCloseable
                        && activeViewModel.Model != null
                        && activeViewModel.Model.ExportId != Guid.Empty)
                        return false;
                    else if (this.WfaModuleService.GetSiblingViews(this.WfaModuleService.ActiveView).Count < 2)
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        protected virtual bool CanExecuteNew()
        {
            return true;
        }

        protected virtual bool CanExecuteOpen()
        {
            return true;
        }
       
        /// <summary>
        /// Save, Save All and Save As share the same rule: at least one module must be loaded.
        /// </summary>
        protected virtual bool CanExecuteSave()
        {
            return this.WfaModuleService.AreAnyWfaModulesLoaded;
        }

        protected virtual bool CanExecuteSaveAll()
        {
            return this.WfaModuleService.AreAnyWfaModulesLoaded;
        }

        protected virtual bool CanExecuteSaveAs()
        {
            return this.WfaModuleService.AreAnyWfaModulesLoaded;
        }
        protected virtual bool CanExecuteKonsistenzpruefungGlobal()
        {
            //Stand alone Variante: Kann immer, wenn Modul offen ist.
            return this.WfaModuleService.AreAnyWfaModulesLoaded;
        }

        /// <summary>
        /// False when there is no active view, view model or model. Otherwise false only when
        /// ExportId is set and a BaseModule exists; for example, ExportId Guid.Empty gives true
        /// whatever BaseModule is.
        /// </summary>
        protected virtual bool CanExecuteKonsistenzpruefungSeite()
        {            
            if (this.WfaModuleService.ActiveView != null)
            {
                IWfaModuleViewModel activeViewModel = this.WfaModuleService.ActiveView.ViewModel;
                if (activeViewModel != null)
                {
                    if (activeViewModel.Model != null)
                    {
                        //Kommt mit Guid.Empty: Stand alone Modus 
                        if ((activeViewModel.Model.ExportId != Guid.Empty &&
                            activeViewModel.Model.BaseModule != null))
                            return false;
                        else
                            return true;
                    }
                   
                }
            }
            return false;            
        }

        /// <summary>
        /// Like most Execute methods, it logs the start and then hands the action to the module
        /// service.
        /// </summary>
        protected virtual void ExecuteClose()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.CloseActive();
        }
        
        protected virtual void ExecuteCloseAll()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.CloseAll();
        }
        
        /// <summary>
        /// CheckCanExit closes all modules first; the application shuts down only if that returns
        /// true, so a refused close leaves it running.
        /// </summary>
        protected virtual void ExecuteExit()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            if (this.CheckCanExit())
            {
                Application.Current.Shutdown();
            }
        }

        protected virtual void ExecuteGenerateOutputDocument()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            // The first flag is false here and true for the two Light commands; the second flag is
            // true for the final documents and false for the Light draft.
            this.WfaModuleService.RenderFile(false, true);
        }

        protected virtual void ExecuteGenerateWfaLightOutputDocument()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.RenderFile(true, true);
        }
        
        protected virtual void ExecuteGenerateWfaLightOutputDocumentDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.RenderFile(true, false);
        }

        protected virtual void ExecuteGenerateOutputDocumentDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            // The full-variant drafts use their own service methods rather than the flags of
            // RenderFile.
            this.WfaModuleService.RenderFileDraft();
        }

        protected virtual void ExecuteGenerateTotalOutputDocumentDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.RenderTotalFileDraft();
        }

        protected virtual void ExecuteGenerateOutputDocumentModuleDraft()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.RenderWfaModule();
        }
        
        protected virtual void ExecuteHelpAbout()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.ShowHelpAboutDialog();
        }
        
        protected virtual void ExecuteHelpDatengrundlagen()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            try
            {
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        protected virtual void ExecuteHelpHandbuch()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            try
            {                                
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Opens the fixed absolute URI through Process.Start. Any exception from building the Uri
        /// or starting the process ends in the empty catch, so the command just returns.
        /// </summary>
        protected virtual void ExecuteHelpLink()
        {   
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            try
            {
                ProcessStartInfo pInfo =
               new ProcessStartInfo(
                   new Uri("https://www.publicservice.example/impact_assessment/index.html").AbsoluteUri);
                Process.Start(pInfo);
            }
            catch (Exception)
            {
             }
        }
        
        protected virtual void ExecuteManageWfaModules()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.ShowManageWfaModulesDialog();
        }
        
        protected virtual void ExecuteNew()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.CreateNewWfaBaseModule();
        }

        protected virtual void ExecuteOpen()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            try
            {
                this.WfaModuleService.Load();
            }
            catch (WfaModuleControllerNotLoadedException)
            {
                throw;                
            }
        }

        /// <summary>
        /// Public so that a file dropped onto the view can be loaded by path. It checks no
        /// CanExecute method before calling Load.
        /// </summary>
        public virtual void ExecuteDrop(string filename)
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.Load(filename);
        }
        
        protected virtual void ExecuteSave()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.SaveActive();
        }
        
        protected virtual void ExecuteSaveAll()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
            this.WfaModuleService.SaveAll();
        }
        
        protected virtual void ExecuteSaveAs()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(
                this.ClassTypeName,
                MethodBase.GetCurrentMethod().Name,
                "");
                this.WfaModuleService.SaveAsActive();
        }

        /// <summary>
        /// Unlike the other Execute methods, the two consistency-check methods write no start entry
        /// to the log.
        /// </summary>
        protected virtual void ExecuteKonsistenzpruefungAktiveSeite()
        {
            this.WfaModuleService.StandaloneKonsistenzpruefungSeite();
        }

        protected virtual void ExecuteKonsistenzpruefungAktivesVorhaben()
        {
            this.WfaModuleService.StandaloneKonsistenzpruefungGesamt(false);
        }
        
        /// <summary>
        /// Treats the first element as not being a file: every later element is added to the shared
        /// list, but only the second element is loaded. For example, ["app.exe", "a", "b"] adds "a"
        /// and "b" and loads "a". With one element or none, nothing happens.
        /// </summary>
        public void AddCommandLineArgs(IEnumerable<string> args)
        {
            if (args.Count() > 1)
            {
                for (int i = 1; i < args.Count(); i++)
                {
                    fileNames.Add(args.ElementAt(i));
                }
                // DoWork waits 100 ms off the calling thread and passes the file name through as
                // Result. RunWorkerCompleted runs through the calling thread's synchronization
                // context, so Load runs on the UI thread when this is called from it.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (obj, dwargs) =>
                {
                    Thread.Sleep(100);
                    dwargs.Result = dwargs.Argument;
                };
                backgroundWorker.RunWorkerCompleted += (obj, rcargs) =>
                {
                    WfaModuleService.Load(rcargs.Result.ToString());
                };
                backgroundWorker.RunWorkerAsync(args.ElementAt(1));
            }
        }
        
        /// <summary>
        /// Pairs each Execute method with its CanExecute method; DelegateCommand calls the
        /// CanExecute method again whenever RaiseCanExecuteChanged is raised. Most commands are
        /// then written into a named menu item of MenuService.
        /// </summary>
        protected void ConfigureCommands()
        {

            this.CloseAllCommand = new DelegateCommand(
                this.ExecuteCloseAll,
                this.CanExecuteCloseAll);
            this.MenuService.FileCloseAllMenu.Command = this.CloseAllCommand;

            this.CloseCommand = new DelegateCommand(
                this.ExecuteClose,
                this.CanExecuteClose);
            this.MenuService.FileCloseMenu.Command = this.CloseCommand;
            
            this.ExitCommand = new DelegateCommand(
                this.ExecuteExit,
                this.CanExecuteExit);
            this.MenuService.FileExitMenu.Command = this.ExitCommand;

            this.GenerateOutputDocument = new DelegateCommand(
                this.ExecuteGenerateOutputDocument,
                this.CanExecuteGenerateOutputDocument);
            this.MenuService.OutputDocumentGenerateMenu.Command = this.GenerateOutputDocument;

            this.GenerateWFALightOutputDocument = new DelegateCommand(
                ExecuteGenerateWfaLightOutputDocument,
                CanExecuteGenerateWFALightOutputDocument);
            this.MenuService.OutputDocumentLightGenerateMenu.Command = this.GenerateWFALightOutputDocument;

            this.GenerateWFALightOutputDocumentDraft = new DelegateCommand(
                ExecuteGenerateWfaLightOutputDocumentDraft,
                CanExecuteGenerateWFALightOutputDocumentDraft);
            this.MenuService.OutputDocumentLightDraftGenerateMenu.Command = this.GenerateWFALightOutputDocumentDraft;

            this.GenerateOutputDocumentDraft = new DelegateCommand(
                ExecuteGenerateOutputDocumentDraft,
                CanExecuteGenerateOutputDocumentDraft);
            
            this.GenerateTotalOutputDocumentDraft = new DelegateCommand(
                ExecuteGenerateTotalOutputDocumentDraft,
                CanExecuteGenerateTotalOutputDocumentDraft);
            this.MenuService.OutputDocumentGenerateTotalDraftMenu.Command = this.GenerateTotalOutputDocumentDraft;
            
            this.GenerateOutputDocumentModuleDraft = new DelegateCommand(
                ExecuteGenerateOutputDocumentModuleDraft,
                CanExecuteGenerateOutputDocumentModuleDraft);
            
            this.HelpAboutCommand = new DelegateCommand(
                this.ExecuteHelpAbout,
                this.CanExecuteHelpAbout);
            this.MenuService.HelpInfoMenu.Command = this.HelpAboutCommand;

            this.HelpDatengrundlagenCommand = new DelegateCommand(
                ExecuteHelpDatengrundlagen,
                CanExecuteHelpDatengrundlagen);            

            this.HelpHandbuchCommand = new DelegateCommand(
                ExecuteHelpHandbuch,
                CanExecuteHelpHandbuch);

            this.HelpLinkCommand = new DelegateCommand(
               this.ExecuteHelpLink,
               this.CanExecuteHelpLink);
            this.MenuService.HelpLinkMenu.Command = this.HelpLinkCommand;

            this.ManageWfaModulesCommand = new DelegateCommand(
                this.ExecuteManageWfaModules,
                this.CanExecuteManageWfaModules);
            this.MenuService.EditManageWfaModulesMenu.Command = this.ManageWfaModulesCommand;

            this.NewCommand = new DelegateCommand(
           this.ExecuteNew,
           this.CanExecuteNew);
            this.MenuService.FileNewMenu.Command = this.NewCommand;

            
            this.OpenCommand = new DelegateCommand(
                this.ExecuteOpen,
                this.CanExecuteOpen);
            this.MenuService.FileOpenMenu.Command = this.OpenCommand;
                       
            this.SaveAllCommand = new DelegateCommand(
                this.ExecuteSaveAll,
                this.CanExecuteSaveAll);
            this.MenuService.FileSaveAllMenu.Command = this.SaveAllCommand;

            this.SaveAsCommand = new DelegateCommand(
                this.ExecuteSaveAs,
                this.CanExecuteSaveAs);
            this.MenuService.FileSaveAsMenu.Command = this.SaveAsCommand;

            this.SaveCommand = new DelegateCommand(
                this.ExecuteSave,
                this.CanExecuteSave);
            this.MenuService.FileSaveMenu.Command = this.SaveCommand;

            // Separate command instances built on the same Execute and CanExecute methods as the
            // menu commands, so shortcut and menu actions behave alike.
            this.ShortCutNewCommand = new DelegateCommand(this.ExecuteNew, this.CanExecuteNew);
            this.ShortCutOpenCommand = new DelegateCommand(this.ExecuteOpen, this.CanExecuteOpen);
            this.ShortCutSaveCommand = new DelegateCommand(this.ExecuteSave, this.CanExecuteSave);
            this.ShortCutCloseCommand = new DelegateCommand(this.ExecuteClose, this.CanExecuteClose);
            
            this.KonsistenzAktivesVorhabenCommand = new DelegateCommand(this.ExecuteKonsistenzpruefungAktivesVorhaben, this.CanExecuteKonsistenzpruefungGlobal);
            this.KonsistenzAktiveSeiteCommand = new DelegateCommand(this.ExecuteKonsistenzpruefungAktiveSeite, this.CanExecuteKonsistenzpruefungSeite);

            this.MenuService.KonsistenzAktiveSeite.Command = this.KonsistenzAktiveSeiteCommand;
            this.MenuService.KonsistenzAktivesVorhaben.Command = this.KonsistenzAktivesVorhabenCommand;
        }
        
        /// <summary>
        /// Closing all modules is the exit test itself, so calling this closes them as a side
        /// effect and returns the service's result.
        /// </summary>
        public bool CheckCanExit()
        {
            return this.WfaModuleService.CloseAll();
        }

        /// <summary>
        /// Scans the runtime type's non-public instance and static properties, which also includes
        /// protected ones inherited from this class. Only properties typed exactly DelegateCommand
        /// are raised. A null value throws NullReferenceException, so ConfigureCommands must have
        /// run first.
        /// </summary>
        protected void RaiseCanExecuteChangedForAllCommands()
        {
            foreach (PropertyInfo item in this.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                if (item.PropertyType == typeof(DelegateCommand))
                {
                    ((DelegateCommand)item.GetValue(this, null) as DelegateCommand).RaiseCanExecuteChanged();
                }
            }
        }
    }
}
