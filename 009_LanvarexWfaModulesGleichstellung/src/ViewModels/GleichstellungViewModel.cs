/*
 * Builds the questionnaire pages and navigation tree of the equality module and switches pages on
 * and off from the front-cover answers. CreateQuestionnairePages turns each child element of the
 * model into a page through GetPageViewModel, which also records every essential-criterion page by
 * ID in WesentlichkeitsKriterien. It then hangs a navigation item for the page under the last item
 * of the level above. Once the tree exists, SetMainEntriesVisible enables the criteria whose base
 * questions are answered true. The availability event later reruns that method or toggles the
 * sub-pages of one criterion. Page creation must fill the dictionary before either event path
 * looks up an ID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Events;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.WfaModuleBase.Events;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.ViewModels
{
	public class GleichstellungViewModel : WfaModuleViewModel
	{
		// alle Kriterien, deren Unterkapitel auf Basis der Eingaben im Frontcover ausgeblendet werden sollen, werden an dieser Stelle verwaltet
		private Dictionary<string, QuestionnairePage> WesentlichkeitsKriterien = new Dictionary<string, QuestionnairePage>();


		public GleichstellungViewModel(IWfaModuleModel model, WfaSiblingId siblingId) : base(model, siblingId) { }



		#region creation methods for questionnaire navigation structure

		/// <summary>
		/// Elements must arrive in tree order, each parent before its children, because a
		/// navigation item is always attached under the most recently added item of the level
		/// above.
		/// </summary>
		protected override void CreateQuestionnairePages()
		{
			questionnairePages = new ObservableCollection<IParentElement>();

			foreach (var element in base.Model.Data.ChildIParentElements)
			{
				#region create page

				var page = this.GetPageViewModel(element);

				page.Children = element.Children;
				page.DefaultAddableElementDisplayName = element.DefaultAddableElementDisplayName;
				page.DefaultAddableElementType = element.DefaultAddableElementType;
				page.ID = element.ID;
				page.Name = element.Name;
				page.HierarchyLevel = element.HierarchyLevel;

				// The header title here, and the navigation header below, are kept in step with
				// the page model through PropertyChanged handlers on Name and ShortName.
				var title = new Title { ID = element.ID + "_Header_Title", Text = element.Name };
				((System.ComponentModel.INotifyPropertyChanged)page.Model).PropertyChanged += (s, e) =>
				{
					if (e.PropertyName == "Name")
						title.Text = ((Page)s).Name;
				};

				page.PageHeader = new QuestionnairePageHeader
				{
					Children = new ObservableCollection<Interfaces.Models.Questionnaire.IElement> { title },
					ID = element.ID + "_Header",
					Parent = page
				};

				title.Parent = page.PageHeader;

				page.ShortName = element.ShortName;
				page.UserMayAddChildIParentElements = element.UserMayAddChildIParentElements;
				page.UserMayAddChildren = element.UserMayAddChildren;

				questionnairePages.Add(page);

				#endregion //create page

				#region create navigation item

				var navigationItem = new NavigationItem();
				navigationItem.Header = page.ShortName;
				navigationItem.Page = page;
				((System.ComponentModel.INotifyPropertyChanged)page.Model).PropertyChanged += (s, e) =>
				{
					if (e.PropertyName == "ShortName")
						navigationItem.Header = ((Page)s).ShortName;
				};

				// A disabled source element disables both its page and its navigation entry;
				// enabled elements keep the defaults.
				if (!element.IsEnabled)
				{
					page.IsEnabled = false;
					navigationItem.IsEnabled = false;
				}

				// For level 0 this is NavigationItems itself; for level 2 it is the Children of
				// the last child of the last top-level item.
				ObservableCollection<NavigationItem> niCollection = this.GetNavigationItemCollectionByHierarchyLevel(((ParentElement)element).HierarchyLevel);

				if (niCollection != null)
				{
					niCollection.Add(navigationItem);
				}
				#endregion
			}

			// visibility aufgrund von Eingaben im Frontcover etc initialisieren
			this.SetMainEntriesVisible(((GleichstellungModel)base.Model).BaseModuleQuestionFinanz.HasValue && ((GleichstellungModel)base.Model).BaseModuleQuestionFinanz.Value, ((GleichstellungModel)base.Model).BaseModuleQuestionArbeitnehmer.HasValue && ((GleichstellungModel)base.Model).BaseModuleQuestionArbeitnehmer.Value, ((GleichstellungModel)base.Model).BaseModuleQuestionLeistungVerteilung.HasValue && ((GleichstellungModel)base.Model).BaseModuleQuestionLeistungVerteilung.Value);
		}

		#endregion //creation methods for questionnaire navigation structure


		/// <summary>
		/// Base-data changes are ignored; page availability follows only the availability event
		/// handled below.
		/// </summary>
		public override void HandleBaseDataChanged(IBaseDataChangedEventPayload payload) { }

		// steuert, welche Funktionalität aktiviert werden soll, wenn Subentries eines Wesentlichkeitskriteriums hinzugefügt bzw gelöscht werden
		protected override void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent(object sender, ModelComponentsAvailabilityChangedEventArgs e)
		{
			// Types are compared exactly, so subclasses of the event data or source types fall
			// through unhandled.
			if (e.EventData.GetType() == typeof(EssentialCriterionChangedEventArgs))
			{
				if (e.EventSource.GetType() == typeof(WesentlichkeitsKriterium))
				{
					// Only option type WesentlicheAuswirkungen switches the sub-pages; the ID must
					// already be registered, otherwise the dictionary lookup throws.
					if (((EssentialCriterionChangedEventArgs)e.EventData).OptionType == WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen)
					{
						// subelemente ein- und ausblenden
						this.SetAllSubEntriesAvailability(WesentlichkeitsKriterien[((EssentialCriterionChangedEventArgs)e.EventData).ID], ((EssentialCriterionChangedEventArgs)e.EventData).Exists);
					}
				}
			}
			else if (e.EventData.GetType() == typeof(MainStructureChangedEventArgs))
			{
				// All criteria are re-evaluated first, so the check below sees the new enabled
				// state of the current page.
				SetMainEntriesVisible(((MainStructureChangedEventArgs)e.EventData).QuestionFinanzen, ((MainStructureChangedEventArgs)e.EventData).QuestionArbeitnehmer, ((MainStructureChangedEventArgs)e.EventData).QuestionLeistungVerteilung);
				// Primär-Struktur wurde verändert.
				// An dieser Stelle wird geprüft, ob die ausgewählte Seite nun deaktiviert ist, sodass man auf eine aktive Seite verzweigen muss.
				if (!this.CurrentQuestionnairePage.IsEnabled)
				{
					// The search starts at index 1, skipping the first page, and picks the first
					// enabled top-level page; if none is found, the disabled page stays current.
					for (int i = 1; i < QuestionnairePages.Count; i++)
						if (QuestionnairePages[i].IsEnabled && QuestionnairePages[i].HierarchyLevel == 0)
						{
							this.CurrentQuestionnairePage = (QuestionnairePage)QuestionnairePages[i];
							this.CurrentQuestionnairePage.IsSelected = true;
							break;
						}
				}
			}
		}

		public override void UpdateChildrenAvailability() { }



		protected override QuestionnairePage GetPageViewModel(IParentElement model)
		{
			// Only an exact WesentlichkeitsKriterium gets a registered page; Dictionary.Add throws
			// on a repeated ID, so each criterion ID may occur only once.
			if (model.GetType() == typeof(WesentlichkeitsKriterium))
			{
				// Wesentlichkeitskriterium wird zwischengespeichert, um im Falle einer Änderung der vollständigkeitsrelevanten Eingaben im Frontcover
				// das Verhalten der untergeordneten Seiten ändern zu können
				QuestionnairePage page = new QuestionnairePage(model);
				WesentlichkeitsKriterien.Add(((WesentlichkeitsKriterium)model).ID, page);

				return page;
			}
			else
				return base.GetPageViewModel(model);
		}
		
		// untergeordnete Seiten werden eingeblendet bzw. ausgeblendet, je nachdem, wie sich die Abhängigkeit des Wesentlichkeitskriteriums im Frontcover ergibt
		private void SetAllSubEntriesAvailability(QuestionnairePage page, bool enable)
		{
			// Only the direct children of the criterion's navigation item are toggled, both item
			// and page; deeper levels keep their state.
			foreach (var item in GetNavigationItem(page).Children)
			{
				item.IsEnabled = enable;
				item.Page.IsEnabled = enable;
			}
		}

		// Wesentlichkeitskriterien werden ausgeblendet, wenn Sie fuer die Gleichstellung nicht relevant sind
		private void SetMainEntriesVisible(bool questionFinanzen, bool questionArbeitnehmer, bool questionLeistungVerteilung)
		{
			// iteriert ueber alle keys ("ID" des Wesentlichkeitskriteriums-Objekts, zB "11")
			foreach (var key in WesentlichkeitsKriterien.Keys)
			{
				// Base question codes map as in ModelHelper.IsEnabledWesentlichkeitskriterium: 0
				// Finanzen, 1 Arbeitnehmer, 2 LeistungVerteilung. For example, BaseQuestions [1,
				// 2] with Arbeitnehmer false and LeistungVerteilung true leaves enable false at 1,
				// sets it true at 2 and breaks; an empty list leaves the criterion disabled.
				NavigationItem item = GetNavigationItem(WesentlichkeitsKriterien[key]);
				IList<int> baseQuestions = ((WesentlichkeitsKriterium)WesentlichkeitsKriterien[key].Model).BaseQuestions;
				bool enable = false;
				foreach (var quest in baseQuestions)
				{
					enable =	(quest == 0 && questionFinanzen) || 
								(quest == 2 && questionLeistungVerteilung) ||
								(quest == 1 && questionArbeitnehmer);
					if (enable)
						break;				
				}
				item.IsEnabled = enable;
				item.Page.IsEnabled = enable;
				// Child pages of an enabled criterion follow its IsWesentlich flag, and those of a
				// disabled one are all disabled; the child navigation items keep their own
				// IsEnabled.
				if (item.IsEnabled)
				{
					item.Children.ToList().ForEach(ni => ni.Page.IsEnabled = ((WesentlichkeitsKriterium)((QuestionnairePage)item.Page).Model).IsWesentlich);
				}
				else
				{
					item.Children.ToList().ForEach(ni => ni.Page.IsEnabled = false);
				}
			}
		}

		#region utils
		// liefert die ItemCollection unter dem NavigationItem, welches den gegebenen HierarchyLevel besitzt
		private ObservableCollection<NavigationItem> GetNavigationItemCollectionByHierarchyLevel(int hierarchyLevel)
		{
			// Descends hierarchyLevel times, each time into the Children of the last item; an
			// empty list on the way makes the index -1 and throws.
			int l = 1;
			ObservableCollection<NavigationItem> niList = this.NavigationItems;
			while (l <= hierarchyLevel)
			{
				niList = niList[niList.Count - 1].Children;
				++l;
			}

			return niList;
		}

		#region getter
		/// <summary>
		/// Depth-first search by reference over all top-level items and their subtrees; returns the
		/// first item whose Page is the given page, or null.
		/// </summary>
		public override NavigationItem GetNavigationItem(QuestionnairePage page)
		{
			NavigationItem retItem = null;
			foreach (NavigationItem item in NavigationItems)
			{
				if (item.Page == page)
				{
					return item;
				}
				else
				{
					if (item.Children.Count > 0)
					{
						retItem = this.GetNavigationItem(page, item);
						if (retItem != null)
							return retItem;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Recursive step of the same search, limited to the subtree below parentItem.
		/// </summary>
		protected override NavigationItem GetNavigationItem(QuestionnairePage page, NavigationItem parentItem)
		{
			NavigationItem retItem = null;
			foreach (NavigationItem item in parentItem.Children)
			{
				if (item.Page == page)
				{
					return item;
				}
				else
				{
					if (item.Children.Count > 0)
					{
						retItem = this.GetNavigationItem(page, item);
						if (retItem != null)
							return retItem;
					}
				}
			}

			return null;
		}
		#endregion getter

		#endregion utils
	}
}
