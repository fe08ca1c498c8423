/*
 * Builds a disabled page in which a multiple selection question switches three mandatory text
 * questions on and off, followed by a mandatory three-column table. When selected answers are
 * added or removed, their choice texts are compared in order with the possible answers, and the
 * possible answer at position k enables or disables Children[k + 1]. The selection itself is not
 * marked mandatory, while every text question and the table are.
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
    public class Umfeld : Page
    {
        public Umfeld()
            : base()
        {
            #region Page Settings

            ID = "Umfeld";
            IsEnabled = false;

            #endregion

            #region TextMultipleSelectionQuestionTextTop - Pflegebeduerftige_Mfa

            TextMultipleSelectionQuestionTextTop pflegebeduerftigeMfa = new TextMultipleSelectionQuestionTextTop();
            pflegebeduerftigeMfa.ID = "Pflegebeduerftige_Mfa";

            // Stays at index 0, so the first possible answer maps to Pflegebeduerftige_Txt at
            // index 1, the second to index 2 and the third to index 3.
            Children.Add(pflegebeduerftigeMfa);

            #endregion

            #region TextReadQuestionTextTop - Pflegebeduerftige_Txt

            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                ID = "Pflegebeduerftige_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion
            #region TextReadQuestionTextTop - Pflegende_Angehoerige_Txt

            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                ID = "Pflegende_Angehoerige_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion
            #region TextReadQuestionTextTop - Soziale_Dienste_Txt

            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                ID = "Soziale_Dienste_Txt",
                IsEnabled = false,
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            #endregion

            #region Events

            pflegebeduerftigeMfa.SelectedAnswers.CollectionChanged += new NotifyCollectionChangedEventHandler((s, e) =>
            {
                string[] newAnswers = e.NewItems != null ? e.NewItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[] { };
                // Null item lists, as in a reset, become empty arrays, so such events leave every
                // child unchanged.
                string[] oldAnswers = e.OldItems != null ? e.OldItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[] { };

                int i = 1;
                // Example: deselecting the third possible answer puts its text in oldAnswers; the
                // loop reaches it with i = 3 and disables Soziale_Dienste_Txt. Matching is by
                // text, so duplicate choice texts toggle every matching child.
                foreach (ListSelectItem listSelectItem in pflegebeduerftigeMfa.PossibleAnswers)
                {
                    if (newAnswers.Contains(listSelectItem.ChoiceText))
                        this.Children[i].IsEnabled = true;

                    if (oldAnswers.Contains(listSelectItem.ChoiceText))
                        this.Children[i].IsEnabled = false;

                    i++;
                }
            });

            #endregion

            // Added after the text questions, so it sits at index 4.
            Children.Add(new FlexibleThreeColumnTable()
            {
                ID = "Pflegegeldbezieher_Tab",
                IsMandatory = true
            });
        }
    }
}
