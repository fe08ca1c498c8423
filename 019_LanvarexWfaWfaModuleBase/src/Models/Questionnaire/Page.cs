/*
 * Represents a questionnaire page that holds child elements and nested sub-pages and maps them to
 * an XML tree. Each sub-page added to the collection gets this page as Parent, its
 * ResourceManager, and this page's model-change handler. Setting ResourceManager or
 * ReadyToRaiseModelPropertyChangedEvent pushes the value down through every sub-page. Model is
 * taken lazily from the nearest ancestor Page that has one. A page whose ID is "root" reads and
 * writes no wrapper element of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Xml.Serialization;
using System.Xml;
using Lanvarex.Wfa.DataStructures;
using System.Resources;
using System.Xml.Schema;
using System.Collections.Specialized;
using System.Collections;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Interfaces;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class Page : ParentElement, IXmlSerializable
    {
        // Hold the model if no parent exists
        WfaModuleModel model = null;
        public WfaModuleModel Model
        {
            get
            {
                // The parent's Model is copied into the field on the first read that finds one, so
                // a later change on the parent is not seen. The result is null when no ancestor
                // Page holds a model.
                if (model == null && this.Parent is Page)
                    model = ((Page)this.Parent).Model;
                // Always return local model, even if not the app's root page!

                return model;
            }
            private set
            {
                model = value;
            }
        }

        ObservableCollection<Page> subPages;
        public ObservableCollection<Page> SubPages
        {
            get
            {
                // Creating the collection through the setter makes sure the CollectionChanged
                // handler is attached before the first use.
                if (subPages == null)
                    SubPages = new ObservableCollection<Page>();

                return subPages;
            }
            private set
            {
                // Only pages added after this assignment go through SubPages_CollectionChanged.
                // Pages already inside the assigned collection are not re-parented by it.
                if (value != subPages)
                {
                    if (subPages != null)
                    {
                        subPages.CollectionChanged -= new NotifyCollectionChangedEventHandler(SubPages_CollectionChanged);
                    }

                    subPages = value;
                    subPages.CollectionChanged += new NotifyCollectionChangedEventHandler(SubPages_CollectionChanged);

                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => SubPages);
                }
            }
        }
        protected void SubPages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled; removed pages keep their Parent and their event
            // subscription.
            if (e.NewItems != null && e.NewItems.Count > 0)
                foreach (var page in e.NewItems.OfType<Page>())
                {
                    page.Parent = this;
                    page.ResourceManager = this.ResourceManager;
                    // Model changes on a sub-page are passed up through this page's own handler.
                    page.ModelPropertyChangedEvent += new ModelPropertyChangedEventHandler(HandleModelPropertyChangedEvent);
                }
        }

        public override ResourceManager ResourceManager
        {
            get
            {
                return base.ResourceManager;
            }
            set
            {
                base.ResourceManager = value;
                // Each sub-page's own override repeats this, so the whole subtree gets the same
                // ResourceManager.
                foreach (var page in SubPages)
                    page.ResourceManager = value;
            }
        }

        public override bool ReadyToRaiseModelPropertyChangedEvent
        {
            get
            {
                return base.ReadyToRaiseModelPropertyChangedEvent;
            }
            set
            {
                // The value propagates only when it changes; each sub-page repeats the step for
                // its own sub-pages.
                if (base.ReadyToRaiseModelPropertyChangedEvent != value)
                {
                    base.ReadyToRaiseModelPropertyChangedEvent = value;
                    foreach (var page in SubPages)
                        page.ReadyToRaiseModelPropertyChangedEvent = value;
                }
            }
        }

        #region constructors

        public Page()
        { }

        public Page(WfaModuleModel model)
        {
            this.Model = model;
        }

        public Page(
            string ID,
            bool IsEnabled = true,
            IEnumerable<IElement> Children = null,
            IEnumerable<Page> SubPages = null,
            ResourceManager ResourceManager = null)
        {
            this.ID = ID;
            this.IsEnabled = IsEnabled;
            // Children and SubPages are copied into new collections, and only when given.
            if (Children != null)
                this.Children = new ObservableCollection<IElement>(Children);

            if (SubPages != null)
                this.SubPages = new ObservableCollection<Page>(SubPages);

            // ResourceManager is set last so that it also reaches the sub-pages assigned just
            // above.
            this.ResourceManager = ResourceManager;
        }

        #endregion

        /// <summary>
        /// liefert die Konsistenz eines Pages und ihrer Subpages testet DataTable 
        /// mehrfach auf Konsistenz.Ein erneutes Aufrufen diese Methode kann unregelmäßigkeiten 
        /// in der Ausgabe bei (Muss-/Soll-/Kann)-Kommentaren verursachen
        /// </summary>  
        public override string CheckConsistency()
        {
            // Starts with the result for this page's own content, then appends each enabled
            // sub-page's non-blank result in collection order. Disabled sub-pages are skipped
            // together with their whole subtree.
            string retString = base.CheckConsistency();
            
            foreach (var page in SubPages.Where(p => p.IsEnabled))
            {
                string tempString = page.CheckConsistency();

                if (!String.IsNullOrEmpty(tempString.Trim()))
                {
                    retString += tempString;
                }
            }

            return retString;
        }

        /// <summary>
        /// liefert die Konsistenz eines Pages ohne ihrer Subpages testet DataTable 
        /// mehrfach auf Konsistenz.Ein erneutes Aufrufen diese Methode kann unregelmäßigkeiten 
        /// in der Ausgabe bei (Muss-/Soll-/Kann)-Kommentaren verursachen 
        /// </summary>
        public string CheckConsistencyWhitoutDepth()
        {
            // The same check as the base, without recursing into sub-pages.
            return base.CheckConsistency();
        }
          

        #region IXmlSerializable

        // Top-level interview page
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            bool wasEmpty = reader.IsEmptyElement;


            // The root page's content sits directly inside the enclosing element, so there is no
            // start tag of its own to consume.
            if (ID != "root")
                reader.ReadStartElement();

            //read only non-zero content
            if (!wasEmpty)
            {
                // Becomes true once an unmatched name creates a new sub-page. After that, even
                // names matching an existing sub-page create new ones, so entries for existing
                // sub-pages must come before generated ones.
                bool subPageMode = false;

                // Every branch must move the reader forward, because the loop ends only when it
                // reaches an end element.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    string elementName = reader.Name;
                    var child = Children.FirstOrDefault(c => c.ID == elementName);

                    if (child != null)
                    {
                        // if any child has a matching ID, read its XML contents and advance the reader
                        ((IXmlSerializable)child).ReadXml(reader);
                    }
                    else
                    {
                        var subPage = SubPages.FirstOrDefault(p => p.ID == elementName);
                        // Child IDs must precede Subpage IDs
                        if (!subPageMode && subPage != null)
                        {
                            subPage.ReadXml(reader);
                        }
                        else
                        {
                            // if neither any question nor any subpage takes that ID, create a new subpage instance and read it
                            subPageMode = true;

                            // This cast requires the page to implement IExtendableCollection and
                            // throws InvalidCastException otherwise.
                            var getExtendableCollectionAsIEC = (IExtendableCollection)this;
                            var newElement = getExtendableCollectionAsIEC.AddElement();

                            // The element name must start with the created element's type name.
                            // For example, if AddElement creates a FooPage, an element named
                            // "FooPage_3" is read into it; any other name throws
                            // ArgumentException.
                            if (elementName.StartsWith(newElement.GetType().Name))
                                ((Page)newElement).ReadXml(reader);
                            else
                                throw new ArgumentException(string.Format("Wanted to read a {0} object, but {1} created a {2}.", elementName, this.GetType().Name, newElement.GetType().Name));
                        }
                    }
                }
                
                // Non-root, non-empty pages consume their closing tag here. An empty non-root
                // element was fully consumed by ReadStartElement.
                if (ID != "root")
                    reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes the enabled children and the enabled subpages
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            if (ID != "root")
                writer.WriteStartElement(ID);

            // Children are written before sub-pages, which is the order ReadXml's subPageMode
            // expects. Disabled entries are left out entirely.
            foreach (var element in this.Children.Where(c => c.IsEnabled))
                ((IXmlSerializable)element).WriteXml(writer);

            foreach (var subPage in this.SubPages.Where(p => p.IsEnabled))
                subPage.WriteXml(writer);

            if (ID != "root")
                writer.WriteEndElement();
        }

        #endregion
    }

}
