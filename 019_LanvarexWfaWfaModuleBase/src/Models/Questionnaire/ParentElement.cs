/*
 * Models a questionnaire node that owns a collection of child elements and keeps three typed views
 * of it in step: nested parent elements, questions and sum elements. Every change to Children runs
 * children_CollectionChanged. That handler links each new child to this parent, hands it the
 * resource manager and forwards its model-property events upward; removal and reset undo this. The
 * typed lists drive the recursive work: consistency checks, question lookup and filtered searches
 * descend through ChildIParentElements. XML reading and writing map each child to a nested element
 * named by its ID, and display names come from the assembly's resources, keyed by ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Infrastructure.Exceptions;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.LogService;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class ParentElement : Element, IParentElement
    {
        /// <summary>
        /// Starts false, so the setters raise no PropertyChanged during construction or loading
        /// until something switches it on.
        /// </summary>
        protected bool readyToRaiseModelPropertyChangedEvent = false;
        /// <summary>
        /// Holds the children that are ParentElement instances; only children_CollectionChanged
        /// fills and empties it.
        /// </summary>
        protected ObservableCollection<IParentElement> childIParentElements;
        protected ObservableCollection<IElement> children;
        protected string defaultAddableElementDisplayName;
        protected Type defaultAddableElementType;
        private int hierarchyLevel = 0;
        private string name;
        protected string shortName = "";
        protected bool userMayAddChildren;
        protected bool userMayAddChildIParentElements;
        private bool userMayDeleteThisElement;
        private string classTypeName;
        private IEventAggregator eventAggregator;
        private Lanvarex.Wfa.LogService.LogService logService;
        /// <summary>
        /// Counts ParentElement children added to this element; removing a child does not lower it.
        /// </summary>
        protected int previouslyAddedDefaultAddableElementsCount = 0;

        /// <summary>
        /// Children is assigned first so its setter subscribes the collection handler, and the
        /// typed lists are created before anything can be added. Both user-may-add flags start
        /// false. If the runtime type carries a DefaultAddableElementAttribute, it fills the
        /// default addable name and type; if several are returned, the last one read wins.
        /// </summary>
        public ParentElement()
        {
            Children = new ObservableCollection<IElement>();

            ChildIParentElements = new ObservableCollection<IParentElement>();
            Questions = new List<IQuestion>();
            SumElements = new List<SumElement>();

            UserMayAddChildIParentElements = false;
            UserMayAddChildren = false;

            var type = GetType();
            var att = Attribute.GetCustomAttributes(type);
            foreach (var attribute in att)
                    if (attribute is DefaultAddableElementAttribute)
                    {
                        var d = (DefaultAddableElementAttribute)attribute;
                        DefaultAddableElementDisplayName = d.DisplayName;
                        DefaultAddableElementType = d.ElementType;
                    }
        }

        /// <summary>
        /// A change pushes the same value down to every child, so switching the root on or off
        /// reaches the whole tree; setting the current value does nothing.
        /// </summary>
        public override bool ReadyToRaiseModelPropertyChangedEvent
        {
            get
            {
                return readyToRaiseModelPropertyChangedEvent;
            }
            set
            {
                if (readyToRaiseModelPropertyChangedEvent != value)
                {
                    readyToRaiseModelPropertyChangedEvent = value;
                    foreach (var child in Children)
                    {
                        child.ReadyToRaiseModelPropertyChangedEvent = value;
                    }
                }
            }
        }

        public override global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return base.ResourceManager;
            }

            // Sets this element's manager, then copies it to each child that is an Element;
            // children of other IElement types keep their own.
            set
            {
                base.ResourceManager = value;
                foreach (var c in children.OfType<Element>())
                    c.ResourceManager = value;
            }
        }

        /// <summary>
        /// Falls back to Name when no friendly name is stored, so the resource-based or ID-based
        /// name is shown instead.
        /// </summary>
        public override string UserFriendlyName
        {
            get
            {
                if (string.IsNullOrEmpty(userFriendlyName))
                {
                    return Name;
                }
                else
                    return base.UserFriendlyName;
            }
            set
            {
                base.UserFriendlyName = value;
            }
        }

        /// <summary>
        /// The setter is protected; the list is normally changed in place by
        /// children_CollectionChanged rather than replaced.
        /// </summary>
        public ObservableCollection<IParentElement> ChildIParentElements
        {
            get
            {
                return childIParentElements;
            }
            protected set
            {
                if (childIParentElements != value)
                {
                    childIParentElements = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ChildIParentElements);
                    }
                }
            }
        }

        public int ChildIParentElementsCount
        {
            get
            {
                return ChildIParentElements.Count;
            }
        }

        /// <summary>
        /// Replacing the collection moves the CollectionChanged subscription from the old instance
        /// to the new one, and a null value throws at the subscription. Items already in the new
        /// collection raise no add event, so they get no parent, resource manager or typed-list
        /// entry.
        /// </summary>
        public ObservableCollection<IElement> Children
        {
            get
            {
                return children;
            }
            set
            {
                if (value != children)
                {
                    if (children != null)
                    {
                        children.CollectionChanged -= children_CollectionChanged;
                    }
                    children = value;
                    children.CollectionChanged += children_CollectionChanged;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Children);
                    }
                }
            }
        }

        public string DefaultAddableElementDisplayName
        {
            get
            {
                return defaultAddableElementDisplayName;
            }
            set
            {
                if (defaultAddableElementDisplayName != value)
                {
                    defaultAddableElementDisplayName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => DefaultAddableElementDisplayName);
                    }
                }
            }
        }

        public Type DefaultAddableElementType
        {
            get
            {
                return defaultAddableElementType;
            }
            set
            {
                if (defaultAddableElementType != value)
                {
                    defaultAddableElementType = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => DefaultAddableElementType);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new ResourceManager on each read. Its base name comes from the runtime type's
        /// assembly: an assembly named Forms gives Forms.Properties.Resources, so subclasses in
        /// other assemblies read their own resources.
        /// </summary>
        public global::System.Resources.ResourceManager DefaultResources
        {
            get
            {
                Assembly currentAssembly = GetType().Assembly;
                ResourceManager currentResources = new ResourceManager(
                    currentAssembly.GetName().Name + ".Properties.Resources", currentAssembly);
                return currentResources;
            }
        }

        public bool HasChildren
        {
            get
            {
                return Children.Count > 0;
            }
        }

        public int HierarchyLevel
        {
            get
            {
                return hierarchyLevel;
            }
            set
            {
                if (hierarchyLevel != value)
                {
                    hierarchyLevel = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => HierarchyLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Resolved lazily and cached. It tries the resource keyed by ID plus "_Name", then the ID
        /// itself, then GetResource("Name"). An assigned value replaces the cache, and assigning
        /// null restarts the lookup on the next read.
        /// </summary>
        public virtual string Name
        {
            get
            {
                if (name == null)
                {
                    name = GetResourceString(() => Name);
                }

                if (name == null)
                {
                    name = ID;
                }

                if (name == null)
                    name = GetResource("Name");
                return name;
            }
            set
            {
                name = value;
            }
        }

        public List<IQuestion> Questions { get; protected set; }

        /// <summary>
        /// When empty, the value is looked up through GetResource with Name as the second argument.
        /// A non-empty result is cached; an empty one is looked up again on the next read.
        /// </summary>
        public virtual string ShortName
        {
            get
            {
                if (string.IsNullOrEmpty(shortName))
                    shortName = GetResource("ShortName", Name);
                return shortName;
            }
            set
            {
                if (shortName != value)
                {
                    shortName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ShortName);
                    }
                }
            }
        }

        public List<SumElement> SumElements { get; protected set; }

        public bool UserMayAddChildren
        {
            get
            {
                return userMayAddChildren;
            }
            set
            {
                if (userMayAddChildren != value)
                {
                    userMayAddChildren = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => UserMayAddChildren);
                    }
                }
            }
        }

        public bool UserMayAddChildIParentElements
        {
            get
            {
                return userMayAddChildIParentElements;
            }
            set
            {
                if (userMayAddChildIParentElements != value)
                {
                    userMayAddChildIParentElements = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => UserMayAddChildIParentElements);
                    }
                }
            }
        }

        public bool UserMayDeleteThisElement
        {
            get
            {
                return userMayDeleteThisElement;
            }
            set
            {
                if (userMayDeleteThisElement != value)
                {
                    userMayDeleteThisElement = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => UserMayDeleteThisElement);
                    }
                }
            }
        }

        /// <summary>
        /// Runtime type name, cached on first read.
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
        /// Resolved from ServiceLocator on first read, so ServiceLocator.Current must be configured
        /// before a subclass touches it.
        /// </summary>
        protected IEventAggregator EventAggregator
        {
            get
            {
                if (eventAggregator == null)
                {
                    eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
                }
                return eventAggregator;
            }
        }
        /// <summary>
        /// Resolved lazily from ServiceLocator in the same way as EventAggregator.
        /// </summary>
        protected Lanvarex.Wfa.LogService.LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<Lanvarex.Wfa.LogService.LogService>();
                }
                return logService;
            }
        }

        public int PreviouslyAddedDefaultAddableElementsCount
        {
            get
            {
                return previouslyAddedDefaultAddableElementsCount;
            }
            set
            {
                if (previouslyAddedDefaultAddableElementsCount != value)
                {
                    previouslyAddedDefaultAddableElementsCount = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => PreviouslyAddedDefaultAddableElementsCount);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the typed lists and the event wiring in step with Children. Each added Element
        /// gets this element as Parent and the current ResourceManager. It also goes into every
        /// list it qualifies for and gets a subscription that forwards its model-property events.
        /// Removed items are taken out of the lists and unsubscribed.
        /// HandleChildrenCollectionChanged runs last, so overrides see the updated lists.
        /// </summary>
        protected virtual void children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                // Items that are not Elements are skipped entirely, so they are never parented or
                // tracked.
                foreach (var i in e.NewItems.OfType<Element>())
                {
                    i.Parent = this;
                    i.ResourceManager = ResourceManager;

                    // Exact or derived ParentElement test, so other IParentElement implementations
                    // are not added to ChildIParentElements.
                    if (i.GetType() == typeof(ParentElement) || i.GetType().IsSubclassOf(typeof(ParentElement)))
                    {
                        ChildIParentElements.Add((IParentElement)i);
                        this.PreviouslyAddedDefaultAddableElementsCount++;
                    }
                    if (i is IQuestion)
                    {
                        Questions.Add((IQuestion)i);
                    }
                    if (i is SumElement)
                    {
                        SumElements.Add((SumElement)i);
                    }
                    i.ModelPropertyChangedEvent += HandleModelPropertyChangedEvent;
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var i in e.OldItems)
                {
                    if (i.GetType() == typeof(ParentElement) || i.GetType().IsSubclassOf(typeof(ParentElement)))
                    {
                        if (ChildIParentElements.Contains((IParentElement)i))
                        {
                            ChildIParentElements.Remove((IParentElement)i);
                        }
                    }
                    if (i is IQuestion)
                    {
                        if (Questions.Contains((IQuestion)i))
                        {
                            Questions.Remove((IQuestion)i);
                        }
                    }
                    if (i is SumElement)
                    {
                        if (SumElements.Contains((SumElement)i))
                        {
                            SumElements.Remove((SumElement)i);
                        }
                    }
                    if (i is Element)
                    {
                        ((Element)i).ModelPropertyChangedEvent -= HandleModelPropertyChangedEvent;
                    }
                }
            }
            // ObservableCollection.Clear raises Reset without OldItems, so the removal branch
            // above does nothing in that case.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Children is already empty here, so the subscriptions are found through the typed
                // lists instead.
                foreach (var i in ChildIParentElements.Cast<object>().Concat(Questions).Concat(SumElements).OfType<Element>())
                {
                    i.ModelPropertyChangedEvent -= HandleModelPropertyChangedEvent;
                }
                ChildIParentElements.Clear();
                Questions.Clear();
                SumElements.Clear();
            }
            HandleChildrenCollectionChanged(sender, e);
        }

        /// <summary>
        /// Re-raises a child's event as this element's own, so a change deep in the tree bubbles up
        /// to the root through each parent's handler.
        /// </summary>
        protected void HandleModelPropertyChangedEvent(object sender,
                                                       ModelPropertyChangedEventArgs e)
        {
            RaiseModelPropertyChanged(sender,e);
        }

        /// <summary>
        /// Checks only this element's own enabled questions. A mandatory question still at its
        /// default value is marked inconsistent with the MandatoryField text. Every inconsistent
        /// question is flagged for display and adds one line: breadcrumb, then the friendly name or
        /// the ID if that is null, then " &gt; " and the error text. With an empty breadcrumb, name
        /// Email and error text Required, that gives "Email &gt; Required". An empty result means
        /// no problems.
        /// </summary>
        public virtual string CheckChildrenConsistency()
        {
            string rS = "";

            foreach (IQuestion q in Questions.Where(q => q.IsEnabled))
            {
                if (q.IsMandatory)
                {
                    if (q.HasDefaultValue)
                    {
                        q.IsConsistent = false;
                        q.ErrorText = Lanvarex.Wfa.WfaModuleBase.Properties.Resources.MandatoryField;
                        q.DisplayConsistencyError = true;
                    }
                }

                if (!q.IsConsistent)
                {
                    q.DisplayConsistencyError = true;
                    rS = rS + q.GetBreadCrumb() + (q.UserFriendlyName ?? q.ID) + " > " + q.ErrorText + Environment.NewLine;
                }
            }
            return rS;
        }

        /// <summary>
        /// A disabled element returns an empty string without checking anything. Otherwise it joins
        /// its own questions' report with the report of each enabled nested parent, depth first. A
        /// child report made only of whitespace is dropped.
        /// </summary>
        public virtual string CheckConsistency()
        {
            string rS = "";
            if (IsEnabled)
            {
                rS = CheckChildrenConsistency();

                foreach (IParentElement child in ChildIParentElements.Where(p => p.IsEnabled))
                {
                    var childConsistency = child.CheckConsistency();
                    if (childConsistency.Trim().Length > 0)
                    {
                        rS += childConsistency;
                    }
                }
            }
            return rS;
        }

        /// <summary>
        /// Consumes the wrapper element without checking its name, then hands each inner element to
        /// the child whose ID equals the element name; unmatched elements are skipped whole. Each
        /// child's ReadXml must consume its own element or the loop cannot advance. An empty
        /// wrapper such as &lt;X/&gt; has no content and no end tag to read.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            var isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmptyElement)
            {
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    var elementName = reader.Name;
                    var child = Children.FirstOrDefault(c => c.ID == elementName);
                    if (child != null)
                        ((IXmlSerializable)child).ReadXml(reader);
                    else
                        reader.Skip();
                }
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes an element named by ID that holds only the enabled children, so disabled children
        /// are left out and stay untouched when the XML is read back.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ID);
            foreach (var child in Children.Where(c => c.IsEnabled))
                ((IXmlSerializable)child).WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Changes to UserFriendlyName never raise the model event; other property names defer to
        /// the base rule.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            return propertyName != GetPropertyName(() => UserFriendlyName)
                && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Looks up ID, an underscore and the property name in DefaultResources: ID Income with ()
        /// =&gt; Name gives the key Income_Name. A null expression, an empty property name or an
        /// empty or missing resource all give null, which lets Name fall back to the ID.
        /// </summary>
        public override string GetResourceString<TValue>(Expression<Func<TValue>> propertyIdExpression)
        {
            if (propertyIdExpression == null)
            {
                return null;
            }

            var propertyId = GetPropertyName(propertyIdExpression);

            if (string.IsNullOrEmpty(propertyId))
            {
                return null;
            }

            var returnValue = DefaultResources.GetString((ID + "_" + propertyId));

            if (string.IsNullOrEmpty(returnValue))
            {
                return null;
            }
            return returnValue;
        }

        /// <summary>
        /// Depth first: questions of nested parents come before this element's own, which decides
        /// which question GetQuestion finds when IDs repeat. A new list is built on each call.
        /// </summary>
        public virtual List<IQuestion> GetAllQuestions()
        {
            List<IQuestion> allQuestions = new List<IQuestion>();
            foreach (var childiParentElement in ChildIParentElements)
            {
                allQuestions.AddRange(childiParentElement.GetAllQuestions());
            }
            foreach (var question in Questions)
            {
                allQuestions.Add(question);
            }
            return allQuestions;
        }

        /// <summary>
        /// Collects the non-parent children that match childType, either by exact type or, with
        /// includeDerivedChildTypes, by assignability. For TextQuestion, a TextQuestionTextTop
        /// child matches only in the second mode. Nested parents never match themselves. With
        /// recursiveSearch their results are gathered first, and this element's own matches follow.
        /// </summary>
        public virtual List<IElement> GetFilteredChildren(Type childType, bool includeDerivedChildTypes = false, bool recursiveSearch = false)
        {
            List<IElement> children = new List<IElement>();

            // look recursively first. both lists should be mutually exclusive
            if (recursiveSearch)
            {
                foreach (var childiParentElement in ChildIParentElements)
                {
                    children.AddRange(childiParentElement.GetFilteredChildren(childType, includeDerivedChildTypes, recursiveSearch));
                }
            }
            if (includeDerivedChildTypes)
            {
                foreach (var child in Children.Where(item => !typeof(IParentElement).IsAssignableFrom(item.GetType())))
                {
                    if (childType.IsAssignableFrom(child.GetType()))
                    {
                        children.Add(child);
                    }
                }
            }
            else
            {
                foreach (var child in Children.Where(item => !typeof(IParentElement).IsAssignableFrom(item.GetType())))
                {
                    if (child.GetType() == childType)
                    {
                        children.Add(child);
                    }
                }
            }
            return children;
        }

        /// <summary>
        /// Searches the whole subtree through GetAllQuestions, so a nested question with the same
        /// ID is found before one of this element's own; returns null when none match.
        /// </summary>
        public virtual IQuestion GetQuestion(string id)
        {
            var allQuestions = GetAllQuestions();
            IQuestion returnQuestion = null;

            returnQuestion = allQuestions.FirstOrDefault(item => item.ID == id);

            return returnQuestion;
        }

        /// <summary>
        /// Searches only this element's own questions; returns null when none match.
        /// </summary>
        public virtual IQuestion GetQuestionNonRecursive(string id)
        {
            return Questions.FirstOrDefault(item => item.ID == id);
        }

        /// <summary>
        /// Uses the property name from the expression as the ID, so () =&gt; Income looks for a
        /// question with ID Income; a null expression returns null.
        /// </summary>
        public virtual IQuestion GetQuestionNonRecursive<TValue>(Expression<Func<TValue>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                return null;
            }

            var propertyName = GetPropertyName(propertyExpression);
            return Questions.FirstOrDefault(item => item.ID == propertyName);
        }

        /// <summary>
        /// Empty hook, called at the end of children_CollectionChanged after the lists and
        /// subscriptions are updated.
        /// </summary>
        protected virtual void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sets IsEnabled on direct children only; disabled children are skipped by the consistency
        /// checks and by XML writing.
        /// </summary>
        public virtual void SetChildrenAvailability(bool isAvailable)
        {
            foreach (var child in Children)
            {
                child.IsEnabled = isAvailable;
            }
        }
    }
}
