/*
 * Holds two yes/no questions, whether a project exists and whether ongoing effects exist, and
 * turns each answer change into a bool property plus a matching event. Each question's
 * PropertyChanged handler reads the answer back from Children by position. Because of that, the
 * constructor's order (project question first, ongoing-effects question second) must stay as it
 * is. The question objects are also public fields, and the whole section starts disabled.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class ProjektLaufendeAuswirkungenExist : ParentElement
    {
        public delegate void LaufendeAuswirkungenExistsChangedEventHandler(object sender, LaufendeAuswirkungenExistsChangedEventArgs e);

        public delegate void ProjektExistsChangedEventHandler(object sender, ProjektExistsChangedEventArgs e);

        /// <summary>
        /// Backing value for LaufendeAuswirkungenExists, kept in step with its question's Answer by
        /// the handler below.
        /// </summary>
        private bool laufendeAuswirkungenExists;
        public YesNoQuestion LaufendeAuswirkungenExistsQuestion;

        private bool projektExists;
        public YesNoQuestion ProjektExistsQuestion;

        public override string Name
        {
            get { return Resources.ProjektLaufendeAuswirkungen; }
        }

        public bool LaufendeAuswirkungenExists
        {
            get { return laufendeAuswirkungenExists; }
            set
            {
                // The equality check suppresses notification for an unchanged value; unless
                // ReadyToRaiseModelPropertyChangedEvent is true, the new value is stored without
                // raising PropertyChanged.
                if (laufendeAuswirkungenExists != value)
                {
                    laufendeAuswirkungenExists = value;
                    if (ReadyToRaiseModelPropertyChangedEvent == true)
                    {
                        RaisePropertyChanged(() => LaufendeAuswirkungenExists);
                    }
                }
            }
        }

        public bool ProjektExists
        {
            get { return projektExists; }
            set
            {
                if (projektExists != value)
                {
                    projektExists = value;
                    if (ReadyToRaiseModelPropertyChangedEvent == true)
                    {
                        RaisePropertyChanged(() => ProjektExists);
                    }
                }
            }
        }

        // Konstruktor
        public ProjektLaufendeAuswirkungenExist()
        {
            ID = "ProjektLaufendeAuswirkungenExist";
            UserFriendlyName = "Auswirkungsart";

            ProjektExistsQuestion = new YesNoQuestion(false)
            {
                ID = "Projekt_Exist",
                Query = Resources.ProjektLaufendeAuswirkungen_ProjektExists,
                HelpText = Hilfe.Help13
            };
            // Subscribing after the object initializer means the ID, Query and HelpText
            // assignments above never reach the handler.
            ProjektExistsQuestion.PropertyChanged += projektExists_PropertyChanged;
            Children.Add(ProjektExistsQuestion);

            LaufendeAuswirkungenExistsQuestion = new YesNoQuestion(false)
            {
                ID = "Lfd_Ausw_Exist",
                Query = Resources.ProjektLaufendeAuswirkungen_LaufendeAuswirkungenExists,
                HelpText = Hilfe.Help13
            };
            LaufendeAuswirkungenExistsQuestion.PropertyChanged += laufendeAuswirkungenExists_PropertyChanged;
            Children.Add(LaufendeAuswirkungenExistsQuestion);

            IsEnabled = false;
        }

        public event LaufendeAuswirkungenExistsChangedEventHandler LaufendeAuswirkungenExistsChangedEvent;
        public event ProjektExistsChangedEventHandler ProjektExistsChangedEvent;

        private void laufendeAuswirkungenExists_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The custom event is raised on every Answer notification, even when the mirrored bool
            // did not change, whereas the property only notifies on an actual change.
            if (e.PropertyName == "Answer") // ist notwendig, sonst wird propertychanged bei jedem PropertyChanged vom YesNoQuestion aufgerufen.
            {
                // Reads Children[1] rather than sender; that is the ongoing-effects question only
                // while it remains the second child added in the constructor.
                var laufendeAuswirkungenExistsQuestion = ((YesNoQuestion) Children[1]);
                if (laufendeAuswirkungenExistsQuestion.Answer)
                    LaufendeAuswirkungenExists = true;
                else
                    LaufendeAuswirkungenExists = false;
                OnLaufendeAuswirkungenExistsChanged(new LaufendeAuswirkungenExistsChangedEventArgs(LaufendeAuswirkungenExists));
            }
        }

        protected virtual void OnLaufendeAuswirkungenExistsChanged(LaufendeAuswirkungenExistsChangedEventArgs e)
        {
            // Copying the delegate to a local before the null check prevents a
            // NullReferenceException if the last subscriber detaches between the check and the
            // call.
            var handler = LaufendeAuswirkungenExistsChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnProjektExistsChanged(ProjektExistsChangedEventArgs e)
        {
            var handler = ProjektExistsChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void projektExists_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer") // ist notwendig, sonst wird propertychanged bei jedem PropertyChanged vom YesNoQuestion aufgerufen.
            {
                // Children[0] is the project question by construction order; any other child type
                // at that index makes the cast throw an InvalidCastException.
                var projektExinstsQuestion = ((YesNoQuestion) Children[0]);
                if (projektExinstsQuestion.Answer)
                    ProjektExists = true;
                else
                    ProjektExists = false;
                OnProjektExistsChanged(new ProjektExistsChangedEventArgs(ProjektExists));
            }
        }
    }
}
