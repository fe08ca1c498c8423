/*
 * Builds a disabled page whose multiple selection question decides which text questions are
 * enabled, followed by a mandatory three-column table. Each change to the selected answers is
 * matched by choice text against the possible answers, and the possible answer at position k
 * toggles the child at position k + 1. The two text questions therefore have to be added directly
 * after the selection, in the same order as the possible answers they belong to.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Collections.Specialized;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class Teilhabe : Page
    {
        public Teilhabe()
            : base()
        {
            #region Page Settings

            ID = "Teilhabe";
            IsEnabled = false;

            #endregion

            #region TextMultipleSelectionQuestionTextTop - Gesellschaftliche_Teilhabe_Mfa

            TextMultipleSelectionQuestionTextTop gesellschaftlicheTeilhabeMfa = new TextMultipleSelectionQuestionTextTop();
            gesellschaftlicheTeilhabeMfa.ID = "Gesellschaftliche_Teilhabe_Mfa";
            gesellschaftlicheTeilhabeMfa.IsMandatory = true;

            // Index 0; the event handler counts children from 1 so that the text questions line up
            // with the answers.
            Children.Add(gesellschaftlicheTeilhabeMfa);

            #endregion

            #region TextReadQuestionTextTop - Beschaeftigungspflicht_Txt

            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                ID = "Beschaeftigungspflicht_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion
            #region TextReadQuestionTextTop - Ausserberufliche_Bereiche_Txt

            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                ID = "Ausserberufliche_Bereiche_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion

            #region Events

            gesellschaftlicheTeilhabeMfa.SelectedAnswers.CollectionChanged += new NotifyCollectionChangedEventHandler((s, e) =>
            {
                // Events that carry no item lists, such as a reset, yield empty arrays and change
                // nothing.
                string[] newAnswers = e.NewItems != null ? e.NewItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[] { };
                string[] oldAnswers = e.OldItems != null ? e.OldItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[] { };

                int i = 1;
                foreach (ListSelectItem listSelectItem in gesellschaftlicheTeilhabeMfa.PossibleAnswers)
                {
                    if (newAnswers.Contains(listSelectItem.ChoiceText))
                        this.Children[i].IsEnabled = true;

                    // Runs after the enable check, so if one event both adds and removes the same
                    // choice text, as a replace can, the child ends up disabled.
                    if (oldAnswers.Contains(listSelectItem.ChoiceText))
                        this.Children[i].IsEnabled = false;

                    i++;
                }
            });

            #endregion

            // Added after the text questions, so it follows them at index 3.
            Children.Add(new FlexibleThreeColumnTable()
                    {
                        ID = "Betroffene_Tab",
                        IsMandatory = true
                    });
        }
    }
}
