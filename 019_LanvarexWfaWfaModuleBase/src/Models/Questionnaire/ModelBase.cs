/*
 * Base for questionnaire models that turns Prism property-change notifications into a filtered
 * model event and looks up localized strings by key. The constructor subscribes to its own
 * PropertyChanged, so each change goes through ModelBase_PropertyChanged. That handler forwards to
 * ModelPropertyChangedEvent only when the derived DoRaiseModelPropertyChangedEvent accepts the
 * name and ReadyToRaiseModelPropertyChangedEvent is true. Resource keys are ID, underscore and
 * property name, resolved against ResourceManager.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.DataStructures;
using System.Resources;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public abstract class ModelBase : NotificationObject, IModelBase
    {
        /// <summary>
        /// Decides per property name whether a change reaches ModelPropertyChangedEvent; Element,
        /// for example, returns false for IsEnabled.
        /// </summary>
        public abstract bool DoRaiseModelPropertyChangedEvent(string propertyName);

        protected string userFriendlyName;

        public ModelCategory Category { get; set; }

        public string ID { get; set; }

        public delegate void ModelPropertyChangedEventHandler(object sender, ModelPropertyChangedEventArgs e);

        public event ModelPropertyChangedEventHandler ModelPropertyChangedEvent;

        /// <summary>
        /// False after construction, so changes made while a model is being set up raise no model
        /// event until a caller sets it true.
        /// </summary>
        public virtual bool ReadyToRaiseModelPropertyChangedEvent { get; set; }

        public virtual string UserFriendlyName
        {
            get { return userFriendlyName; }
            set
            {
                if (userFriendlyName != value)
                {
                    userFriendlyName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => UserFriendlyName);
                    }
                }
            }
        }

        public virtual ResourceManager ResourceManager { get; set; }

        public ModelBase()
            : base()
        {
            ReadyToRaiseModelPropertyChangedEvent = false;
            // Subscribing to its own event routes every PropertyChanged raised by this object or a
            // derived class into the model event filter.
            PropertyChanged += ModelBase_PropertyChanged;
        }

        private void ModelBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
            // Both checks must pass; an IsEnabled change on an Element still raises
            // PropertyChanged for bindings but no model event.
            if (DoRaiseModelPropertyChangedEvent(propertyName) && ReadyToRaiseModelPropertyChangedEvent)
            {
                this.OnModelPropertyChanged(new ModelPropertyChangedEventArgs(this, propertyName));
            }
        }

        protected virtual void OnModelPropertyChanged(ModelPropertyChangedEventArgs e)
        {
            if (ModelPropertyChangedEvent != null)
            {
                ModelPropertyChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Unlike OnModelPropertyChanged, passes the caller's sender through, so an event can be
        /// relayed with another sender.
        /// </summary>
        protected virtual void RaiseModelPropertyChanged(object sender, ModelPropertyChangedEventArgs e)
        {
            if (ModelPropertyChangedEvent != null)
            {
                ModelPropertyChangedEvent(sender, e);
            }
        }

        /// <summary>
        /// Gets the name of a property from an expression, e.g. 
        /// this.GetPropertyName(() => { this.Name }).
        /// </summary>
        /// <typeparam name="TValue">Type of the property's value</typeparam>
        /// <param name="memberExpression">memberExpression, which represents the property</param>
        /// <returns>The property name in the expression</returns>
        public static string GetPropertyName<TValue>(Expression<Func<TValue>> memberExpression)
        {
            // Works only for a lambda whose body is a member access such as () => Query; any other
            // body throws InvalidCastException.
            return ((MemberExpression)memberExpression.Body).Member.Name;
        }

        /// <summary>
        /// Gibt den im Standard-Resource-Manager korrespondierenden
        /// String zurück.
        /// </summary>
        /// <param name="propertyName">Eigenschaft, für die die lokalisierte
        /// Zeichenkette gesucht wird</param>
        protected string GetResource(string propertyName)
        {
            return GetResource(propertyName, "Cannot find '{0}'");
        }

        protected string GetResource(string propertyName, string defaultValue)
        {
            // With ID Q1 and property Remark the key is Q1_Remark; a null ResourceManager or a
            // missing or empty string gives Cannot find 'Q1_Remark' from the one-argument
            // overload, or null when defaultValue is null.
            var key = ID + "_" + propertyName;
            if (ResourceManager == null)
                return defaultValue == null ? null : string.Format(defaultValue, key);
            string value = ResourceManager.GetString(key);
            if (string.IsNullOrEmpty(value))
                value = defaultValue == null ? null : string.Format(defaultValue, key);
            return value;
        }

        /// <summary>
        /// Liefert alle lokalisierten Zeichenketten, die von einer ResKey-Vorlage
        /// abgedeckt werden, z.B: propertyNamePattern= "Option_{0}", erhält
        /// man vom DefaultRessourceManager die Options
        /// </summary>
        /// <param name="propertyNamePattern">Vorlage für den Zugriff auf unsere Resourcen-Strings</param>
        /// <returns>Liste aller Zeichechenketten, die von der Vorlage abgedeckt werden.</returns>
        protected IEnumerable<string> GetResourceList(string propertyNamePattern)
        {
            // As an iterator, this check and all lookups run only when the result is enumerated.
            if (propertyNamePattern.IndexOf('{') == -1)
                throw new ArgumentException("propertyNamePattern must include curly braces {}.",
                                            "propertyNamePattern");
            int i = 0;
            // Index 0 uses the overload with a message fallback, so it always yields a string;
            // later indexes pass null and stop at the first missing or empty key, e.g. Q_Option_0
            // and Q_Option_1 present, Q_Option_2 absent yields two strings.
            var resource = GetResource(string.Format(propertyNamePattern, i));
            while (resource != null)
            {
                yield return resource;
                resource = GetResource(string.Format(propertyNamePattern, ++i), null);
            }
        }
    }
}
