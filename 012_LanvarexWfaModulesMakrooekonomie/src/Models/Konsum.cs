/*
 * Builds the consumption section of a questionnaire with the same fixed child layout as the
 * investment section: decision at 0, public/private type selection at 1, public text and table at
 * 2 and 3, private text and table at 4 and 5. Its extent tables are AusmassJahreTable rather than
 * the area-by-year variant. A yes enables the type selection, and each checked type enables its
 * two children. Enablement and the two relevance properties depend on children keeping these
 * indexes.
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
	public class Konsum : ParentElement
	{
		#region properties

        public override string Name
        {
            get
            {
				return Resources.Konsum;
            }
        }

        /// <summary>
        /// Both tables are also added as children at index 3 and 5, so these properties and
        /// Children refer to the same objects.
        /// </summary>
        public AusmassJahreTable AusmassOeffentlich { get; set; }
        public AusmassJahreTable AusmassPrivat { get; set; }
        /// <summary>
        /// Evaluates to true only if the section is enabled, the type selection is enabled, and the
        /// first answer has the public option text and is selected. Each condition short-circuits
        /// to false.
        /// </summary>
        public bool IsOeffentlichRelevant 
        {
            get
            {
                bool isOeffentlichRelevant = false;
                if (this.IsEnabled && Children.Count > 1 && Children[1].IsEnabled)
                {
                    // Relies on GetArtAuswahl adding the public option first; comparing ChoiceText
                    // means a different order returns false instead of reading the wrong option.
                    ListSelectItem konsumArtOeffentlich = ((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1]).PossibleAnswers[0];
                    if (konsumArtOeffentlich != null 
                        && konsumArtOeffentlich.ChoiceText.Equals(Resources.KonsumArtOptionOeffentlich)
                        && konsumArtOeffentlich.IsSelected) isOeffentlichRelevant = true;
                }
                return isOeffentlichRelevant;
            }
        }
        /// <summary>
        /// Mirrors IsOeffentlichRelevant for answer position 1 and the private option text.
        /// </summary>
        public bool IsPrivatRelevant
        {
            get
            {
                bool isPrivatRelevant = false;
                if (this.IsEnabled && Children.Count > 1 && Children[1].IsEnabled)
                {
                    ListSelectItem konsumArtPrivat = ((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1]).PossibleAnswers[1];
                    if (konsumArtPrivat != null 
                        && konsumArtPrivat.ChoiceText.Equals(Resources.KonsumArtOptionPrivat)
                        && konsumArtPrivat.IsSelected)
                        isPrivatRelevant = true;
                }
                return isPrivatRelevant;
            }
        }
        #endregion

		#region constructor

		/// <summary>
		/// basisJahr is forwarded only to both AusmassJahreTable instances. All children apart from
		/// the decision are created disabled, as is the section itself.
		/// </summary>
		public Konsum(short basisJahr)
		{
			ID = "KON";
			IsEnabled = false;
			HierarchyLevel = 1;
			UserFriendlyName = Name;
			
			// ja/nein/unbekannt Auswahl
			YesNoUnknownQuestionMaximumWidth konsumEntscheidung = new YesNoUnknownQuestionMaximumWidth
			{
				ID = "KON_Entscheidung",
				Query = Resources.KonsumEntscheidung,
				HelpText = Resources.KonsumEntscheidungInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
				IsMandatory = true,
			};
			// The handler runs on every property change of the decision, so it must tolerate
			// repeated calls with an unchanged Answer.
			konsumEntscheidung.PropertyChanged += KonsumEntscheidung_PropertyChanged;
			this.Children.Add(konsumEntscheidung);
			
			// Art des Konsums
			WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop konsumArt = new WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop(this.GetArtAuswahl)
			{
				ID = "KON_Art",
				IsEnabled = false,
				Query = Resources.KonsumArtText,
				Remark = string.Empty,
				ReadyToRaiseModelPropertyChangedEvent = true,
			};
			// Kept at index 1; the casts in the handlers and relevance properties assume this type
			// there.
			this.Children.Add(konsumArt);
			
			// Konsum Oeffentlich - Text
			WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark konsumOeffentlichText = new WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark()
			{
				ID = "KON_OeffentlichText",
				IsEnabled = false,
				MaxLength = 50000,
				Rows = 8,
				Query = Resources.KonsumOeffentlichText,
				Remark = Resources.KonsumOeffentlichRemark,
				HelpText = Resources.KonsumOeffentlichTextInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
			};

			this.Children.Add(konsumOeffentlichText);
			
			// Konsum Oeffentlich - Ausmaß
			AusmassOeffentlich = new AusmassJahreTable(basisJahr, Resources.KonsumOeffentlichAusmassTabelleName)
			{
				ID = "KON_OeffentlichAusmass",
				Query = string.Empty,
				IsEnabled = false,
			};

			this.Children.Add(AusmassOeffentlich);
			
			// Konsum Privat - Text
			WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark konsumPrivatText = new WfaModuleBase.Models.Questionnaire.TextQuestionTextTopWithXamlRemark()
			{
				ID = "KON_PrivatText",
				IsEnabled = false,
				MaxLength = 50000,
				Rows = 8,
				Query = Resources.KonsumPrivatText,
				Remark = Resources.KonsumPrivatRemark,
				HelpText = Resources.KonsumPrivatTextInfo,
				ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true,
			};
			
			this.Children.Add(konsumPrivatText);
			
			// Konsum Privat - Ausmaß
			AusmassPrivat = new AusmassJahreTable(basisJahr, Resources.KonsumPrivatAusmassTabelleName)
			{
				ID = "KON_PrivatAusmass",
				Query = string.Empty,
				IsEnabled = false,
			};

			this.Children.Add(AusmassPrivat);
		}

		#endregion

		#region event handler

		/// <summary>
		/// Public here, unlike the investment counterpart, but it works the same way. For example,
		/// a yes with both types checked enables indexes 1 to 5, while no or unknown disables index
		/// 1 and hands index 2 onward to ModelHelper.SetChildrenEnabled.
		/// </summary>
		public void KonsumEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			YesNoUnknownQuestion question = sender as YesNoUnknownQuestion;
			if (question != null && Children.Count > 1)
            {
				// A null Answer is treated like false, leaving the type selection disabled.
				Children[1].IsEnabled = ((Question<bool?>)question).Answer.HasValue && ((Question<bool?>)question).Answer.Value;

				if (Children[1].IsEnabled == false)
				{
					ModelHelper.SetChildrenEnabled(question, this.Children, 2);
				}
			    else
			    {
			        // Re-applies both options' current IsSelected values so the detail children
			        // match the checkboxes once the selection becomes enabled again.
			        Art_ListSelectItemChangedEvent(((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop) Children[1])
                        .PossibleAnswers[0], null);
                    Art_ListSelectItemChangedEvent(((WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop)Children[1])
                        .PossibleAnswers[1], null);
			    }
            }
		}

        /// <summary>
        /// The option is identified by ChoiceText, not by position, and e is ignored, which lets
        /// the decision handler pass null.
        /// </summary>
        private void Art_ListSelectItemChangedEvent(object sender, EventArgs e)
        {
            ListSelectItem item = sender as ListSelectItem;
            if (item != null && item.ChoiceText.Equals(Resources.KonsumArtOptionOeffentlich))
            {
                if (Children.Count > 2)
                {
                    // Text and extent table for the public type are enabled or disabled as a pair,
                    // following the checkbox.
                    Children[2].IsEnabled = item.IsSelected;
                    Children[3].IsEnabled = item.IsSelected;
                }
                    
            } else if (item != null && item.ChoiceText.Equals(Resources.KonsumArtOptionPrivat))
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
        /// Handed to the selection question as a factory delegate. Every item it creates is wired
        /// to Art_ListSelectItemChangedEvent, and the public option is added before the private one
        /// to match the fixed answer positions.
        /// </summary>
        protected ObservableCollection<ListSelectItem> GetArtAuswahl()
        {
            ObservableCollection<ListSelectItem> artAuswahl = new ObservableCollection<ListSelectItem>();

            ListSelectItem artOeffentlich = new ListSelectItem(Resources.KonsumArtOptionOeffentlich);
            artOeffentlich.ListSelectItemChangedEvent += Art_ListSelectItemChangedEvent;
            artAuswahl.Add(artOeffentlich);

            ListSelectItem artPrivat = new ListSelectItem(Resources.KonsumArtOptionPrivat);
            artPrivat.ListSelectItemChangedEvent += Art_ListSelectItemChangedEvent;
            artAuswahl.Add(artPrivat);

            return artAuswahl;
        }

		#endregion
	}
}
