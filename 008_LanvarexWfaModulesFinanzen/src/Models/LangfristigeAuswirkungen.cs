/*
 * Models the long-term financial effects section: a yes/no/unknown question on whether the fifth
 * year is representative, a question on external factors, a budget table covering the current year
 * and 30 following years, and three further fields. Answers flow from the two question objects
 * into nullable fields, which then decide which children are enabled. A "false" fifth-year answer
 * opens the external-factors question, and the external-factors answer decides whether the
 * explanation, remarks and table are editable. Each external-factors answer change also raises
 * HasExterneFaktorenChangedEvent. UpdateLaufendesFinanzjahr shifts the stored year and the table
 * together.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using YesNoUnknownQuestion = Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.YesNoUnknownQuestion;
using Lanvarex.Wfa.Modules.Finanzen.Properties;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class LangfristigeAuswirkungen : ParentElement
    {
        
        #region Fields       
        private FinanzenModel FinanzenModel;
        /// <summary>
        /// Null stands for an unanswered or "unknown" question, so every check on it must handle
        /// three states.
        /// </summary>
        private bool? fuenftesJahrIstRepraesentativ; //kann auch null sein
        public YesNoUnknownQuestion fuenftesJahrIstRepresentativQuestion;

        private bool? hasExterneFaktoren; //kann auch null sein
        public YesNoUnknownQuestion hasExterneFaktorenQuestion;
        public delegate void HasExterneFaktorenChangedEventHandler(object sender, HasExterneFaktorenChangedEventArgs e);
        /// <summary>
        /// Raised after every change of the external-factors answer, carrying the new nullable
        /// value.
        /// </summary>
        public event HasExterneFaktorenChangedEventHandler HasExterneFaktorenChangedEvent;

        /// <summary>
        /// Placeholder text shown until an estimate is assigned.
        /// </summary>
        private string ergebnisSchaetzung = "<noch keine Schätzung>";
        public Haushalt LangfristigeFinanzielleAuswirkungen;

        protected int laufendesFinanzjahr;
        #endregion

        #region Properties
        public override string Name
        {
            get
            {
                return Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.LangfristigeAuswirkungen;
            }
        }

        public string ErgebnisSchaetzung
        {
            get { return ergebnisSchaetzung; }
            set
            {
                // Change notification fires only on a real change, so assigning the same text
                // twice raises nothing.
                if (ergebnisSchaetzung != value)
                {
                    ergebnisSchaetzung = value;
                    RaisePropertyChanged( () => ErgebnisSchaetzung);
                }
            }
        }
    
        public bool? FuenftesJahrIstRepraesentativ
        {
            get { return fuenftesJahrIstRepraesentativ; }
            set
            {
                if (fuenftesJahrIstRepraesentativ != value)
                {
                    fuenftesJahrIstRepraesentativ = value;
                    // The value is always stored, but listeners are told only once the base class
                    // flag allows model change events.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => FuenftesJahrIstRepraesentativ);
                    }
                }
            }
        }

        public bool? HasExterneFaktoren
        {
            get { return hasExterneFaktoren; }
            set
            {
                if (hasExterneFaktoren != value)
                {
                    hasExterneFaktoren = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => HasExterneFaktoren);
                    }
                }
            }
        }
       
        public int LaufendesFinanzjahr
        {
            get { return laufendesFinanzjahr; }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => LaufendesFinanzjahr);
                    }
                }
            }
        }
        #endregion
        #region "Constructors"

        /// <summary>
        /// Initialisiert und erstellt einen neue <strong>Langfristige Auswirkungen</strong>.
        /// </summary>
        public LangfristigeAuswirkungen(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {

            // The order of the steps below matters: the year must be set before the table is
            // built, because CreateHaushaltsDataTable names its columns from it.
            FinanzenModel = finanzenModel;
            ID = "LangfristigeAuswirkungen";
            UserFriendlyName = "Langfristige Auswirkungen";

            // Frage 1.1 Repräsentatives Jahr
     
            fuenftesJahrIstRepresentativQuestion = new YesNoUnknownQuestion() {ID = "FuenftesJahrIstRepraesentativ", Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.FuenftesJahrRepraesentativFrage, HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Help28 };
            // Subscribed before the question is added, so any answer change after this point
            // updates FuenftesJahrIstRepraesentativ.
            fuenftesJahrIstRepresentativQuestion.AnswerChanged += FuenftesJahrIstRepresentativQuestion_AnswerChanged;
            Children.Add(fuenftesJahrIstRepresentativQuestion);
            
            LaufendesFinanzjahr = laufendesFinanzjahr;
            
            // Frage 1.2 Berechnung/Extertne Faktoren 
            hasExterneFaktorenQuestion = new YesNoUnknownQuestion() {ID = "ExterneFaktorenQuestion", Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.ExterneFaktorenFrage, HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Help29 };
            Children.Add(hasExterneFaktorenQuestion);
            // This handler listens to all property changes and filters for "Answer" itself.
            hasExterneFaktorenQuestion.PropertyChanged += HasExterneFaktorenQuestion_PropertyChanged;

            // Haushalt: Langfristige Auswirkungen
            LangfristigeFinanzielleAuswirkungen = CreateHaushaltsDataTable(LaufendesFinanzjahr);
            Children.Add(LangfristigeFinanzielleAuswirkungen);
            // The table starts locked and is opened only when the external-factors answer is
            // "false".
            LangfristigeFinanzielleAuswirkungen.IsEnabled = false;

            // Erlaeuterung
            Children.Add(new TextQuestionTextTop { ID = "Erlaeuterung", IsEnabled = false, MaxLength = 50000, Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.LangfristigeFinanzielleAuswirkungenErlaeuterung, Rows = 8 });

            // Berechnungsart (userschätzung/tool)
            Children.Add(new YesNoUnknownQuestion() { ID = "Berechnungsart", IsEnabled = false, Query = "durch das Tool berechnen/Selbst berechnen", HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Help29 });
            
            // Anmerkungen
            Children.Add(new TextQuestionTextTop { ID = "Anmerkungen", IsEnabled = false, MaxLength = 50000, Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.Anmerkung, Rows = 8 });
            // The whole section starts disabled, and SetExterneFaktorenAvailability opens nothing
            // while IsEnabled is false.
            this.IsEnabled = false;

        #endregion
        }

        #region "Methods"

        
        private void FuenftesJahrIstRepresentativQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the nullable answer, then recomputes which children are enabled, because only
            // a "false" answer unlocks the next question.
            FuenftesJahrIstRepraesentativ = fuenftesJahrIstRepresentativQuestion.Answer;

            SetExterneFaktorenAvailability();
        }

        private void HasExterneFaktorenQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties of the question are ignored.
            if (e.PropertyName == "Answer")
            {
                bool? tmp = hasExterneFaktorenQuestion.Answer;
                if (tmp == true)
                {
                    HasExterneFaktoren = true;
                    SetHaushaltAvailability();
                }
                else if (tmp == false)
                {
                    HasExterneFaktoren = false;
                    SetHaushaltAvailability();
                }
                else
                {
                    HasExterneFaktoren = null;
                    SetHaushaltAvailability();
                }
                // Raised for every answer change, including back to unknown, after the enabled
                // states have been updated.
                OnHasExterneFaktorenChanged(new HasExterneFaktorenChangedEventArgs(tmp));
            }
        }
        protected virtual void OnHasExterneFaktorenChanged(HasExterneFaktorenChangedEventArgs e)
        {
            if (HasExterneFaktorenChangedEvent != null)
            {
                HasExterneFaktorenChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Builds a table with one decimal column for the given year and one for each of the
        /// following 30 years, each named by its year number. For year 10, the columns are named
        /// "10" to "40", 31 in total. A single row is added with every cell set to 0, so the table
        /// never starts without a row to edit.
        /// </summary>
        public virtual Haushalt CreateHaushaltsDataTable(int laufendesFinanzjahr)
        {
            int yearsToDisplay = 30;

            var langfristigeFinanzielleAuswirkungenAelter = new Haushalt("Langfristige finanzielle Auswirkungen", yearsToDisplay);
            var aktuellesJahr = new DataColumn(laufendesFinanzjahr.ToString(), typeof(decimal));
            langfristigeFinanzielleAuswirkungenAelter.Columns.Add(aktuellesJahr);

            for (int currentIndex = 1; currentIndex <= yearsToDisplay; currentIndex++)
            {
                var column = new DataColumn((laufendesFinanzjahr + currentIndex).ToString(), typeof(decimal));
                langfristigeFinanzielleAuswirkungenAelter.Columns.Add(column);

            }
            var newRow = langfristigeFinanzielleAuswirkungenAelter.NewRow();
            for (int i = 0; i < langfristigeFinanzielleAuswirkungenAelter.Columns.Count; i++)
            {
                newRow[i] = 0.0M;
            }
            langfristigeFinanzielleAuswirkungenAelter.Rows.Add(newRow);
          
            langfristigeFinanzielleAuswirkungenAelter.InitializeData(false);
            return langfristigeFinanzielleAuswirkungenAelter;

        }

        /// <summary>
        /// Only a "false" fifth-year answer on an enabled section unlocks the external-factors
        /// question. Single throws unless exactly one child has that ID. It then defers to
        /// SetHaushaltAvailability for the remaining fields. A "true" or unknown answer takes the
        /// else branch.
        /// </summary>
        public void SetExterneFaktorenAvailability()
        {
            if (FuenftesJahrIstRepraesentativ == false && IsEnabled)
            {
                Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled = true;

                SetHaushaltAvailability();
            }
            else
            {
                //Alles bis auf die 'Ob das 5. Jahr repräsentativ' Frage deaktivieren
                for (int i = 1; i < Children.Count; i++)
                {
                    Children[i].IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// "True" opens only the explanation and remarks, "false" also opens the table, and unknown
        /// locks all three. This method does not itself check the fifth-year answer or IsEnabled.
        /// </summary>
        public void SetHaushaltAvailability()
        {
            if (HasExterneFaktoren == true)
            {
                Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = true;
                Questions.Single(q => q.ID == "Anmerkungen").IsEnabled = true;
                LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
            }
            else if (HasExterneFaktoren == false)
            {
                Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = true;
                Questions.Single(q => q.ID == "Anmerkungen").IsEnabled = true;
                LangfristigeFinanzielleAuswirkungen.IsEnabled = true;
                
            }
            else
            {
                //Alles bis auf die 'Extene Faktoren' Frage deaktivieren
                Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = false;
                Questions.Single(q => q.ID == "Anmerkungen").IsEnabled = false;
                LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
            }
        }

        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            var returnMessage = "";

            //Haushaltsplan anpassen
            var difference = newYear - LaufendesFinanzjahr;
            LaufendesFinanzjahr = newYear;
           
            LangfristigeFinanzielleAuswirkungen.UpdateLaufendesFinanzjahr(difference);

            // The shown path always returns an empty string.
            return returnMessage;
        }
        #endregion
    }

}
