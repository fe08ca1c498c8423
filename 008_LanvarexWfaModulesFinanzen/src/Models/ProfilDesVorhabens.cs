/*
 * Builds the "Profil des Vorhabens" questionnaire section as a ParentElement whose children are
 * the questions, and keeps state derived from their answers in step with them. The constructor
 * creates the questions for a given financial year, limits the date range to that year, and
 * subscribes to changes of the Vorhabensart, year and size questions. A change of Vorhabensart
 * decides whether the project counts as an EU project, enables or disables the EU-category
 * questions and raises VorhabensartChangedEvent. A yes/no change on the size question is mapped to
 * Groesse and raises GroessenordnungChangedEvent, and a change of the year answer moves the
 * calculation date and the min/max range into the new year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class ProfilDesVorhabens : ParentElement
    {
   
        #region Fields

        internal DateQuestion datumEKVorschlagFrage;
        /// <summary>
        /// Mirror of the size question's answer, written only by
        /// GroessenordnungFrage_PropertyChanged.
        /// </summary>
        private Util.Groessenordnung groesse;
        internal GroessenordnungFrage groessenordnungFrage;
        /// <summary>
        /// Derived from the Vorhabensart text in VorhabensartQuestion_AnswerChanged, not from a
        /// question of its own.
        /// </summary>
        private bool isEUVorhaben;
        internal DateQuestion kalkulationsdatumFrage;
        /// <summary>
        /// Kept as a field so the year handler can read its Answer without looking the child up by
        /// ID.
        /// </summary>
        private YearQuestion laufendesFinanzjahrQuestion;
        /// <summary>
        /// Together with minimumDate, this spans exactly the current financial year; the
        /// constructor and UpdateLaufendesFinanzjahr set both.
        /// </summary>
        private DateTime maximumDate;
        private DateTime minimumDate;
        private TextQuestionShowDisabled vorhabensartQuestion;

        #endregion

        #region Properties

        public override string Name
        {
            get { return Properties.Resources.ProfilDesVorhabens; }
        }

        public Util.Groessenordnung Groesse
        {
            get { return groesse; }

            // Raises PropertyChanged only on a real change and only once
            // ReadyToRaiseModelPropertyChangedEvent is true; GroessenordnungChangedEvent is raised
            // separately by the question handler.
            set
            {
                if (groesse != value)
                {
                    groesse = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => Groesse);
                }
            }
        }
        /// <summary>
        /// Raised after every yes/no change of the size question, even when Groesse ends up with
        /// the same value as before.
        /// </summary>
        public event GroessenordnungChangedEventHandler GroessenordnungChangedEvent;

        public delegate void GroessenordnungChangedEventHandler(object sender, GroessenordnungChangedEventArgs e);

        public bool IsEUVorhaben
        {
            get { return isEUVorhaben; }

            set
            {
                if (isEUVorhaben != value)
                {
                    isEUVorhaben = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsEUVorhaben);
                }
            }
        }

        /// <summary>
        /// Returns false whenever Vorhabensart is null or empty, even if IsEUVorhaben is still
        /// true; otherwise it is true for EU projects or for one of three fixed Vorhabensart texts,
        /// matched exactly, so any difference in spelling or spacing gives false.
        /// </summary>
        public bool IsNonVorblattVorhaben
        {
            get
            {
                if (string.IsNullOrEmpty(Vorhabensart)) return false;
                
                return IsEUVorhaben ||
                       Vorhabensart == "Vorhaben gemäß § 58 Abs. 2 BHG 2013" ||
                       Vorhabensart == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner" || 
                       Vorhabensart == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner";
            }
        }

        public int LaufendesFinanzjahr
        {
            // Reads the question's text Value rather than the cached field; int.Parse throws if
            // that text is null or not a whole number.
            get { return int.Parse(GetQuestionNonRecursive("Laufendes_Finanzjahr").Value); }
        }

        public DateTime MaximumDate
        {
            get { return maximumDate; }
            set
            {
                if (maximumDate != value)
                {
                    maximumDate = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => MaximumDate);
                }
            }
        }

        public DateTime MinimumDate
        {
            get { return minimumDate; }
            set
            {
                if (minimumDate != value)
                {
                    minimumDate = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => MinimumDate);
                }
            }
        }

        public string Vorhabensart
        {
            // Looked up by ID on each access, so it always reflects the question's current Value.
            get { return GetQuestionNonRecursive("Vorhabensart").Value; }
        }
        public event VorhabensartChangedEventHandler VorhabensartChangedEvent;

        public delegate void VorhabensartChangedEventHandler(object sender, VorhabensartChangedEventArgs e);

        public string Vorhabensbezeichnung
        {
            get { return GetQuestionNonRecursive("Vorhabensbezeichnung").Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates every child question in a fixed order; the EU-category questions are not enabled
        /// or disabled here, which in this class happens only when the Vorhabensart answer changes.
        /// </summary>
        public ProfilDesVorhabens(int laufendesFinanzjahr)
        {
            ID = "ProfilDesVorhabens";
            UserFriendlyName = "Profil des Vorhabens";
        
            //new questions
            MaximumDate = new DateTime(laufendesFinanzjahr, 12, 31);
            MinimumDate = new DateTime(laufendesFinanzjahr, 1, 1);

            Children.Add(new TextQuestionShowDisabled
                             {
                                 ID = "Vorhabensbezeichnung",
                                 MaxLength = 5000,
                                 Query = Properties.Resources.ProfilDesVorhabens_Vorhabensbezeichnung,
                                 Rows = 2
                             });
            Children.Add(new TextQuestion
                             {
                                 Category = ModelCategory.EUVorhaben,
                                 ID = "Budgetlinie",
                                 IsMandatory = true,
                                 MaxLength = 50000,
                                 Query = Properties.Resources.ProfilDesVorhabens_Budgetlinie,
                                 Rows = 8
                             });
            // Starts with a preset answer of 5.
            Children.Add(new PositiveIntegerQuestion(2)
                             {
                                 Answer = 5,
                                 Category = ModelCategory.EUVorhaben,
                                 ID = "Laufzeit",
                                 IsMandatory = true,
                                 Query = Properties.Resources.ProfilDesVorhabens_Laufzeit
                             });

            Children.Add(new DecimalQuestion(16, 3)
                             {
                                 Category = ModelCategory.EUVorhaben,
                                 ID = "Referenzbetrag",
                                 IsMandatory = true,
                                 Query = Properties.Resources.ProfilDesVorhabens_Referenzbetrag,
                             });

            Children.Add(new TextQuestionShowDisabled
                             {
                                 ID = "Einbringende_Stelle",
                                 Query = Properties.Resources.ProfilDesVorhabens_Einbringende_Stelle,
                                 Rows = 2,
                                 MaxLength = 5000
                             });

            vorhabensartQuestion = new TextQuestionShowDisabled
                                       {ID = "Vorhabensart", MaxLength = 100, Query = Properties.Resources.ProfilDesVorhabens_Vorhabensart};
            // Subscribed before the question is added, so every later change of the Vorhabensart
            // answer reaches the EU logic.
            vorhabensartQuestion.AnswerChanged += VorhabensartQuestion_AnswerChanged;
            Children.Add(vorhabensartQuestion);

            // Disabled for user input, but a programmatic change of its Answer still runs
            // LaufendesFinanzjahrQuestion_AnswerChanged.
            laufendesFinanzjahrQuestion = new YearQuestion
                                              {
                                                  Answer = (short)laufendesFinanzjahr,
                                                  ID = "Laufendes_Finanzjahr",
                                                  IsEnabled = false,
                                                  Query = Properties.Resources.ProfilDesVorhabens_Laufendes_Finanzjahr
                                              };
            // The handler is attached after the initial Answer is set, so constructing the
            // question does not call UpdateLaufendesFinanzjahr.
            laufendesFinanzjahrQuestion.AnswerChanged += LaufendesFinanzjahrQuestion_AnswerChanged;
            Children.Add(laufendesFinanzjahrQuestion);

            kalkulationsdatumFrage = new DateQuestion
                                         {
                                             Category = ModelCategory.EUVorhaben,
                                             ID = "Kalkulationsdatum",
                                             IsMandatory = true,
                                             Query = Properties.Resources.ProfilDesVorhabens_Kalkulationsdatum
                                         };

            Children.Add(kalkulationsdatumFrage);

            // Today's month and day are moved into the given year, with the day clamped to that
            // month's length; for example, day 29 of February in a non-leap year becomes day 28.
            kalkulationsdatumFrage.Answer = new DateTime(laufendesFinanzjahr, DateTime.Now.Month, Math.Min(DateTime.Now.Day, DateTime.DaysInMonth(laufendesFinanzjahr, DateTime.Now.Month)));

            Children.Add(new TextQuestion
                                {
                                    Category = ModelCategory.EUVorhaben,
                                    HelpText = Properties.Hilfe.OesterreichischeZiele,
                                    ID = "Oesterreichische_Ziele",
                                    IsMandatory = true,
                                    MaxLength = 50000,
                                    Query = Properties.Resources.ProfilDesVorhabens_Oesterreichische_Ziele,
                                    Rows = 8
                                });

            Children.Add(new TextQuestion
                            {
                                Query = Properties.Resources.ProfilDesVorhabens_Beitrag_zu_Wirkungsziel,
                                Rows = 8,
                                ID = "Beitrag_zu_Wirkungsziel",
                                Category = ModelCategory.EUVorhaben,
                                MaxLength = 50000
                            });
                        
            //Frage nach der Größenordnung
            groessenordnungFrage = new GroessenordnungFrage
                                      {
                                          ID = "Groessenordnung",
                                          IsMandatory = true,
                                          NoButtonText = Properties.Resources.Groessenordnung_Ueber100000,
                                          Query = Properties.Resources.Groessenordnung_Hoehe,
                                          YesButtonText = Properties.Resources.Groessenordnung_Unter100000,
                                          HelpText = Properties.Hilfe.Help2
                                      };

            // PropertyChanged is used instead of AnswerChanged; the handler filters it down to the
            // two checkbox properties.
            groessenordnungFrage.PropertyChanged += GroessenordnungFrage_PropertyChanged;
            Children.Add(groessenordnungFrage);

            datumEKVorschlagFrage = new DateQuestion
                                        {
                                            Category = ModelCategory.EUVorhaben,
                                            ID = "DatumEKVorschlag",
                                            IsMandatory = true,
                                            Query = Properties.Resources.ProfilDesVorhabens_DatumEKVorschlag
                                        };
            Children.Add(datumEKVorschlagFrage);
        }

        #endregion

        #region EventHandling

        private void GroessenordnungFrage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Answer is a nullable bool: true maps to under 100000 euro, false to over 100000
            // euro, and null (neither box checked) to NotDefined.
            if (e.PropertyName == "YesIsChecked" || e.PropertyName == "NoIsChecked")
            {
                if (groessenordnungFrage.Answer == true) Groesse = Util.Groessenordnung.Unter100000Euro;
                else if (groessenordnungFrage.Answer == false) Groesse = Util.Groessenordnung.Ueber100000Euro;
                else Groesse = Util.Groessenordnung.NotDefined;
                OnGroessenordnungChanged(new GroessenordnungChangedEventArgs(Groesse));
            }
        }

        private void LaufendesFinanzjahrQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The question's short Answer is widened to int and passed on.
            UpdateLaufendesFinanzjahr(laufendesFinanzjahrQuestion.Answer);
        }

        protected virtual void OnGroessenordnungChanged(GroessenordnungChangedEventArgs e)
        {
            if (GroessenordnungChangedEvent != null) GroessenordnungChangedEvent(this, e);
        }

        private void VorhabensartQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these four exact texts mark an EU project; for them the size answer is forced
            // to false, which the size handler maps to over 100000 euro, while a non-EU text
            // leaves the size answer as it is.
            if (Vorhabensart == "EU-Richtlinie" || Vorhabensart == "EU, sonstiges Vorhaben"
                || Vorhabensart == "EU-Verordnung" || Vorhabensart == "EU-Beschluss")
            {
                groessenordnungFrage.Answer = false;
                IsEUVorhaben = true;
            }
            else
            {
                IsEUVorhaben = false;
            }
            // Availability is updated before the event is raised, so listeners already see the new
            // enabled states and IsEUVorhaben.
            SetEUVorhabenQuestionAvailability();
            OnVorhabensartChanged(new VorhabensartChangedEventArgs(Vorhabensart));
        }

        protected virtual void OnVorhabensartChanged(VorhabensartChangedEventArgs e)
        {
            if (VorhabensartChangedEvent != null) VorhabensartChangedEvent(this, e);
        }

        #endregion

        #region Methods

        public void AddErfolg()
        {
            // The new Erfolg is numbered from the current count of child parent elements plus one
            // and gets this section as its Parent.
            var erfolg = new Erfolg(ID, ChildIParentElements.Count + 1) {Parent = this};
            Children.Add(erfolg);
            // Enabled only after insertion, so creating and adding the Erfolg raises no model
            // property events.
            erfolg.ReadyToRaiseModelPropertyChangedEvent = true;
        }

        public void RemoveErfolg(Erfolg erfolg)
        {
            // Does nothing when the given Erfolg is not a child of this section.
            if (Children.Contains(erfolg)) Children.Remove(erfolg);
        }

        /// <summary>
        /// Enables every EU-category child for EU projects and disables it otherwise, makes
        /// Budgetlinie mandatory only for EU projects, and switches the label of
        /// Einbringende_Stelle; First throws if either ID is absent, but the constructor adds both.
        /// </summary>
        internal void SetEUVorhabenQuestionAvailability()
        {
            Children.Where(item => item.Category == ModelCategory.EUVorhaben).ToList().ForEach(question => question.IsEnabled = IsEUVorhaben);
            Questions.First(item => item.ID == "Budgetlinie").IsMandatory = IsEUVorhaben;
            Questions.First(item => item.ID == "Einbringende_Stelle").Query = IsEUVorhaben ? Properties.Resources.ProfilDesVorhabens_Fachzustaendiges_Organ : Properties.Resources.ProfilDesVorhabens_Einbringende_Stelle;
        }

        internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            // Kalkulationsdatum is created as a DateQuestion in the constructor, so the cast
            // yields a usable question.
            var kalkulationsdatum = (Children.First(item => item.ID == "Kalkulationsdatum") as DateQuestion).Answer;
            // An unset date (default DateTime) stays unset; a set date keeps its month and day in
            // the new year, with the day clamped, e.g. day 31 stays 31 in December but day 29 of
            // February becomes 28 when the new year is not a leap year.
            if (default(DateTime)!=kalkulationsdatum)
            {
                (Children.First(item => item.ID == "Kalkulationsdatum") as DateQuestion).Answer = new DateTime(neuesLaufendesFinanzjahr, kalkulationsdatum.Month, Math.Min(kalkulationsdatum.Day, DateTime.DaysInMonth(neuesLaufendesFinanzjahr, kalkulationsdatum.Month)));
            }
            // The range is reset to the whole new year; DatumEKVorschlag is not moved into it
            // here.
            MaximumDate = new DateTime(neuesLaufendesFinanzjahr, 12, 31);
            MinimumDate = new DateTime(neuesLaufendesFinanzjahr, 1, 1);
        }

        #endregion
    }
}
