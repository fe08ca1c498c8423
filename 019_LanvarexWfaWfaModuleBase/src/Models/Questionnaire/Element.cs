using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Xml.Schema;
using System.Xml;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    /// <summary>
    /// Tree node with a parent link, a string Value for consistency checks and empty XML hooks for
    /// subclasses to override.
    /// </summary>
    [Serializable()]
    public class Element : ModelBase, IElement, IXmlSerializable
    {
        /// <summary>
        /// Indicates whether the user can put a response to this element or not. The element can be disabled,
        /// if and only if, it isn't necessary to answer the probe.
        /// </summary>
        protected bool isEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether this element is enabled and can be worked on by the user.
        /// </summary>
        /// <value><c>true</c> if this element is enabled; otherwise, <c>false</c>.</value>
        public virtual bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent element.
        /// </summary>
        /// <value>Parent node element of this object.</value>
        protected IElement parent;
        public virtual IElement Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    parent = value;
                    RaisePropertyChanged(() => Parent);
                }
            }
        }

        /// <summary>
        /// Gets the value of the this element to enable consistency checks in a Selection.
        /// Should be overwritten by derived classes.
        /// </summary>
        /// <value>The value.</value>
        public virtual string Value
        {
            get { return ""; }
        }

        public Element()
            : base()
        {
            isEnabled = true;
        }

        #region Overrides of ModelBase

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // bei der allgemeinen Elementklasse isEnabled nicht feuern
            return propertyName != GetPropertyName(() => IsEnabled);
        }

        #endregion

        public override string ToString()
        {
            return this.Value;
        }

        /// <summary>
        /// Wird im Textverlauf bei Fehlern und Tooltips verwendet
        /// für eine lesbare Darstellung des aktuellen Schritts.
        /// </summary>
        /// <returns></returns>
        public string GetBreadCrumb()
        {
            // Builds from the element upward, e.g. "Form > Page > "; the element itself is left
            // out, and a trailing separator remains.
            string retVal = "";
            IElement curParent = this;
            while (curParent.Parent != null)
            {
                // Falls back to ID only when UserFriendlyName is null, not when it is empty.
                retVal = (curParent.Parent.UserFriendlyName ?? curParent.Parent.ID) + " > " + retVal;
                curParent = curParent.Parent;
            }
            return retVal;
        }

        /// <summary>
        /// Liefert die resource-Zeichenkette des angegebenen properties
        /// aus dem ResourceManager, angebunden an die "All"-Resource-Datei des hierarchischen Kontexpfads.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="propertyIdExpression">Zielproperty, bspw. () => Query</param>
        /// <returns></returns>
        public virtual string GetResourceString<TValue>(Expression<Func<TValue>> propertyIdExpression)
        {
            // Without a parent there is no resource source, so null lets callers try other
            // fallbacks.
            if (Parent == null || propertyIdExpression == null)
            {
                return null;
            }
            string propertyId = GetPropertyName(propertyIdExpression);
            if (string.IsNullOrEmpty(propertyId))
                return null;

            // The cast assumes the parent implements IParentElement and throws otherwise.
            var resManager = ((IParentElement)Parent).DefaultResources;
            var retVal = resManager.GetString(ID + "_" + propertyId);
            // A missing key gives a visible "not found" text instead of null.
            if (retVal == null)
                retVal = string.Format(Resources.Exception_ResourceKeyNotFound, ID + "_" + propertyId);
            return retVal;
        }

        #region ISerializable Members

        /// <summary>
        /// should return null
        /// </summary>
        /// <returns></returns>
        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(System.Xml.XmlReader reader)
        {
            // does nothing
        }

        public virtual void WriteXml(System.Xml.XmlWriter writer)
        {
            // does nothing
        }
        #endregion
    }
}
