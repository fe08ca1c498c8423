/*
 * Builds the "Rechtsstellung" page, which starts disabled. It holds a mandatory multiple-choice
 * question, four text fields that start disabled, and a three-column table. A handler on the
 * selection collection turns each text field on or off as its matching choice is selected or
 * deselected. The match is by position: the n-th possible answer controls Children[n], so the
 * order of the possible answers must follow the order in which the text fields are added.
 */
#region

using System;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;

#endregion

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class Rechtsstellung : Page
    {
        public Rechtsstellung()
        {
            ID = "Rechtsstellung";
            IsEnabled = false;
            var questionMfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Rechtsstellung_Mfa",
                IsMandatory = true,
                Remark = "",
            };
            Children.Add(questionMfa);
            Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Entgelt_Txt" ,IsEnabled=false,IsMandatory = true, Rows = 8, MaxLength = 50000});
            Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Beruf_Privatleben_Txt",IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});
            Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Arbeitszeit_Txt",IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});
            Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Gesundheit_Txt" ,IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});


            // The handler is attached after the text fields are added, so that Children indexes 1
            // to 4 already point to them.
            questionMfa.SelectedAnswers.CollectionChanged += (s, e) =>
            {
                // Choices are compared by ChoiceText; a missing NewItems or OldItems, as on a
                // reset, becomes an empty array so that nothing is toggled.
                var added = e.NewItems != null ? e.NewItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[0];
                var removed = e.OldItems != null ? e.OldItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[0];

                // The index starts at 1 because Children[0] is the selection question itself. For
                // example, selecting the second possible answer enables Children[2],
                // "Beruf_Privatleben_Txt".
                var j = 1;
                foreach (ListSelectItem element in questionMfa.PossibleAnswers)
                {
                    if (added.Contains(element.ChoiceText))
                        Children[j].IsEnabled = true;
                    if (removed.Contains(element.ChoiceText))
                        Children[j].IsEnabled = false;
                    j++;
                }
            };
            
            // The table is added last so that it does not shift the index mapping used by the
            // handler above.
            Children.Add(new FlexibleThreeColumnTable { ID = "Betroffene_Arbeitnehmer_Tab", IsMandatory = true });
        }
    }
}
