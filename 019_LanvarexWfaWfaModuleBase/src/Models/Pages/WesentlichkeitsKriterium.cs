/*
 * Models one materiality criterion as a parent element with two children: a selection question at
 * index 0, whose answer is one of three fixed texts, and a comment text question at index 1. When
 * the selection's answer changes, the handler wired in the constructor enables the comment only
 * for the "no material effects" choice. It also updates two flags and raises
 * EssentialCriterionChangedEvent once for each flag that flipped. The read-only Is… properties and
 * EntscheidungText get their values from these children, so the code depends on that child order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Events;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Pages
{
    public class WesentlichkeitsKriterium : ParentElement
    {

        public event EssentialCriterionChangedEventHandler EssentialCriterionChangedEvent;
        public delegate void EssentialCriterionChangedEventHandler(object sender, EssentialCriterionChangedEventArgs e);

        /// <summary>
        /// Each value maps to a display text in OptionTypeText, and answers are compared against
        /// those texts, not against enum values.
        /// </summary>
        public enum EnumOptionType
        {
            NichtBetroffen,
            KeineWesentlichenAuswirkungen,
            WesentlicheAuswirkungen
        }

        /// <summary>
        /// Filled once in the static constructor. The selection options, the Is… checks and the
        /// change handler all match answers against these values with exact, case-sensitive string
        /// equality.
        /// </summary>
        public static Dictionary<EnumOptionType, string> OptionTypeText;

        public IList<int> BaseQuestions { get; set; }

        /// <summary>
        /// Returns the answer of the selection child at index 0, or null while there are no
        /// children. The cast expects that child to be an EssentialCriterionSelectionQuestion.
        /// </summary>
        public string Entscheidung
        {
            get 
            {
                if (Children == null || Children.Count <= 0)
                {
                    return null;
                }
                return ((EssentialCriterionSelectionQuestion)Children[0]).Answer;
            }
        }

        public bool IsWesentlich
        {
            get
            {
                // A null Entscheidung short-circuits before the dictionary lookup, so an
                // unanswered criterion yields false.
                if (Entscheidung != null && Entscheidung.Equals(OptionTypeText[EnumOptionType.WesentlicheAuswirkungen]))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsKeineWesentlichenAuswirkungen
        {
            get
            {
                if (Entscheidung != null && Entscheidung.Equals(OptionTypeText[EnumOptionType.KeineWesentlichenAuswirkungen]))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsNichtBetroffen
        {
            get
            {
                if (Entscheidung != null && Entscheidung.Equals(OptionTypeText[EnumOptionType.NichtBetroffen]))
                {
                    return true;
                }
                return false;
            }
        }

        bool wesentlicheAuswirkungenExists = false;
        /// <summary>
        /// PropertyChanged is raised only on a real change, and only once the inherited
        /// ReadyToRaiseModelPropertyChangedEvent flag is set; assigning the current value does
        /// nothing.
        /// </summary>
        public bool WesentlicheAuswirkungenExists { 
            get { return wesentlicheAuswirkungenExists; } 
            set 
            {
                if (wesentlicheAuswirkungenExists == value)
                {
                    return;
                }
                wesentlicheAuswirkungenExists = value;
                if (ReadyToRaiseModelPropertyChangedEvent)
                {
                    RaisePropertyChanged(() => WesentlicheAuswirkungenExists);
                    
                }
            }
        }

        
        /// <summary>
        /// Counterpart flag for the not-affected choice. It has no property and sends no
        /// notification; the handler uses it only to detect entering or leaving that choice.
        /// </summary>
        bool nichtBetroffenAuswirkungenExist = false;

        /// <summary>
        /// Returns the comment with surrounding whitespace removed; an unset comment yields an
        /// empty string rather than null.
        /// </summary>
        public string EntscheidungText
        {
            get
            {
                if (EntscheidungTextQu.Value == null)
                {
                    return "";
                }
                return EntscheidungTextQu.Value.Trim();
            }
        }

        TextQuestionTextTop EntscheidungTextQu;

        /// <summary>
        /// Child order matters: the selection question must be added first and the comment second,
        /// because Entscheidung and the handler address them as Children[0] and Children[1]. The
        /// criterion itself starts disabled at hierarchy level 0.
        /// </summary>
        public WesentlichkeitsKriterium(string id, string name, string query, string helptext, Func<ObservableCollection<string>> optionsRemark)
        {
            ID = id;
            Name = name;
            HierarchyLevel = 0;
            IsEnabled = false;
            UserFriendlyName = Name;

            BaseQuestions = new List<int>();

            var Entscheidung = new EssentialCriterionSelectionQuestionXamlOption(GetAuswirkungenText, optionsRemark)
            {
                ID = ID + "Entscheidung",
                Query = query,
                HelpText = helptext,
                Calculation = false,
                ReadyToRaiseModelPropertyChangedEvent = true,
                Remark = String.Empty
            };

            // Subscribed before the child is added, so every later answer change updates the
            // comment's enabled state and the flags.
            Entscheidung.PropertyChanged += Auswirkungen_PropertyChanged;
            Entscheidung.CalculationClicked += CalculationClicked;


            Children.Add(Entscheidung);

            // The comment starts disabled and becomes enabled only when "keine wesentlichen
            // Auswirkungen" is chosen.
            EntscheidungTextQu = new TextQuestionTextTop()
            {
                ID = ID + "EntscheidungText", 
                IsEnabled = false, 
                Query = "Kommentar", 
                MaxLength = 50000,
                Rows = 8, 
                ReadyToRaiseModelPropertyChangedEvent = true
            };
            Children.Add(EntscheidungTextQu);
        }

        static WesentlichkeitsKriterium()
        {
            OptionTypeText = new Dictionary<EnumOptionType, string>();
            OptionTypeText.Add(EnumOptionType.NichtBetroffen, "nicht betroffen");
            OptionTypeText.Add(EnumOptionType.KeineWesentlichenAuswirkungen, "keine wesentlichen Auswirkungen");
            OptionTypeText.Add(EnumOptionType.WesentlicheAuswirkungen, "wesentliche Auswirkungen");
        }

        /// <summary>
        /// Other sender types and empty answers are ignored, so clearing the answer leaves both
        /// flags as they were. Example: switching from "nicht betroffen" to "wesentliche
        /// Auswirkungen" sets WesentlicheAuswirkungenExists to true and raises
        /// (WesentlicheAuswirkungen, true), then clears the not-affected flag and raises
        /// (NichtBetroffen, false). Switching from "nicht betroffen" to "keine wesentlichen
        /// Auswirkungen" raises only the NichtBetroffen event.
        /// </summary>
        public void Auswirkungen_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            EssentialCriterionSelectionQuestion question = sender as EssentialCriterionSelectionQuestion;
            if (question != null && !string.IsNullOrEmpty(question.Answer))
            {
                bool wesentlicheAuswirkungenExists_Old = WesentlicheAuswirkungenExists;
                bool nichtBetroffenAuswirkungenExist_Old = nichtBetroffenAuswirkungenExist;
                {
                    // Re-evaluated on every change, so choosing another option disables the
                    // comment again; this handler does not clear the comment's text.
                    Children[1].IsEnabled = question.Answer.Equals(OptionTypeText[EnumOptionType.KeineWesentlichenAuswirkungen]);
                    WesentlicheAuswirkungenExists = question.Answer.Equals(OptionTypeText[EnumOptionType.WesentlicheAuswirkungen]);


                    if (wesentlicheAuswirkungenExists_Old != WesentlicheAuswirkungenExists)
                    {
                        OnAuswirkungenExistsChanged(new EssentialCriterionChangedEventArgs(ID, EnumOptionType.WesentlicheAuswirkungen, WesentlicheAuswirkungenExists));
                    }

                    nichtBetroffenAuswirkungenExist = question.Answer.Equals(OptionTypeText[EnumOptionType.NichtBetroffen]);

                    if (nichtBetroffenAuswirkungenExist_Old != nichtBetroffenAuswirkungenExist)
                    {
                        OnAuswirkungenExistsChanged(new EssentialCriterionChangedEventArgs(ID, EnumOptionType.NichtBetroffen, nichtBetroffenAuswirkungenExist));
                    }
                }
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave it null.
        /// </summary>
        protected virtual void OnAuswirkungenExistsChanged(EssentialCriterionChangedEventArgs e)
        {
            var handler = EssentialCriterionChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void CalculationClicked(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Builds a new collection from the dictionary's texts on each call. The constructor passes
        /// this method to the selection question as its options source.
        /// </summary>
        protected ObservableCollection<string> GetAuswirkungenText()
        {
            List<string> options = new List<string>();
            foreach (EnumOptionType optionType in OptionTypeText.Keys)
            {
                options.Add(OptionTypeText[optionType]);
            }
            return new ObservableCollection<string>(options);
        }
    }
}
