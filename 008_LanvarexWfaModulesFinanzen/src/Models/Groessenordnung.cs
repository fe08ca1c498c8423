/*
 * Wraps two yes/no/unknown child questions in a questionnaire parent element and turns their
 * answers into typed values that other code can listen for. The constructor builds the children,
 * subscribes to their PropertyChanged events and adds them to Children in a fixed order. Each
 * handler reacts only to an "Answer" change: it maps the nullable answer onto an enum, stores it
 * through a property and then raises its own event. Groesse and LangfristigeAuswirkungen therefore
 * change only when a child reports an Answer change.
 */
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class Groessenordnung : ParentElement
    {
        public delegate void GroessenordnungChangedEventHandler(object sender, GroessenordnungChangedEventArgs e);

        public delegate void LangfristigeAuswirkungenChangedEventHandler(object sender, LangfristigeAuswirkungenChangedEventArgs e);

        private Util.Groessenordnung groesse;
        private YesNoUndefined langfristigeAuswirkungen;

        public override string Name
        {
            get { return Properties.Resources.Groessenordnung; }
        }

        public Util.Groessenordnung Groesse
        {
            get { return groesse; }
            set
            {
                // The field is always written; only the PropertyChanged notification depends on
                // ReadyToRaiseModelPropertyChangedEvent, and assigning an unchanged value does
                // nothing.
                if (groesse != value)
                {
                    groesse = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => Groesse);
                }
            }
        }

        /// <summary>
        /// Raised each time the first child reports an Answer change, even when Groesse keeps its
        /// value, unlike PropertyChanged.
        /// </summary>
        public event GroessenordnungChangedEventHandler GroessenordnungChangedEvent;

        public YesNoUndefined LangfristigeAuswirkungen
        {
            get { return langfristigeAuswirkungen; }
            set
            {
                if (langfristigeAuswirkungen != value)
                {
                    langfristigeAuswirkungen = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => LangfristigeAuswirkungen);
                }
            }
        }

        public event LangfristigeAuswirkungenChangedEventHandler LangfristigeAuswirkungenChangedEvent;

        public Groessenordnung()
        {
            ID = "Groessenordnung";
            UserFriendlyName = "Größenordnung";

            // Its yes button carries the Unter100000 text and its no button the Ueber100000 text,
            // matching the true and false branches in the handler below.
            var groessenordnung = new GroessenordnungFrage
            {
                ID = "Groessenordnung",
                IsMandatory = true,
                NoButtonText = Properties.Resources.Groessenordnung_Ueber100000,
                Query = Properties.Resources.Groessenordnung_Hoehe,
                YesButtonText = Properties.Resources.Groessenordnung_Unter100000,
                HelpText = Properties.Hilfe.Help2
            };
            groessenordnung.PropertyChanged += GroessenordnungFrage_PropertyChanged;
            // Must be added first, because the handler reads it back as Children[0].
            Children.Add(groessenordnung);

            var langfristigesAuswirkungen = new LangfristigeAuswirkungenQuestion
            {
                ID = "Langfr_Ausw_Exist",
                Query = Properties.Resources.Groessenordnung_Langfristige_Auswirkungen,
                HelpText = Properties.Hilfe.Help3
            };
            langfristigesAuswirkungen.PropertyChanged += LangfristigeAuswirkungenFrage_PropertyChanged;
            // Must stay second, because its handler casts Children[1]; inserting another child
            // before these two breaks both casts.
            Children.Add(langfristigesAuswirkungen);
        }

        private void GroessenordnungFrage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other notifications from the child, such as YesIsChecked, are ignored.
            if (e.PropertyName != "Answer")
                return;
            // Example: picking the yes button sets Answer to true, so Groesse becomes
            // Unter100000Euro and the event carries that value; a null answer gives NotDefined.
            var frage = (GroessenordnungFrage)Children[0];
            if (frage.Answer == true)
            {
                Groesse = Util.Groessenordnung.Unter100000Euro;
            }
            else if (frage.Answer == false)
            {
                Groesse = Util.Groessenordnung.Ueber100000Euro;
            }
            else //Frage nicht beanwortet
            {
                Groesse = Util.Groessenordnung.NotDefined;
            }
            OnGroessenordnungChanged(new GroessenordnungChangedEventArgs(Groesse));
        }

        private void LangfristigeAuswirkungenFrage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Answer")
                return;
            // Same mapping as for the first child: true gives Yes, false gives No and null gives
            // NotDefined.
            var frage = (LangfristigeAuswirkungenQuestion)Children[1];
            if (frage.Answer == true)
            {
                LangfristigeAuswirkungen = YesNoUndefined.Yes;
            }
            else if (frage.Answer == false)
            {
                LangfristigeAuswirkungen = YesNoUndefined.No;
            }
            else //Frage nicht beantwortet
            {
                LangfristigeAuswirkungen = YesNoUndefined.NotDefined;
            }
            OnLangfristigeAuswirkungenChanged(new LangfristigeAuswirkungenChangedEventArgs(LangfristigeAuswirkungen));
        }

        protected virtual void OnGroessenordnungChanged(GroessenordnungChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave null to invoke.
            var handler = GroessenordnungChangedEvent;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnLangfristigeAuswirkungenChanged(LangfristigeAuswirkungenChangedEventArgs e)
        {
            var handler = LangfristigeAuswirkungenChangedEvent;
            if (handler != null)
                handler(this, e);
        }
    }
}
