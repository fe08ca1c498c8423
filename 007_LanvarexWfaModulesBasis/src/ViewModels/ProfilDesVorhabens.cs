/*
 * View model for the ProfilDesVorhabens page. It enables or disables the page's questions
 * depending on whether the model is a special Vorhaben, and it reacts to answers of the
 * Vorhabensart question. EU types and the §59/§60 types hide non-EU elements and raise
 * ForceCreateModulFinanzenEvent, while any other type shows those elements and publishes a request
 * to show non-EU modules. It also relays the model's ArtWfa change and offers commands that show
 * help texts through a shared Hilfe instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using System;
using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Modules.Basis.Events;
using Hilfe = Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    [CorrespondingModelAttribute(typeof(Models.ProfilDesVorhabens))]
    public class ProfilDesVorhabens : QuestionnairePage
    {
        /// <summary>
        /// Passed to subscribers inside the
        /// ToggleNonEUModulesVisibilityChangeRequestedEventPayload; this class only stores it.
        /// </summary>
        internal BasisViewModel basisViewModel;
        /// <summary>
        /// Created at the end of the constructor with the Vorhabensbezeichnung text; gethelp
        /// returns it, and every help command shows its text through it.
        /// </summary>
        public Hilfe help ;


        public Hilfe gethelp
        {
            get
            {
                return help;
            }
        }

        #region Commands
        public DelegateCommand LaufendesFinanzjahrHelp
        {
            get;
            protected set;
        }

        public DelegateCommand JahrInkrafttretensHelp
        {
            get;
            protected set;
        }


        public DelegateCommand WfaBuendelungHelp
        {
            get;
            protected set;
        }
        #endregion

        #region HelpText

        protected virtual void ExecuteShowHelpLaufendesFinanzjahr()
        {
            gethelp.ShowHelpText(Properties.Hilfe.Laufendes_Finanzjahr_HelpText);
        }

        protected virtual void ExecuteShowHelpInkrafttretens()
        {
            gethelp.ShowHelpText(Properties.Hilfe.Jahr_Inkrafttretung_HelpText);
        }

        protected virtual void ExecuteShowHelpWfaBuendelung()
        {
            gethelp.ShowHelpText(Resources.WfaBuendelung_Help);
        }
        #endregion

        public DelegateCommand WfaLightHelp
        {
            get;
            protected set;
        }

        protected virtual void ExecuteShowHelpWfaLight()
        {
            gethelp.ShowHelpText(Basis.Properties.Resources.WfaLight_Help);
        }

        public ProfilDesVorhabens(IModelBase model,BasisViewModel basisViewModel)
            : base(model)
        {
            var thisModel = Model as Models.ProfilDesVorhabens;
            
            this.basisViewModel = basisViewModel;

            #region Hilfetexte
            LaufendesFinanzjahrHelp = new DelegateCommand(ExecuteShowHelpLaufendesFinanzjahr);
            JahrInkrafttretensHelp = new DelegateCommand(ExecuteShowHelpInkrafttretens);
            WfaBuendelungHelp = new DelegateCommand(ExecuteShowHelpWfaBuendelung);
            WfaLightHelp = new DelegateCommand(ExecuteShowHelpWfaLight);
            #endregion

            // Visibility is applied once before the handlers are attached, so the initial state
            // does not depend on an answer change.
            SetElementsVisibility();

            thisModel.VorhabensartQuestion.AnswerChanged += new PropertyChangedEventHandler(VorhabensartQuestion_AnswerChanged);
            thisModel.ArtWfaChangedEvent += new Models.ProfilDesVorhabens.ArtWfaChangedEventHandler(profilDesVorhabens_ArtWfaChangedEvent);
            // help is assigned after the commands are built; the commands read it through gethelp
            // only when they run.
            help = new Hilfe();
            help.HelpText=Properties.Hilfe.Vorhabensbezeichnung_HelpText;
        }


        public event ForceCreateModulFinanzenEventHandler ForceCreateModulFinanzenEvent;
        public delegate void ForceCreateModulFinanzenEventHandler(object sender, System.EventArgs e);
        public virtual void OnForceCreateModulFinanzenEvent(System.EventArgs e)
        {
            // Copying the event to a local before the null check means a handler removed in
            // between cannot cause a call on null; the other two raisers follow the same pattern.
            ProfilDesVorhabens.ForceCreateModulFinanzenEventHandler handler = ForceCreateModulFinanzenEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event ToggleNonEUElementsVisibilityEventHandler ToggleNonEUElementsVisibilityEvent;
        public delegate void ToggleNonEUElementsVisibilityEventHandler(object sender, ToggleNonEUElementsVisibilityEventArgs e);
        public virtual void OnToggleNonEUElementsVisibility(ToggleNonEUElementsVisibilityEventArgs e)
        {
            ProfilDesVorhabens.ToggleNonEUElementsVisibilityEventHandler handler = ToggleNonEUElementsVisibilityEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event ArtWfaChangedEventHandler ArtWfaChangedEvent;
        public delegate void ArtWfaChangedEventHandler(object sender, ArtWfaChangedEventArgs e);
        public virtual void OnArtWfaChanged(ArtWfaChangedEventArgs e)
        {
            ProfilDesVorhabens.ArtWfaChangedEventHandler handler = ArtWfaChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Runs whenever the Vorhabensart answer changes; a null or empty answer changes nothing.
        /// </summary>
        private void VorhabensartQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var thisModel = Model as Models.ProfilDesVorhabens;
            string vorhabensart = thisModel.VorhabensartQuestion.Answer;
            if (string.IsNullOrEmpty(vorhabensart))
            {
                // Do nothing;
            }
            else
            {
                // EU types and the §59 and §60 types hide non-EU elements (false) and force the
                // Finanzen module. The aggregator request is published only in the else branch,
                // always with true.
                if (VorhabensartQuestion.GetEUVorhabensarten().Contains(vorhabensart) ||
                                                                        vorhabensart == Resources.Vorhabensart_Vorhaben_Gemaess_Paragraph_59 ||
                                                                        vorhabensart == Resources.Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60)
                {
                    
                    SetElementsVisibility();
                    OnToggleNonEUElementsVisibility(new ToggleNonEUElementsVisibilityEventArgs(false));

                    OnForceCreateModulFinanzenEvent(new System.EventArgs());
                }
                else
                {
                    // Any other type shows non-EU elements again and asks through the aggregator
                    // for non-EU modules to be shown, passing basisViewModel along.
                    SetElementsVisibility();
                    OnToggleNonEUElementsVisibility(new ToggleNonEUElementsVisibilityEventArgs(true));
                    this.EventAggregator.GetEvent<ToggleNonEUModulesVisibilityChangeRequestedEvent>().Publish(new ToggleNonEUModulesVisibilityChangeRequestedEventPayload(true, basisViewModel));
                }
            }
        }

        /// <summary>
        /// Relays the model's ArtWfa change to this view model's subscribers with new args that
        /// carry the same ArtWfa value.
        /// </summary>
        private void profilDesVorhabens_ArtWfaChangedEvent(object sender, ArtWfaChangedEventArgs e)
        {
            OnArtWfaChanged(new ArtWfaChangedEventArgs(e.ArtWfa));
        }

        public void SetElementsVisibility()
        {
            Models.ProfilDesVorhabens profilDesVorhabens = Model as Models.ProfilDesVorhabens;

            bool specialVorhaben = profilDesVorhabens.IsSpecialVorhaben;

            // The four IDs that stay enabled for a special Vorhaben.
            List<string> questionIds = new List<string>();
            questionIds.AddRange(new string[] { "Vorhabensbezeichnung", "Vorhabensart", "Einbringende_Stelle", "Laufendes_Finanzjahr" });

            // Normal Vorhaben: every question is switched on. An OptionalYearQuestion is switched
            // through IsAvailable rather than IsEnabled, and its IsEnabled stays as it was.
            if (!specialVorhaben)
            {
                foreach (var item in profilDesVorhabens.Questions)
                {
                    var optionalItem = item as Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.OptionalYearQuestion;
                    if (optionalItem == null)
                        item.IsEnabled = true;
                    else
                        optionalItem.IsAvailable = true;
                }
            }
            else
            {
                // Special Vorhaben: only the four listed questions are enabled; any other is
                // disabled, or made unavailable if it is an OptionalYearQuestion. A listed
                // question is enabled through IsEnabled even when it is an OptionalYearQuestion.
                foreach (IQuestion question in profilDesVorhabens.Questions)
                {
                    if (questionIds.Contains(question.ID))
                        question.IsEnabled = true;
                    else
                    {
                        var optionalQuestion = question as Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.OptionalYearQuestion;
                        if (optionalQuestion == null)
                            question.IsEnabled = false;
                        else
                            optionalQuestion.IsAvailable = false;
                    }
                }
            }

            // The Einbringende_Stelle prompt switches between the EU-budget wording and the
            // general one; First throws if no question has that ID.
            profilDesVorhabens.Questions.First(item => item.ID == "Einbringende_Stelle").Query = (specialVorhaben ? Resources.EUBudget_Fachzustaendiges_Organ : Resources.AllgemeineDaten_Einbringende_Stelle);
        }

    }
}
