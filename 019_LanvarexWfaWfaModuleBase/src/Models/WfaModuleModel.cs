/*
 * Abstract base for a module's model: it owns the root questionnaire element in Data, identifiers,
 * a read-only flag and a SaveState tracking unsaved edits. The constructor resolves the event
 * aggregator from the service locator and the log service is resolved on first use, so the locator
 * must be set up before either. InitializeModel builds an empty root ParentElement. Only once Data
 * holds the finished tree should ActivateModelPropertyChangedEventHandler run, which subscribes
 * the save-state handler and enables change events on Data. From then on each tracked property
 * change outside loading marks the model Unsaved.
 */
using System;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Interfaces;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.LogService;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    // ReSharper disable InconsistentNaming
    public abstract class WfaModuleModel : NotificationObject, IWfaModuleModel
    {
        #region fields
        /// <summary>
        /// Root of the element tree; Data raises a notification only when the reference changes.
        /// </summary>
        protected IParentElement data;
        protected Guid exportId;
        protected bool isReadOnly;
        private string classTypeName;
        protected IEventAggregator EventAggregator;
        private LogService.LogService logService;
        #endregion fields

        #region properties
        public abstract string Name { get; }
        public abstract string TypeId { get; }

        public abstract void InitializeBaseData(IParentElement BaseData);

        public IParentElement Data
        {
            get { return data; }
            set
            {
                if (data != value)
                {
                    data = value;
                    RaisePropertyChanged(() => Data);
                }
            }
        }

        public Guid ExportId
        {
            get { return exportId; }
            // Unlike Data, this setter and those of IsReadOnly and SaveState raise PropertyChanged
            // even when the value is unchanged.
            set
            {
                exportId = value;
                RaisePropertyChanged(() => ExportId);
            }
        }

        /// <summary>
        /// Set to a new Guid in the constructor, so each model instance gets its own id.
        /// </summary>
        public Guid Guid { get; protected set; }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                RaisePropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Becomes Unsaved when a tracked model property changes. Nothing in this class sets it
        /// back to its initial value.
        /// </summary>
        protected SaveState saveState = default(SaveState);
        public SaveState SaveState
        {
            get { return saveState; }
            set
            {
                saveState = value;
                RaisePropertyChanged(() => SaveState);
            }
        }

        public IWfaBaseModuleModel BaseModule { get; set; }
        
        protected string ClassTypeName
        {
            get
            {
                // Cached on first use; GetType gives the runtime type, so a derived model logs
                // under its own class name.
                if (string.IsNullOrEmpty(classTypeName))
                {
                    classTypeName = GetType().Name;
                }
                return classTypeName;
            }
        }

        protected LogService.LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    // Resolved on first access instead of in the constructor.
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return logService;
            }
        }
        #endregion properties
        public WfaModuleModel()
        {
            Guid = Guid.NewGuid();
            // Goes through the setter, so construction already raises PropertyChanged once.
            IsReadOnly = false;
            // ServiceLocator.Current must be configured before any model is constructed.
            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
        }

        #region events
        public delegate void ModelComponentsAvailabilityChangedEventHandler(object sender, ModelComponentsAvailabilityChangedEventArgs e);

        public event ModelComponentsAvailabilityChangedEventHandler ModelComponentsAvailabilityChangedEvent;

        public virtual void OnModelComponentsAvailabilityChanged(ModelComponentsAvailabilityChangedEventArgs e)
        {
            // Raised with this model as sender; handlers must accept null args, which the
            // parameterless overload passes.
            if (ModelComponentsAvailabilityChangedEvent != null)
                ModelComponentsAvailabilityChangedEvent(this, e);
        }

        public void OnModelComponentsAvailabilityChanged()
        {
            OnModelComponentsAvailabilityChanged(null);
        }
        #endregion events

        #region functions

        #region save handling Requirement #20378
        /// <summary>
        /// While true, property changes do not mark the model unsaved.
        /// </summary>
        public bool IsLoading { get; set; }
        /// <summary>
        /// Changes to properties with these names never mark the model unsaved.
        /// </summary>
        private readonly string[] ignorePropertiesForSaveState = new[] { "IsVisible", "IsEnabled", "Remark", "DisplayConsistencyError" };
        /// <summary>
        /// Subscribed by ActivateModelPropertyChangedEventHandler, whose casts require Data to be a
        /// ParentElement that also implements IModelBase.
        /// </summary>
        protected virtual void WfaModuleModel_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            // Acts only when Data is an Element. Example: a Name change while not loading sets
            // Unsaved, and a Remark change does not.
            if (Data != null && Data is Element)
            {
                if (!IsLoading && !ignorePropertiesForSaveState.Contains(e.PropertyName))
                    SaveState = SaveState.Unsaved;
            }
        }

        /// <summary>
        /// this method is used during questionnaire load- modul factory and modul code do not need to care about SaveState
        /// Data is initialized
        /// later when Render is called, all elements Data is ready and ModelPropertyChangedEvent can be subscribed
        /// </summary>
        public void ActivateModelPropertyChangedEventHandler()
        {
            (Data as ParentElement).ModelPropertyChangedEvent += WfaModuleModel_ModelPropertyChangedEvent;
            ((IModelBase)Data).ReadyToRaiseModelPropertyChangedEvent = true;
        }
        #endregion save handling
        /// <summary>
        /// returns the first element with invalid input value.
        /// </summary>
        /// <returns>string.Empty oder the element look at <see cref="IElement.CheckConsistency"/></returns>
        public string CheckConsistency()
        {
            // Delegates to the root element, so Data must be set, for example by InitializeModel,
            // before this call.
            return Data.CheckConsistency();
        }

        public virtual object GetInformation(string requestString)
        {
            // Returns null for every request unless a derived model overrides it.
            return null;
        }

        public virtual void InitializeModel(object initializationData)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            // Replaces any existing tree with an empty root whose user-friendly name is this
            // module's Name.
            Data = new ParentElement
            {
                ID = "root",
                Name = "root",
                UserFriendlyName = Name
            };
        }

        public virtual void PrepareForRender()
        {
        }

        public virtual void PrepareForSave()
        {
        }

        public virtual void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {
        }
        #endregion functions
    }
    // ReSharper restore InconsistentNaming
}
