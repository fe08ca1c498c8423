/*
 * Serves as the base for a Prism module's controller. At construction it pulls the event
 * aggregator from the global service locator, and on Initialize it announces itself through
 * WfaModuleControllerInitializedEvent. Its factory methods build a module's transformer, model,
 * view model and view by reflection. Each Get...Type method scans the public types of the assembly
 * holding the concrete subclass for a single type implementing the requested interface, and the
 * matching Create method invokes that type's public constructor with a fixed argument list. Zero
 * or several implementations of an interface make the lookup throw its not-found exception.
 */
using System;
using System.Linq;
using System.Reflection;

using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Data;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.WfaModuleBase.Properties;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.WfaModuleBase.Controller
{
    public abstract class WfaModuleController : IWfaModuleController, IModule
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor, so ServiceLocator.Current must already be configured when a
        /// subclass is constructed for this resolution to work.
        /// </summary>
        protected IEventAggregator EventAggregator;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WfaModuleController"/> class.
        /// </summary>
        public WfaModuleController()
        {
            EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
        }

        #endregion

            #region IModule Members

        /// <summary>
        /// Notifies the module that it has be initialized.
        /// </summary>
        public void Initialize()
        {
            // Publishes the controller itself as the payload, so subscribers get the instance and
            // can call its factory methods.
            EventAggregator.GetEvent<WfaModuleControllerInitializedEvent>().Publish(this);
        }

        #endregion

        #region IWfaModuleController Members

        public IWfaModuleDataTransformer CreateIWfaModuleDataTransformer()
        {
            var type = GetIWfaModuleDataTransformerType();
            // The CreateInstance binding picks a public constructor taking one argument that
            // accepts this controller, which matches the WfaModuleDataTransformer constructor
            // signature; if there is no such constructor, InvokeMember throws
            // MissingMethodException.
            var result = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, new object[] { this });
            return (IWfaModuleDataTransformer)result;
        }

        public IWfaModuleModel CreateIWfaModuleModelInstance()
        {
            var type = GetIWfaModuleModelType();
            // The empty argument array means the model type needs a public parameterless
            // constructor.
            var result = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, new object[] { });
            return (IWfaModuleModel)result;
        }

        public IWfaModuleView CreateIWfaModuleViewInstance(IWfaModuleViewModel viewModel)
        {
            var type = GetIWfaModuleViewType();
            // The view type must have a public constructor whose only parameter accepts the view
            // model.
            var result = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, new object[] { viewModel });
            return (IWfaModuleView)result;
        }
        public IWfaModuleViewModel CreateIWfaModuleViewModelInstance(IWfaModuleModel model, WfaSiblingId siblingId)
        {
            var type = GetIWfaModuleViewModelType();
            // Arguments are passed as model, then siblingId, so the view model's constructor must
            // take them in that order.
            var result = type.InvokeMember(null, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.CreateInstance, null, null, new object[] { model, siblingId });
            return (IWfaModuleViewModel)result;
        }

        /// <summary>
        /// Identifier that each concrete module supplies.
        /// </summary>
        public abstract Guid Guid { get; }

        /// <summary>
        /// Public, unlike the other three lookups; CreateIWfaModuleModelInstance relies on it to
        /// find the model type.
        /// </summary>
        public Type GetIWfaModuleModelType()
        {
            Type triggerType = null;
            // GetType() returns the runtime subclass, so the scan covers the derived module's
            // assembly, not this base assembly.
            foreach (var type in GetType().Assembly.GetExportedTypes())
            {
                var myInterfaceFilter = new TypeFilter(IsImplementingInterface);
                // FindInterfaces runs IsImplementingInterface over every interface the type
                // implements, with the full name of IWfaModuleModel as criteria; FirstOrDefault
                // gives null when none matches.
                var inter = type.FindInterfaces(myInterfaceFilter, typeof(IWfaModuleModel).FullName).FirstOrDefault();
                if (inter != null)
                {
                    // A second match clears the result and stops the scan, so two implementations
                    // end in the same not-found exception as none. For example, with exported
                    // types ModelA and ModelB, triggerType becomes null and the exception is
                    // thrown.
                    if (triggerType != null)
                        //Es darf nur eine IWfaModuleModel-Klasse geben
                    {
                        triggerType = null;
                        break;
                    }

                    triggerType = type;
                }
            }
            if (triggerType == null)
            {
                throw new IWfaModuleModelNotFoundException(Resources.IWfaModuleModelNotFound);
            }
            return triggerType;
        }

        /// <summary>
        /// Uses the same single-match scan as GetIWfaModuleModelType, here for
        /// IWfaModuleDataTransformer.
        /// </summary>
        protected Type GetIWfaModuleDataTransformerType()
        {
            Type transformerType = null;
            foreach (var type in GetType().Assembly.GetExportedTypes())
            {
                var myInterfaceFilter = new TypeFilter(IsImplementingInterface);
                var inter = type.FindInterfaces(myInterfaceFilter, typeof(IWfaModuleDataTransformer).FullName).FirstOrDefault();
                if (inter != null)
                {
                    if (transformerType != null)
                        //Es darf nur einen IWfaModuleDataTransformer geben
                    {
                        transformerType = null;
                        break;
                    }

                    transformerType = type;
                }
            }
            if (transformerType == null)
            {
                throw new IWfaModuleDataTransformerNotFoundException(Resources.IWfaModuleDataTransformerNotFound);
            }
            return transformerType;
        }

        /// <summary>
        /// Uses the same single-match scan, here for IWfaModuleViewModel.
        /// </summary>
        protected Type GetIWfaModuleViewModelType()
        {
            Type viewModelType = null;
            foreach (var type in GetType().Assembly.GetExportedTypes())
            {
                var myInterfaceFilter = new TypeFilter(IsImplementingInterface);
                var inter = type.FindInterfaces(myInterfaceFilter, typeof(IWfaModuleViewModel).FullName).FirstOrDefault();
                if (inter != null)
                {
                    if (viewModelType != null)
                        //Es darf nur ein IWfaModuleVieModel geben
                    {
                        viewModelType = null;
                        break;
                    }

                    viewModelType = type;
                }
            }
            if (viewModelType == null)
            {
                throw new IWfaModuleViewModelNotFoundException(Resources.IWfaModuleViewModelNotFound);
            }
            return viewModelType;
        }

        /// <summary>
        /// Uses the same single-match scan, here for IWfaModuleView.
        /// </summary>
        protected Type GetIWfaModuleViewType()
        {
            Type viewType = null;
            foreach (var type in GetType().Assembly.GetExportedTypes())
            {
                var myInterfaceFilter = new TypeFilter(IsImplementingInterface);
                var inter = type.FindInterfaces(myInterfaceFilter, typeof(IWfaModuleView).FullName).FirstOrDefault();
                if (inter != null)
                {
                    if (viewType != null)
                        //Es darf nur eine IWfaModuleView-Klasse geben
                    {
                        viewType = null;
                        break;
                    }

                    viewType = type;
                }
            }
            if (viewType == null)
            {
                throw new IWfaModuleViewNotFoundException(Resources.IWfaModuleViewNotFound);
            }
            return viewType;
        }

        /// <summary>
        /// Filter delegate for Type.FindInterfaces: an interface matches when its string form
        /// equals the criteria, which here is a full type name.
        /// </summary>
        protected static bool IsImplementingInterface(Type typeObj, Object criteriaObj)
        {
            // The comparison is on name text only, so an interface with the same full name from
            // another assembly also matches.
            return typeObj.ToString() == criteriaObj.ToString();
        }

        #endregion

        /// <summary>
        /// Type identifier that each concrete module supplies.
        /// </summary>
        public abstract string TypeId { get; }
    }
}
