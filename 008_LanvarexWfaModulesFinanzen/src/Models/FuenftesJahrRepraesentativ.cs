/*
 * Models a questionnaire section with one yes/no/unknown question about whether the fifth year is
 * representative. The constructor adds this question as the only child, subscribes to its
 * PropertyChanged and leaves the section disabled. Each Answer notification is copied into
 * FuenftesJahrIstRepraesentativ, and FuenftesJahrIstRepraesentativChangedEvent is then raised with
 * that value, so listeners can react without watching the question themselves.
 */
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class FuenftesJahrRepraesentativ : ParentElement
    {
        public override String Name { get { return Resources.FuenftesJahrRepraesentativ; } }

        public delegate void FuenftesJahrIstRepraesentativChangedEventHandler(Object sender, FuenftesJahrIstRepraesentativChangedEventArgs e);
        private bool? fuenftesJahrIstRepraesentativ = null;
        public YesNoUnknownQuestion fuenftesJahrIstRepresentativQuestion = null;

        public event FuenftesJahrIstRepraesentativChangedEventHandler FuenftesJahrIstRepraesentativChangedEvent;

        public FuenftesJahrRepraesentativ()
        {
            ID = "FuenftesJahrRepraesentativ";
            UserFriendlyName = "Fünftes Jahr repräsentativ";

            fuenftesJahrIstRepresentativQuestion = new YesNoUnknownQuestion
            {
                ID = "FuenftesJahrIstRepraesentativ",
                Query = Resources.FuenftesJahrRepraesentativFrage,
                HelpText = Properties.Hilfe.Help28
            };
            Children.Add(fuenftesJahrIstRepresentativQuestion);
            fuenftesJahrIstRepresentativQuestion.PropertyChanged += fuenftesJahrIstRepresentativQuestion_PropertyChanged;

            IsEnabled = false;
        }

        public bool? FuenftesJahrIstRepraesentativ
        {
            get { return fuenftesJahrIstRepraesentativ; }
            set
            {
                // The field is updated even when ReadyToRaiseModelPropertyChangedEvent suppresses
                // the notification.
                if (fuenftesJahrIstRepraesentativ != value)
                {
                    fuenftesJahrIstRepraesentativ = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => FuenftesJahrIstRepraesentativ);
                    }
                }
            }
        }
        private void fuenftesJahrIstRepresentativQuestion_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer")
            {
                FuenftesJahrIstRepraesentativ = fuenftesJahrIstRepresentativQuestion.Answer;
                // The event fires on every Answer notification, even if the value is unchanged.
                // Passing the property gives the same value as the answer, because the setter has
                // just stored it.
                OnFuenftesJahrIstRepraesentativChanged(new FuenftesJahrIstRepraesentativChangedEventArgs(FuenftesJahrIstRepraesentativ));
            }
        }

        protected virtual void OnFuenftesJahrIstRepraesentativChanged(FuenftesJahrIstRepraesentativChangedEventArgs e)
        {
            if (FuenftesJahrIstRepraesentativChangedEvent != null)
                FuenftesJahrIstRepraesentativChangedEvent(this, e);
        }
    }
}
