/*
 * Defines a questionnaire page that starts disabled. It holds one multiple-selection question
 * followed by five pairs, each a mandatory text question and a three-column table, and every pair
 * also starts disabled. A handler on the question's selected answers turns the pair that belongs
 * to each choice on or off. Choices are matched to pairs by position: the k-th possible answer
 * (counting from 0) controls Children 1+2k and 2+2k.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Collections.Specialized;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models
{
                                                                                                 public class Unternehmenszyklus : Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Page
    {
        public Unternehmenszyklus()
        {
            base.ID = "Unternehmenszyklus";
            IsEnabled = false;
            
            // Kept in a local variable so that the handler at the end of the constructor can
            // subscribe to its selections and read its possible answers.
            TextMultipleSelectionQuestionTextTop betroffen;
				                                                         Children.Add(betroffen = new TextMultipleSelectionQuestionTextTop() { ID = "Betroffen_Mfa", Remark = "" }); 

            TextQuestionTextTopWithXamlRemark x;
            Children.Add(x = new TextQuestionTextTopWithXamlRemark() { ID = "Selbstaendigkeit_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 }); 
            Children.Add(new FlexibleThreeColumnTable() { ID = "Selbstaendigkeit_Tab", IsEnabled = false });

            Children.Add(new TextQuestionTextTopWithRemark() { ID = "Ablauf_Dauer_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 });
            Children.Add(new FlexibleThreeColumnTable() { ID = "Ablauf_Dauer_Tab", IsEnabled = false });

            Children.Add(new TextQuestionTextTopWithXamlRemark() { ID = "Auslandsmarkt_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 });
            Children.Add(new FlexibleThreeColumnTable() { ID = "Auslandsmarkt_Tab", IsEnabled = false });

            Children.Add(new TextQuestionTextTopWithXamlRemark() { ID = "Innovationsfaehigkeit_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 });
            Children.Add(new FlexibleThreeColumnTable() { ID = "Innovationsfaehigkeit_Tab", IsEnabled = false });

            Children.Add(new TextQuestionTextTopWithRemark() { ID = "Uebernahme_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 });
            Children.Add(new FlexibleThreeColumnTable() { ID = "Uebernahme_Tab", IsEnabled = false });

            // NewItems carries the selections that were added, and OldItems the ones that were
            // removed. A Reset notification carries neither, so it changes nothing. Disabling is
            // applied after enabling, so a choice that appears in both lists ends up disabled.
            betroffen.SelectedAnswers.CollectionChanged += (s, e) => 
                {
                    var al = ((NotifyCollectionChangedEventArgs)e).NewItems != null ? ((NotifyCollectionChangedEventArgs)e).NewItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[0];
                    var ary = ((NotifyCollectionChangedEventArgs)e).OldItems != null ? ((NotifyCollectionChangedEventArgs)e).OldItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[0];
                    // Children[0] is the selection question, so the pairs start at index 1.
                    // Example: selecting the third possible answer gives i = 5, which enables
                    // Auslandsmarkt_Txt and Auslandsmarkt_Tab. The possible answers must be in the
                    // same order as the pairs and number at most five; otherwise the indexes hit
                    // the wrong children or run past the end of Children.
                    int i = 1;
                    foreach (var bestandteil in ((SelectionQuestion<ListSelectItem>)betroffen).PossibleAnswers)
                    {
                        if (al.Contains(bestandteil.ChoiceText))
                        {
                            this.Children[i].IsEnabled = this.Children[i + 1].IsEnabled = true;
                        }
                        if (ary.Contains(bestandteil.ChoiceText))
                        {
                            this.Children[i].IsEnabled = this.Children[i + 1].IsEnabled = false;
                        }
                        i += 2;
                    }
                };
        }
    }
}
