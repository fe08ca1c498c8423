/*
 * Builds a questionnaire page that starts disabled. The page holds one multiple-selection question
 * and, after it, five dependent table and text elements, each created disabled. A handler on the
 * selection's SelectedAnswers turns those elements on or off from the IsSelected flags of the
 * first three PossibleAnswers. The locals captured by that handler are the same objects added to
 * Children, so a change to the selection updates the elements the page actually shows. The order
 * of the Children.Add calls is the order of the elements on the page.
 */
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
    public class  Flaechen : Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Page
    {
        public Flaechen()
        {  
            ID = "Flaechen";
            // The page itself starts disabled, separately from the enabled state of its children.
            IsEnabled = false;  
            var Oekosysteme_Mfa = new Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextMultipleSelectionQuestionTextTop { ID = "Oekosysteme_Mfa" , Remark = ""};
            Children.Add(Oekosysteme_Mfa);
      
            //VeraenderungLebensraumQuestionElements
            var Sab_Lebensraum = new Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlTextText { ID = "Sab_Lebensraum" , IsEnabled = false, IsMandatory = true};
            Children.Add(Sab_Lebensraum);
            // Rows sets the height of the text area at eight lines, and MaxLength caps the input
            // at 50000 characters; the other two text fields use the same values.
            var Lebensraum_Txt = new Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextQuestionTextTop { ID = "Lebensraum_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000};
            Children.Add(Lebensraum_Txt);
      
            //ZerschneidungQuestionElements
            var ZerschneidungErl_Txt = new Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextQuestionTextTop { ID = "Zerschneidung_Erlaeuterung_Txt" , IsEnabled = false, Rows = 8, MaxLength = 50000};
            Children.Add(ZerschneidungErl_Txt);
            // Of the two tables on this page, only this one shows its help.
            var Sab_Zerschneidung = new Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire.FlexibleTable_DdlTextText { ID = "Sab_Zerschneidung" , IsEnabled = false, IsMandatory = true, HelpIsVisible = true};
            Children.Add(Sab_Zerschneidung);
      
            var Gebiet_Txt = new Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.TextQuestionTextTop { ID = "Gebiet_Txt" , IsEnabled = false, Rows = 8, MaxLength = 50000};
            Children.Add(Gebiet_Txt);

            // The handler runs on every add or remove in SelectedAnswers and recomputes all flags
            // from scratch. Option 0 enables the habitat table and its text, option 1 enables the
            // fragmentation table, and option 2 enables the area text. For example, selecting
            // options 0 and 2 enables three elements and leaves the fragmentation table disabled.
            // PossibleAnswers must hold at least three items, or indexing throws.
            Oekosysteme_Mfa.SelectedAnswers.CollectionChanged += delegate
            {
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element) Sab_Lebensraum).IsEnabled = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SelectionQuestion<Lanvarex.Wfa.WfaModuleBase.Models.ListSelectItem>) Oekosysteme_Mfa).PossibleAnswers[0].IsSelected;
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element)Lebensraum_Txt).IsEnabled = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SelectionQuestion<Lanvarex.Wfa.WfaModuleBase.Models.ListSelectItem>)Oekosysteme_Mfa).PossibleAnswers[0].IsSelected;
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element)ZerschneidungErl_Txt).IsEnabled = false;
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element)Sab_Zerschneidung).IsEnabled = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SelectionQuestion<Lanvarex.Wfa.WfaModuleBase.Models.ListSelectItem>)Oekosysteme_Mfa).PossibleAnswers[1].IsSelected;
                ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.Element)Gebiet_Txt).IsEnabled = ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.SelectionQuestion<Lanvarex.Wfa.WfaModuleBase.Models.ListSelectItem>)Oekosysteme_Mfa).PossibleAnswers[2].IsSelected;
            };

        }







    }
}
