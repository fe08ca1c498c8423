/*
 * Abstract base view model for a paged questionnaire module, whose derived classes supply the
 * pages and react to page changes through hooks. The constructor first builds a model-type to
 * view-model-type map by scanning exported types, then has the subclass fill questionnairePages
 * and wraps them in a default collection view. The view's current item drives
 * CurrentQuestionnairePage, the first/last-page flags and whether the back and forward commands
 * can run. It talks to other modules only through the Prism event aggregator, subscribing to
 * filtered notifications and publishing loaded, active, close and content-changed events. Add and
 * remove commands create child elements by reflection and keep numbered siblings numbered 1..n.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wpf.Prism.Controls;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Data;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a separate instance for every import, so each module keeps its
    /// own pages, subscriptions and notification history.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class WfaModuleViewModel : NotificationObject, IWfaModuleViewModel, IActiveAware
    {
        private bool isActive;
        private string _textBoxCounter;

        /// <summary>
        /// Starts with an empty handler so IsActive can raise the event without checking for null.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };


        protected IQuestionnairePage currentQuestionnairePage;
        protected string displayedModuleName;
        private string classTypeName;
        protected IEventAggregator EventAggregator;
        protected bool isFirstPageCurrent;
        protected bool isLastPageCurrent;
        private Notification lastNotification;
        private LogService.LogService logService;
        /// <summary>
        /// Maps each model type to the view model type that declares it through
        /// CorrespondingModelAttribute; filled once during construction by EnumerateViewModelTypes.
        /// </summary>
        protected Dictionary<Type, Type> ModelViewModelMappingDictionary;
        protected ObservableCollection<IParentElement> questionnairePages;
        /// <summary>
        /// Holds the token of the notification subscription under its event type so PrepareForClose
        /// can look it up and unsubscribe.
        /// </summary>
        protected Dictionary<Type, SubscriptionToken> SubscriptionTokens;

        public WfaModuleViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
        {
            // The mapping dictionary must exist before MapModelsToViewModels runs, because the
            // scan adds to it directly.
            Model = model;
            ModelViewModelMappingDictionary = new Dictionary<Type, Type>();
            MapModelsToViewModels();
            Notifications = new List<Notification>();
            SiblingId = siblingId;
            SubscriptionTokens = new Dictionary<Type, SubscriptionToken>();

            ((WfaModuleModel)model).ModelComponentsAvailabilityChangedEvent +=
                WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent;

            NavigationItems = new ObservableCollection<NavigationItem>();

            // CreateQuestionnairePages is abstract and called from the base constructor, so the
            // derived override runs before the derived constructor body and can rely only on field
            // initializers and the state set above.
            CreateQuestionnairePages();
            // For a non-empty collection the default view starts positioned on the first item, so
            // CurrentPosition is 0; for an empty one it is -1 and no page is selected.
            QuestionnairePageViews = CollectionViewSource.GetDefaultView(questionnairePages);
            if (QuestionnairePageViews.CurrentPosition > -1)
            {
                CurrentQuestionnairePage = (IQuestionnairePage)QuestionnairePageViews.CurrentItem;
                CurrentQuestionnairePage.IsSelected = true;
            }

            // The handler is attached only after the initial page is set, so the starting page
            // does not publish ContentChangedEvent; the handler also uses EventAggregator, which
            // is assigned further down.
            QuestionnairePageViews.CurrentChanged += QuestionnairePageViews_CurrentChanged;

            AddElementCommand = new DelegateCommand<IAddElementCommandParameter>(ExecuteAddElement, CanExecuteAddElement);

            BackCommand = new DelegateCommand(ExecuteBack, () => !IsFirstPageCurrent);

            CloseCommand = new DelegateCommand(ExecuteClose, CanExecuteClose);

            ForwardCommand = new DelegateCommand(ExecuteForward, () => !IsLastPageCurrent);

            // The flag setters call RaiseCanExecuteChanged on ForwardCommand and BackCommand, so
            // both commands must already exist at this point.
            IsFirstPageCurrent = true;
            // With zero or one page there is nowhere to go forward, so the forward command starts
            // disabled; with three pages it starts enabled.
            IsLastPageCurrent = QuestionnairePages.Count <= 1;

            NavigateToCommand = new DelegateCommand<IParentElement>(ExecuteNavigateTo, CanExecuteNavigateTo);

            RemoveElementCommand =
                new DelegateCommand<IRemoveElementCommandParameter>(ExecuteRemoveElement,
                                                                    CanExecuteRemoveElement);

            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();

            // The filter admits general module notifications and module-specific ones only when
            // their ModelGuid equals this model's Guid. Handlers run on the UI thread, and false
            // means the aggregator keeps only a weak reference to the subscriber.
            SubscriptionTokens.Add(
                typeof(NotificationEvent),
                EventAggregator.GetEvent<NotificationEvent>().Subscribe(
                    NotificationEventHandler,ThreadOption.UIThread,false,
                    notification => (notification.Category == NotificationCategory.GeneralWfaModule) ||
                                    (notification.Category == NotificationCategory.WfaModuleSpecific &&
                                     notification.ModelGuid == model.Guid))
                );

            // Announces the module once its pages and commands are ready.
            EventAggregator.GetEvent<WfaModuleLoadedEvent>().Publish(this);

            EventAggregator.GetEvent<WfaModuleTextBoxCounterEvent>().Subscribe(this.HandleTextBoxDataChanged);
            EventAggregator.GetEvent<WfaModuleUpdateShowKonsistenzEvent>().Subscribe(HandleUpdateShowKonsistenz);

        }

        /// <summary>
        /// Stores the payload of WfaModuleTextBoxCounterEvent so the view can bind to it.
        /// </summary>
        private void HandleTextBoxDataChanged(string s)
        {
            this.TextBoxCounter = s;
        }



        /// <summary>
        /// When the module becomes active it publishes itself and, if its current page has since
        /// been disabled, steps back to an earlier enabled page.
        /// </summary>
        public virtual bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    IsActiveChanged(this, EventArgs.Empty);

                    if (value)
                    {
                        EventAggregator.GetEvent<ActiveIWfaModuleViewModelChangedEvent>().Publish(this);

                        if (!CurrentQuestionnairePage.IsEnabled)
                        {
                            this.ExecuteBack();
                        }
                    }
                }

                // Runs on every assignment, including ones that leave IsActive unchanged, so any
                // activation or deactivation hides the positive consistency-check indicator.
                this.ShowKonsistenzpruefungPositive = false;
            }
        }

        public string TextBoxCounter
        {
            get
            {
                return _textBoxCounter;
            }

            set
            {

                 _textBoxCounter = value ;
                // Raises PropertyChanged on every assignment, even when the text is unchanged.
                this.RaisePropertyChanged(() => this.TextBoxCounter);
            }
        }

        private bool _ShowKonsistenzpruefungPositive;
        public bool ShowKonsistenzpruefungPositive
        {
            get { return _ShowKonsistenzpruefungPositive; }

            set
            {
                if (_ShowKonsistenzpruefungPositive != value)
                {
                    _ShowKonsistenzpruefungPositive = value;
                    this.RaisePropertyChanged(() => this.ShowKonsistenzpruefungPositive);

                }

            }
        }

        /// <summary>
        /// Set by QuestionnairePageViews_CurrentChanged and by the constructor; notifies only when
        /// the reference actually changes.
        /// </summary>
        public IQuestionnairePage CurrentQuestionnairePage
        {
            get
            {
                return currentQuestionnairePage;
            }
            set
            {
                if (currentQuestionnairePage != value)
                {
                    currentQuestionnairePage = value;
                    this.RaisePropertyChanged(() => this.CurrentQuestionnairePage);
                }
            }
        }

        public string DisplayedModuleName
        {
            get { return displayedModuleName; }
            set
            {
                if (displayedModuleName != value)
                {
                    displayedModuleName = value;
                    RaisePropertyChanged(() => DisplayedModuleName);
                }
            }
        }

        public bool HasModel { get { return Model != null; } }
        public bool IsCloseable { get; set; }

        public IWfaModuleModel Model { get;  set; }

        public ICollectionView QuestionnairePageViews { get; protected set; }

        public WfaSiblingId SiblingId { get; set; }

        /// <summary>
        /// Caches the runtime type's name, that is the derived class, on first access and uses it
        /// as the class label in log messages.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = GetType().Name;
                }

                return classTypeName;
            }
        }


        /// <summary>
        /// Raises PropertyChanged and re-evaluates both navigation commands on every assignment,
        /// because their can-execute predicates read these flags.
        /// </summary>
        public bool IsFirstPageCurrent
        {
            get { return isFirstPageCurrent; }
            protected set
            {
                isFirstPageCurrent = value;
                RaisePropertyChanged(() => IsFirstPageCurrent);

                //Commands neu auswerten
                ForwardCommand.RaiseCanExecuteChanged();
                BackCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLastPageCurrent
        {
            get { return isLastPageCurrent; }
            protected set
            {
                isLastPageCurrent = value;
                RaisePropertyChanged(() => IsLastPageCurrent);

                //Commands neu auswerten
                ForwardCommand.RaiseCanExecuteChanged();
                BackCommand.RaiseCanExecuteChanged();
            }
        }

        public Notification LastNotification {
            get { return lastNotification; }
            set {
                if (lastNotification != value) {
                    lastNotification = value;
                    RaisePropertyChanged(() => LastNotification);
                }
            }
        }

        /// <summary>
        /// Resolves the log service from the service locator on first use and reuses it afterwards.
        /// </summary>
        protected LogService.LogService LogService {
            get {
                if (logService == null) {
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }

                return logService;
            }
        }

        public ObservableCollection<NavigationItem> NavigationItems { get; set; }

        public List<Notification> Notifications { get; set; }

        /// <summary>
        /// Returns the same collection the QuestionnairePageViews view wraps, so changes to it show
        /// up in the view.
        /// </summary>
        public ObservableCollection<IParentElement> QuestionnairePages {
            get { return questionnairePages; }
        }

        #region Commands

        public DelegateCommand<IAddElementCommandParameter> AddElementCommand { get; set; }
        public DelegateCommand BackCommand { get; protected set; }
        public DelegateCommand CloseCommand { get; protected set; }
        public DelegateCommand ForwardCommand { get; protected set; }
        public DelegateCommand<IParentElement> NavigateToCommand { get; protected set; }
        public DelegateCommand<IRemoveElementCommandParameter> RemoveElementCommand { get; set; }

        /// <summary>
        /// These can-execute checks always allow the command; subclasses override them to restrict
        /// it.
        /// </summary>
        protected virtual bool CanExecuteAddElement(IAddElementCommandParameter elementParameter) {
            return true;
        }

        protected virtual bool CanExecuteClose() {
            return true;
        }

        protected virtual bool CanExecuteNavigateTo(IParentElement page) {

            return true;
        }

        protected virtual bool CanExecuteRemoveElement(IRemoveElementCommandParameter elementParameter) {
            return true;
        }

        protected virtual void ExecuteAddElement(IAddElementCommandParameter elementParameter) {
            AddChildElement(elementParameter);
        }

        /// <summary>
        /// Moves to the nearest enabled page before the current one, using the view position as an
        /// index into questionnairePages. For example, from position 3 with page 2 disabled and
        /// page 1 enabled it lands on 1. The loop stops only at an enabled page, so such a page
        /// must exist below the current position.
        /// </summary>
        protected virtual void ExecuteBack()
        {
            if (!IsFirstPageCurrent)
            {
                int index = QuestionnairePageViews.CurrentPosition - 1;

                while (!questionnairePages[index].IsEnabled)
                {
                    index--;
                }

                //Set busy state to give some feedback to the user in case of long calculation times for view changes
                UIServices.SetBusyState();
                QuestionnairePageViews.MoveCurrentToPosition(index);
            }
        }



        protected virtual void ExecuteClose() {
            EventAggregator.GetEvent<WfaModuleCloseRequestedEvent>().Publish(this);

        }

        /// <summary>
        /// Moves to the nearest enabled page after the current one. IsLastPageCurrent is false only
        /// when CurrentChanged found an enabled page after the current one, so, unless enabled
        /// states changed since then, the loop finds one.
        /// </summary>
        protected virtual void ExecuteForward()
        {

            if (!IsLastPageCurrent)
            {


                int index = QuestionnairePageViews.CurrentPosition + 1;

                while (!questionnairePages[index].IsEnabled)
                {
                    index++;
                }

                //Set busy state to give some feedback to the user in case of long calculation times for view changes
                UIServices.SetBusyState();
                QuestionnairePageViews.MoveCurrentToPosition(index);
            }
        }

        /// <summary>
        /// Accepts either a page view model or a page model. For a model, it searches for the page
        /// whose Model is that object; each page is cast to QuestionnairePage during the search.
        /// </summary>
        protected virtual void ExecuteNavigateTo(IParentElement page)
        {
            IQuestionnairePage pageViewModel = page as IQuestionnairePage;
            if (pageViewModel == null)
                pageViewModel = questionnairePages.FirstOrDefault(p => ((QuestionnairePage)p).Model == page) as QuestionnairePage;

            // Moving to the page that is already current is skipped, so no busy state is shown in
            // that case.
            if (QuestionnairePageViews.CurrentItem != pageViewModel)
            {
                //Set busy state to give some feedback to the user in case of long calculation times for view changes
                UIServices.SetBusyState();
                QuestionnairePageViews.MoveCurrentTo(pageViewModel);
            }
        }

        protected virtual void ExecuteRemoveElement(IRemoveElementCommandParameter elementParameter) {
            RemoveChildElement(elementParameter);
        }


        #endregion Commands

        #region Event Handlers
        /// <summary>
        /// Keeps the full history in Notifications and exposes the newest entry through
        /// LastNotification for binding.
        /// </summary>
        private void NotificationEventHandler(Notification notification) {
            Notifications.Add(notification);
            LastNotification = notification;
        }

        protected abstract void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent(object sender, ModelComponentsAvailabilityChangedEventArgs e);

        /// <summary>
        /// Runs after every move of the view, whether from the commands, NavigateTo or a bound
        /// control, and is the single place that recomputes the page flags.
        /// </summary>
        protected virtual void QuestionnairePageViews_CurrentChanged(object sender, EventArgs e)
        {
            CurrentQuestionnairePage = QuestionnairePageViews.CurrentItem as IQuestionnairePage;
            EventAggregator.GetEvent<ContentChangedEvent>().Publish(CurrentQuestionnairePage);

            if (QuestionnairePageViews.CurrentPosition == 0)
            {
                IsFirstPageCurrent = true;
            }
            else
            {
                IsFirstPageCurrent = false;
            }

            // SourceCollection is questionnairePages, copied to a list so the current page's index
            // can be used to search the pages that follow it.
            List<IParentElement> pages = (QuestionnairePageViews.SourceCollection as ObservableCollection<IParentElement>).ToList();

            // The page counts as last either at the final position or when no later page is
            // enabled. For example, with five pages, current index 2 and pages 3 and 4 disabled,
            // IsLastPageCurrent becomes true and forward is disabled.
            if (QuestionnairePageViews.CurrentPosition == questionnairePages.Count - 1 ||
                !pages.Skip(pages.IndexOf((IParentElement)currentQuestionnairePage) + 1).Any(page => page.IsEnabled))
            {
                IsLastPageCurrent = true;
            }
            else
            {
                IsLastPageCurrent = false;
            }

            // CurrentItem is null when the view is positioned before the first or after the last
            // item; in that case the subclass hook is not called.
            if (CurrentQuestionnairePage != null)
            {
                CurrentQuestionnairePage.IsSelected = true;
                HandleQuestionnairePageViews_CurrentChanged();
                ShowKonsistenzpruefungPositive = false;
            }
        }
        #endregion

        /// <summary>
        /// Lets WfaModuleUpdateShowKonsistenzEvent show or hide the positive consistency-check
        /// indicator.
        /// </summary>
        private void HandleUpdateShowKonsistenz(bool DisplayState)
        {
            this.ShowKonsistenzpruefungPositive = DisplayState;
        }

        #region Methods

        /// <summary>
        /// Ends only the notification subscription; First finds its token because the constructor
        /// always stores it.
        /// </summary>
        public virtual void PrepareForClose() {
            EventAggregator.GetEvent<NotificationEvent>()
                .Unsubscribe(
                    SubscriptionTokens.First(item => item.Key == typeof (NotificationEvent)).Value);
        }

        public virtual void UpdateChildrenAvailability() {

        }

        /// <summary>
        /// Validates the parameter, builds a child of the requested type and appends it to the
        /// parent's Children. Returns the new element, or null after logging when the parameter,
        /// its type or its parent is missing.
        /// </summary>
        protected virtual IElement AddChildElement(IAddElementCommandParameter elementParameter) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            //Variablen anlegen, die für das Hinzufügen des Kindelements benötigt werden
            Type elementType;

            if (elementParameter == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "elementParameter ist null.");

                return null;
            }

            elementType = elementParameter.ElementTypeToAdd;
            IParentElement parentElement = elementParameter.ParentElement;

            //Prüfen, ob die benötigten Variablen korrekt belegt sind
            if (elementType == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "elementType ist null.");
                return null;
            }

            if (parentElement == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "parentElement ist null.");
                return null;
            }

            //Wie viele Elemente sind bereits vorhanden?
            //Erforderlich, um bei bereits vorhandenen Elemente von derselben Art ein neues Element mit der Folge-Nr anzulegen
            int numberOfExistingElements = parentElement.Children.Count(item => item.GetType() == elementType);

            IElement newElement = null;

            // Numbered types are built with the parent's ID and the next number: with two existing
            // siblings of that type, the new one gets 3.
            if (elementType.GetInterfaces().Contains(typeof (INumberedParentElement))) {
                //Anzahl der Elemente um "1" erhöhen, damit ein neues Element mit der "höchsten" Nummer erstellt wird
                numberOfExistingElements++;

                newElement = CreateNewElement(elementType,
                                              new object[] { parentElement.ID, numberOfExistingElements});
            }
            else {
                newElement = CreateNewElement(elementType, new object[0]);
            }

            // ParentElement and its subclasses are switched to raise model property-changed events
            // before being added, so they are already active when collection observers see them.
            if (elementType == typeof(ParentElement) || elementType.IsSubclassOf(typeof(ParentElement))) {
                ((IModelBase)newElement).ReadyToRaiseModelPropertyChangedEvent = true;
            }
            
            //Zur Unterelement-Liste des übergeordneten Elements hinzufügen
            parentElement.Children.Add(newElement);

            return newElement;
        }

        /// <summary>
        /// Calls a public instance constructor declared on elementType whose parameters match args;
        /// reflection throws when no such constructor exists.
        /// </summary>
        protected virtual IElement CreateNewElement(Type elementType, object[] args) {
            return (IElement) elementType.InvokeMember(null,
                                                       BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance,
                                                       null, null, args);
        }

        /// <summary>
        /// Depth-first search of the navigation tree for the item whose Page equals the given page;
        /// returns the first match or null when none is found.
        /// </summary>
        public virtual NavigationItem GetNavigationItem(QuestionnairePage page) {
            NavigationItem targetItem = null;

            foreach (NavigationItem item in NavigationItems) {
                if (item.Page == page)
                {
                    return item;
                }

                if (item.Children.Count > 0) {
                    targetItem = GetNavigationItem(page, item);

                    if (targetItem != null)
                    {
                        return targetItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recursive step of the search over one item's children, with the same first-match and
        /// null rules.
        /// </summary>
        protected virtual NavigationItem GetNavigationItem(QuestionnairePage page,NavigationItem parentItem) {
            NavigationItem targetItem = null;

            foreach (NavigationItem item in parentItem.Children) {
                if (item.Page == page)
                {
                    return item;
                }

                if (item.Children.Count > 0) {
                    targetItem = GetNavigationItem(page, item);

                    if (targetItem != null)
                    {
                        return targetItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Must assign questionnairePages; the constructor wraps that collection in
        /// QuestionnairePageViews right after this call.
        /// </summary>
        protected abstract void CreateQuestionnairePages();

        public virtual void HandleBaseDataChanged(IBaseDataChangedEventPayload payload) { }

        /// <summary>
        /// Hook called after each page change that leaves a current page, once the page flags are
        /// updated.
        /// </summary>
        public virtual void HandleQuestionnairePageViews_CurrentChanged() {

        }

        /// <summary>
        /// Scans exported types whose full name contains "ViewModel", first in this base assembly
        /// and then in the assembly of the concrete derived type.
        /// </summary>
        protected virtual void MapModelsToViewModels() {
            var moduleAssembly = Assembly.GetAssembly(typeof(WfaModuleViewModel));
            IEnumerable<Type> viewModelTypes = moduleAssembly.GetExportedTypes().Where(item => item.FullName.Contains("ViewModel"));
            
            EnumerateViewModelTypes(viewModelTypes, moduleAssembly);

            //Jetzt das Display-Plug-In:
            moduleAssembly = this.GetType().Assembly;
            viewModelTypes = moduleAssembly.GetExportedTypes().Where(item => item.FullName.Contains("ViewModel"));
            EnumerateViewModelTypes(viewModelTypes, moduleAssembly);
        }



        /// <summary>
        /// For each scanned type that implements IModelBase and carries
        /// CorrespondingModelAttribute, maps the attribute's model type to that view model type.
        /// The model type must be found in the same assembly and implement IModelBase, otherwise it
        /// throws; Dictionary.Add throws if a model type is mapped twice.
        /// </summary>
        private void EnumerateViewModelTypes(IEnumerable<Type> viewModelTypes, Assembly assembly)
        {
            foreach (Type viewModelType in viewModelTypes) {
                if (!typeof(IModelBase).IsAssignableFrom(viewModelType))
                    continue;

                Attribute[] attributes = Attribute.GetCustomAttributes(viewModelType);

                foreach (Attribute attribute in attributes) {
                    if (attribute is CorrespondingModelAttribute) {
                        var correspondingModelAttribute = (CorrespondingModelAttribute)attribute;

                        Type modelType = correspondingModelAttribute.ModelType;

                        // Passing false makes GetType return null instead of throwing when the
                        // name is not found, so the specific exception below is raised instead.
                        if (assembly.GetType(modelType.FullName, false) == null) {
                            throw new ReferencedModelTypeNotFoundException(string.Format(Resources.ReferencedModelTypeNotFound, viewModelType.FullName, modelType.FullName, assembly.FullName));
                        }

                        if (!typeof(IModelBase).IsAssignableFrom(modelType)) {
                            throw new ModelClassDoesNotImplementIModelBaseException(string.Format(Resources.ModelClassDoesNotImplementIModelBase, modelType.FullName));
                        }

                        ModelViewModelMappingDictionary.Add(modelType, viewModelType);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the user for confirmation first and stops unless the dialog call returns true. It
        /// then checks the parent and child, removes the child only if the parent contains it, and
        /// renumbers the remaining siblings of the same type.
        /// </summary>
        protected virtual void RemoveChildElement(IRemoveElementCommandParameter elementParameter) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);

            //Variablen anlegen, die für das Entfernen des Kindelements benötigt werden
            IElement childElement;

            if (elementParameter == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "elementParameter ist null.");

                return;
            }
            
            IDialogService dlgSvc = ServiceLocator.Current.GetInstance<IDialogService>();

            if (!dlgSvc.ShowYesNoDialog(Resources.ObjektLoeschenBestaetigen, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                return;
            }

            IParentElement parentElement = elementParameter.ParentElement;
            childElement = elementParameter.ElementToDelete;

            //Prüfung, ob Pflichtfelder initialisiert sind
            if (parentElement == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "parentElement ist null.");
                return;
            }

            if (childElement == null) {
                LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "childElement ist null.");
                return;
            }

            if (parentElement.Children.Contains(childElement))
            {
                parentElement.Children.Remove(childElement);

                if (childElement is INumberedParentElement)
                {
                    //Alle Elemente vom selben Typ neu durchnummerieren
                    List<IElement> list= parentElement.Children.Where(item => item.GetType() == childElement.GetType()).ToList();

                    if (list != null && list.Count > 0)
                    {
                        for (int i = 0; i < list.Count;i++)
                        {
                            ((INumberedParentElement)list[i]).Number = (i + 1);
                            ((INumberedParentElement)list[i]).UpdateUserFriendlyName(i+1);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Derives the view model type name by replacing ".Models." with ".ViewModels." in the
        /// model's full name, so A.Models.Page becomes A.ViewModels.Page, and looks it up in the
        /// model's own assembly.
        /// </summary>
        protected virtual QuestionnairePage GetPageViewModel(IParentElement model) {
            String viewModelType = model.GetType().FullName.Replace(".Models.", ".ViewModels.");

            
            Assembly assembly = model.GetType().Assembly;
            Type type = assembly.GetType(viewModelType);
            if (type != null) {
                // The found type is created with the model as its only constructor argument; if it
                // is not a QuestionnairePage, the cast yields null and the code falls back below.
                var instance = Activator.CreateInstance(type, model) as QuestionnairePage;
                if (instance != null) {
                    instance.UserFriendlyName = model.UserFriendlyName;
                    return instance;
                }
            }

            // Fallback when no matching view model type exists: a plain QuestionnairePage that
            // takes the model's display name.
            return new QuestionnairePage(model) {UserFriendlyName = model.UserFriendlyName};
        }

        #endregion
    }
}
