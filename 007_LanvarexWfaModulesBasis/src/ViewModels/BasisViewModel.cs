/*
 * Builds and runs the questionnaire pages of the Basis module. From the module's model data it
 * builds a flat list of page view models and a matching tree of navigation items, and the
 * constructor then finds the fixed pages by ID and wires their events. The flat page list holds
 * every page in depth-first order. The navigation items nest Abschaetzung under
 * ProfilDesVorhabens, and the Wfa sub-pages, Ziel pages and Massnahme pages under their parents,
 * so every add, move or remove must update both structures. Page enablement is recomputed from
 * ArtWfa, the Vorhabensart and the non-EU flag whenever the profile page raises its events, and
 * event-aggregator subscriptions only see models inside this module's data tree until
 * PrepareForClose releases them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Converter;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
	/// <summary>
	/// Extends the generic module view model, whose questionnairePages, NavigationItems,
	/// EventAggregator, LogService and GetNavigationItem every method here relies on.
	/// </summary>
	public class BasisViewModel : Lanvarex.Wfa.WfaModuleBase.ViewModels.WfaModuleViewModel
	{
		#region Down here are singles-pages defined
		/// <summary>
		/// References to the fixed pages, assigned while pages are built and looked up again in the
		/// constructor; the methods below dereference them without null checks, so a model lacking
		/// one of these pages makes the constructor throw.
		/// </summary>
		private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage Abschaetzung;
		private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage Massnahmen;
		private ProfilDesVorhabens ProfilDesVorhabens;
		/// <summary>
		/// Last value passed to SetNonEUPagesAvailability; ToggleWfaWfaLightVisibility reads it to
		/// decide whether it may change page states at all.
		/// </summary>
		private bool ShowNonEUElements;
		private Vorblatt Vorblatt;
		private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage Wfa;
		private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage WfaLight;
		private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage WfaProblemanalyse;
		/// <summary>
		/// Declared internal rather than private, so other types in this assembly can reach the
		/// Ziele page.
		/// </summary>
		internal Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage Ziele;		
		#endregion

		#region public props
		/// <summary>
		/// Kind of impact assessment selected on the profile page, read from the model in the
		/// constructor and replaced on ArtWfaChangedEvent; it decides which of the Wfa and WfaLight
		/// pages are enabled.
		/// </summary>
		public Lanvarex.Wfa.Modules.Basis.Util.ArtWfa ArtWfa { get; set; }

		public override bool IsActive
			{
				get
				{
					var isActive = base.IsActive;
					return isActive;
				}
				// On activation, a current page that is exactly a Vorblatt or WfaLight page is
				// marked selected again; the exact GetType comparison means subclasses of those
				// page types are not matched.
				set
				{
					base.IsActive = value;
					if (value)
					{
						// The current page is dereferenced directly, so activation expects a
						// current page to be set.
						if (base.CurrentQuestionnairePage.GetType() == typeof(Vorblatt))
						{
							(this.currentQuestionnairePage as Vorblatt).IsSelected = true;
						}
						if (this.currentQuestionnairePage.GetType() == typeof(WfaLight))
						{
							(this.currentQuestionnairePage as WfaLight).IsSelected = true;
						}
					}
				}
			}
		#endregion

		/// <summary>
		/// When this body runs, the page list must already contain all fixed pages, because every
		/// lookup below uses First, which throws InvalidOperationException when an ID is missing.
		/// </summary>
		public BasisViewModel(Lanvarex.Wfa.Interfaces.Models.IWfaModuleModel model, Lanvarex.Wfa.DataStructures.WfaSiblingId siblingId) : base (model, siblingId)
        {
			#region Subscribe to events
			// Both subscriptions deliver on the UI thread and hold the handler only weakly. The
			// filter drops any payload whose model is not somewhere below this module's data, so
			// several open modules do not react to each other's requests. Tokens are stored by
			// event type so PrepareForClose can release them.
			SubscriptionTokens.Add(typeof(Lanvarex.Wfa.Modules.Basis.Events.NavigateToPageRequested), EventAggregator.GetEvent<Lanvarex.Wfa.Modules.Basis.Events.NavigateToPageRequested>().Subscribe(NavigateToPageRequestedEventHandler, ThreadOption.UIThread, false, (item) => CheckIWfaModuleModelContainsElement(item.Model)));
			SubscriptionTokens.Add(typeof(Lanvarex.Wfa.Infrastructure.Events.NewQuestionnairePageRequestedEvent), EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.NewQuestionnairePageRequestedEvent>().Subscribe(NewQuestionnairePageRequestedEventHandler, ThreadOption.UIThread, false, (item) => CheckIWfaModuleModelContainsElement(item.Model)));
            #endregion

            #region Find page view models
            // Each lookup casts the page to QuestionnaireParentElement and matches its model's ID;
            // Vorblatt is matched on the page's own ID through IModelBase instead.
            Abschaetzung = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "Abschaetzung") as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			Massnahmen = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "Massnahmen") as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			ProfilDesVorhabens = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "ProfilDesVorhabens") as ProfilDesVorhabens;	
			Vorblatt = this.questionnairePages.First((item) => ((Lanvarex.Wfa.DataStructures.Interfaces.Models.IModelBase)item).ID == "Vorblatt") as Vorblatt;
			Wfa = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "Wfa") as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			WfaProblemanalyse = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "WfaProblemanalyse") as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			Ziele = this.questionnairePages.First((item) => ((Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnaireParentElement)(item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage)).Model.ID == "Ziele") as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;					
			#endregion

			#region Subscribe to single-events
			(Massnahmen as Massnahmen).MassnahmeIndexChangedEvent += Massnahmen_MassnahmeIndexChangedEventHandler;
			(Ziele as Ziele).ZielIndexChangedEvent += Ziele_ZielIndexChangedEventHandler;
			ProfilDesVorhabens.ForceCreateModulFinanzenEvent += ProfilDesVorhabens_ForceCreateModulFinanzenEvent;
			ProfilDesVorhabens.ToggleNonEUElementsVisibilityEvent += ProfilDesVorhabens_ToggleNonEUElementsVisibilityEvent;
			ProfilDesVorhabens.ArtWfaChangedEvent += ProfilDesVorhabens_ArtWfaChangedEvent;
			#endregion	
			
			// Initial state comes from the stored profile: ArtWfa is copied, and non-EU elements
			// are shown only when the Vorhabensart is not among the kinds returned by
			// GetEUVorhabensarten.
			var p = (ProfilDesVorhabens.Model as Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens);
			ArtWfa = p.ArtWfa;
			var showNonEUElements = !Lanvarex.Wfa.Modules.Basis.Models.Questionnaire.VorhabensartQuestion.GetEUVorhabensarten().Contains(p.Vorhabensart);

			// Element visibility on the profile page is set first, then page availability, which
			// also stores the non-EU flag that ToggleWfaWfaLightVisibility reads later.
			ProfilDesVorhabens.SetElementsVisibility();
			SetNonEUPagesAvailability(showNonEUElements);
		}
		
		/// <summary>
		/// Keeps a Massnahme's navigation header in step with its Bezeichnung; attached when the
		/// Massnahme page is created or added and detached in RemoveChildElement.
		/// </summary>
		private void Massnahme_BezeichnungChangedEvent(object sender, BezeichnungChangedEventArgs e)
		{
			Lanvarex.Wfa.Modules.Basis.Models.Massnahme massnahme = sender as Lanvarex.Wfa.Modules.Basis.Models.Massnahme;
			// First throws when no page holds this model, so a missing page never reaches the null
			// check below.
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page = questionnairePages.First((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == massnahme) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;

			if(page != null)
			{
				var navItem = GetNavigationItem(page);
				string filteredBezeichnung = e.Bezeichnung.Trim();
                filteredBezeichnung = GetFilteredBezeichnung(filteredBezeichnung);
				// Header format is "Number: text", with the text cut by GetFilteredBezeichnung;
				// for example, Number 3 and Bezeichnung "Förderung" give "3: Förderung".
				navItem.Header = massnahme.Number.ToString() + ": " + filteredBezeichnung;
			}
		}

		/// <summary>
		/// Swaps a Massnahme with the one it replaced: first in the flat page list, then among the
		/// children of the Massnahmen navigation item, and finally every Massnahme header is
		/// rebuilt. Single throws unless exactly one page carries each ID.
		/// </summary>
		private void Massnahmen_MassnahmeIndexChangedEventHandler(Lanvarex.Wfa.Modules.Basis.Models.Massnahme massnahme, MassnahmeIndexChangedEventArgs e)
		{
			// get indices of list items (pages)
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage pageToMove = questionnairePages.Single((page) => (page as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).ID == massnahme.ID) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage pageToReplaceWith = questionnairePages.Single((page) => (page as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).ID == e.ReplacedMassnahme.ID) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			// ObservableCollection.Move takes the item at the first index and reinserts it at the
			// second, so both indices are read before anything moves.
			int indexOfPageToMove = questionnairePages.IndexOf(pageToMove);
			int indexOfPageToReplaceWith = questionnairePages.IndexOf(pageToReplaceWith);

			// move list items (pages)
			QuestionnairePages.Move(indexOfPageToMove, indexOfPageToReplaceWith);

			// get navItems of pages
			var navItemPageToMove = GetNavigationItem(pageToMove);
			var navItemPageToRelaceWith = GetNavigationItem(pageToReplaceWith);
			// Massnahme navigation items are children of the Massnahmen item, so their positions
			// are looked up again there rather than reusing the page-list indices.
			var massnahmenNavItem = GetNavigationItem(Massnahmen);

			// get indices of list items (navItems)	
			indexOfPageToMove = massnahmenNavItem.Children.IndexOf(navItemPageToMove);
			indexOfPageToReplaceWith = massnahmenNavItem.Children.IndexOf(navItemPageToRelaceWith);

			// move list items (navItems)
			massnahmenNavItem.Children.Move(indexOfPageToMove, indexOfPageToReplaceWith);

			//update headers of all parent navItems
			UpdateMassnahmeNavigationHeaders();
		}

		/// <summary>
		/// Navigates to the payload's page if one is given, otherwise to the page wrapping the
		/// payload's model; with neither, nothing happens.
		/// </summary>
		private void NavigateToPageRequestedEventHandler(Lanvarex.Wfa.Modules.Basis.Events.NavigateToPageRequestedPayload payload)
		{
			// use page given in payload
			Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire.IQuestionnairePage pageToNavigateTo = payload.Page;
			// The page is passed on as IParentElement, the element type of the page list.
			if (pageToNavigateTo != null)
			{
				ExecuteNavigateTo((IParentElement)pageToNavigateTo);
			}
			else
			{
				// was no page given, use model given in payload
				IParentElement modelToNavigateTo = payload.Model;
				if (modelToNavigateTo != null)
				{
					// First throws when no page wraps the given model.
					pageToNavigateTo = this.questionnairePages.First((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == modelToNavigateTo) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
					ExecuteNavigateTo((IParentElement)pageToNavigateTo);
				}
			}
		}

		/// <summary>
		/// Inserts a page for a newly created model element into the flat page list, and a matching
		/// navigation item into the tree. The page goes before InsertBeforePage if one is given.
		/// Otherwise it goes after the parent's last child page, or right after the parent when it
		/// has none. Without a parent it goes before the last page. A position of -1 at either step
		/// is logged and raised as ArgumentException.
		/// </summary>
		protected void NewQuestionnairePageRequestedEventHandler(Lanvarex.Wfa.Interfaces.Models.INewQuestionnairePageRequestedEventPayload payload)
		{
			// create page view model
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage pageToAdd = GetPageViewModel(payload.Model);
			// Name and ID are copied from the model so that later lookups by ID, such as in the
			// index-change handlers, find this page.
			pageToAdd.Name = payload.Model.Name;
			pageToAdd.ID = payload.Model.ID;

			Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire.IQuestionnairePage parentPage = payload.ParentPage;
			Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire.IQuestionnairePage beforePage = payload.InsertBeforePage;

			// initialize indices to -1 (means no valid index has been found)
			int indexInPageList = -1;
			// -1 marks "no position found" and is checked before each insert.
			int indexInNavigationList = -1;

			// set the created page's parent
			pageToAdd.Parent = (IElement)parentPage;

			// if the new page shall be inserted before a certain page, get its index in the pagelist and set it as desired index
			if (beforePage != null)
			{
				// IndexOf returns -1 when the before page is not in the list, which ends in the
				// exception at the bottom.
				indexInPageList = this.questionnairePages.IndexOf((IParentElement)beforePage);
			}
			else
			{	
				// if a parent is given in the payload, the new page shall be added below the parent or to the last position of the children of the parent
				if (parentPage != null)
				{
					// Child pages are found through each page's Parent reference, so only pages
					// created with this parent page count.
					var parentPageChildren = questionnairePages.Where((item) => item.Parent == parentPage);

					//if there already exist pages (representing child elements), add the new page after the last one
					if (parentPageChildren.Count() > 0)
					{
						// Example: a parent at index 5 with child pages at 6 and 7 gives index 8;
						// a parent at index 5 without child pages gives 6.
						indexInPageList = questionnairePages.IndexOf(parentPageChildren.Last()) + 1;
					}
					else
					{
						// the parent has no pages (representing child elements) yet, add it after the parent
						indexInPageList = questionnairePages.IndexOf((IParentElement)parentPage) + 1;
					}
				}
				else
				{
					// neither parent nor before page given, insert the new page before the last page
					indexInPageList = (this.questionnairePages.Count - 1);
				}
			}

			// insert page into page list on found index
			if (indexInPageList > -1)
			{
				// From here on the page is already in the list, so a failure to place the
				// navigation item below leaves the page inserted.
				questionnairePages.Insert(indexInPageList, pageToAdd);

				// create navigation item
				Lanvarex.Wfa.WfaModuleBase.Models.NavigationItem newNavItem = new Lanvarex.Wfa.WfaModuleBase.Models.NavigationItem();

				// Elements deriving from NumberedParentElement get the header "Number:
				// Bezeichnung", read from their child with ID "Bezeichnung" (First throws if that
				// child is absent); other models show their ShortName.
				var numberedParentElement = payload.Model as NumberedParentElement;

				if (numberedParentElement != null)
				{
					string bezeichnung = numberedParentElement.Children.First((item) => item.ID == "Bezeichnung").Value.Trim();
					bezeichnung = GetFilteredBezeichnung(bezeichnung);
					newNavItem.Header = numberedParentElement.Number.ToString() + ": " + bezeichnung;
				}
				else
				{
					newNavItem.Header = payload.Model.ShortName;
				}

				// The rename handler is attached so that editing the new Massnahme or Ziel later
				// updates its header; RemoveChildElement detaches it again.
				if ((payload.Model as Lanvarex.Wfa.Modules.Basis.Models.Massnahme) != null)
				{
					(payload.Model as Lanvarex.Wfa.Modules.Basis.Models.Massnahme).BezeichnungChangedEvent += new Lanvarex.Wfa.Modules.Basis.Models.Massnahme.BezeichnungChangedEventHandler(Massnahme_BezeichnungChangedEvent);
				}

				if ((payload.Model as Lanvarex.Wfa.Modules.Basis.Models.Ziel) != null)
				{
					(payload.Model as Lanvarex.Wfa.Modules.Basis.Models.Ziel).BezeichnungChangedEvent += new Lanvarex.Wfa.Modules.Basis.Models.Ziel.BezeichnungChangedEventHandler(Ziel_BezeichnungChangedEvent);
				}

				// The navigation item points back to its page; navigation and the header updates
				// above go through this link.
				newNavItem.Page = pageToAdd;

				Lanvarex.Wfa.WfaModuleBase.Models.NavigationItem parentNavItem = null;

				if(parentPage != null)
				{
					// With a parent, the item goes into the parent navigation item's children,
					// either appended or placed before the before page's item; a parent without a
					// navigation item leaves the index at -1.
					parentNavItem = GetNavigationItem(parentPage as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage);
					if(parentNavItem != null)
					{
						if(beforePage != null)
						{
							indexInNavigationList = parentNavItem.Children.IndexOf(GetNavigationItem(beforePage as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage));
						}
						else
						{
							indexInNavigationList = parentNavItem.Children.Count;
						}
					}					
				}
				else 
				{
					if(beforePage != null)
					{
						// Without a parent, the item goes into the top-level list, either before
						// the before page's item or before the last top-level item, matching the
						// rule used for the page list.
						indexInNavigationList = this.NavigationItems.IndexOf(GetNavigationItem(beforePage as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage));
					}

					else
					{
						indexInNavigationList = (this.NavigationItems.Count - 1);
					}
				}	

				// Any -1 here means the before page had no navigation item under the chosen list,
				// or the parent had no navigation item.
				if(indexInNavigationList > -1)
				{
					if(parentNavItem != null)
					{
						parentNavItem.Children.Insert(indexInNavigationList, newNavItem);
					}
					else
					{
						this.NavigationItems.Insert(indexInNavigationList, newNavItem);
					}

				}
				else
				{
					// The error is logged first and then raised, so the caller sees the failure;
					// the message names the model.
					this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Das NavigationItem für " + payload.Model.Name + " konnte nicht hinzugefügt werden, da kein gültiger Index ermittelt werden konnte.", null);
					throw new System.ArgumentException("Das NavigationItem für " + payload.Model.Name + " konnte nicht hinzugefügt werden, da kein gültiger Index ermittelt werden konnte.");
				}			
			}
			else
			{
				this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Die Fragebogen-Seite für " + payload.Model.Name + " konnte nicht hinzugefügt werden, da kein gültiger Index ermittelt werden konnte.", null);
				throw new System.ArgumentException("Die Fragebogen-Seite für " + payload.Model.Name + " konnte nicht hinzugefügt werden, da kein gültiger Index ermittelt werden konnte.");
			}
		}

		/// <summary>
		/// Asks the model to create the finance module, then publishes the non-EU module visibility
		/// request with this view model as sender: false for an exclusive Vorhaben, true otherwise.
		/// </summary>
		private void ProfilDesVorhabens_ForceCreateModulFinanzenEvent(object sender, EventArgs e)
		{
			var basisModel = this.Model as Lanvarex.Wfa.Modules.Basis.Models.BasisModel;
			basisModel.ForceCreateModulFinanzen();
			if (Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens.IsExclusiveVorhaben(basisModel.ProfilDesVorhabens.Vorhabensart))
			{
				EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.ToggleNonEUModulesVisibilityChangeRequestedEvent>().Publish(new ToggleNonEUModulesVisibilityChangeRequestedEventPayload(false, this));
			}
			else
			{
				EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.ToggleNonEUModulesVisibilityChangeRequestedEvent>().Publish(new ToggleNonEUModulesVisibilityChangeRequestedEventPayload(true, this));
			}
		}

		private void ProfilDesVorhabens_ToggleNonEUElementsVisibilityEvent(object sender, ToggleNonEUElementsVisibilityEventArgs e)
		{
			// Reads the answer of the first choice question among the Abschaetzung page's
			// children; First throws if there is none, and a null answer counts as not true.
			bool? answer = Abschaetzung.Children.OfType<Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.WfaModuleChoiceQuestion>().First().Answer;

			if (answer == true)
			{
				var basisModel = this.Model as Lanvarex.Wfa.Modules.Basis.Models.BasisModel;
				if (!Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens.IsExclusiveVorhaben(basisModel.ProfilDesVorhabens.Vorhabensart))
				{
					// Only a true answer outside an exclusive Vorhaben creates module "4000"; page
					// availability is updated below in every case.
					basisModel.CreateModule("4000", null);
				}				
			}
			SetNonEUPagesAvailability(e.ShowNonEUElements);
		}

		private void ProfilDesVorhabens_ArtWfaChangedEvent(object sender, Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs e)
		{
			// The new value must be stored before ToggleWfaWfaLightVisibility runs, because that
			// method reads the ArtWfa property.
			ArtWfa = e.ArtWfa;
			ToggleWfaWfaLightVisibility();
		}
		
        // updates the headers of the navigation items according to their order in the NavigationItems list
		private void UpdateMassnahmeNavigationHeaders()
		{
			// Rebuilds every Massnahme header from its model's Number and Bezeichnung, following
			// the current child order of the Massnahmen navigation item; each child page's model
			// is expected to be a Massnahme.
			int index = 1;
			var massnahmenItem = GetNavigationItem(Massnahmen);
			foreach (var navItem in massnahmenItem.Children)
			{
				var page = navItem.Page;
                var massnahme = (page.Model as Lanvarex.Wfa.Modules.Basis.Models.Massnahme);
				string filteredBezeichnung = massnahme.Bezeichnung;
                filteredBezeichnung = GetFilteredBezeichnung(filteredBezeichnung);
				navItem.Header = massnahme.Number.ToString() + ": " + filteredBezeichnung;
                index++;
			}
        }		

        /// <summary>
        /// Same rebuild as for Massnahmen, applied to the Ziel items under the Ziele navigation
        /// item.
        /// </summary>
        private void UpdateZielNavigationHeaders()
		{
			int index = 1;
			var zieleItem = GetNavigationItem(Ziele);
			foreach (var navItem in zieleItem.Children)
			{
				var page = navItem.Page;
				var ziel = (page.Model as Lanvarex.Wfa.Modules.Basis.Models.Ziel);
				string filteredBezeichnung = ziel.Bezeichnung;
                filteredBezeichnung = GetFilteredBezeichnung(filteredBezeichnung);
				navItem.Header = ziel.Number.ToString() + ": " + filteredBezeichnung;
				index++;
			}
        }

		#region Ziele-Events
		/// <summary>
		/// Keeps a Ziel's navigation header in step with its Bezeichnung, using the same "Number:
		/// text" format as for Massnahmen.
		/// </summary>
		private void Ziel_BezeichnungChangedEvent(object sender, BezeichnungChangedEventArgs e)
		{
			Lanvarex.Wfa.Modules.Basis.Models.Ziel ziel = sender as Lanvarex.Wfa.Modules.Basis.Models.Ziel;
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page = questionnairePages.First((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == ziel) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;

			if (page != null)
			{
				var navItem = GetNavigationItem(page);
				string filteredBezeichnung = e.Bezeichnung.Trim();
                filteredBezeichnung = GetFilteredBezeichnung(filteredBezeichnung);
				navItem.Header = ziel.Number.ToString() + ": " + filteredBezeichnung;
			}
		}

		/// <summary>
		/// Counterpart of the Massnahme index handler for Ziele: it moves the page, then the
		/// navigation item under Ziele, then rebuilds all Ziel headers.
		/// </summary>
		private void Ziele_ZielIndexChangedEventHandler(Lanvarex.Wfa.Modules.Basis.Models.Ziel ziel, ZielIndexChangedEventArgs e)
		{
			// get indices of list items (pages)
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage pageToMove = questionnairePages.Single((page) => (page as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).ID == ziel.ID) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage pageToReplaceWith = questionnairePages.Single((page) => (page as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).ID == e.ReplacedZiel.ID) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
			int indexOfPageToMove = questionnairePages.IndexOf(pageToMove);
			int indexOfPageToReplaceWith = questionnairePages.IndexOf(pageToReplaceWith);

			// move list items (pages)
			QuestionnairePages.Move(indexOfPageToMove, indexOfPageToReplaceWith);

			// get navItems of pages
			var navItemPageToMove = GetNavigationItem(pageToMove);
			var navItemPageToRelaceWith = GetNavigationItem(pageToReplaceWith);
			var zieleNavItem = GetNavigationItem(Ziele);

			// get indices of list items (navItems)	
			indexOfPageToMove = zieleNavItem.Children.IndexOf(navItemPageToMove);
			indexOfPageToReplaceWith = zieleNavItem.Children.IndexOf(navItemPageToRelaceWith);

			// move list items (navItems)
			zieleNavItem.Children.Move(indexOfPageToMove, indexOfPageToReplaceWith);

			//update headers of all parent navItems
			UpdateZielNavigationHeaders();
		}
		#endregion

       // enables or disables the wfa and wfa light pages and their navigation items depending on the art wfa
		private void ToggleWfaWfaLightVisibility()
		{
			// Recomputes the Wfa and WfaLight page states after ArtWfa changes. It reads the
			// profile model for the Vorhabensart check that follows.
			var profilDesVorhabens = (Model as Lanvarex.Wfa.Modules.Basis.Models.BasisModel).ProfilDesVorhabens;

			// Nothing changes when non-EU elements are hidden or the Vorhabensart is one of the
			// Paragraph 59 or 60 kinds, because in those cases SetNonEUPagesAvailability has
			// already fixed the states.
			if (!ShowNonEUElements || profilDesVorhabens.Vorhabensart == Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 || profilDesVorhabens.Vorhabensart == Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
			{
				return;
			}

			// Wfa, Both and WfaBuendelung enable the full Wfa path. For example, ArtWfa WfaLight
			// disables Wfa, Vorblatt, Problemanalyse, Ziele and Massnahmen and enables only the
			// WfaLight page.
			var wfaIsEnabled = ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Wfa || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both
                || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaBuendelung;

			Wfa.IsEnabled = wfaIsEnabled;
            Vorblatt.IsEnabled = wfaIsEnabled;
            WfaProblemanalyse.IsEnabled = wfaIsEnabled;
            Massnahmen.IsEnabled = WfaProblemanalyse.IsEnabled;

            // Child pages of Massnahmen and Ziele are found through their Parent reference; both
            // the page and its model are switched so that their questions follow the parent.
            foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Massnahmen))
			{
				page.IsEnabled = Massnahmen.IsEnabled;
				(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = Massnahmen.IsEnabled;
			}

			Ziele.IsEnabled = WfaProblemanalyse.IsEnabled;

			foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Ziele))
			{
				page.IsEnabled = Ziele.IsEnabled;
				(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = Ziele.IsEnabled;
			}

			// WfaLight and Both enable the light page, so Both leaves both paths enabled.
			WfaLight.IsEnabled = ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaLight || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both;

            // Navigation items copy the page states so that the menu matches the pages.
            var navItem = GetNavigationItem(Abschaetzung);
            navItem.IsEnabled = Abschaetzung.IsEnabled;
            
            navItem = GetNavigationItem(Massnahmen);
            navItem.IsEnabled = Massnahmen.IsEnabled;

            navItem = GetNavigationItem(Ziele);
            navItem.IsEnabled = Ziele.IsEnabled;

            navItem = GetNavigationItem(WfaLight);
            navItem.IsEnabled = WfaLight.IsEnabled;

            navItem = GetNavigationItem(Wfa);
            navItem.IsEnabled = Wfa.IsEnabled;

            navItem = GetNavigationItem(WfaProblemanalyse);
            navItem.IsEnabled = WfaProblemanalyse.IsEnabled;

			// GetFirstPageIsLastPage always returns false.
			IsLastPageCurrent = GetFirstPageIsLastPage();

            // Published with this view model so that command availability is re-evaluated after
            // the state change.
            EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.UpdateCommandsAvailabilityRequested>().Publish(this);
        }

		/// <summary>
		/// Builds the page list from the top-level model elements. The eight known page types go
		/// through CreateQuestionnairePage, which also adds their sub-pages. Any other element gets
		/// a generic top-level page that shares the model's child collection, has a titled header,
		/// and gets a navigation item headed by its ShortName.
		/// </summary>
		protected override void CreateQuestionnairePages()
		{
			// A fresh collection replaces any earlier one, so the page list is rebuilt from
			// scratch.
			questionnairePages = new ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement>();

		    Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage newPage = null;
			foreach (var item in this.Model.Data.ChildIParentElements)
			{
				// Types are compared exactly, so a subclass of one of these models falls through
				// to the generic branch.
				if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Wfa))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.WfaProblemanalyse))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziele))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahmen))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.WfaLight))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Vorblatt))
				{
					CreateQuestionnairePage(questionnairePages, item, NavigationItems);
				}
				else
				{
					// The generic page shares the model's Children collection itself instead of a
					// filtered copy.
					newPage = GetPageViewModel(item);
					newPage.Children = item.Children;
					newPage.DefaultAddableElementDisplayName = item.DefaultAddableElementDisplayName;
					newPage.DefaultAddableElementType = item.DefaultAddableElementType;
					newPage.ID = item.ID;
					newPage.Name = item.Name;
					// The header holds one Title with ID "<item ID>_Header_Title" and the
					// element's Name as text; the next step wires the title's Parent back to the
					// header.
					newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
					{
						Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.Name } },
						ID = item.ID + "_Header",
						Parent = newPage
					};
					newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

					// Generic pages hang directly under the module data, not under another page.
					newPage.Parent = this.Model.Data;

					newPage.ShortName = item.ShortName;
					newPage.UserFriendlyName = item.UserFriendlyName;
					newPage.UserMayAddChildIParentElements = item.UserMayAddChildIParentElements;
					newPage.UserMayAddChildren = item.UserMayAddChildren;

					questionnairePages.Add(newPage);

					// Generic navigation items are appended at the top level in model order.
					NavigationItem newNavItem = new NavigationItem() { Header = newPage.ShortName, Page = newPage };
					NavigationItems.Add(newNavItem);
				}
			}
		}

		/// <summary>
		/// The profile model gets its dedicated page view model, constructed with this view model;
		/// every other model uses the base mapping.
		/// </summary>
		protected override Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage GetPageViewModel(Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement model)
		{
			if (model.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens))
			{
			    var profilDesVorhabens = new ProfilDesVorhabens(model, this)
			    {
			        UserFriendlyName = model.UserFriendlyName

			    };
			    return profilDesVorhabens;
			}
			else
			{
				return base.GetPageViewModel(model);
			}
		}

		#region Moduleback methods that relevant for inherited module
		/// <summary>
		/// Empty override, so base data changes cause no reaction in this module.
		/// </summary>
		public override void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
		{
		}

		#region View & ViewModel

		#region Views

		#region Public 

		#region public
		/// <summary>
		/// Base cleanup runs first, then both event-aggregator subscriptions made in the
		/// constructor are released with their stored tokens; First throws if a token is absent.
		/// </summary>
		public override void PrepareForClose()
		{
			base.PrepareForClose();
			this.EventAggregator.GetEvent<Lanvarex.Wfa.Modules.Basis.Events.NavigateToPageRequested>().Unsubscribe(SubscriptionTokens.First(item => item.Key == typeof(Lanvarex.Wfa.Modules.Basis.Events.NavigateToPageRequested)).Value);
			this.EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.NewQuestionnairePageRequestedEvent>().Unsubscribe(SubscriptionTokens.First(item => item.Key == typeof(Lanvarex.Wfa.Infrastructure.Events.NewQuestionnairePageRequestedEvent)).Value);
		}		
		#endregion

		#endregion

		#endregion

		#endregion

		#region Helper methods specific to inherited module
		/// <summary>
		/// Deletes a child element after the user confirms. A Ziel gets a dialog titled through
		/// TitleConverter that lists its linked Massnahmen; anything else gets a generic
		/// confirmation. After confirmation the Ziel is unlinked from its Massnahmen, Ziel and
		/// Massnahme pages and navigation items are removed, the element leaves its parent, and the
		/// remaining numbered siblings are renumbered from 1.
		/// </summary>
		protected override void RemoveChildElement(IRemoveElementCommandParameter elementParameter)
		{
            LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

			// A null parameter, parent or child is logged and ends the call before any dialog is
			// shown.
			if (elementParameter == null)
			{
				this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "elementParameter ist null.", null);
				return;
			}

			var parentElement = elementParameter.ParentElement;
			var childElement = elementParameter.ElementToDelete;

			if (parentElement == null)
			{
				this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "parentElement ist null.", null);
				return;
			}

			if (childElement == null)
			{
				this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "childElement ist null.", null);
				return;
			}

			string dialogTitle = "";
			string dialogText = "";
            // The flag is set for every Ziel found in the parent, whether or not Massnahmen are
            // linked; it only selects the Ziel-specific dialog.
            bool zielHatMassnahmen = false;
			List<Lanvarex.Wfa.Modules.Basis.Models.Massnahme> massnahmenVerbundenMitZiel = new List<Lanvarex.Wfa.Modules.Basis.Models.Massnahme>();

			if (parentElement.Children.Contains(childElement))
			{
				if (childElement.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziel))
				{
                    zielHatMassnahmen = true;
					var ziel = (Lanvarex.Wfa.Modules.Basis.Models.Ziel)childElement;


					// Titel, wenn Fenster aufgeht
					var titleConverter = new Lanvarex.Wfa.Modules.Basis.Converter.TitleConverter();
					// TitleConverter builds the title from the Ziel's UserFriendlyName and
					// Bezeichnung, and " löschen" is appended.
					dialogTitle = titleConverter.Convert(new Object[] { ziel.UserFriendlyName, ziel.Bezeichnung }, ziel.GetType(), null, CultureInfo.CurrentCulture).ToString();
					dialogTitle = dialogTitle + " löschen";

					// The linked Massnahmen are kept so that they can be unlinked after
					// confirmation.
					massnahmenVerbundenMitZiel = (ziel.GetListOfMassnahmen);

                    // Text warnung
					List<string> massnahmenNamen = ziel.GetListOfMassnahmenNames;
					// With linked Massnahmen the text is the warning resource, then one
					// tab-indented line per Massnahme name, a blank line and the confirmation
					// question; without them it is only the confirmation question.
					if (massnahmenNamen.Count != 0)
					{
						dialogText = dialogText + Lanvarex.Wfa.Modules.Basis.Properties.Resources.ZielMassnahmeVerbunden + Environment.NewLine;
						foreach (string item in massnahmenNamen)
						{
							dialogText = dialogText + "\t" + item + Environment.NewLine;
						}
						dialogText = dialogText + Environment.NewLine + Lanvarex.Wfa.Modules.Basis.Properties.Resources.ObjektLoeschenBestaetigen;
					}
					else
					{
						dialogText = Lanvarex.Wfa.Modules.Basis.Properties.Resources.ObjektLoeschenBestaetigen;
					}
				}
			}

            if (zielHatMassnahmen)
            {
			    // Wenn PopUp-aufgeht Cancel = abort, OK = delete
			    bool delete = ServiceLocator.Current.GetInstance<Lanvarex.Wfa.Interfaces.Services.IDialogService>().ShowYesNoDialog(dialogText, dialogTitle, "_Nein", "_Ja");

			    // The dialog gets "_Nein" and "_Ja" as button labels; a false result aborts before
			    // anything is changed.
			    if (!delete)
			    {
				    return;
			    }
            }
            else
            {
				// Non-Ziel children, and a Ziel not found in the parent, get the generic
				// confirmation titled "Aktion bestätigen".
				bool delete = ServiceLocator.Current.GetInstance<Lanvarex.Wfa.Interfaces.Services.IDialogService>().ShowYesNoDialog(Lanvarex.Wfa.Modules.Basis.Properties.Resources.ObjektLoeschenBestaetigen, "Aktion bestätigen", "_Nein", "_Ja");

				if (!delete)
				{
					return;
				}
			}

			if (childElement.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziel))
			{
				var ziel = (Lanvarex.Wfa.Modules.Basis.Models.Ziel)childElement;

				// Removes the Ziel from each linked Massnahme's ListeDerZiele; the list stays
				// empty unless the Ziel was found in the parent earlier, so nothing is unlinked in
				// that case.
				massnahmenVerbundenMitZiel.ForEach(m => m.ListeDerZiele.Remove(ziel));
			}

			string elementName = childElement.UserFriendlyName;

			// Only Ziel and Massnahme elements have their own pages and navigation items to
			// remove; other children are removed from the model only.
			if (parentElement.Children.Contains(childElement))
			{
				// remove the page and navigation item of the childElement, then remove childElement from parentElement
				if (childElement.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziel) || childElement.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahme))
				{
					// Rename handlers are detached before the page goes, so later edits of the
					// removed model no longer touch the navigation.
					if ((childElement as Lanvarex.Wfa.Modules.Basis.Models.Massnahme) != null)
					{
						(childElement as Lanvarex.Wfa.Modules.Basis.Models.Massnahme).BezeichnungChangedEvent -= Massnahme_BezeichnungChangedEvent;
					}

					if ((childElement as Lanvarex.Wfa.Modules.Basis.Models.Ziel) != null)
					{
						(childElement as Lanvarex.Wfa.Modules.Basis.Models.Ziel).BezeichnungChangedEvent -= Ziel_BezeichnungChangedEvent;
					}

					// Both lookups use First and throw if the element or its parent has no page.
					var page = this.questionnairePages.First((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == childElement) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
					var parentPage = this.questionnairePages.First((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == parentElement) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;

					var navItem = GetNavigationItem(page);
					var parentNavItem = GetNavigationItem(parentPage);

					// The navigation item is taken out of the parent item's children, matching the
					// nesting built in CreateQuestionnairePage.
					parentNavItem.Children.Remove(navItem);

					this.questionnairePages.Remove(page);
				}

				// The model element is removed only after its page and navigation item are gone.
				parentElement.Children.Remove(childElement);

				// renumber the remaining siblings of the same type and update their navigation headers
				if (childElement.GetType().IsSubclassOf(typeof(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.NumberedParentElement)))
				{
					// Siblings are children of exactly the removed element's type. Example:
					// removing Ziel 2 of Ziele 1, 2 and 3 renumbers the remaining two as 1 and 2
					// and updates their names and headers.
					List<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> siblingElements = parentElement.Children.Where((item) => item.GetType() == childElement.GetType()).ToList();
					if (siblingElements != null)
					{
						if (siblingElements.Count > 0)
						{
							for (int index = 0; index < siblingElements.Count; index++)
							{
								(siblingElements[index] as Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.NumberedParentElement).Number = index + 1;
								(siblingElements[index] as Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.NumberedParentElement).UpdateUserFriendlyName(index + 1);
								// FirstOrDefault tolerates siblings without a page; their numbers
								// still change, but no header is set for them.
								var page = this.questionnairePages.FirstOrDefault((item) => (item as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage).Model == siblingElements[index]) as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage;
								if (page != null)
								{
									var navItem = GetNavigationItem(page);
									var numberedParentElement = siblingElements[index] as Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.NumberedParentElement;
									string bezeichnung = numberedParentElement.Children.First((item) => item.ID == "Bezeichnung").Value.Trim();
                                    bezeichnung = GetFilteredBezeichnung(bezeichnung);

									navItem.Header = numberedParentElement.Number.ToString() + ": " + bezeichnung;

								}
							}
						}
					}
				}
			}			
		}

		
		/// <summary>
		/// Empty override, so availability changes of model components are ignored here.
		/// </summary>
		protected override void WfaModuleViewModel_ModelComponentsAvailabilityChangedEvent(object sender, ModelComponentsAvailabilityChangedEventArgs e)
		{
        }

		/// <summary>
		/// Empty override, so calls from the base class change nothing.
		/// </summary>
		public override void UpdateChildrenAvailability() 
		{                       
		}
		#endregion

		#region private
		/// <summary>
		/// Filter for the event subscriptions: it is true only when the model is found at any depth
		/// below the module data, and any null among the model, this.Model or its Data gives false.
		/// </summary>
		private bool CheckIWfaModuleModelContainsElement(IModelBase model)
		{
			if (model == null || this.Model == null || this.Model.Data == null) return false;

			// The explicit element type in the foreach casts each child, so every top-level child
			// must be an IParentElement.
			foreach (IParentElement compData in this.Model.Data.Children)
			{
				if (CheckIParentElementContainsElement(compData, model)) return true;
			}
			return false;
		}

		/// <summary>
		/// Depth-first search: it checks the direct children first, then recurses into each child
		/// parent element, and returns on the first match.
		/// </summary>
		private bool CheckIParentElementContainsElement(Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement parentElement, IModelBase element)
		{
		    // if element is child of parentElement, it's contained and the check will return true
		    if (parentElement.Children.Contains(element)) return true;
            
            // no match for the element has been found on a element.Children level, 
            // cycle througth IParentElements (children) to find a match on their Children level
		    foreach(var childParentElement in parentElement.ChildIParentElements)
		    {
		        if (CheckIParentElementContainsElement(childParentElement, element)) return true;
		    }
		    return false;
		}

		/// <summary>
		/// Creates the page and navigation item for one known model type and recurses into its
		/// sub-pages. Pages always go into the single flat list passed through every call, in
		/// depth-first pre-order. Navigation items go into the list given, which during recursion
		/// is the parent item's Children, so flat pages and the nested menu stay aligned. Exact
		/// type checks let at most one block run, and an unknown type creates nothing.
		/// </summary>
		private void CreateQuestionnairePage(ObservableCollection<IParentElement> pageList, Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement item, ObservableCollection<Lanvarex.Wfa.WfaModuleBase.Models.NavigationItem> navigationList, IParentElement parentPage = null)
		{
			Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage newPage = null;
			NavigationItem newNavItem;

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens))
			{
				newPage = GetPageViewModel(item); 
				// The page shows the profile's own questions; the Abschaetzung child is left out
				// because it gets its own page below.
				newPage.Children = new ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement>(item.Children.Where(element => element.GetType() != typeof(Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung)));
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				// Back-pointer from the title to its header; every block below repeats this header
				// pattern.
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;
				
				pageList.Add(newPage);

				// The fields are set here during building, so the constructor and later handlers
				// can reach these pages.
				ProfilDesVorhabens = (ProfilDesVorhabens)newPage;

				// call this method to add the following children of item to the pageList
				var abschaetzung = item.ChildIParentElements.First((child) => (child.ID == "Abschaetzung"));
				newNavItem = new NavigationItem() { Header = item.ShortName, Page = newPage };
				navigationList.Add(newNavItem);
				// The navigation item is added before recursing, so that Abschaetzung's item lands
				// in its children and its page directly follows the profile page.
				CreateQuestionnairePage(pageList, abschaetzung, newNavItem.Children, newPage);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung))
			{
				newPage = GetPageViewModel(item); 
				// Abschaetzung shares the model's child collection directly.
				newPage.Children = item.Children;
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				newNavItem = new NavigationItem() { Header = (item as Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung).ShortName, Page = newPage };
				navigationList.Add(newNavItem);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Wfa))
			{
				newPage = GetPageViewModel(item);
				newPage.Children = new ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement>(item.Children.Where(element => element.GetType() != typeof(Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement)));
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				// The cast requires the page view model created for the Wfa model to be a Wfa
				// page.
				this.Wfa = (Wfa)newPage;

				newNavItem = new NavigationItem() { Header = item.ShortName, Page = newPage };
				navigationList.Add(newNavItem);

				// call this method to add the following children of item to the pageList
				var wfaProblemanalyse = item.ChildIParentElements.First((child) => (child.ID == "WfaProblemanalyse"));
				var ziele = item.ChildIParentElements.First((child) => (child.ID == "Ziele"));
				var massnahmen = item.ChildIParentElements.First((child) => (child.ID == "Massnahmen"));
				var vorblatt = item.ChildIParentElements.First((child) => (child.ID == "Vorblatt"));
				CreateQuestionnairePage(pageList, wfaProblemanalyse, newNavItem.Children, newPage);
				CreateQuestionnairePage(pageList, ziele, newNavItem.Children, newPage);
				CreateQuestionnairePage(pageList, massnahmen, newNavItem.Children, newPage);
				CreateQuestionnairePage(pageList, vorblatt, newNavItem.Children, newPage);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.WfaProblemanalyse))
			{
				newPage = GetPageViewModel(item);
				newPage.Children = item.Children;
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				this.WfaProblemanalyse = newPage;

				newNavItem = new NavigationItem() { Header = (item as Lanvarex.Wfa.Modules.Basis.Models.WfaProblemanalyse).ShortName, Page = newPage };
				// The ShortName header is overwritten with fixed text.
				newNavItem.Header = "Problemanalyse / Interne Evaluierung";
				navigationList.Add(newNavItem);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziele))
			{
				newPage = GetPageViewModel(item);
				// Ziel elements are kept off the Ziele page itself, since each one becomes its own
				// child page below.
				newPage.Children = new ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement>(item.Children.Where(element => element.GetType() != typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziel)));
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				// Only elements of exactly type Ziel get pages, in model order.
				var ziele = item.ChildIParentElements.Where((element) => element.GetType() == typeof (Lanvarex.Wfa.Modules.Basis.Models.Ziel)).ToList();

				newNavItem = new NavigationItem() { Header = item.ShortName, Page = newPage };
				navigationList.Add(newNavItem);

				foreach (var ziel in ziele)
				{
					CreateQuestionnairePage(pageList, ziel, newNavItem.Children, newPage);
				}
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Ziel))
			{
				// Ziel pages get no Children assignment here, only a header, a parent and a
				// navigation item.
				newPage = GetPageViewModel(item);
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				var ziel = (item as Lanvarex.Wfa.Modules.Basis.Models.Ziel);
                string bezeichnung = ziel.Children.First((element) => element.ID == "Bezeichnung").Value.Trim();
                bezeichnung = GetFilteredBezeichnung(bezeichnung);
				// Example: Number 2 with Bezeichnung "Reduce administrative burden for small
				// firms" gives the header "2: Reduce administrative burden f...".
				newNavItem = new NavigationItem() { Header = ziel.Number.ToString() + ": " + bezeichnung, Page = newPage };
				(item as Lanvarex.Wfa.Modules.Basis.Models.Ziel).BezeichnungChangedEvent += Ziel_BezeichnungChangedEvent;
				navigationList.Add(newNavItem);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahmen))
			{
				newPage = GetPageViewModel(item);
				// Massnahme elements are left to their own pages, as with Ziele.
				newPage.Children = new ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement>(item.Children.Where(element => element.GetType() != typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahme)));
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				var massnahmen = item.ChildIParentElements.Where((element) => element.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahme)).ToList();

				newNavItem = new NavigationItem() { Header = item.ShortName, Page = newPage };
				navigationList.Add(newNavItem);

				foreach (var massnahme in massnahmen)
				{
					CreateQuestionnairePage(pageList, massnahme, newNavItem.Children, newPage);
				}
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Massnahme))
			{
				newPage = GetPageViewModel(item);
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage; 

				pageList.Add(newPage);

				var massnahme = (item as Lanvarex.Wfa.Modules.Basis.Models.Massnahme);
                string bezeichnung = massnahme.Children.First((element) => element.ID == "Bezeichnung").Value.Trim();
                bezeichnung = GetFilteredBezeichnung(bezeichnung);
				// The header is built as for Ziele, and the rename handler is attached so that
				// later edits update it.
				newNavItem = new NavigationItem() { Header = massnahme.Number.ToString() + ": " + bezeichnung, Page = newPage };
				(item as Lanvarex.Wfa.Modules.Basis.Models.Massnahme).BezeichnungChangedEvent += Massnahme_BezeichnungChangedEvent;
				navigationList.Add(newNavItem);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.WfaLight))
			{
				newPage = GetPageViewModel(item);
				newPage.ID = item.ID;
				newPage.Name = item.Name;
				newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
				{
					Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
					ID = item.ID + "_Header",
					Parent = newPage
				};
				newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				// WfaLight has no sub-pages, and its page gets no Children assignment.
				WfaLight = newPage;
				newNavItem = new NavigationItem() { Header = item.ShortName, Page = newPage };
				navigationList.Add(newNavItem);
			}

			if (item.GetType() == typeof(Lanvarex.Wfa.Modules.Basis.Models.Vorblatt))
			{
				newPage = GetPageViewModel(item);
				newPage.Children = item.Children;
				newPage.ID = item.ID;
				newPage.Name = item.Name;
        newPage.PageHeader = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePageHeader
        {
          Children = new System.Collections.ObjectModel.ObservableCollection<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement> { new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title { ID = item.ID + "_Header_Title", Text = item.UserFriendlyName } },
          ID = item.ID + "_Header",
          Parent = newPage
        };
        newPage.PageHeader.Children[0].Parent = newPage.PageHeader;

				newPage.Parent = parentPage;

				pageList.Add(newPage);

				// The cast requires the page view model created for the Vorblatt model to be a
				// Vorblatt.
				this.Vorblatt = (Vorblatt)newPage;
				newNavItem = new NavigationItem() { Header = (item as Lanvarex.Wfa.Modules.Basis.Models.Vorblatt).ShortName, Page = newPage };
				navigationList.Add(newNavItem);
			}
		}

		/// <summary>
		/// Cuts a Bezeichnung to its first line and to 30 characters for navigation headers; null
		/// or empty input gives an empty string.
		/// </summary>
		public static string GetFilteredBezeichnung(string bezeichnung)
		{
			if (string.IsNullOrEmpty(bezeichnung))
			{
				return "";
			}

			// Environment.NewLine is checked first, then a bare "\n", so either kind of line break
			// ends the first line; for example, "Ziel A\r\nDetails" gives "Ziel A".
			int lineBreakIndex = bezeichnung.IndexOf(Environment.NewLine);
			if (lineBreakIndex > -1)
			{
				bezeichnung = bezeichnung.Substring(0, lineBreakIndex);
			}

			// After the cut, text of up to 30 characters is returned unchanged; longer text keeps
			// 30 characters and gets "..." appended, so a 45-character line becomes 33 characters.
			lineBreakIndex = bezeichnung.IndexOf("\n");
			if(lineBreakIndex > -1)
			{
				bezeichnung = bezeichnung.Substring(0, lineBreakIndex);
			}

			// shorten to at most 30 characters
			return bezeichnung.Substring(0, Math.Min(30, bezeichnung.Length)) + (bezeichnung.Length > 30 ? "..." : "");
		}
    #endregion

    #region WfaLight & Wfa active state

    /// <summary>
    /// Always false; it is assigned to IsLastPageCurrent after every availability change.
    /// </summary>
    private bool GetFirstPageIsLastPage()
	{
		return false;
	}

		// sets the availability of the pages and navigation items depending on whether non-EU elements are shown
		private void SetNonEUPagesAvailability(bool showNonEUElements)
		{
			// get the Vorhabensart
			var profilDesVorhabens = (Model as Lanvarex.Wfa.Modules.Basis.Models.BasisModel).ProfilDesVorhabens;
			// Stores the flag for ToggleWfaWfaLightVisibility before setting page, model and
			// navigation states in one of two branches.
			ShowNonEUElements = showNonEUElements;

			// Full branch, for shown non-EU elements outside Paragraph 59 and 60: Abschaetzung
			// stays open with its finance question editable, and the Wfa path and WfaLight each
			// follow ArtWfa.
			if (showNonEUElements && profilDesVorhabens.Vorhabensart != Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 && profilDesVorhabens.Vorhabensart != Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
			{
				// Abschätzung page is always enabled
				Abschaetzung.IsEnabled = true;
				(Abschaetzung.Model as Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung).Questions.First(item => item.ID == "Abschaetzung_ModulFinanz").IsReadOnly = false;

				// determine wfa page availability
				var wfaEnabled = ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Wfa || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both 
                    || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaBuendelung;

				// Here the Wfa model's IsEnabled is set together with the page's.
				Wfa.IsEnabled = wfaEnabled;
				(Wfa.Model as Lanvarex.Wfa.Modules.Basis.Models.Wfa).IsEnabled = wfaEnabled;

				Vorblatt.IsEnabled = wfaEnabled;

				WfaProblemanalyse.IsEnabled = wfaEnabled;

				// Massnahmen and Ziele, including each of their child pages and models, follow the
				// same Wfa flag.
				Massnahmen.IsEnabled = wfaEnabled;

				foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Massnahmen))
				{
					page.IsEnabled = wfaEnabled;
					(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = wfaEnabled;
				}

				Ziele.IsEnabled = wfaEnabled;

				foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Ziele))
				{
					page.IsEnabled = wfaEnabled;
					(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = wfaEnabled;
				}

				// The last page is called "Abschluss" when the Vorhabensart equals the Paragraph
				// 58 resource and "Vorblatt" otherwise, because Paragraph 60 cannot reach this
				// branch. The name is written to the model, the page title and the navigation
				// header.
				Vorblatt.Model.UserFriendlyName = (profilDesVorhabens.Vorhabensart != Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_58 && profilDesVorhabens.Vorhabensart != Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60) ? "Vorblatt" : "Abschluss";
				(Vorblatt.PageHeader.Children[0] as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title).Text = Vorblatt.Model.UserFriendlyName;
				GetNavigationItem(Vorblatt).Header = Vorblatt.Model.UserFriendlyName;

				// For Paragraph 58 the WfaLight questions "RechtsvorschriftenEU" and
				// "Normerzeugungsverfahren" are disabled; for every other kind they are enabled
				// again.
				if (profilDesVorhabens.Vorhabensart == Lanvarex.Wfa.Modules.Basis.Properties.Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_58)
			{
                    (WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).GetQuestion("RechtsvorschriftenEU").IsEnabled = false;

				(WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).GetQuestion("Normerzeugungsverfahren").IsEnabled = false;
				}
				else
				{
                (WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).GetQuestion("RechtsvorschriftenEU").IsEnabled = true;
				(WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).GetQuestion("Normerzeugungsverfahren").IsEnabled = true;
				}

				// Example: ArtWfa Both enables WfaLight alongside the Wfa path, while Wfa alone
				// leaves WfaLight disabled.
				var wfaLightEnabled = ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaLight || ArtWfa == Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both;
				WfaLight.IsEnabled = wfaLightEnabled;
				(WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).IsEnabled = wfaLightEnabled;



			}
			else
			{
				// Reduced branch: Abschaetzung is enabled unless the Vorhaben is exclusive, and
				// its finance question is read-only exactly when the page is enabled.
				Abschaetzung.IsEnabled = !Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens.IsExclusiveVorhaben(profilDesVorhabens.Vorhabensart);
				(Abschaetzung.Model as Lanvarex.Wfa.Modules.Basis.Models.Abschaetzung).Questions.First(item => item.ID == "Abschaetzung_ModulFinanz").IsReadOnly = Abschaetzung.IsEnabled;

				// Massnahmen and Ziele are disabled together with all their child pages and
				// models.
				Massnahmen.IsEnabled = false;

				foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Massnahmen))
				{
					page.IsEnabled = false;
					(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = false;
				}

				Ziele.IsEnabled = false;

				foreach (Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.QuestionnairePage page in this.QuestionnairePages.Where((item) => item.Parent == Ziele))
				{
					page.IsEnabled = false;
					(page.Model as Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement).IsEnabled = false;
				}


				// In this branch the last page is always called "Abschluss".
				Vorblatt.Model.UserFriendlyName = "Abschluss";
				(Vorblatt.PageHeader.Children[0] as Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Title).Text = Vorblatt.Model.UserFriendlyName;
				GetNavigationItem(Vorblatt).Header = Vorblatt.Model.UserFriendlyName;

				WfaLight.IsEnabled = false;
				(WfaLight.Model as Lanvarex.Wfa.Modules.Basis.Models.WfaLight).IsEnabled = false;

				// Wfa and Vorblatt stay enabled while WfaProblemanalyse and WfaLight are switched
				// off.
				Wfa.IsEnabled = true;
				(Wfa.Model as Lanvarex.Wfa.Modules.Basis.Models.Wfa).IsEnabled = true;

				Vorblatt.IsEnabled = true;

				WfaProblemanalyse.IsEnabled = false;
			}

			// Navigation items copy the page states set above so that the menu matches the pages.
			var navItem = GetNavigationItem(Abschaetzung);
			navItem.IsEnabled = Abschaetzung.IsEnabled;



			navItem = GetNavigationItem(Massnahmen);
			navItem.IsEnabled = Massnahmen.IsEnabled;

			navItem = GetNavigationItem(Ziele);
			navItem.IsEnabled = Ziele.IsEnabled;

			navItem = GetNavigationItem(WfaLight);
			navItem.IsEnabled = WfaLight.IsEnabled;

			navItem = GetNavigationItem(Wfa);
			navItem.IsEnabled = Wfa.IsEnabled;

			navItem = GetNavigationItem(WfaProblemanalyse);
			navItem.IsEnabled = WfaProblemanalyse.IsEnabled;

			// Same closing steps as in ToggleWfaWfaLightVisibility.
			IsLastPageCurrent = GetFirstPageIsLastPage();

            // Command availability is refreshed once all states have changed.
            EventAggregator.GetEvent<Lanvarex.Wfa.Infrastructure.Events.UpdateCommandsAvailabilityRequested>().Publish(this);
		}        
    #endregion

		#endregion
    }
}
