using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Infrastructure;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// One funding entry of the form. Its children are the funding type, four list selections
    /// (ZielUG, ZielDB, QuelleUG, QuelleDB) and seven amounts, added in that order. Lookups by ID
    /// and by position depend on that order.
    /// </summary>
    public class BedeckungBundNeuEintrag : NumberedParentElement
    {
        // *****************************************************
        // *** Eigenschaften:
        // *****************************************************
        private bool areQuellBedeckungenEnabled;
        private TextSingularSelectionQuestion bedeckungsartQuestion;
        public event EventHandler BedeckungsartChangedEvent;
        /// <summary>
        /// The displayed name follows the entry number, so renumbering an entry also changes its
        /// name.
        /// </summary>
        public override string Name { get { return string.Format(Resources.Bedeckung, Number); } }

        // (true, wenn QuellUG- und QuellDB-WL.eingabe eingeschaltet sind, ansonsten false)
        public bool AreQuellBedeckungenEnabled
        {
            get { return areQuellBedeckungenEnabled; }
            set
            {
                // Raises the change only on a real change, so reassigning the same state does not
                // refresh the view again.
                if (areQuellBedeckungenEnabled != value)
                {
                    areQuellBedeckungenEnabled = value;
                    RaisePropertyChanged(() => AreQuellBedeckungenEnabled);
                }
            }
        }
        public bool IsEUVorhaben { get; set; }
        /// <summary>
        /// Throws if no child has the ID "Bedeckungsart". The constructor always adds that child
        /// first.
        /// </summary>
        public string Bedeckungsart { get { return Children.First(item => item.ID == "Bedeckungsart").Value; } }
        /// <summary>
        /// Used by CheckConsistency, which skips empty entries. An entry counts as empty only if
        /// the first question has no value, all four list questions are empty, and the questions at
        /// positions 5 to 9 hold the text "0". Any other text, such as "0.00", counts as not empty.
        /// </summary>
        internal virtual bool IsEmpty // bool-Property, die angibt, ob dieser Bedeckung-Eintrag leer ist (true) oder nicht leer (false).
        {
            get
            {
                return string.IsNullOrEmpty(Questions[0].Value) &&
                    WertebereichsListenQuestions[0].IsEmpty &&
                    WertebereichsListenQuestions[1].IsEmpty &&
                    WertebereichsListenQuestions[2].IsEmpty &&
                    WertebereichsListenQuestions[3].IsEmpty &&
                    Questions[5].Value == "0" &&
                    Questions[6].Value == "0" &&
                    Questions[7].Value == "0" &&
                    Questions[8].Value == "0" &&
                    Questions[9].Value == "0";
            }
        }
        private List<WertebereichslistenQuestion> WertebereichsListenQuestions
        {
            get
            {
                // The list is built once and cached. Questions added after the first access are
                // not picked up.
                if (wertebereichsListenQuestions == null)
                    wertebereichsListenQuestions = Questions.OfType<WertebereichslistenQuestion>().ToList();
                return wertebereichsListenQuestions;
            }
        }
        private List<WertebereichslistenQuestion> wertebereichsListenQuestions;

        // returns an ObservableCollection of all entries of the Wertebereichsliste "UG"
        public ObservableCollection<BedeckungUG> PossibleBedeckungenUG
        {
            get
            {
                return WertebereichslistenManager.BedeckungenUG;
            }
        }

        // returns an ObservableCollection of all entries of the Wertebereichsliste "DB" that could be a valid QuelleDB for the current selected entry in the QuelleUG-Selection
        public ObservableCollection<BedeckungDB> PossibleQuellBedeckungenDB
        {
            get
            {
                // A new collection is built on every get, so the view sees the current filter only
                // after a PropertyChanged for this property. Single throws unless exactly one
                // question has the ID "QuelleUG".
                return new ObservableCollection<BedeckungDB>(WertebereichslistenManager.BedeckungenDB.Where(item => item.UG_Id ==
                    WertebereichsListenQuestions.Single(q => q.ID == "QuelleUG").Answer.Id || item.UG_Id == 0)); // UG_Id = 0 for titles like "Mehrheitsfinanzierung"
            }
        }

        // returns an ObservableCollection of all entries of the Wertebereichsliste "DB" that could be a valid ZielDB for the current selected entry in the ZielUG-Selection
        public ObservableCollection<BedeckungDB> PossibleZielBedeckungenDB
        {
            get
            {
                // Same rule as for the source side, but filtered by the ZielUG answer.
                return new ObservableCollection<BedeckungDB>(WertebereichslistenManager.BedeckungenDB.Where(item => item.UG_Id ==
                    WertebereichsListenQuestions.Single(q => q.ID == "ZielUG").Answer.Id || item.UG_Id == 0)); // UG_Id = 0 for titles like "Mehrheitsfinanzierung"
            }
        }

        // *****************************************************
        // *** Konstruktor:
        // *****************************************************
        #region Constructor

        public BedeckungBundNeuEintrag(int number)
            : base(number)
        {
            #region BedeckungBundEintrag erstellen
            ID = "BedeckungBundEintrag";
            UserFriendlyName = "Bedeckung " + number;
            // Bedeckungsart
            bedeckungsartQuestion = new TextSingularSelectionQuestion() { ID = "Bedeckungsart", PossibleAnswers = BedeckungBundNeu.Bedeckungsarten, Query = "Bedeckungsart" };
            bedeckungsartQuestion.AnswerChanged += bedeckungsartQuestion_AnswerChanged;
            Children.Add(bedeckungsartQuestion);
            
            // ZielUGQuestion
            WertebereichslistenQuestion wertebereichslistenFrage = new WertebereichslistenQuestion(WertebereichslistenManager.BedeckungenUG[0]) { ID = "ZielUG" };
            Children.Add(wertebereichslistenFrage);
            wertebereichslistenFrage.AnswerChanged += ZielUGQuestion_AnswerChanged;
            // Set only after Children.Add and after the handler is attached.
            wertebereichslistenFrage.ReadyToRaiseModelPropertyChangedEvent = true;

            // ZielDB
            wertebereichslistenFrage = new WertebereichslistenQuestion(WertebereichslistenManager.BedeckungenDB[0]) { ID = "ZielDB" };
            Children.Add(wertebereichslistenFrage);
            wertebereichslistenFrage.ReadyToRaiseModelPropertyChangedEvent = true;

            // QuelleUGQuestion
            wertebereichslistenFrage = new WertebereichslistenQuestion(WertebereichslistenManager.BedeckungenUG[0]) { ID = "QuelleUG" };
            Children.Add(wertebereichslistenFrage);
            wertebereichslistenFrage.AnswerChanged += QuellUGQuestion_AnswerChanged;
            wertebereichslistenFrage.ReadyToRaiseModelPropertyChangedEvent = true;

            // QuelleDB
            wertebereichslistenFrage = new WertebereichslistenQuestion(WertebereichslistenManager.BedeckungenDB[0]) { ID = "QuelleDB" };
            Children.Add(wertebereichslistenFrage);
            wertebereichslistenFrage.ReadyToRaiseModelPropertyChangedEvent = true;

            // DecimalQuestion(21, 2) is used for every yearly amount. Betrag1 to Betrag7
            // correspond to the seven years that GetBetrag reads.
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag1", Query = "Betrag 1" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag2", Query = "Betrag 2" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag3", Query = "Betrag 3" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag4", Query = "Betrag 4" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag5", Query = "Betrag 5" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag6", Query = "Betrag 6" });
            Children.Add(new DecimalQuestion(21, 2) { ID = "Betrag7", Query = "Betrag 7" });
            #endregion
        }

        #endregion

        // *****************************************************
        // *** Konsistenzprüfung:
        // *****************************************************
        public override string CheckConsistency()
        {
            string result = "";
            // Only non-empty entries are checked. An untouched entry that still shows an outdated
            // default produces no message.
            if (!IsEmpty)
            {
                // This takes the first list question, in the order of Questions, as the "UG"
                // column named in the message.
                EntryBase ugEntry = WertebereichsListenQuestions[0].Answer;
                if (!ugEntry.IsEnabled)
                {
                    // The message is one line (breadcrumb, entry name, text) ending in a newline,
                    // so the caller can join the messages of several entries.
                    result = GetBreadCrumb() + UserFriendlyName + " > Der ausgewählte Listeneintrag '" + ugEntry.Bezeichnung + "' in der Spalte 'UG' ist in der aktuellen Programmversion nicht mehr gültig." + Environment.NewLine;
                }
            }
            return result;
        }

        // *****************************************************
        // *** Event Handler:
        // *****************************************************
        #region EventHandler

        // Event Handler to set the availabilty of the selection of "Quelle UG" - SpinEdit and "Quelle DB" - ComboBox, whenever this item's Answer of the "Bedeckungsart"-Selection changes.
        private void bedeckungsartQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            SetQuellbedeckungAvailability();
        }

        // Event Handler to set the first available "Quelle DB" after the "Quelle UG"-value has changed.
        void QuellUGQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Resets QuelleDB first, so it does not keep an item from the previous UG, and then
            // tells the view that the filtered list changed.
            WertebereichsListenQuestions.Single(q => q.ID == "QuelleDB").SetDefaultEntry(); // set the DB to the new selected UG
            // Needed because the PossibleQuellBedeckungenDB getter builds a new collection that
            // the view does not observe.
            RaisePropertyChanged(() => PossibleQuellBedeckungenDB); // PossibleQuellBedeckungenDB changed -> update frontend
        }

        // Event Handler to set the first available "Ziel DB" after the "Ziel UG"-value has changed.
        private void ZielUGQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same order as on the source side: reset ZielDB first, then announce the new filtered
            // list.
            WertebereichsListenQuestions.Single(q => q.ID == "ZielDB").SetDefaultEntry(); // set the DB to the new selected UG
            RaisePropertyChanged(() => PossibleZielBedeckungenDB); // PossibleZielBedeckungenDB changed -> update frontend
        }

        #endregion

        // returns the value of the BedeckungBundNeu-Value with index number (0 <= index < 7)
        internal decimal GetBetrag(int number)
        {
            // Reads the child at position number + 4 and casts it to DecimalQuestion. The cast
            // throws if that child is not a DecimalQuestion.
            return ((DecimalQuestion)Children[number + 4]).Answer;
        }

        // *****************************************************
        // *** Methode zum Einschalten/Ausschalten der Quell-WL.eingabe:
        // *****************************************************
        #region Quellbedeckungs-Einschalten/Ausschalten

        // Quell_UG- und Quell_DB-WL.eingabe einschalten wenn Bedeckungsart "Durch Umschichtung" oder "Durch Entnahme von Rücklagen" gewählt ist, ansonsten ausschalten
        internal void SetQuellbedeckungAvailability()
        {
            // Compares against the literal answer texts, so these strings must match the entries
            // in BedeckungBundNeu.Bedeckungsarten exactly.
            if (Bedeckungsart == "Durch Umschichtung" || Bedeckungsart == "Durch Entnahme von Rücklagen")
            {
                AreQuellBedeckungenEnabled = true;
            }
            else
            {
                // Resets QuelleUG to the entry with Id 0 before disabling the source fields, so
                // hidden fields keep no stale source. This raises QuellUGQuestion_AnswerChanged,
                // which also resets QuelleDB. Single throws unless the UG list has exactly one
                // entry with Id 0.
                WertebereichsListenQuestions.Single(q => q.ID == "QuelleUG").Answer = WertebereichslistenManager.BedeckungenUG.Single(item => item.Id == 0);
                AreQuellBedeckungenEnabled = false;
            }
            // Raised on every call, even when availability did not change, so listeners can
            // recompute totals or the layout.
            if (BedeckungsartChangedEvent != null)
                BedeckungsartChangedEvent(this, new EventArgs());
        }

        #endregion
    }
}
