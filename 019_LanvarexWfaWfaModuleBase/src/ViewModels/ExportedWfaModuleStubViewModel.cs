/*
 * Provides a module view model that has no questionnaire content of its own and lets the user ask
 * to cancel an export or to import. The constructor sets up two always-enabled commands, gets the
 * event aggregator from the service locator and announces itself through WfaModuleLoadedEvent.
 * Becoming active raises IsActiveChanged and publishes ActiveIWfaModuleViewModelChangedEvent. The
 * two commands only publish events carrying this instance, so whatever subscribes carries out the
 * actual work. Most interface members are plain properties or empty methods.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Properties;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels
{
    public class ExportedWfaModuleStubViewModel : NotificationObject, IWfaModuleViewModel, IActiveAware
    {
        #region Fields
        private bool isActive;

        protected IQuestionnairePage currentQuestionnairePage;
        protected string displayedModuleName;
        protected IEventAggregator EventAggregator;


        #endregion

        #region Ctor

        public ExportedWfaModuleStubViewModel()
        {
            CancelExportRequestedCommand = new DelegateCommand(this.ExecuteCancelExportRequested, () => true);
            ImportRequestedCommand = new DelegateCommand(this.ExecuteImportRequested, () => true);
            this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // Published at the end of the constructor, so subscribers see the instance before the
            // caller sets Model, SiblingId or other properties.
            this.EventAggregator.GetEvent<WfaModuleLoadedEvent>().Publish(this);
        }

        #endregion
        #region IActiveAware

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // Unchanged values raise nothing, so repeated assignments produce no duplicate
                // events.
                if (isActive != value)
                {
                    isActive = value;
                    this.IsActiveChanged.Invoke(this, EventArgs.Empty);

                    // Only activation is announced on the aggregator; deactivation raises
                    // IsActiveChanged alone.
                    if (value)
                    {
                        EventAggregator.GetEvent<ActiveIWfaModuleViewModelChangedEvent>().Publish(this);
                    }
                }
            }
        }

        /// <summary>
        /// The empty default handler gives Invoke a target even when nobody has subscribed.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };

        #endregion

        #region  IWfaModuleViewModel

        public DelegateCommand<IAddElementCommandParameter> AddElementCommand { get; set; }
        public DelegateCommand BackCommand { get; protected set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ForwardCommand { get; protected set; }
        public DelegateCommand<IRemoveElementCommandParameter> RemoveElementCommand { get; set; }

        public IQuestionnairePage CurrentQuestionnairePage
        {
            get
            {
                return currentQuestionnairePage;
            }

            set
            {
                // The comparison is by reference, so assigning the current page again raises no
                // PropertyChanged.
                if (currentQuestionnairePage != value)
                {
                    currentQuestionnairePage = value;
                    this.RaisePropertyChanged(() => CurrentQuestionnairePage);
                }
            }
        }

        public string DisplayedModuleName
        {
            get
            {
                return displayedModuleName;
            }

            set
            {
                if (displayedModuleName != value)
                {
                    displayedModuleName = value;
                    this.RaisePropertyChanged(() => DisplayedModuleName);
                }
            }
        }




        /// <summary>
        /// Computed from Model on each read; setting Model raises no change notification for it.
        /// </summary>
        public bool HasModel
        {
            get
            {
                return Model != null;
            }
        }

        public bool IsCloseable
        {
            get;
            set;
        }

        public IWfaModuleModel Model
        {
            get;
            set;
        }

        public ICollectionView QuestionnairePageViews
        {
            get;
            protected set;
        }

        public WfaSiblingId SiblingId
        {
            get;
            set;
        }

        public void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {

        }

        public virtual void PrepareForClose()
        {
            
        }

        public void UpdateChildrenAvailability()
        {
           
        }

        #endregion
        #region IExportedWfaModuleViewModel

        public string DescriptionText
        {
            get
            {
                // The resource text uses "|" as its line separator; "a|b" is shown as two lines.
                return Resources.ExportedWfaModuleStubDescriptionText.Replace("|", System.Environment.NewLine);
            }
        }

        public DelegateCommand CancelExportRequestedCommand { get; protected set; }
        public DelegateCommand ImportRequestedCommand { get; protected set; }

        /// <summary>
        /// Virtual so subclasses can replace the action; the payload is this instance so handlers
        /// know which module asked.
        /// </summary>
        protected virtual void ExecuteCancelExportRequested()
        {
            this.EventAggregator.GetEvent<CancelExportRequestedEvent>().Publish(this);
        }

        /// <summary>
        /// Like the cancel command, this only publishes, with this instance as payload; the import
        /// is carried out by a subscriber.
        /// </summary>
        protected virtual void ExecuteImportRequested()
        {
            this.EventAggregator.GetEvent<ImportRequestedEvent>().Publish(this);
        }
        #endregion
    }
}
