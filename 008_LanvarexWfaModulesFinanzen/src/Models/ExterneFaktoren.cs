/*
 * Models a questionnaire section that asks whether external factors apply. It holds two free-text
 * fields and a table of long-term financial effects whose columns are named by year. The
 * constructor builds these children, wires the yes/no/unknown question's PropertyChanged to
 * HasExterneFaktorenQuestion_PropertyChanged, and leaves the section disabled. Each answer change
 * is copied into HasExterneFaktoren, SetHaushaltAvailability then decides which children are
 * enabled, and HasExterneFaktorenChangedEvent is raised last. LaufendesFinanzjahr drives the
 * table's column names, and UpdateLaufendesFinanzjahr shifts the table by the gap between the new
 * and the old year.
 */
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Reflection;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class ExterneFaktoren : ParentElement
    {
        /// <summary>
        /// Setzen von externen Faktoren
        /// </summary>
        public override String Name { get { return Resources.ExterneFaktoren; } }

        public delegate void HasExterneFaktorenChangedEventHandler(Object sender, HasExterneFaktorenChangedEventArgs e);
        /// <summary>
        /// Placeholder text that ErgebnisSchaetzung returns until a value is assigned.
        /// </summary>
        private String ergebnisSchaetzung = "<noch keine Schätzung>";
        private bool? hasExterneFaktoren = null;
        public YesNoUnknownQuestion hasExterneFaktorenQuestion = null;
        public Haushalt LangfristigeFinanzielleAuswirkungen = null;
        protected int laufendesFinanzjahr = 0;

        public event HasExterneFaktorenChangedEventHandler HasExterneFaktorenChangedEvent;

        public ExterneFaktoren(int laufendesFinanzjahr)
        {
            ID = "ExterneFaktoren";
            UserFriendlyName = "Externe Faktoren";

            // Must be set before the table is created below, because CreateHaushaltsDataTable
            // derives every column name from this year.
            LaufendesFinanzjahr = laufendesFinanzjahr;

            hasExterneFaktorenQuestion = new YesNoUnknownQuestion
            {
                ID = "ExterneFaktorenQuestion",
                Query = Resources.ExterneFaktorenFrage,
                HelpText = Properties.Hilfe.Help29
            };
            Children.Add(hasExterneFaktorenQuestion);
            // Every later change of the question's Answer flows through this handler, which keeps
            // HasExterneFaktoren and the enabled state in step with the answer.
            hasExterneFaktorenQuestion.PropertyChanged += HasExterneFaktorenQuestion_PropertyChanged;

            // Both text questions start disabled and become editable only through
            // SetHaushaltAvailability once the answer is yes or no.
            Children.Add(new TextQuestion
            {
                ID = "Anmerkungen",
                IsEnabled = false,
                MaxLength = 2000,
                Query = Resources.Anmerkung,
                Rows = 5
            });
            Children.Add(new TextQuestion
            {
                ID = "Erlaeuterung",
                IsEnabled = false,
                MaxLength = 2000,
                Query = Resources.LangfristigeFinanzielleAuswirkungenErlaeuterung,
                Rows = 5
            });

            LangfristigeFinanzielleAuswirkungen = CreateHaushaltsDataTable(LaufendesFinanzjahr);
            Children.Add(LangfristigeFinanzielleAuswirkungen);
            LangfristigeFinanzielleAuswirkungen.IsEnabled = false;

            IsEnabled = false;
        }
        public String ErgebnisSchaetzung
        {
            get { return ergebnisSchaetzung; }
            set
            {
                // Unlike the other properties, this one raises its notification without checking
                // ReadyToRaiseModelPropertyChangedEvent.
                if (ergebnisSchaetzung != value)
                {
                    ergebnisSchaetzung = value;
                    this.RaisePropertyChanged(() => ErgebnisSchaetzung);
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
                    // The backing field changes even when notification is suppressed, so the
                    // getter always reflects the last assignment.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => HasExterneFaktoren);
                    }
                }
            }
        }
        private void HasExterneFaktorenQuestion_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Notifications for any other property of the question are ignored.
            if (e.PropertyName == "Answer")
            {
                var hasExterneFaktoren = hasExterneFaktorenQuestion.Answer;

                if (hasExterneFaktoren == true)
                {
                    HasExterneFaktoren = true;
                    SetHaushaltAvailability();
                }
                else {
                    if (hasExterneFaktoren == false)
                    {
                        HasExterneFaktoren = false;
                        SetHaushaltAvailability();
                    }
                    else
                    {
                        HasExterneFaktoren = null;
                        SetHaushaltAvailability();
                    }

                }

                // Fires on every Answer notification, even when HasExterneFaktoren kept its value,
                // and carries the raw answer, which can be null.
                OnHasExterneFaktorenChanged(new HasExterneFaktorenChangedEventArgs(hasExterneFaktoren));
            }
        }

        protected virtual void OnHasExterneFaktorenChanged(HasExterneFaktorenChangedEventArgs e)
        {
            if (HasExterneFaktorenChangedEvent != null)
                HasExterneFaktorenChangedEvent(this, e);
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
                        this.RaisePropertyChanged(() => LaufendesFinanzjahr);
                    }
                }
            }
        }


        public virtual Haushalt CreateHaushaltsDataTable(int laufendesFinanzjahr)
        {
            Haushalt tempDT;
            // The loop below adds 25 columns after the first one, giving 26 decimal columns; for
            // year 2024 they are named "2029" through "2054".
            int count = 25;
            tempDT = new Haushalt("Langfristige finanzielle Auswirkungen", count);

            var tempDC = new System.Data.DataColumn((laufendesFinanzjahr + 5).ToString(), typeof(decimal));
            tempDT.Columns.Add(tempDC);
            for (int i = 1; i <= count; i++)
            {
                tempDC = new System.Data.DataColumn((laufendesFinanzjahr + 5 + i).ToString(), typeof(decimal));
                tempDT.Columns.Add(tempDC);
            }

            var tempDR = tempDT.NewRow();
            // Adds one row that fills every column with 0m, so every cell starts with a value.
            for (int i = 0; i < tempDT.Columns.Count; i++)
            {
                tempDR[i] = 0m;
            }
            tempDT.Rows.Add(tempDR);

            tempDT.InitializeData(false);
            return tempDT;
        }

        /// <summary>
        /// IsEnabled of Haushalt, Question 2 and Question3 depends on HasExterneFaktoren
        /// </summary>
        public void SetHaushaltAvailability()
        {
            // Questions[1] and Questions[2] are addressed by position. Yes enables both texts but
            // keeps the table disabled, no enables all three, and null (unknown or unanswered)
            // disables all three.
            if (HasExterneFaktoren == true)
            {
                Questions[1].IsEnabled = true;
                Questions[2].IsEnabled = true;
                LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
            }
            else
            {
                if (HasExterneFaktoren == false)
                {
                    Questions[1].IsEnabled = true;
                    Questions[2].IsEnabled = true;
                    LangfristigeFinanzielleAuswirkungen.IsEnabled = true;
                }
                else
                {
                    Questions[1].IsEnabled = false;
                    Questions[2].IsEnabled = false;
                    LangfristigeFinanzielleAuswirkungen.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Update LangfristigeFinanzielleAuswirkungen jahrezalen
        /// </summary>
        public virtual string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            string result = "";

            // The delta must be taken before LaufendesFinanzjahr is overwritten, or it would
            // always be 0; moving from 2024 to 2026 shifts the table by 2.
            var delta = newYear - LaufendesFinanzjahr;
            LaufendesFinanzjahr = newYear;
            LangfristigeFinanzielleAuswirkungen.UpdateLaufendesFinanzjahr(delta);

            // No step writes to result, so the caller always gets an empty string.
            return result;
        }

    }
}
