/*
 * View model for a single Massnahme page. It exposes the Ziele of the enclosing Massnahmen list
 * for display, toggles a Ziel's membership in the Massnahme's ListeDerZiele, and makes sure the
 * Massnahme starts with at least one Erfolg.
 */
using System;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.WfaModuleBase.Models;


namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public class Massnahme : QuestionnairePage, INotifyPropertyChanged
    {
        public bool DisplayConsistencyError
        {
            get;
            set;
        }

        /// <summary>
        /// Walks from the model to its parent Massnahmen and then to that one's parent, then takes
        /// the single child with ID "Ziele"; Single throws if there is none or more than one.
        /// </summary>
        public ObservableCollection<IParentElement> Ziele
        {
            get
            {
                var massnahme = (Models.Massnahme)Model;
                var massnahmen = (Models.Massnahmen)massnahme.Parent;
                var massnahmenListe = (IParentElement)massnahmen.Parent;
                return massnahmenListe.ChildIParentElements.Single(item => item.ID == "Ziele").ChildIParentElements;
            }
        }

        public DelegateCommand<Models.Ziel> CheckboxCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// A Massnahme with no Erfolge gets one immediately, so the page never starts with an empty
        /// Erfolg list.
        /// </summary>
        public Massnahme(IModelBase model) : base(model)
        {
            if ((model as Models.Massnahme).Erfolge.Count == 0)
            {
                ExecuteAddMassnahme();
            }
            CheckboxCommand = new DelegateCommand<Models.Ziel>(ExecuteCheckboxCommand);
        }


        /// <summary>
        /// Toggles membership: a listed Ziel is removed, an unlisted one is added, and adding also
        /// clears the model's consistency error; a change of IsMandatory is raised in both cases.
        /// </summary>
        private void ExecuteCheckboxCommand(Models.Ziel ziel)
        {
            var massnahme = (Models.Massnahme)Model;
            if (massnahme.ListeDerZiele.Contains(ziel))
            {
                massnahme.ListeDerZiele.Remove(ziel);
            }
            else
            {
                massnahme.ListeDerZiele.Add(ziel);
                massnahme.DisplayConsistencyError = false;
            }
            RaisePropertyChanged("IsMandatory");
        }




        /// <summary>
        /// KeineZieleVorhanden and ZieleVorhanden are each other's negation, and both are computed
        /// from the current Ziele count on every read.
        /// </summary>
        public bool KeineZieleVorhanden
        {
            get
            {
                if (Ziele.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool ZieleVorhanden
        {
            get
            {
                if (Ziele.Count == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }



        public bool IsMandatory
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// The new Erfolg is numbered one past the count of children whose type is exactly
        /// MassnahmeErfolg, so two such children give 3. Its change events are enabled only after
        /// it has been added to Children.
        /// </summary>
        protected void ExecuteAddMassnahme()
        {
            var massnahme = Model as Models.Massnahme;
            int totalMassnahmenErfolge = massnahme.ChildIParentElements.Count(item => item.GetType() == typeof(MassnahmeErfolg));

            MassnahmeErfolg neuerErfolg = new MassnahmeErfolg(ID, totalMassnahmenErfolge + 1);

            massnahme.Children.Add(neuerErfolg);
            neuerErfolg.ReadyToRaiseModelPropertyChangedEvent = true;
        }


    }
}
