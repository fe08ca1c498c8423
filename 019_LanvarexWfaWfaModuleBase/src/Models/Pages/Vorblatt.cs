/*
 * Models the Vorblatt page, whose text question is editable only when some effect is marked as
 * essential and which is shown as the closing page for certain Vorhabensart values. The
 * constructor adds the text question and a Deaktiviert remark. InitializeEventHandler then
 * collects every EssentialCriterionSelectionQuestion from the data model plus the
 * SonstigeWesentlicheAuswirkungen text and hooks their AnswerChanged to
 * Wesentlichkeitsfragen_AnswerChanged. Separately, VorblattIsVisible is computed lazily from the
 * base module's Vorhabensart answer, cached, and refreshed on each change of that answer; it
 * drives Name, ShortName and whether the text is mandatory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.Interfaces.Models;
using System.Linq.Expressions;
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Pages;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Pages
{
    public class Vorblatt : Page, IVorblatt
    {
        #region Protected Fields

        /// <summary>
        /// Filled once in InitializeEventHandler; Wesentlichkeitsfragen_AnswerChanged scans it on
        /// every watched change.
        /// </summary>
        protected EssentialCriterionSelectionQuestion[] wesentlichkeitsFragen;
        /// <summary>
        /// Vorhabensart values for which the page is shown as the closing page instead; matching is
        /// exact string equality through Contains.
        /// </summary>
        private static readonly IEnumerable<string> vorhabensartenWithoutVorblatt = new[] { "Vorhaben gemäß § 58 Abs. 2 BHG 2013", "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner", 
            "EU-Verordnung", "EU-Richtlinie", "EU, sonstiges Vorhaben" };
        private TextQuestionTextTopWithRemark SonstigeAuswirkungen_Txt;
        protected TextQuestionTextTop Vorblatt_Txt;
        protected Remark Deaktiviert;
        /// <summary>
        /// Null until VorblattIsVisible is first computed with a base module present; after that
        /// the cache changes only through the setter.
        /// </summary>
        private Nullable<bool> vorblattIsVisible;
        #endregion Protected Fields

        #region Public Constructors

        public Vorblatt(WfaModuleModel model)
            : base(model)
        {
            ID = "Vorblatt";
            HierarchyLevel = 0;

            #region Vorblatt-Text-Frage

            // Starts disabled, and nothing evaluates the criteria at construction, so it stays
            // disabled until one of the watched answers changes.
            this.Vorblatt_Txt = new TextQuestionTextTop() 
            { 
                ID = "Vorblatt_Txt",
                IsEnabled= false,
                IsMandatory = true,
                Query = Resources.Vorblatt_Txt_Query,
                HelpText=Resources.Vorblatt_Txt_HelpText,
                MaxLength=50000,
                Rows=8
            };
            Children.Add(this.Vorblatt_Txt);

            #endregion Vorblatt-Text-Frage

            #region Deaktiviert

            this.Deaktiviert = new Remark()
            {
                ID = "Deaktiviert",
                Query = Resources.Deaktiviert_Query,
            };
            Children.Add(this.Deaktiviert);

            #endregion Deaktiviert

            // Runs last because it hooks events on Vorblatt_Txt, which must already exist.
            InitializeEventHandler(model);
        }
        #endregion Public Constructors

        public override string Name
        {
            get
            {
                // Example: with Vorhabensart "EU-Richtlinie", VorblattIsVisible is false and the
                // page takes its name from Resources.Abschluss.
                return VorblattIsVisible
                    ? Resources.Vorblatt_Name
                    : Resources.Abschluss;
            }
        }
        public bool TextQuestion_IsEnabled
        {
            get
            {
                return Vorblatt_Txt.IsEnabled;
            }
        }
        public virtual string TextQuestion_Answer
        {
            get
            {
                return Vorblatt_Txt.Answer;
            }
        }

        public bool VorblattIsVisible
        {
            get
            {
                if (!vorblattIsVisible.HasValue)
                {
                    // Without a base module the page counts as visible and nothing is cached, so
                    // the check runs again on the next read.
                    if (Model.BaseModule == null) return true;
                    var vorhabensart = Model.BaseModule.Data.GetQuestion("Vorhabensart") as Question<string>;
                    // Assigning through the setter both caches the value and applies its side
                    // effects; the subscription below is made only on this first computation,
                    // since the cache is set afterwards.
                    VorblattIsVisible = !vorhabensartenWithoutVorblatt.Contains(vorhabensart.Answer);
                    vorhabensart.AnswerChanged += Vorhabensart_Changed;
                }
                return vorblattIsVisible.Value;
            }
            set
            {
                if (vorblattIsVisible != value)
                {
                    vorblattIsVisible = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => VorblattIsVisible);
                        RaisePropertyChanged(() => Name);
                    }
                    // Single requires exactly one child question with ID Vorblatt_Txt; the text is
                    // mandatory exactly while the page is visible.
                    Questions.Single(q=>q.ID == "Vorblatt_Txt").IsMandatory = value;

                    // When hidden, the text is marked consistent so an empty answer no longer
                    // counts against the page.
                    if(!value) Questions.Single(q=>q.ID == "Vorblatt_Txt").IsConsistent=true;
                    // Refreshed after the flag changes so ShortName picks up the new Name.
                    this.ShortName = this.Name;
                }
            }
        }
        public virtual void Wesentlichkeitsfragen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // The text is enabled when the SonstigeWesentlicheAuswirkungen text is non-empty, or
            // else when any criterion question whose parent is enabled has AnswerIndex 2;
            // Deaktiviert is shown exactly when the text is disabled. sender and e are not read,
            // so the result depends only on the current answers.
            bool sonstigeWirkungen = false;
            if (SonstigeAuswirkungen_Txt != null) sonstigeWirkungen = !string.IsNullOrEmpty(SonstigeAuswirkungen_Txt.Answer);
            if (!sonstigeWirkungen)
                sonstigeWirkungen = wesentlichkeitsFragen.Any(q => q.Parent.IsEnabled && q.AnswerIndex == 2);
            Vorblatt_Txt.IsEnabled = sonstigeWirkungen;
            Deaktiviert.IsVisible = !sonstigeWirkungen;
        }
        protected virtual void InitializeEventHandler(WfaModuleModel model)
        {
            // Forwards the question's IsEnabled and answer changes as changes of this page's
            // TextQuestion_IsEnabled and TextQuestion_Answer.
            Vorblatt_Txt.PropertyChanged +=
                (s, e) =>
                {
                    if (e.PropertyName == "IsEnabled") RaisePropertyChanged(() => TextQuestion_IsEnabled);
                };
            Vorblatt_Txt.AnswerChanged +=
                (s, e) => RaisePropertyChanged(() => TextQuestion_Answer);
            SonstigeWesentlicheAuswirkungen sonstigeAuswirkungen = null;
            // If model.Data is a Page its SubPages are searched, otherwise its
            // ChildIParentElements; in both cases only direct children are checked for criterion
            // questions, and the first SonstigeWesentlicheAuswirkungen found is used.
            var dataPage = model.Data as Page;
            if (dataPage != null)
            {
                wesentlichkeitsFragen = dataPage.SubPages.SelectMany(p => p.Children.OfType<EssentialCriterionSelectionQuestion>()).ToArray();
                sonstigeAuswirkungen = dataPage.SubPages.OfType<SonstigeWesentlicheAuswirkungen>().FirstOrDefault();
            }
            else
            {
                wesentlichkeitsFragen = model.Data.ChildIParentElements.SelectMany(p => p.Children.OfType<EssentialCriterionSelectionQuestion>()).ToArray();
                sonstigeAuswirkungen = model.Data.ChildIParentElements.OfType<SonstigeWesentlicheAuswirkungen>().FirstOrDefault();
            }
            foreach (var frage in wesentlichkeitsFragen) frage.AnswerChanged += Wesentlichkeitsfragen_AnswerChanged;
            // Without such a page only the criterion questions decide whether the text is enabled.
            if (sonstigeAuswirkungen != null)
            {
                SonstigeAuswirkungen_Txt = sonstigeAuswirkungen.SonstigeAuswirkungen_Txt;
                SonstigeAuswirkungen_Txt.AnswerChanged += Wesentlichkeitsfragen_AnswerChanged;
            }
        }
        private void Vorhabensart_Changed(object sender, PropertyChangedEventArgs e)
        {
            var question = (Question<string>)sender;
            var answer = question.Answer; 
            // Re-evaluated on each Vorhabensart change; the setter does nothing when the result is
            // unchanged.
            VorblattIsVisible = !vorhabensartenWithoutVorblatt.Contains(answer);
        }
    }
}
