/*
 * View model for the goal list page. Adding a goal numbers a new Ziel after the existing ones and
 * attaches it to the Ziele model. It then publishes a request for a new questionnaire page with
 * this page as parent. Navigating publishes a request for the page of a given Ziel. The model's
 * ZielIndexChangedEvent is re-raised as this view model's own event. The constructor creates one
 * unnamed goal when the list is empty, before subscribing to that event.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Events;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System.Linq;
using Ziele = Lanvarex.Wfa.Modules.Basis.Models.Ziele;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class Ziele : QuestionnairePage
    {
        public delegate void ZielIndexChangedEventHandler(Models.Ziel ziel, ZielIndexChangedEventArgs e);

        /// <summary>
        /// This backs the label typed for the next goal and is cleared after each add.
        /// </summary>
        private string neuesZielBezeichnung;

        public Ziele(IModelBase model)
            : base(model)
        {
            // Both commands are always executable, and the string parameter becomes the new goal's
            // Bezeichnung.
            AddZielCommand = new DelegateCommand<string>(ExecuteAddZiel, bezeichnung => true);
            NavigateToZielCommand = new DelegateCommand<Models.Ziel>(ExecuteNavigateToZiel, ziel => true);
            AddZielHelp = new DelegateCommand(ExecuteShowHelpAddZiel);
            // The seeded goal also triggers its page request, and it is added before the index
            // event handler is attached.
            if (((Models.Ziele)this.Model).ZielListe.Count == 0)
            {
                this.ExecuteAddZiel("");
            }

            ((Models.Ziele)this.Model).ZielIndexChangedEvent += new Models.Ziele.ZielIndexChangedEventHandler(Ziele_ZielIndexChangedEvent);

        }

        public string NeuesZielBezeichnung
        {
            get { return neuesZielBezeichnung; }
            set
            {
                // The change is raised only when the value actually differs.
                if (this.neuesZielBezeichnung != value)
                {
                    this.neuesZielBezeichnung = value;
                    RaisePropertyChanged(() => NeuesZielBezeichnung);
                }
            }
        }
        public DelegateCommand<string> AddZielCommand { get; set; }
        public DelegateCommand<Models.Ziel> NavigateToZielCommand { get; set; }
        public DelegateCommand AddZielHelp { get; protected set; }

        protected virtual void ExecuteShowHelpAddZiel()
        {
            Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            hilfe.ShowHelpText(Lanvarex.Wfa.Modules.Basis.Properties.Resources.AddZiel_HelpText);
        }

        public event ZielIndexChangedEventHandler ZielIndexChangedEvent;

        /// <summary>
        /// The model event is forwarded unchanged to this view model's subscribers, and nothing
        /// happens if there are none.
        /// </summary>
        private void Ziele_ZielIndexChangedEvent(Models.Ziel ziel, ZielIndexChangedEventArgs e)
        {
            if (ZielIndexChangedEvent != null)
            {
                ZielIndexChangedEvent(ziel, e);
            }
        }

        #region partial Model

        protected void ExecuteAddZiel(string bezeichnung)
        {
            Models.Ziele ziele = ((Models.Ziele)this.Model);
            // Only exact Ziel instances are counted, so with three goals the new one is Ziel
            // number 4.
            var countZiel = ziele.ChildIParentElements.Count(item => item.GetType() == typeof(Models.Ziel));
            Models.Ziel ziel = new Models.Ziel(ID, countZiel + 1);
            ziel.Bezeichnung = bezeichnung;
            // The goal joins the model before change raising is enabled and before its page is
            // requested.
            ziele.Children.Add(ziel);
            ((ModelBase)ziel).ReadyToRaiseModelPropertyChangedEvent = true;
            // InsertBeforePage is left null, and this page is the parent of the new goal page.
            this.EventAggregator.GetEvent<NewQuestionnairePageRequestedEvent>().Publish(new NewQuestionnairePageRequestedEventPayload
            {
                InsertBeforePage = null,
                Model = ziel,
                ParentPage = this
            });
            // Resetting the label raises a property change, so bound input fields clear after each
            // add.
            this.NeuesZielBezeichnung = "";
        }

        protected void ExecuteNavigateToZiel(Models.Ziel ziel)
        {
            // Only Model is set on the payload, and receivers locate the page from the Ziel.
            NavigateToPageRequestedPayload payload = new NavigateToPageRequestedPayload();
            payload.Model = ziel;
            this.EventAggregator.GetEvent<NavigateToPageRequested>().Publish(payload);
        }
        #endregion
    }
}
