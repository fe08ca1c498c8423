/*
 * Models a deletable questionnaire section of four cascading selection questions: Ressort,
 * Untergliederung, Wirkungsziel and Massnahme, with choice lists from WertebereichslistenManager.
 * The constructor adds them in that order, and every index lookup (0 to 3) relies on it. Changing
 * one of the first three answers resets all later questions to their default entry and raises
 * change notifications for the Possible* lists, which rebuild by filtering on the earlier answers'
 * ids. CheckConsistency demands the first three once anything is filled in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Properties;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    /// <summary>
    /// Diese ParentElement modeliert die Angaben zur Wirkungsorientierung
    /// </summary>
    public class AngabeZurWirkungsorientierung : ParentElement
    {
        /// <summary>
        /// Cache of the selection questions, filled on first read of WertebereichsListenQuestions;
        /// indexes 0 to 3 follow the constructor's add order.
        /// </summary>
        private List<WertebereichslistenQuestion> wertebereichsListenQuestions;

        public override string CheckConsistency()
        {
            string auflistungUngueltigerFelder = "";

            // Only a partly filled section is checked: all four empty counts as unused and passes,
            // and Massnahme (index 3) is never required. Example: Ressort set but Untergliederung
            // and Wirkungsziel empty gives the message and flags indexes 1 and 2.
            if (!IsEmpty && (WertebereichsListenQuestions[0].IsEmpty || WertebereichsListenQuestions[1].IsEmpty || WertebereichsListenQuestions[2].IsEmpty))
            {
                auflistungUngueltigerFelder = GetBreadCrumb() + UserFriendlyName + " > Die Felder 'Ressort', 'Untergliederung' und 'Wirkungsziel' sind Pflichtfelder. " + Environment.NewLine;
                // Only the empty mandatory questions get the error marker, so exactly those fields
                // are marked.
                if (WertebereichsListenQuestions[0].IsEmpty)
                    WertebereichsListenQuestions[0].DisplayConsistencyError = true;

                if (WertebereichsListenQuestions[1].IsEmpty)
                    WertebereichsListenQuestions[1].DisplayConsistencyError = true;

                if (WertebereichsListenQuestions[2].IsEmpty)
                    WertebereichsListenQuestions[2].DisplayConsistencyError = true;
            }

            return auflistungUngueltigerFelder;
        }

        public override string Name
        {
            get { return Resources.AngabeZurWirkungsorientierung; }
        }

        /// <summary>
        /// True only when all four questions, including the optional Massnahme, are empty.
        /// </summary>
        internal virtual bool IsEmpty
        {
            get { return WertebereichsListenQuestions[0].IsEmpty && WertebereichsListenQuestions[1].IsEmpty && WertebereichsListenQuestions[2].IsEmpty && WertebereichsListenQuestions[3].IsEmpty; }
        }

        public ObservableCollection<Lanvarex.Wfa.DataStructures.Wertebereichslisten.Massnahme> PossibleMassnahmen
        {
            get
            {
                // Keeps a Massnahme when each of its Wirkungsziel, Untergliederung and Ressort ids
                // equals the matching answer's id or is 0 or 1; id 0 or 1 passes that level for
                // any selection. Single throws unless exactly one question has the given ID. A new
                // collection is built on every read.
                return new ObservableCollection<Lanvarex.Wfa.DataStructures.Wertebereichslisten.Massnahme>(WertebereichslistenManager.Massnahmen.Where(item => ((item.Wirkungsziel_Id == WertebereichsListenQuestions.Single(q => q.ID == "Wirkungsziel").Answer.Id) || (item.Wirkungsziel_Id == 0) || (item.Wirkungsziel_Id == 1))
                    && ((item.Untergliederung_Id == WertebereichsListenQuestions.Single(q => q.ID == "Untergliederung").Answer.Id) || (item.Untergliederung_Id == 0) || (item.Untergliederung_Id == 1))
                    && ((item.Res_id == WertebereichsListenQuestions.Single(q => q.ID == "Ressort").Answer.Id) || (item.Res_id == 0) || (item.Res_id == 1))));
            }
        }

        public ObservableCollection<Ressort> PossibleRessorts
        {
            get
            {
                // Ressort is the top level, so its list is not filtered.
                return WertebereichslistenManager.Ressorts;
            }
        }

        public ObservableCollection<Untergliederung> PossibleUntergliederungen
        {
            get
            {
                // Untergliederungen of the selected Ressort, plus those with Res_Id 0 or 1, which
                // are offered for every Ressort.
                return new ObservableCollection<Untergliederung>(WertebereichslistenManager.Untergliederungen.Where(item => item.Res_Id == WertebereichsListenQuestions.Single(q => q.ID == "Ressort").Answer.Id || item.Res_Id == 0 || item.Res_Id == 1));
            }
        }

        public ObservableCollection<Wirkungsziel> PossibleWirkungsziele
        {
            get
            {
                // Filters on both the selected Untergliederung and Ressort; id 0 or 1 on either
                // level lets the entry through at that level.
                return new ObservableCollection<Wirkungsziel>(WertebereichslistenManager.Wirkungsziele.Where(item => (item.Untergliederung_Id == WertebereichsListenQuestions.Single(q => q.ID == "Untergliederung").Answer.Id || item.Untergliederung_Id == 0 || item.Untergliederung_Id == 1)
                    && (item.Res_id == WertebereichsListenQuestions.Single(q => q.ID == "Ressort").Answer.Id || item.Res_id == 0 || item.Res_id == 1)));
            }
        }

        private List<WertebereichslistenQuestion> WertebereichsListenQuestions
        {
            get
            {
                // Built once; questions added to Questions after the first read are not included.
                if (wertebereichsListenQuestions == null)
                    wertebereichsListenQuestions = Questions.OfType<WertebereichslistenQuestion>().ToList();

                return wertebereichsListenQuestions;
            }
        }

        public AngabeZurWirkungsorientierung()
        {
            ID = "AngabeZurWirkungsorientierung";
            UserFriendlyName = Resources.AngabeZurWirkungsorientierung;

            // Each question starts with the first entry of its manager list, so those lists must
            // not be empty when the section is constructed.
            WertebereichslistenQuestion ressortQuestion = new WertebereichslistenQuestion(WertebereichslistenManager.Ressorts[0]);
            ressortQuestion.ID = "Ressort";
            Children.Add(ressortQuestion);
            ressortQuestion.AnswerChanged += RessortQuestion_AnswerChanged;
            ressortQuestion.ReadyToRaiseModelPropertyChangedEvent = true;

            WertebereichslistenQuestion untergliederungQuestion = new WertebereichslistenQuestion(WertebereichslistenManager.Untergliederungen[0]);
            untergliederungQuestion.ID = "Untergliederung";
            Children.Add(untergliederungQuestion);
            untergliederungQuestion.AnswerChanged += UntergliederungQuestion_AnswerChanged;
            untergliederungQuestion.ReadyToRaiseModelPropertyChangedEvent = true;

            WertebereichslistenQuestion wirkungszielQuestion = new WertebereichslistenQuestion(WertebereichslistenManager.Wirkungsziele[0]);
            wirkungszielQuestion.ID = "Wirkungsziel";
            Children.Add(wirkungszielQuestion);
            wirkungszielQuestion.AnswerChanged += WirkungszielQuestion_AnswerChanged;
            wirkungszielQuestion.ReadyToRaiseModelPropertyChangedEvent = true;

            // Massnahme is the last level, so nothing depends on it and it gets no AnswerChanged
            // handler.
            WertebereichslistenQuestion massnahmeQuestion = new WertebereichslistenQuestion(WertebereichslistenManager.Massnahmen[0]);
            massnahmeQuestion.ID = "Massnahme";
            Children.Add(massnahmeQuestion);
            massnahmeQuestion.ReadyToRaiseModelPropertyChangedEvent = true;

            // The child questions are fixed; the user may only delete the section as a whole.
            UserMayAddChildIParentElements = false;
            UserMayAddChildren = false;
            UserMayDeleteThisElement = true;
        }

        private void RessortQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skip(1) resets Untergliederung, Wirkungsziel and Massnahme, since a new Ressort can
            // invalidate their choices; resetting first means PossibleWirkungsziele and
            // PossibleMassnahmen are rebuilt from the reset answers.
            WertebereichsListenQuestions.Skip(1).ToList().ForEach(question => question.SetDefaultEntry());
            RaisePropertyChanged(() => PossibleUntergliederungen);
            RaisePropertyChanged(() => PossibleWirkungsziele);
            RaisePropertyChanged(() => PossibleMassnahmen);
        }

        private void UntergliederungQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skip(2) resets Wirkungsziel and Massnahme; PossibleUntergliederungen does not depend
            // on this answer, so it is not raised.
            WertebereichsListenQuestions.Skip(2).ToList().ForEach(question => question.SetDefaultEntry());
            RaisePropertyChanged(() => PossibleWirkungsziele);
            RaisePropertyChanged(() => PossibleMassnahmen);
        }

        private void WirkungszielQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skip(3) resets only Massnahme, the one level below Wirkungsziel.
            WertebereichsListenQuestions.Skip(3).ToList().ForEach(question => question.SetDefaultEntry());
            RaisePropertyChanged(() => PossibleMassnahmen);
        }
    }
}
