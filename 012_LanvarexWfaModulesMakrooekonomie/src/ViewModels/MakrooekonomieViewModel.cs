/*
 * Builds the questionnaire pages and a nested navigation tree from the module model's top-level
 * parent elements, then switches navigation entries and their pages on or off in response to
 * availability events. CreateQuestionnairePages copies each model into a page from
 * GetPageViewModel. GetPageViewModel records WesentlichkeitsKriterium pages by ID and keeps the
 * Arbeitsmarkt and StandortEffekte pages in fields. The availability handler later finds
 * navigation items from those recorded pages through the recursive GetNavigationItem search.
 * AddChildElement and RemoveChildElement edit a parent's Children collection directly.
 */
using System;
using Lanvarex.Wfa.Modules.Makrooekonomie.Events;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Interfaces.Converter;
    using Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
    using Wfa.DataStructures;
    using Wfa.DataStructures.Interfaces.Models;
    using Wfa.Interfaces.Models;
    using Wfa.WfaModuleBase.Events;
    using Wfa.WfaModuleBase.Models;
    using Wfa.WfaModuleBase.Models.Questionnaire;
    using Wfa.WfaModuleBase.ViewModels;
    using Wfa.WfaModuleBase.ViewModels.Questionnaire;

    public class MakrooekonomieViewModel : Wfa.WfaModuleBase.ViewModels.WfaModuleViewModel
    {
        /// <summary>
        /// Set by GetPageViewModel when an Arbeitsmarkt model is met and null until then;
        /// SetEntriesVertiefendeAbschaetzung looks up its navigation item by this exact reference.
        /// </summary>
        private QuestionnairePage pageArbeitsmarkt;
        private QuestionnairePage pageStandortEffekte;

        /// <summary>
        /// Filled only in GetPageViewModel, keyed by each criterion's ID; Add throws on a repeated
        /// ID, and nothing in this class clears the map.
        /// </summary>
        private Dictionary<string, QuestionnairePage> WesentlichkeitsKriterien = new Dictionary<string, QuestionnairePage>();

        public MakrooekonomieViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        {

        }

        /// <summary>
        /// Base-data changes have no effect in this module.
        /// </summary>
        public override void HandleBaseDataChanged(Wfa.DataStructures.Interfaces.Models.IBaseDataChangedEventPayload payload)
        {
            
        }

        /// <summary>
        /// Creates an element of the requested type, appends it to the parent's Children and
        /// returns it; a null parameter yields null without touching anything.
        /// </summary>
        protected override IElement AddChildElement(IAddElementCommandParameter elementParameter)
        {
            if (elementParameter == null)
            {
                return null;
            }

            var elementType = elementParameter.ElementTypeToAdd;
            var parentElement = elementParameter.ParentElement;

            // Counts only children whose runtime type equals the requested type exactly; children
            // of subclasses are not counted.
            var existingElementsCountOfType = parentElement.Children.Count(item => item.GetType() == elementType);

            var elementNumber = elementParameter.ElementNumber;

            if (elementNumber < existingElementsCountOfType)
            {
                elementNumber = existingElementsCountOfType;
                ((ParentElement)parentElement).PreviouslyAddedDefaultAddableElementsCount = elementNumber;
            }

            var data = elementParameter.Data;

            IElement result = null;

            if (elementType == null || parentElement == null)
                return result;

            // NumberedParentElement and its subclasses are constructed with the parent's ID and
            // the incremented, one-based number; every other type goes through its parameterless
            // constructor.
            if (elementType == typeof(NumberedParentElement) ||
                        elementType.IsSubclassOf(typeof(NumberedParentElement)))
            {
                elementNumber++;
                result = CreateNewElement(elementType, new object[] { parentElement.ID, elementNumber });
            }
            else
            {
                result = CreateNewElement(elementType, new object[0]);
            }

            // Only ParentElement-derived results get ReadyToRaiseModelPropertyChangedEvent set,
            // and this happens before the result joins the parent's Children.
            if (elementType == typeof(ParentElement) ||
                        elementType.IsSubclassOf(typeof(ParentElement)))
            {
                result.ReadyToRaiseModelPropertyChangedEvent = true;
            }

            parentElement.Children.Add(result);

            return result;
        }

        /// <summary>
        /// For each top-level model, this creates a page, copies its settings and builds a header
        /// with a title. It then files a navigation item and finally applies the model's
        /// Arbeitsmarkt and StandortEffekte flags. That last call must come after the loop, because
        /// it searches the navigation items the loop creates.
        /// </summary>
        protected override void CreateQuestionnairePages()
        {
            // Replaces the pages collection; NavigationItems and the criterion map are not reset
            // here.
            questionnairePages = new ObservableCollection<IParentElement>();

            QuestionnairePage pageViewModel = null;

            foreach (var model in base.Model.Data.ChildIParentElements)
            {
                pageViewModel = GetPageViewModel(model);

                pageViewModel.Children = model.Children;
                pageViewModel.DefaultAddableElementDisplayName = model.DefaultAddableElementDisplayName;
                pageViewModel.DefaultAddableElementType = model.DefaultAddableElementType;
                pageViewModel.ID = model.ID;

                pageViewModel.Name = model.Name;
                pageViewModel.HierarchyLevel = model.HierarchyLevel;

                // The title text keeps following the model's Name through the handler registered
                // next, which casts the sender to Page.
                var title = new Title { ID = model.ID + "_Header_Title", Text = model.Name };

                ((ParentElement)pageViewModel.Model).PropertyChanged += (s, e) =>
                                         {
                                             if (e.PropertyName == "Name")
                                                 title.Text = ((Page)s).Name;
                                         };

                pageViewModel.PageHeader = new QuestionnairePageHeader
                                            {
                                                Children = new ObservableCollection<IElement> { title },
                                                ID = model.ID + "_Header",
                                                Parent = pageViewModel
                                            };

                title.Parent = (IElement)pageViewModel.PageHeader;

                pageViewModel.ShortName = model.ShortName;
                pageViewModel.UserMayAddChildIParentElements = model.UserMayAddChildIParentElements;
                pageViewModel.UserMayAddChildren = model.UserMayAddChildren;

                questionnairePages.Add(pageViewModel);

                // As with the title, the item's Header follows later ShortName changes of the
                // model.
                NavigationItem item = new NavigationItem { Header = pageViewModel.ShortName, Page = pageViewModel };

                ((ParentElement)pageViewModel.Model).PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "ShortName")

                        item.Header = ((Page)s).ShortName;
                };

                // A disabled model disables both its page and its navigation item; enabled models
                // leave both at their defaults.
                if (!model.IsEnabled)
                {
                    pageViewModel.IsEnabled = false;
                    item.IsEnabled = false;
                }

                // Level 0 items go into the root NavigationItems, and deeper levels go under the
                // most recently added item of each level above. Models must therefore arrive
                // parent before child.
                ObservableCollection<NavigationItem> nextLevel = GetNavigationItemCollectionByHierarchyLevel(((ParentElement)model).HierarchyLevel);

                if (nextLevel != null)
                {
                    nextLevel.Add(item);
                }
            }

            // The casts require Model to be a MakrooekonomieModel; null flags leave the matching
            // entry untouched.
            SetEntriesVertiefendeAbschaetzung(((MakrooekonomieModel)Model).ArbeitsmarktExists, ((MakrooekonomieModel)Model).StandortEffekteExists);
        }

        protected override void RemoveChildElement(IRemoveElementCommandParameter elementParameter)
        {
            if (elementParameter == null)
            {
                return;
            }

            var parentElement = elementParameter.ParentElement;
            var elementToDelete = elementParameter.ElementToDelete;

            if (parentElement == null || elementToDelete == null)
                return;

            // Only a direct child of the given parent is removed; otherwise nothing changes.
            if (parentElement.Children.Contains(elementToDelete))
            {
                parentElement.Children.Remove(elementToDelete);
            }
        }

        /// <summary>
        /// Only criterion changes of option type WesentlicheAuswirkungen toggle sub-entries. The
        /// lookup needs the criterion's ID to have been registered when the pages were created, or
        /// the dictionary throws.
        /// </summary>
        protected override void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent(object sender, Wfa.DataStructures.ClassicEvents.ModelComponentsAvailabilityChangedEventArgs e)
        {
            // The comparisons use exact runtime types, so derived event-data or source types fall
            // through unhandled.
            if (e.EventData.GetType() == typeof(EssentialCriterionChangedEventArgs))
            {
                if (e.EventSource.GetType() == typeof (WesentlichkeitsKriterium))
                {
                    if (((EssentialCriterionChangedEventArgs)e.EventData).OptionType == WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen)
                    {
                        // Eintraege entsprechend aendern
                        SetAllSubEntriesAvailability(this.WesentlichkeitsKriterien[((EssentialCriterionChangedEventArgs) e.EventData).ID], ((EssentialCriterionChangedEventArgs) e.EventData).Exists);
                    }
                }
            }
            else if (e.EventData.GetType() == typeof(VertiefendeAbschaetzungChangedEventArgs))
            {
                // A null flag in the event leaves that area's entry as it is.
                SetEntriesVertiefendeAbschaetzung(((VertiefendeAbschaetzungChangedEventArgs)e.EventData).BereichArbeitsmarktExists, ((VertiefendeAbschaetzungChangedEventArgs)e.EventData).BereichStandortEffekteExists);
                
            }
        }
        
        public override void UpdateChildrenAvailability()
        {

        }

        /// <summary>
        /// Exact-type checks decide the page: criteria are registered in the map, Arbeitsmarkt and
        /// StandortEffekte are kept in fields, and anything else comes from the base
        /// implementation.
        /// </summary>
        protected override QuestionnairePage GetPageViewModel(IParentElement model)
        {
            if (model.GetType() == typeof (WesentlichkeitsKriterium))
            {
                QuestionnairePage page = new QuestionnairePage(model);

                // The key must match the ID later carried by EssentialCriterionChangedEventArgs,
                // since the handler indexes the map with it.
                this.WesentlichkeitsKriterien.Add(((WesentlichkeitsKriterium)model as WesentlichkeitsKriterium).ID, page);

                return page;
            }

            if (model.GetType() == typeof(Arbeitsmarkt))
            {
                pageArbeitsmarkt = new QuestionnairePage(model);
                return pageArbeitsmarkt;
            }

            if (model.GetType() == typeof(StandortEffekte))
            {
                pageStandortEffekte = new QuestionnairePage(model);
                return pageStandortEffekte;
            }

            return base.GetPageViewModel(model);
        }

        /// <summary>
        /// Switches only the direct children of the criterion's navigation item and their pages;
        /// the criterion's own entry keeps its state.
        /// </summary>
        private void SetAllSubEntriesAvailability(QuestionnairePage page, bool enable)
        {
            NavigationItem currentItemForWesentlichkeitskriterium = GetNavigationItem(page);
            foreach (NavigationItem item in currentItemForWesentlichkeitskriterium.Children)
            {
                item.IsEnabled = enable;
                item.Page.IsEnabled = enable;
            }
        }

        /// <summary>
        /// Each flag is optional: without a value, or when the page has no navigation item, that
        /// area is skipped.
        /// </summary>
        private void SetEntriesVertiefendeAbschaetzung(bool? bereichArbeitsmarktExists, bool? bereichStandortEffekteExists)
        {
            if (bereichArbeitsmarktExists.HasValue)
            {
                NavigationItem itemArbeitsmarkt = GetNavigationItem(pageArbeitsmarkt);
                if (itemArbeitsmarkt != null)
                {
                    itemArbeitsmarkt.IsEnabled = bereichArbeitsmarktExists.Value;
                    itemArbeitsmarkt.Page.IsEnabled = bereichArbeitsmarktExists.Value;
                }
            }

            if (bereichStandortEffekteExists.HasValue)
            {
                NavigationItem itemStandortEffekte = GetNavigationItem(pageStandortEffekte);

                if (itemStandortEffekte != null)
                {
                    itemStandortEffekte.IsEnabled = bereichStandortEffekteExists.Value;
                    itemStandortEffekte.Page.IsEnabled = bereichStandortEffekteExists.Value;
                }
            }
        }

        /// <summary>
        /// A depth-first search checks each root item, then descends into its children before
        /// moving on to the next root. It returns the first item whose Page is the same reference,
        /// or null.
        /// </summary>
        public override NavigationItem GetNavigationItem(QuestionnairePage page)
        {
            NavigationItem result = null;

            foreach (var item in NavigationItems)
            {
                if (item.Page == page)
                {
                    return item;
                }

                if (item.Children.Count > 0)
                {
                    result = GetNavigationItem(page, item);

                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Same depth-first search as above, limited to the subtree below parentItem.
        /// </summary>
        protected override NavigationItem GetNavigationItem(QuestionnairePage page, NavigationItem parentItem)
        {
            NavigationItem result = null;

            foreach (var item in parentItem.Children)
            {
                if (item.Page == page)
                {
                    return item;
                }

                if (item.Children.Count > 0)
                {
                    result = GetNavigationItem(page, item);

                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Steps once per level from 1 to hierarchyLevel into the Children of the last item of the
        /// current collection. Example: level 2 means the last root item, then that item's last
        /// child, and returns that child's Children. Levels of 0 or below return the root
        /// collection. An empty collection on the way makes the index -1 and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private ObservableCollection<NavigationItem> GetNavigationItemCollectionByHierarchyLevel(int hierarchyLevel)
        {
            int level = 1;
            ObservableCollection<NavigationItem> collection = NavigationItems;

            while (level <= hierarchyLevel)
            {
                collection = collection[collection.Count - 1].Children;

                level++;
            }

            return collection;
        }
    }
}
