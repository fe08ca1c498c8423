/*
 * Builds the investment section of a questionnaire as a parent element whose six children sit in a
 * fixed order: a yes/no/unknown decision, a public/private type selection, then for each type a
 * text question followed by an extent table. A yes enables the selection, and checking a type
 * enables its text and table pair. A no or missing answer hands everything from index 2 onward to
 * ModelHelper.SetChildrenEnabled. The handlers and the relevance properties all address children
 * by position, so the constructor's insertion order is a contract they share.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
	public class Investitionen : ParentElement
	{
		#region properties

        public override string Name
        {
            get
            {
				return Resources.Investitionen;
            }
        }

        /// <summary>
        /// These are the same instances added as children at index 3 and 5, exposed so callers can
        /// reach the tables without indexing.
        /// </summary>
        public AusmassBereicheJahreTable AusmassOeffentlich { get; set; }
        public AusmassBereicheJahreTable AusmassPrivat { get; set; }
        /// <summary>
        /// True only when three things hold: the section is enabled, the selection at index 1 is
        /// enabled (the decision was yes), and its first answer carries the public option text and
        /// is checked. Any failing step yields false.
        /// </summary>
        public bool IsOeffentlichRelevant 
        {
            get
            {
                bool isOeffentlichRelevant = false;
                if (this.IsEnabled && Children.Count > 1 && Children[1].IsEnabled)
                {
                    // Position 0 is the public option because GetArtAuswahl adds it first; the
                    // ChoiceText check below keeps a reordered list from being read as public.
                    ListSelectItem investitionenArtOeffentlich = ((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1]).PossibleAnswers[0];
                    if (investitionenArtOeffentlich != null 
                        && investitionenArtOeffentlich.ChoiceText.Equals(Resources.InvestitionenArtOptionOeffentlich)
                        && investitionenArtOeffentlich.IsSelected) isOeffentlichRelevant = true;
                }
                return isOeffentlichRelevant;
            }
        }
        /// <summary>
        /// Same chain as IsOeffentlichRelevant, applied to the second answer and the private option
        /// text.
        /// </summary>
        public bool IsPrivatRelevant
        {
            get
            {
                bool isPrivatRelevant = false;
                if (this.IsEnabled && Children.Count > 1 && Children[1].IsEnabled)
                {
                    ListSelectItem investitionenArtPrivat = ((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1]).PossibleAnswers[1];
                    if (investitionenArtPrivat != null 
                        && investitionenArtPrivat.ChoiceText.Equals(Resources.InvestitionenArtOptionPrivat)
                        && investitionenArtPrivat.IsSelected)
                        isPrivatRelevant = true;
                }
                return isPrivatRelevant;
            }
        }
        #endregion

		#region constructor

		/// <summary>
		/// basisJahr goes only to the two extent tables. The section and every child except the
		/// decision start disabled, so answers must switch the rest on.
		/// </summary>
		public Investitionen(short basisJahr)
		{
			ID = "INV";
			IsEnabled = false;
			HierarchyLevel = 1;
			UserFriendlyName = Name;
			
			// ja/nein/unbekannt Auswahl
			YesNoUnknownQuestionMaximumWidth investitionenEntscheidung = new YesNoUnknownQuestionMaximumWidth
			{
				ID = "INV_Entscheidung",
				Query = Resources.InvestitionenEntscheidung,
				HelpText = Resources.InvestitionenEntscheidungInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
				IsMandatory = true,
			};
			// Any property change on the decision reruns the enablement logic, not only a change
			// of Answer.
			investitionenEntscheidung.PropertyChanged += InvestitionenEntscheidung_PropertyChanged;
			this.Children.Add(investitionenEntscheidung);
			
			// Art der Investitionen
			WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop investitionenArt = new WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop(this.GetArtAuswahl)
			{
				ID = "INV_Art",
				IsEnabled = false,
				Query = Resources.InvestitionenArtText,
				Remark = string.Empty,
				ReadyToRaiseModelPropertyChangedEvent = true,
			};
			// Must stay at index 1, because both handlers and both relevance properties cast
			// Children[1] to this type.
			this.Children.Add(investitionenArt);
			
			// Investitionen Oeffentlich - Text
			WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark investitionenOeffentlichText = new WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark()
			{
				ID = "INV_OeffentlichText",
				IsEnabled = false,
				MaxLength = 50000,
				Rows = 8,
				Query = Resources.InvestitionenOeffentlichText,
				Remark = Resources.InvestitionenOeffentlichRemark,
				HelpText = Resources.InvestitionenOeffentlichTextInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
			};

			this.Children.Add(investitionenOeffentlichText);
			
			// Investitionen Oeffentlich - Ausmaß
			AusmassOeffentlich = new AusmassBereicheJahreTable(basisJahr, Resources.InvestitionenOeffentlichAusmassTabelleName)
			{
				ID = "INV_OeffentlichAusmass",
				Query = string.Empty,
				IsEnabled = false,
			};

			this.Children.Add(AusmassOeffentlich);
			
			// Investitionen Privat - Text
			WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark investitionenPrivatText = new WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark()
			{
				ID = "INV_PrivatText",
				IsEnabled = false,
				MaxLength = 50000,
				Rows = 8,
				Query = Resources.InvestitionenPrivatText,
				Remark = Resources.InvestitionenPrivatRemark,
				HelpText = Resources.InvestitionenPrivatTextInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
			};
			
			this.Children.Add(investitionenPrivatText);
			
			// Investitionen Privat - Ausmaß
			AusmassPrivat = new AusmassBereicheJahreTable(basisJahr, Resources.InvestitionenPrivatAusmassTabelleName)
			{
				ID = "INV_PrivatAusmass",
				Query = string.Empty,
				IsEnabled = false,
			};

			this.Children.Add(AusmassPrivat);
		}

		#endregion

		#region event handler

		/// <summary>
		/// Worked example: Answer true enables the selection, then replays both options. If only
		/// private is checked, indexes 4 and 5 end up enabled and 2 and 3 disabled. Answer false or
		/// null disables the selection instead.
		/// </summary>
		private void InvestitionenEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			YesNoUnknownQuestion question = sender as YesNoUnknownQuestion;
			if (question != null && Children.Count > 1)
            {
				// HasValue guards Value, so an unanswered decision counts the same as no.
				Children[1].IsEnabled = ((Question<bool?>)question).Answer.HasValue && ((Question<bool?>)question).Answer.Value;

				if (Children[1].IsEnabled == false)
				{
					ModelHelper.SetChildrenEnabled(question, this.Children, 2);
				}
			    else
			    {
			        // Replaying the current checkbox states restores the detail children after a
			        // no-then-yes sequence, since otherwise they change only when an option is
			        // toggled.
			        Art_ListSelectItemChangedEvent(((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop) Children[1])
                        .PossibleAnswers[0], null);
                    Art_ListSelectItemChangedEvent(((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1])
                        .PossibleAnswers[1], null);
			    }
            }
		}

        /// <summary>
        /// Raised by each option item, and also called directly with null EventArgs by the decision
        /// handler; only sender is read. The option is recognised by its ChoiceText, and text
        /// matching neither option changes nothing.
        /// </summary>
        private void Art_ListSelectItemChangedEvent(object sender, EventArgs e)
        {
            ListSelectItem item = sender as ListSelectItem;
            if (item != null && item.ChoiceText.Equals(Resources.InvestitionenArtOptionOeffentlich))
            {
                if (Children.Count > 2)
                {
                    // A type's text question and extent table are switched together, following
                    // whether that option is checked.
                    Children[2].IsEnabled = item.IsSelected;
                    Children[3].IsEnabled = item.IsSelected;
                }
                    
            } else if (item != null && item.ChoiceText.Equals(Resources.InvestitionenArtOptionPrivat))
            {
                if (Children.Count > 4)
                {
                    Children[4].IsEnabled = item.IsSelected;
                    Children[5].IsEnabled = item.IsSelected;
                }
            }
        }
        #endregion

		#region protected methods

        /// <summary>
        /// Passed as a delegate to the selection question's constructor. Each call builds new items
        /// with Art_ListSelectItemChangedEvent attached, so option changes flow back into this
        /// section.
        /// </summary>
        protected ObservableCollection<ListSelectItem> GetArtAuswahl()
        {
            ObservableCollection<ListSelectItem> artAuswahl = new ObservableCollection<ListSelectItem>();

            ListSelectItem artOeffentlich = new ListSelectItem(Resources.InvestitionenArtOptionOeffentlich);
            artOeffentlich.ListSelectItemChangedEvent += Art_ListSelectItemChangedEvent;
            artAuswahl.Add(artOeffentlich);

            ListSelectItem artPrivat = new ListSelectItem(Resources.InvestitionenArtOptionPrivat);
            artPrivat.ListSelectItemChangedEvent += Art_ListSelectItemChangedEvent;
            artAuswahl.Add(artPrivat);

            return artAuswahl;
        }

		#endregion
	}
}
