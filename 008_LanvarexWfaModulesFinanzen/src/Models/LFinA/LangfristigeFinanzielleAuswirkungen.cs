/*
 * Holds the long-term financial effects section of a questionnaire: a set of child questions, a
 * table of 31 yearly rows starting at the current financial year, and a computed debt figure in
 * euros and percent. Answers flow through event handlers. The question on whether the fifth year
 * is representative sets FuenftesJahrIstRepraesentativ, which enables the external-factors
 * question, which sets HasExterneFaktoren, which decides which households, comments and
 * calculation questions are enabled. Any change to yearly totals, household selection, multiplier
 * or the fifth-year answer reruns CalculateVerschuldung, which passes the rows and multipliers to
 * the Verschuldungsmodell instance. The first five rows can be refilled from the
 * BedeckungErlaeuterungen data of the shared FinanzenModel, and UpdateLaufendesFinanzjahr
 * renumbers every row when the base year changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using System.Reflection;
using Lanvarex.Wfa.Modules.Finanzen.Views;
using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.LFinA
{
    /// <summary>
    /// Children are looked up by their string ID with Single throughout, so each ID used below must
    /// exist exactly once among the children built in the constructor; a renamed or duplicated ID
    /// makes these lookups throw.
    /// </summary>
    public class LangfristigeFinanzielleAuswirkungen : ParentElement
    {     
        #region fields

        /// <summary>
        /// Shared model whose BedeckungErlaeuterungen supplies the per-household payments copied
        /// into the first five rows by UpdateFinanzierungshaushalte.
        /// </summary>
        private FinanzenModel FinanzenModel;
        /// <summary>
        /// Tri-state answer; null means unanswered. It drives every availability method and is
        /// passed to the calculation as true only when it is exactly true.
        /// </summary>
        private bool? fuenftesJahrIstRepraesentativ;
        /// <summary>
        /// Public so callers can reach the question directly; its AnswerChanged handler copies the
        /// answer into FuenftesJahrIstRepraesentativ.
        /// </summary>
        public YesNoUnknownQuestion fuenftesJahrIstRepresentativQuestion;
        /// <summary>
        /// Mirror of hasExterneFaktorenQuestion.Answer, kept in sync by
        /// HasExterneFaktorenQuestion_PropertyChanged, including the null case.
        /// </summary>
        private bool? hasExterneFaktoren;
        public YesNoUnknownQuestion hasExterneFaktorenQuestion;
        protected int laufendesFinanzjahr;

        /// <summary>
        /// Backing value of ShowLFinAChildren; it is set only by
        /// SetFinanzierungshaushalteAvailability and read by CheckConsistency.
        /// </summary>
        private bool _showLFinAChildren;
        private bool _showVerschuldung;

        /// <summary>
        /// Holds the euro result written by CalculateVerschuldung; inside that method local
        /// variables with the same name shadow this field.
        /// </summary>
        private decimal schuldenInEuro;
        private decimal schuldenInProzent;
        /// <summary>
        /// Created last in the constructor from the year, the Jahre rows and the multiplier list,
        /// so calculations only work once construction has finished.
        /// </summary>
        private Verschuldungsmodell Verschuldungsmodell;

        #endregion


        /// <summary>
        /// Builds one error line per problem and concatenates them; an empty string means no
        /// problem was found. The household check runs only while the household block is shown, and
        /// the Erläuterung check only while that field is enabled.
        /// </summary>
        public override string CheckConsistency()
        {
            var res = "";

            if (this.ShowLFinAChildren)
            {
                // Answers are compared as strings against true.ToString(), which is "True", so
                // anything other than that exact value counts as not selected.
                if (this.Questions.Single(q => q.ID == "ShowBund").Value != true.ToString() &&
                    this.Questions.Single(q => q.ID == "ShowLaender").Value != true.ToString() &&
                    this.Questions.Single(q => q.ID == "ShowGemeinden").Value != true.ToString() &&
                    this.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").Value != true.ToString())
                {
                    // Each message is prefixed with the breadcrumb and this element's name and
                    // ends with a newline, so several errors can be listed one per line.
                    res += GetBreadCrumb() + this.UserFriendlyName + " > Es muss mindestens ein Haushalt zur Bestimmung der langfristigen finanziellen Auswirkungen ausgewählt werden." + Environment.NewLine;
                }
            }

            // check the textbox Erläuterung
            var erlaeuterung = this.Children.Single(item => item.ID == "Erlaeuterung") as TextQuestionTextTop;

            // Erlaeuterung is enabled only by SetVerschuldungAvailability, so this mandatory check
            // applies only when the fifth year is not representative and the external-factors
            // question is enabled and answered.
            if (erlaeuterung.IsEnabled && string.IsNullOrEmpty(erlaeuterung.Answer))
            {
                // Falls back to the ID when no friendly name was set. The flag set next lets the
                // text box show the error state.
                res += erlaeuterung.GetBreadCrumb() + (erlaeuterung.UserFriendlyName ?? erlaeuterung.ID) + " > Dies ist ein Pflichtfeld." + Environment.NewLine;

                ((TextQuestionTextTop)erlaeuterung).DisplayConsistencyError = true;
            }

            return res;
        }

        /// <summary>
        /// The order of steps matters. Multipliers must exist before the selection question copies
        /// their names. Jahre must exist before the Verschuldungsmodell receives it. The year must
        /// be set before the rows are numbered from it.
        /// </summary>
        public LangfristigeFinanzielleAuswirkungen(int laufendesFinanzjahr, FinanzenModel finanzenModel)
        {
            this.FinanzenModel = finanzenModel;
            // needed for document conversion
            ID = "LangfristigeFinanzielleAuswirkungen";
            UserFriendlyName = "Langfristige Auswirkungen";
            // initialize Multiplikatoren here (they are used below to fill possible answers for selection question)
            this.Multiplikatoren = new List<Multiplikator>();    
            // Fills the list in place; the returned list is ignored here because it is the same
            // Multiplikatoren instance.
            InitializeMultiplikatoren();
            
            // 4th question
            this.fuenftesJahrIstRepresentativQuestion = new YesNoUnknownQuestion
                                                            {
                                                                ID = "FuenftesJahrIstRepraesentativ",
                                                                Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.FuenftesJahrRepraesentativFrage,
                                                                HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Help28
                                                            };
            // Subscribed before the Verschuldungsmodell exists; this is harmless only because no
            // answer is set on this question during construction.
            this.fuenftesJahrIstRepresentativQuestion.AnswerChanged += FuenftesJahrIstRepresentativQuestion_AnswerChanged;
            this.Children.Add(fuenftesJahrIstRepresentativQuestion);

            // Must run before the loop below, which numbers the rows as LaufendesFinanzjahr + i.
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            
            // 5th question
            this.hasExterneFaktorenQuestion = new YesNoUnknownQuestion { 
                    ID = "ExterneFaktorenQuestion", 
                    IsEnabled = false, 
                    Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.ExterneFaktorenFrage,
                    HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Help29
            };
            // The external-factors question starts disabled and is enabled only by
            // SetExterneFaktorenAvailability when the fifth-year answer is false.
            this.Children.Add(hasExterneFaktorenQuestion);
            // This hooks the general PropertyChanged event rather than AnswerChanged, so the
            // handler has to filter for the "Answer" property itself.
            this.hasExterneFaktorenQuestion.PropertyChanged += HasExterneFaktorenQuestion_PropertyChanged;

            // table Längerfristige Auswirkungen
            this.Jahre = new ObservableCollection<LangfristigeFinanzielleAuswirkungenJahr>();
            // Subscribed before the rows are added, so each row added by the loop below gets its
            // total-change and property handlers attached through HandleJahreCollectionChanged.
            this.Jahre.CollectionChanged += HandleJahreCollectionChanged;
            // Inclusive bound: 31 rows, offsets 0 through 30. For example, a current year of 2030
            // gives rows 2030 through 2060.
            for (int i = 0; i <= 30; i++)
            {                                                     
                // Only the first five rows (i = 0 to 4) get true in the third argument; these are
                // the same five rows that UpdateFinanzierungshaushalte fills.
                Jahre.Add(new LangfristigeFinanzielleAuswirkungenJahr(this, this.LaufendesFinanzjahr + i, i < 5, true, false, false, false));
            }

            // Show Bund questions
            Children.Add(new CheckedQuestion(true) { ID = "ShowBund", IsEnabled = false, Query = "Bundeshaushalt" });
            ((CheckedQuestion)this.Questions.Last()).AnswerChanged += HandleShowKoerperschaftAnswerChanged;

            // Show Länder question
            Children.Add(new CheckedQuestion(false) { ID = "ShowLaender", IsEnabled = false, Query = "Haushalte der Länder" });
            ((CheckedQuestion)this.Questions.Last()).AnswerChanged += HandleShowKoerperschaftAnswerChanged;
            
            // Show Gemeinden question
            Children.Add(new CheckedQuestion(false) { ID = "ShowGemeinden", IsEnabled = false, Query = "Haushalte der Gemeinden" });
            ((CheckedQuestion)this.Questions.Last()).AnswerChanged += HandleShowKoerperschaftAnswerChanged;

            // Show Sozialversicherungstraeger question
            Children.Add(new CheckedQuestion(false) { ID = "ShowSozialversicherungstraeger", IsEnabled = false, Query = "Haushalte der Sozialversicherungsträger" });
            ((CheckedQuestion)this.Questions.Last()).AnswerChanged += HandleShowKoerperschaftAnswerChanged;

            // Erläuterung question
            Children.Add(new TextQuestionTextTop
            {
                ID = "Erlaeuterung",
                IsEnabled = false,
                IsMandatory = true,  // Pflichtfeld
                MaxLength = 50000,
                Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.LangfristigeFinanzielleAuswirkungenErlaeuterung,
                Rows = 8
            });

            // Berechnungsart
            Children.Add(new YesNoQuestion(true)
                                  {
                                        ID = "Berechnungsart", 
                                        IsEnabled = false,  
                                        NoButtonText = "selbst berechnen", 
                                        Query = "", 
                                        YesButtonText = "durch das Tool berechnen"
                                  });


            // Multiplikatoren question - the possible answers are already initialized (see InitializeMultiplikatoren method)
            Children.Add(new TextSingularSelectionQuestion
            {
                ID = "Multiplikatoren",
                PossibleAnswers = new ObservableCollection<string>(
                                            from item
                                                in this.Multiplikatoren
                                            select item.Institut),
                Query = "Multiplikatoren",
                HelpText = Lanvarex.Wfa.Modules.Finanzen.Properties.Hilfe.Multiplikatorauswahl
            });
            // The default is set before AnswerChanged is subscribed. Otherwise this would run
            // CalculateVerschuldung while Verschuldungsmodell is still null. The first list entry,
            // "IMF 10/10", becomes the default.
            this.Questions.Last().SetAnswer(this.Multiplikatoren.First().Institut);
            ((TextSingularSelectionQuestion)this.Questions.Last()).AnswerChanged += HandleMultiplikatorenAnswerChanged;

            // "Erläuterung der eigenen Berechnung" question
            Children.Add(new TextQuestionTextTop
            {
                ID = "ErläuterungBerechnung",     
                MaxLength = 50000,  
                Query = "Erläuterung der eigenen Berechnung",
                Rows = 8
            });

            // Anmerkungen question
            Children.Add(new TextQuestionTextTop
                             {
                             ID="Anmerkungen",
                             IsEnabled = false,      
                             MaxLength = 50000,
                             Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.Anmerkung,
                             Rows = 8
                         });


            // instantiate Verschuldungsmodell here (it is used in the UI bindings for SchuldenInEuro and SchuldenInProzent)
            this.Verschuldungsmodell = new Verschuldungsmodell(LaufendesFinanzjahr, Jahre, Multiplikatoren);

            // disable this element (and therefore all its children) per default
            IsEnabled = false;
        }

        /******************************\
         * EVENT HANDLERS / OVERRIDES *
        \******************************/
        
        private void FuenftesJahrIstRepresentativQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // set property
            FuenftesJahrIstRepraesentativ = fuenftesJahrIstRepresentativQuestion.Answer;

            // set availability of an external game changer question
            SetExterneFaktorenAvailability();
            
            // trigger calculation
            CalculateVerschuldung();
        }
        
        /// <summary>
        /// Keeps the row event subscriptions in step with the collection: added rows are hooked to
        /// both total events and PropertyChanged, and removed rows are unhooked from the two total
        /// events.
        /// </summary>
        void HandleJahreCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (var newItem in e.NewItems)
                {
                    // Items of any other type are skipped by the as cast and null check.
                    var jahr = newItem as LangfristigeFinanzielleAuswirkungenJahr;
                    if (jahr != null)
                    {
                        jahr.GesamtAuszahlungenChanged += HandleJahrGesamtEinUndAuszahlungenChanged;
                        jahr.GesamtEinzahlungenChanged += HandleJahrGesamtEinUndAuszahlungenChanged;
                        jahr.PropertyChanged += HandleJahrPropertyChanged;
                    }
                }
            }
            // Checked separately from NewItems, so a Replace action both hooks the new rows and
            // unhooks the old ones.
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var oldItem in e.OldItems)
                {
                    var jahr = oldItem as LangfristigeFinanzielleAuswirkungenJahr;
                    if (jahr != null)
                    {
                        jahr.GesamtAuszahlungenChanged -= HandleJahrGesamtEinUndAuszahlungenChanged;
                        jahr.GesamtEinzahlungenChanged -= HandleJahrGesamtEinUndAuszahlungenChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Receives both the payments-in and payments-out total events of every row, so any change
        /// to a row total reruns the debt calculation.
        /// </summary>
        private void HandleJahrGesamtEinUndAuszahlungenChanged(object sender, EventArgs e)
        {
            CalculateVerschuldung();
        }

        /// <summary>
        /// Re-raises a row's property change under the same property name on this element, so
        /// listeners on this element hear about row edits.
        /// </summary>
        private void HandleJahrPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// A different multiplier name changes the factors used by Verschuldungsmodell, so the
        /// result is recalculated.
        /// </summary>
        private void HandleMultiplikatorenAnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            CalculateVerschuldung();
        }

        /// <summary>
        /// Shared by all four household checkboxes. Each row first rebuilds its totals so the grid
        /// labels follow the selection, and then the debt is recalculated with the new totals.
        /// </summary>
        void HandleShowKoerperschaftAnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // update the labels in the GesamtZahlungen object so that we see proper labels in the data grid
            foreach (var jahr in Jahre)
            {
                jahr.UpdateGesamtZahlungen();
            }
            // trigger calculation
            CalculateVerschuldung();
        }

        /// <summary>
        /// Maps the three answer states (true, false, null) to HasExterneFaktoren and then
        /// reapplies availability. Both availability methods run in every branch because each
        /// depends on HasExterneFaktoren.
        /// </summary>
        private void HasExterneFaktorenQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Answer")
            {
                if (hasExterneFaktorenQuestion.Answer == true)
                {
                    this.HasExterneFaktoren = true;
                    this.SetFinanzierungshaushalteAvailability();
                    this.SetVerschuldungAvailability();
                }
                else if (hasExterneFaktorenQuestion.Answer == false)
                {
                    this.HasExterneFaktoren = false;
                    this.SetFinanzierungshaushalteAvailability();
                    this.SetVerschuldungAvailability();
                }
                else
                {
                    this.HasExterneFaktoren = null;
                    this.SetFinanzierungshaushalteAvailability();
                    this.SetVerschuldungAvailability();
                }
            }
        }

        /// <summary>
        /// Returns false for SchuldenInEuro and SchuldenInProzent, so these computed results are
        /// excluded, and otherwise defers to the base decision.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // The non-short-circuit & means the base method is called for every name, including
            // the two excluded ones.
            return  propertyName != GetPropertyName(() => SchuldenInEuro) &
                    propertyName != GetPropertyName(() => SchuldenInProzent) &
                    base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /******************\
         * USER FUNCTIONS *
        \******************/

        //calculation of Verschuldung
        internal void CalculateVerschuldung()
        {
            // the user selected this anwswer, but it has to be converted to the proper factors
            var selectedMultiplikator = ((TextSingularSelectionQuestion)Questions.Single(q => q.ID == "Multiplikatoren")).Answer;

            // Local outputs that shadow the fields of the same names. They are written back
            // through the properties so that change events fire only when a value actually
            // differs.
            decimal schuldenInProzent, schuldenInEuro;
            // The selected multiplier name is passed as text for the model to resolve. A null
            // fifth-year answer is passed as false because of the == true comparison.
            Verschuldungsmodell.Calculate(
                selectedMultiplikator, 
                FuenftesJahrIstRepraesentativ == true, 
                out schuldenInProzent, 
                out schuldenInEuro);

            SchuldenInEuro = schuldenInEuro;
            // The model returns a fraction that is scaled to percentage points here; for example,
            // 0.035 becomes 3.5.
            SchuldenInProzent = schuldenInProzent * 100;
        }

        //Initialisierung Multiplikatoren
        /// <summary>
        /// Initializes the members of the Multiplikatoren member in this class.
        /// </summary>
        private List<Multiplikator> InitializeMultiplikatoren()
        {
            // Entry order matters: the first entry becomes the default answer of the selection
            // question, and the entry names become its choices in this order.
            Multiplikator multFirst = new Multiplikator();
            multFirst.Institut = "IMF 10/10";
            multFirst.StaatsausgabenJahr1 = 0.219655M;
            multFirst.StaatsausgabenJahr2 = 0.4647017M;
            multFirst.SteuerJahr1 = 0.219655M;
            multFirst.SteuerJahr2 = 0.4647017M;
            // Appends to the existing list, so calling this again would add duplicate names to the
            // choices.
            Multiplikatoren.Add(multFirst);

            // The second entry has all four factors set to zero.
            Multiplikator multLast = new Multiplikator();
            multLast.Institut = "Kein Multiplikator";
            multLast.StaatsausgabenJahr1 = 0M;
            multLast.StaatsausgabenJahr2 = 0M;
            multLast.SteuerJahr1 = 0M;
            multLast.SteuerJahr2 = 0M;
            Multiplikatoren.Add(multLast);

            return Multiplikatoren;
        }

        // availability of a child element determines if the element appears in the UI or not
        public void SetExterneFaktorenAvailability()
        {
            // While the whole element is disabled, nothing is changed, including the two dependent
            // availability methods called at the end.
            if (!IsEnabled)
            {
                return;
            }

            // The branches follow the tri-state answer. False enables the external-factors
            // question and disables Anmerkungen. True disables the external-factors question and
            // enables Anmerkungen. Null disables the external-factors question and leaves
            // Anmerkungen unchanged.
            if (FuenftesJahrIstRepraesentativ == false)
            {
                this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled = true;
                this.Children.Single(q => q.ID == "Anmerkungen").IsEnabled = false;
            }
            else
            {
                this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled = false;

                if (FuenftesJahrIstRepraesentativ == true)
                {
                    this.Children.Single(q => q.ID == "Anmerkungen").IsEnabled = true;
                }
            }
            // Both follow-up methods test whether the external-factors question is enabled, so
            // they must run after the state above has been set.
            SetFinanzierungshaushalteAvailability();
            SetVerschuldungAvailability();
        }

        public void SetFinanzierungshaushalteAvailability()
        {
            // if external factors apply: hide subitems and disable "Anmerkung"-question
            if (HasExterneFaktoren == true && this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled)
            {
                // External factors apply: hide the household block, disable Anmerkungen and
                // disable all four household checkboxes. Their answers are kept.
                this.ShowLFinAChildren = false;
                this.Questions.Single(q => q.ID == "Anmerkungen").IsEnabled = false;

                this.Questions.Single(q => q.ID == "ShowBund").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowLaender").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowGemeinden").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").IsEnabled = false;
            }
            else if (HasExterneFaktoren == false && this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled)
            {
                // No external factors: show the household block and enable Anmerkungen and the
                // checkboxes, which makes the household check in CheckConsistency active.
                this.ShowLFinAChildren = true;
                this.Questions.Single(q => q.ID == "Anmerkungen").IsEnabled = true;

                this.Questions.Single(q => q.ID == "ShowBund").IsEnabled = true;
                this.Questions.Single(q => q.ID == "ShowLaender").IsEnabled = true;
                this.Questions.Single(q => q.ID == "ShowGemeinden").IsEnabled = true;
                this.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").IsEnabled = true;
            }
            else
            {
                // Unanswered or question disabled: hide the block and disable the checkboxes, but
                // leave Anmerkungen as SetExterneFaktorenAvailability set it.
                this.ShowLFinAChildren = false;

                this.Questions.Single(q => q.ID == "ShowBund").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowLaender").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowGemeinden").IsEnabled = false;
                this.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").IsEnabled = false;
            }
        }

        public void SetVerschuldungAvailability()
        {

            // verschuldung and Erläuterung should be visible only if question #4 is answered with "yes"
            if (this.FuenftesJahrIstRepraesentativ == true)
            {
                // A representative fifth year shows the debt section and the calculation mode, and
                // removes the mandatory explanation.
                this.ShowVerschuldung = true;
                this.Questions.Single(q => q.ID == "Berechnungsart").IsEnabled = true;
                this.Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = false;
            }
            else if (this.FuenftesJahrIstRepraesentativ == false)
            {
                // Fifth year not representative and external factors apply: the debt section is
                // hidden, but the explanation becomes mandatory through CheckConsistency.
                if (this.HasExterneFaktoren == true && this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled)
                {
                    this.ShowVerschuldung = false;
                    this.Questions.Single(q => q.ID == "Berechnungsart").IsEnabled = false;
                    this.Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = true;
                }
                else if (this.HasExterneFaktoren == false && this.Children.Single(q => q.ID == "ExterneFaktorenQuestion").IsEnabled)
                {
                    // No external factors: the debt section and the explanation are both
                    // available.
                    this.ShowVerschuldung = true;
                    this.Questions.Single(q => q.ID == "Berechnungsart").IsEnabled = true;
                    this.Questions.Single(q => q.ID == "Erlaeuterung").IsEnabled = true;
                }
                else
                {
                    // In this branch and the final one, Erlaeuterung keeps whatever state it had
                    // before.
                    ShowVerschuldung = false;
                    this.Questions.Single(q => q.ID == "Berechnungsart").IsEnabled = false;
                }
            }
            else
            {
                ShowVerschuldung = false;
                this.Questions.Single(q => q.ID == "Berechnungsart").IsEnabled = false;
            }
        }

        /// <summary>
        /// Pass false when the BedeckungErlaeuterungen calculations are already up to date, to skip
        /// recalculating them.
        /// </summary>
        public void UpdateFinanzierungshaushalte(bool recalculateBedeckung = true)
        {
            BedeckungErlaeuterungen Bedeckung = FinanzenModel.BedeckungErlaeuterungen;

            if (recalculateBedeckung)
            {
                Bedeckung.UpdateCalculations();
            }

            for (int i = 0; i < 5; i++)
            {
                // For each of the first five rows, a household's value is its ongoing amount plus
                // its project amount, divided by one million. For example, 2,500,000 + 500,000
                // gives 3. Each household name must match exactly one entry in both lists, and
                // each list needs at least five years.
                Jahre[i].BundEinzahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(k => k.Koerperschaft == "Bund").Jahre[i].Einzahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(k => k.Koerperschaft == "Bund").Jahre[i].Einzahlungen) / 1000000;
                Jahre[i].BundAuszahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(k => k.Koerperschaft == "Bund").Jahre[i].Auszahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(k => k.Koerperschaft == "Bund").Jahre[i].Auszahlungen) / 1000000;
            }
            for (int i = 0; i < 5; i++)
            {
                Jahre[i].LaenderEinzahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(k => k.Koerperschaft == "Länder").Jahre[i].Einzahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(k => k.Koerperschaft == "Länder").Jahre[i].Einzahlungen) / 1000000;
                Jahre[i].LaenderAuszahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(k => k.Koerperschaft == "Länder").Jahre[i].Auszahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(k => k.Koerperschaft == "Länder").Jahre[i].Auszahlungen) / 1000000;
            }
            for (int i = 0; i < 5; i++)
            {
                Jahre[i].GemeindenEinzahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(b => b.Koerperschaft == "Gemeinden").Jahre[i].Einzahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(b => b.Koerperschaft == "Gemeinden").Jahre[i].Einzahlungen) / 1000000;
                Jahre[i].GemeindenAuszahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(b => b.Koerperschaft == "Gemeinden").Jahre[i].Auszahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(b => b.Koerperschaft == "Gemeinden").Jahre[i].Auszahlungen) / 1000000;
            }
            for (int i = 0; i < 5; i++)
            {
                Jahre[i].SozialversicherungstraegerEinzahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(b => b.Koerperschaft == "Sozialversicherungsträger").Jahre[i].Einzahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(b => b.Koerperschaft == "Sozialversicherungsträger").Jahre[i].Einzahlungen) / 1000000;
                Jahre[i].SozialversicherungstraegerAuszahlungen = (Bedeckung.FinanzierungshaushalteLaufendeAuswirkungen.Single(b => b.Koerperschaft == "Sozialversicherungsträger").Jahre[i].Auszahlungen + Bedeckung.FinanzierungshaushalteProjekt.Single(b => b.Koerperschaft == "Sozialversicherungsträger").Jahre[i].Auszahlungen) / 1000000;
            }
        }

        #region Method Update / Loeschung






        #region UpdateLaufendesFinanzjahr (and helper methods)

        /// <summary>
        /// Sets the property, updates the debt model, and then renumbers every row from the new
        /// year. The post-increment gives row 0 the new year and each following row one more; for
        /// example, 2031 yields rows 2031 through 2061.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Logs the start of the method under this class name before any state changes.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            // we need to update
            LaufendesFinanzjahr = neuesFinanzjahr;
            // our Verschuldungsmodell
            Verschuldungsmodell.UpdateLaufendesFinanzjahr(neuesFinanzjahr);

            /* The table inside LangfristigeFinanzielleAuswirkungen needs to change based
             * on how many years we have. We have to update all years, but the Jahr parameter
             * should stay the same
             */
            Jahre.ToList().ForEach(j => j.UpdateLaufendesFinanzjahr(neuesFinanzjahr++));
        }

        #endregion


        #endregion

        /// <summary>
        /// Display name taken from the module's resources, separate from UserFriendlyName, which is
        /// set in the constructor.
        /// </summary>
        public override string Name { get { return Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.LangfristigeAuswirkungen; } }

        #region public properties

        public bool? FuenftesJahrIstRepraesentativ
        {
            get
            {
                return fuenftesJahrIstRepraesentativ;
            }
            set
            {
                if (fuenftesJahrIstRepraesentativ != value)
                {
                    fuenftesJahrIstRepraesentativ = value;
                    // The value is stored in any case; the change event is raised only while
                    // ReadyToRaiseModelPropertyChangedEvent is true.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => FuenftesJahrIstRepraesentativ);
                    }
                }
            }
        }

        public bool? HasExterneFaktoren
        {
            get
            {
                return hasExterneFaktoren;
            }
            set
            {
                if (hasExterneFaktoren != value)
                {
                    hasExterneFaktoren = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => HasExterneFaktoren);
                    }
                }
            }
        }

        /// <summary>
        /// Has a public setter. Replacing the collection would bypass the CollectionChanged
        /// subscription made in the constructor, and the Verschuldungsmodell is built from the
        /// collection that existed during construction.
        /// </summary>
        public ObservableCollection<LangfristigeFinanzielleAuswirkungenJahr> Jahre { get; set; }

        /// <summary>
        /// The setter changes only the property. Renumbering the rows and updating the model are
        /// done by UpdateLaufendesFinanzjahr.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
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

        /// <summary>
        /// The order of this list defines the choices of the selection question. The list is handed
        /// to Verschuldungsmodell at construction.
        /// </summary>
        public List<Multiplikator> Multiplikatoren { get; private set; }

        /// <summary>
        /// Unlike the model properties above, this UI flag and ShowVerschuldung raise their change
        /// events whenever the value changes, without checking
        /// ReadyToRaiseModelPropertyChangedEvent.
        /// </summary>
        public bool ShowLFinAChildren
        {
            get
            {
                return _showLFinAChildren;
            }
            set
            {
                if (_showLFinAChildren != value)
                {
                    _showLFinAChildren = value;
                    this.RaisePropertyChanged(() => ShowLFinAChildren);
                }
            }
        }

        public bool ShowVerschuldung
        {
            get
            {
                return _showVerschuldung;
            }
            set
            {
                if (_showVerschuldung != value)
                {
                    _showVerschuldung = value;
                    this.RaisePropertyChanged(() => ShowVerschuldung);
                }
            }
        }

        #endregion

        /// <summary>
        /// bildet die Quote des Schuldenstandes im letzten Jahr des
        /// Prognosezeitraums (BIP Alternativszenario abzüglich BIP Kontrafaktisches Szenario) zu
        /// dem Referenzwert aus der Kommentare VO abzüglich 5 Prozentpunkten, ggf. aufgerundet auf
        /// den vollen Euro-Betrag um Prozentpunkte
        /// </summary>
        public decimal SchuldenInEuro
        {
            get
            {
                return this.schuldenInEuro;
            }
            // Written only by CalculateVerschuldung. Its name is excluded in
            // DoRaiseModelPropertyChangedEvent, but the change event is still raised here for
            // bindings.
            set
            {
                if (this.schuldenInEuro != value)
                {
                    this.schuldenInEuro = value;
                    this.RaisePropertyChanged(() => SchuldenInEuro);
                }
            }
        }


        /// <summary>
        /// Has no backing field and is recomputed on each read. Math.Round on a decimal uses
        /// to-even rounding, so 2.5 gives 2 and 3.5 gives 4. No change event for this name is
        /// raised here.
        /// </summary>
        public decimal SchuldenInMioEuro
        {
            get
            {
                return Math.Round(SchuldenInEuro, 0);
            }
        }

        /// <summary>
        /// bildet die Quote des Schuldenstandes im letzten Jahr des
        /// Prognosezeitraums (BIP Alternativszenario abzüglich BIP Kontrafaktisches Szenario) zu
        /// dem Referenzwert aus der Kommentare VO abzüglich 5 Prozentpunkten, ggf. aufgerundet auf
        /// den vollen Euro-Betrag um Prozentpunkte
        /// </summary>
        public decimal SchuldenInProzent
        {
            get
            {
                return this.schuldenInProzent;
            }
            // Holds percentage points, already multiplied by 100 in CalculateVerschuldung. Like
            // SchuldenInEuro, it is excluded in DoRaiseModelPropertyChangedEvent.
            set
            {
                if (this.schuldenInProzent != value)
                {
                    this.schuldenInProzent = value;
                    this.RaisePropertyChanged(() => SchuldenInProzent);
                }
            }
        }
    }
}
