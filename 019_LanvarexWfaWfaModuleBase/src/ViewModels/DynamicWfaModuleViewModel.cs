/*
 * Builds page view models and a navigation tree from the module model's page hierarchy, and keeps
 * them in step as pages are added, removed or change availability. A recursive walk fills a flat
 * pre-order list of pages (questionnairePages) and a tree of navigation items, and records each
 * page's item in page2navigationItem. All three structures are updated together on every add and
 * remove. Adds and removes change the model first, then insert or drop the matching page and item.
 * A model event triggers a one-way sync that creates view models for pages that exist only in the
 * model, then refreshes enabled states.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Properties;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels
{
    /// <summary>
    /// NonShared makes the MEF container create a separate instance for each import rather than one
    /// shared instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DynamicWfaModuleViewModel : WfaModuleViewModel 
    {
        #region Fields

        /// <summary>
        /// Maps each page view model to its navigation item; filled by the same code paths that
        /// fill questionnairePages, and read through GetNavigationItem.
        /// </summary>
        protected Dictionary<QuestionnairePage, NavigationItem> page2navigationItem;

        #endregion

        #region Constructor

        public DynamicWfaModuleViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
            : base(model, siblingId)
        {
        }

        #endregion

        #region WfaModuleViewModel

        protected override void CreateQuestionnairePages()
        {
            // Both collections are replaced before the walk, so a rebuild starts empty instead of
            // appending to old entries.
            questionnairePages = new ObservableCollection<IParentElement>();
            this.page2navigationItem = new Dictionary<QuestionnairePage, NavigationItem>();
            CreateQuestionnairePages(this.Model.Data, NavigationItems);
        }

        #endregion

        #region CreateQuestionnairePages

        /// <summary>
        /// Recursive pre-order walk: a parent that is a Page yields its SubPages, anything else its
        /// ChildIParentElements. Each page is added to the flat list before its descendants, and
        /// its item goes into navigationItemContainer. For root children A (with A1) and B, the
        /// list becomes A, A1, B and the tree A{A1}, B.
        /// </summary>
        protected void CreateQuestionnairePages(IParentElement parent, ObservableCollection<NavigationItem> navigationItemContainer)
        {
            QuestionnairePage questionnairePage = null;
            IEnumerable<IParentElement> children;

            if (parent is Page)
                children = ((Page)parent).SubPages;
            else
                children = parent.ChildIParentElements;

            foreach (var child in children)
            {
                questionnairePage = GetPageViewModel(child);
                PopulateModelDataToPage(questionnairePage, child);

                questionnairePages.Add(questionnairePage);
                NavigationItem navigationItem = CreateNavigationItem(questionnairePage);
                
                navigationItemContainer.Add(navigationItem);
                // Dictionary.Add throws if the same page view model is registered twice.
                page2navigationItem.Add(questionnairePage, navigationItem);

                // The child's own pages are nested under the item just created.
                CreateQuestionnairePages(child, navigationItem.Children);
            }
        }

        /// <summary>
        /// Copies model values onto the page and builds a header whose only child is a title. For
        /// model ID "P1" the IDs become "P1_Header" and "P1_Header_Title".
        /// </summary>
        protected virtual void PopulateModelDataToPage(QuestionnairePage page, IParentElement model)
        {
            page.ID = model.ID;
            page.Name = model.Name;
            var title = new Title() { ID = model.ID + "_Header_Title", Text = model.Name };
            ((ParentElement)page.Model).PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Name")
                    title.Text = ((Page)s).Name;
            };

            page.PageHeader = new QuestionnairePageHeader() { Children = new ObservableCollection<IElement>() { title }, ID = model.ID + "_Header", Parent = page };
            // Set after the header exists, since the title's parent is the header, not the page.
            title.Parent = page.PageHeader;
            page.ShortName = model.ShortName;
            page.UserFriendlyName = model.UserFriendlyName;
            page.Children = model.Children;
            page.IsEnabled = model.IsEnabled;
            page.DefaultAddableElementDisplayName = model.DefaultAddableElementDisplayName;
            page.DefaultAddableElementType = model.DefaultAddableElementType;
            page.UserMayAddChildIParentElements = model.UserMayAddChildIParentElements;
            page.UserMayAddChildren = model.UserMayAddChildren;
        }


        /// <summary>
        /// Creates the item with the page's short name as header and a handler that updates the
        /// header when ShortName changes. IsEnabled is copied only here; later changes arrive
        /// through SetAllEntriesAvailability.
        /// </summary>
        protected virtual NavigationItem CreateNavigationItem(QuestionnairePage page)
        {
            var navigationItem = new NavigationItem();
            navigationItem.Page = page;
            navigationItem.IsEnabled = page.IsEnabled;
            navigationItem.Header = page.ShortName;
            ((ParentElement)page.Model).PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "ShortName")
                    navigationItem.Header = ((Page)s).ShortName;
            };

            return navigationItem;
        }

        #endregion

        #region Handling of model data changes

        /// <summary>
        /// Syncing runs only when the module's root data is a Page; the availability refresh runs
        /// in every case.
        /// </summary>
        protected override void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent(object sender, ModelComponentsAvailabilityChangedEventArgs e)
        {
            var parentPage = Model.Data as Page;
            if (parentPage != null)
            {
                SyncVMwithModel(parentPage.SubPages, NavigationItems);
            }
            SetAllEntriesAvailability();
        }

        /// <summary>
        /// Walks model pages and navigation items by index at the same time. Matches recurse into
        /// both sets of children, pages found only in the model get a new view model, and entries
        /// found only in the view model are left alone. Pages [A,B,C] with items [A,C]: A matches;
        /// B is inserted at index 1, giving [A,B,C], so the check passes; C then matches.
        /// </summary>
        private void SyncVMwithModel(ObservableCollection<Page> pages, ObservableCollection<NavigationItem> navigationItems)
        {
            int i = 0;
            int j = 0;
            while (i < pages.Count || j < navigationItems.Count)
            {
                if (i < pages.Count &&
                    j < navigationItems.Count &&
                    pages[i] == navigationItems[j].Page.Model)
                { 
                    // page already exists
                    SyncVMwithModel(pages[i].SubPages, navigationItems[j].Children);
                }
                else if (i < pages.Count )
                {
                    // page only exists in model
                    AddVMForNewPage((IParentElement)pages[i].Parent, pages[i]);
                    // AddVMForNewPage inserts the navigation item at the model index of the new
                    // page, so this check holds when the earlier entries are in model order.
                    if (pages[i] != navigationItems[j].Page.Model)
                        throw new Exception(string.Format("VM für {0} konnte nicht angelegt werden.", pages[i].ID));
                }
                else
                {
                    // page only exists in VM 
                    // This case is not handled here, since sync is only done in one direction
                    // In case of deletion the VM is deleted first, and the model after that
                    // In case of insertion, the model insert is requested and 
                    // also missing pages in the VM tree are created.
                 }
                // Both indexes move together, because a newly inserted item now sits at index j.
                i++;
                j++;
            }
        }

        #endregion

        #region ChildElement management

        /// <summary>
        /// The parent arrives either as an extendable model or as a page view model wrapping one.
        /// The model adds the new page first, then a view model is built for it.
        /// </summary>
        protected override IElement AddChildElement(Lanvarex.Wfa.Interfaces.Converter.IAddElementCommandParameter elementParameter)
        {
            var extendableParent = (elementParameter.ParentElement as IExtendableCollection ??
                          (((QuestionnairePage)elementParameter.ParentElement).Model) as IExtendableCollection);

            var newPageModel = (IParentElement)extendableParent.AddElement();
            newPageModel.ReadyToRaiseModelPropertyChangedEvent = true;
            AddVMForNewPage((IParentElement)extendableParent, newPageModel);
            return newPageModel;
        }

        /// <summary>
        /// Places the new page in the flat list directly after its previous sibling and that
        /// sibling's whole subtree, which keeps the pre-order. If no page view model belongs to
        /// parentModel, the page is placed at the top level.
        /// </summary>
        protected virtual void AddVMForNewPage(IParentElement parentModel, IParentElement newObjectModel)
        {
            // If no view model wraps parentModel, IndexOf returns -1, so pageIndex becomes 0.
            var parentVM = questionnairePages.FirstOrDefault(p => ((QuestionnairePage)p).Model == parentModel) as QuestionnairePage;
            var pageIndex = questionnairePages.IndexOf(parentVM) + 1; // +1, because we insert after the parent

            // ensure insert after previous page and its subpages
            var model = (Page)parentModel;
            // When the new page is the parent's first subpage, modelIndex is -1 and it goes
            // directly after the parent.
            if (model.SubPages.Count > 1)
            {
                var modelIndex = model.SubPages.IndexOf((Page)newObjectModel) - 1;
                if (modelIndex >= 0)
                {
                    // The last, deepest descendant of the previous sibling is the final entry of
                    // that sibling's subtree in pre-order. For sibling B with B1 and B2, where B2
                    // has B2a, the target is B2a.
                    model = model.SubPages[modelIndex];
                    
                    while (model.SubPages.Count > 0)
                        model = model.SubPages[model.SubPages.Count - 1];

                    // Scans forward from the parent's position until that descendant is found; the
                    // new page goes right after it.
                    while (((QuestionnairePage)questionnairePages[pageIndex]).Model != model)
                        pageIndex++;
                    pageIndex++; // +1, because we insert after the previous page
                }
            }


            var page = GetPageViewModel(newObjectModel);
            PopulateModelDataToPage(page, newObjectModel);
            questionnairePages.Insert(pageIndex, page);
            // The navigation item is inserted among the parent's children at the model index of
            // the new page.
            AddNavigationItem(page, parentVM);
        }

        /// <summary>
        /// Items go under the parent page's item, or at the top level when there is no parent page.
        /// The insert index is the page's position among its model parent's SubPages.
        /// </summary>
        private void AddNavigationItem(QuestionnairePage page, IQuestionnairePage parentPage)
        {
            var parentItems = (parentPage != null ? GetNavigationItem(parentPage as QuestionnairePage).Children : this.NavigationItems);

            NavigationItem navigationItem = CreateNavigationItem(page);
            var pageModel = (Page)page.Model;
            parentItems.Insert(((Page)pageModel.Parent).SubPages.IndexOf(pageModel), navigationItem);
            page2navigationItem.Add(page, navigationItem);
        }

        /// <summary>
        /// Each failed lookup logs an error and returns without changing anything. Parent and item
        /// may be passed either as page view models or as models, which are then looked up in the
        /// flat list.
        /// </summary>
        protected override void RemoveChildElement(Lanvarex.Wfa.Interfaces.Converter.IRemoveElementCommandParameter elementParameter)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "");
            if (elementParameter == null)
            {
                LogService.LogErrorMessage(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "elementParameter ist null.", null);
                return;
            }

            var parentModel = elementParameter.ParentElement;
            var itemModel = elementParameter.ElementToDelete;

            QuestionnairePage parentVM = parentModel as QuestionnairePage ?? this.FindViewModel(parentModel);
            if (parentVM == null)
            {
                LogService.LogErrorMessage(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "ViewModel für elementParameter.ParentElement wurde nicht gefunden.", null);
                return;
            }
            QuestionnairePage itemVM = itemModel as QuestionnairePage ?? this.FindViewModel(itemModel);
            if (itemVM == null)
            {
                LogService.LogErrorMessage(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "ViewModel für elementParameter.ElementToDelete wurde nicht gefunden.", null);
                return;
            }

            var dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            var deletionQuestion = Resources.ObjektLoeschenBestaetigen;
            // Nothing is removed unless the dialog call returns true.
            if (!dialogService.ShowYesNoDialog(deletionQuestion, "Aktion bestätigen", "_Nein", "_Ja"))
            {
                return;
            }

            RemoveChildModelAndViewModel(parentVM, itemVM);
        }

        /// <summary>
        /// Removes depth-first: subpages go last to first so that deleting from SubPages does not
        /// shift the indexes still to be visited. Each page is deleted from its parent model, then
        /// its item is taken from the parent item's children, then it leaves the flat list and the
        /// map.
        /// </summary>
        private void RemoveChildModelAndViewModel(QuestionnairePage parentVM, QuestionnairePage childVM)
        {
            if (childVM.Model is Page)
            {
                var itemModelParent = (Page)childVM.Model;
                for (int i = itemModelParent.SubPages.Count - 1; i >= 0; i--)
                {
                    var itemModelChild = itemModelParent.SubPages[i];
                    RemoveChildModelAndViewModel(childVM, this.FindViewModel(itemModelChild));
                } 
            }

            var parentModel = (IExtendableCollection)parentVM.Model;
            parentModel.DeleteElement(childVM.Model);

            var itemNavItem = this.GetNavigationItem(childVM);
            var parentNavItem = this.GetNavigationItem(parentVM);
            parentNavItem.Children.Remove(itemNavItem);

            questionnairePages.Remove(childVM);
            this.page2navigationItem.Remove(childVM);
        }
        #endregion

        #region Accessibility

        /// <summary>
        /// Only pages whose enabled state differs from their model are touched, and their
        /// navigation item is updated with them.
        /// </summary>
        protected virtual void SetAllEntriesAvailability()
        {

            foreach (var page in questionnairePages.OfType<QuestionnairePage>())
            {
                bool enabled = ((IElement)page.Model).IsEnabled;
                if (page.IsEnabled != enabled)
                {
                    page.IsEnabled = enabled;
                    var navigationItem = this.GetNavigationItem(page);
                    if (navigationItem != null)
                        navigationItem.IsEnabled = enabled;
                }
            }
        }

        /// <summary>
        /// Linear search comparing Model by reference; returns null when no page wraps the model.
        /// </summary>
        private QuestionnairePage FindViewModel(IModelBase model)
        {
            return questionnairePages.FirstOrDefault(p => ((QuestionnairePage)p).Model == model) as QuestionnairePage;
        }

        #endregion
        #region IWfaModuleViewModel

        /// <summary>
        /// Returns null, not an exception, for pages that were never registered.
        /// </summary>
        public override NavigationItem GetNavigationItem(QuestionnairePage page)
        {
            if (this.page2navigationItem.ContainsKey(page))
                return this.page2navigationItem[page];

            return null;
        }
        #endregion
    }
}
