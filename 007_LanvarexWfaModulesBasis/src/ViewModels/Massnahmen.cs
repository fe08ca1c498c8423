/*
 * View model for the Massnahmen overview page. It adds new Massnahme models to the list, requests
 * a questionnaire page for each one through NewQuestionnairePageRequestedEvent, and publishes
 * navigation requests for an existing Massnahme. The constructor creates one unnamed Massnahme
 * when the list is empty and forwards the model's index-changed event to its own subscribers.
 */
using System;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Microsoft.Practices.Prism.Commands;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Events;
using Lanvarex.Wfa.Interfaces.Services;
using Microsoft.Practices.ServiceLocation;



namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class Massnahmen : QuestionnairePage
    {
        #region Properties
        /// <summary>
        /// Backing field for the name of the next Massnahme; the setter raises a change only when
        /// the value differs.
        /// </summary>
        private string neueMassnahmeBezeichnung;
        public string NeueMassnahmeBezeichnung
        {
            get
            {
                return neueMassnahmeBezeichnung;
            }
            set
            {
                if (neueMassnahmeBezeichnung != value)
                {
                    neueMassnahmeBezeichnung = value;
                    RaisePropertyChanged(() => NeueMassnahmeBezeichnung);
                }
            }
        }
        #endregion

        #region Commands
        public DelegateCommand<string> AddMassnahmeCommand
        {
            get;
            set;
        }
        public DelegateCommand<Models.Massnahme> NavigateToMassnahmeCommand
        {
            get;
            set;
        }

        public DelegateCommand AddMassnahmeHelp
        {
            get;
            protected set;
        }


        #endregion
        #region Help
        protected virtual void ExecuteShowHelpAddMassnahme()
        {
            Hilfe temp = new Hilfe();
            temp.ShowHelpText(Basis.Properties.Resources.AddMassnahme_HelpText);
        }
        #endregion 
        public Massnahmen(IModelBase model)
            : base(model)
        {
            AddMassnahmeCommand = new DelegateCommand<string>(ExecuteAddMassnahme);

            NavigateToMassnahmeCommand = new DelegateCommand<Models.Massnahme>(ExecuteNavigateToMassnahme);
            AddMassnahmeHelp = new DelegateCommand(ExecuteShowHelpAddMassnahme);

            // An empty list gets one Massnahme with an empty Bezeichnung, and that also publishes
            // its page request.
            if ((model as Models.Massnahmen).MassnahmenListe.Count == 0)
            {
                ExecuteAddMassnahme("");
            }

            (model as Models.Massnahmen).MassnahmeIndexChangedEvent += new Models.Massnahmen.MassnahmeIndexChangedEventHandler(Massnahmen_MassnahmeIndexChangedEvent);
        }

        public event MassnahmeIndexChangedEventHandler MassnahmeIndexChangedEvent;
        public delegate void MassnahmeIndexChangedEventHandler(Models.Massnahme massnahme, MassnahmeIndexChangedEventArgs e);

        private void Massnahmen_MassnahmeIndexChangedEvent(Models.Massnahme massnahme, MassnahmeIndexChangedEventArgs e)
        {
            if (MassnahmeIndexChangedEvent != null)
            {
                MassnahmeIndexChangedEvent(massnahme, e);
            }
        }

        /// <summary>
        /// Numbers the new Massnahme one past the count of children whose type is exactly
        /// Models.Massnahme, so three existing give 4, then adds it and enables its change events.
        /// </summary>
        protected void ExecuteAddMassnahme(string bezeichnung)
        {
            Models.Massnahmen thisModel = Model as Models.Massnahmen;
            int totalMassnahmen = thisModel.ChildIParentElements.Count(item => item.GetType() == typeof(Models.Massnahme));

            Models.Massnahme neueMassnahme = new Models.Massnahme(ID, totalMassnahmen + 1);
            neueMassnahme.Bezeichnung = bezeichnung;
            thisModel.Children.Add(neueMassnahme);
            neueMassnahme.ReadyToRaiseModelPropertyChangedEvent = true;

            // The payload names this page as the parent and gives no page to insert before.
            var eventArgs = new NewQuestionnairePageRequestedEventPayload()
            {
                InsertBeforePage = null,
                Model = neueMassnahme,
                ParentPage = this
            };

            EventAggregator.GetEvent<NewQuestionnairePageRequestedEvent>().Publish(eventArgs);

            // Resets NeueMassnahmeBezeichnung after publishing; a change is raised only if it was
            // not already empty.
            this.NeueMassnahmeBezeichnung = "";

            
        }

        /// <summary>
        /// Publishes a navigation request that carries only the target Massnahme model.
        /// </summary>
        protected void ExecuteNavigateToMassnahme(Models.Massnahme massnahme)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload();
            payload.Model = massnahme;

            this.EventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }


    }
}
