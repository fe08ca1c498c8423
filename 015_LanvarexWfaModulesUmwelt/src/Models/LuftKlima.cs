/*
 * Defines two questionnaire pages, LuftKlima and EnergieAbfall, that start disabled and use a
 * multiple-selection question to gate the explanation texts and tables that follow it. Selecting
 * the first or second possible answer enables a matching group of fields, and deselecting it
 * disables that group again. LuftKlima reacts to AnswerChanged, while EnergieAbfall reacts to
 * changes of SelectedAnswers. In EnergieAbfall the second energy answer enables a waste question,
 * which in turn gates two waste tables, so the enabling cascades through two levels.
 */
using System.Collections.Specialized;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
  public class LuftKlima : Page
  {
    public LuftKlima()
    {
      ID = "LuftKlima";        
      IsEnabled = false;

      var Schadstoffe_Mfa = new TextMultipleSelectionQuestionTextTopXaml() { ID = "Schadstoffe_Mfa", Remark="" };      
      Children.Add(Schadstoffe_Mfa);
      
      var LuftErl_Txt = new TextQuestionTextTopWithXamlRemark() { ID = "Luft_Erlaeuterung_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 };
      Children.Add(LuftErl_Txt);

      var Sab_Luft = new FlexibleTable_DdlDdlDdlText { ID = "Sab_Luft", IsEnabled = false, IsMandatory = true };  
      Children.Add(Sab_Luft);

      var TreibhausgaseErl_Txt = new TextQuestionTextTopWithXamlRemark() { ID = "Treibhausgase_Erlaeuterung_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 };
      Children.Add(TreibhausgaseErl_Txt);

      var Sab_Treibhausgase = new FlexibleTable_DdlIntText { ID = "Sab_Treibhausgase", IsEnabled = false, IsMandatory = true };
      Children.Add(Sab_Treibhausgase);

      // Reads PossibleAnswers[0] and [1] directly, so the question needs at least two possible
      // answers. Example: only answer 0 selected enables LuftErl_Txt and Sab_Luft and disables
      // both greenhouse-gas fields.
      Schadstoffe_Mfa.AnswerChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs e)
      {
        LuftErl_Txt.IsEnabled = Schadstoffe_Mfa.PossibleAnswers[0].IsSelected;
        Sab_Luft.IsEnabled = Schadstoffe_Mfa.PossibleAnswers[0].IsSelected;

        TreibhausgaseErl_Txt.IsEnabled = Schadstoffe_Mfa.PossibleAnswers[1].IsSelected;
        Sab_Treibhausgase.IsEnabled = Schadstoffe_Mfa.PossibleAnswers[1].IsSelected;
      };
    }
  }

  public class EnergieAbfall : Page
  {
    public EnergieAbfall()
    {
      ID = "EnergieAbfall";      
      IsEnabled = false;

      var Energie_Mfa = new TextMultipleSelectionQuestionTextTop() { ID = "Energie_Mfa", Remark="" };
      Children.Add(Energie_Mfa);

      var EnergieErl_Txt = new TextQuestionTextTopWithXamlRemark() { ID = "Energie_Erlaeuterung_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 };
      Children.Add(EnergieErl_Txt);

      var Sab_Energie = new FlexibleTable_DdlIntText { ID = "Sab_Energie", IsEnabled = false, IsMandatory = true };
      Children.Add(Sab_Energie);

      var Abfall_Mfa = new TextMultipleSelectionQuestionTextTop { ID = "Abfall_Mfa", Remark="", IsEnabled = false };
      Children.Add(Abfall_Mfa);

      // Its enabled state is set only by the Energie_Mfa handler, not by Abfall_Mfa selections.
      var Abfall_Txt = new TextQuestionTextTop { ID = "Abfall_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 };
      Children.Add(Abfall_Txt);

      var Sab_gef_Abfall = new FlexibleTable_TextIntText { ID = "Sab_gef_Abfall", IsEnabled = false, IsMandatory = true };
      Children.Add(Sab_gef_Abfall);

      var Sab_ungef_Abfall = new FlexibleTable_TextIntText { ID = "Sab_ungef_Abfall", IsEnabled = false, IsMandatory = true };
      Children.Add(Sab_ungef_Abfall);

      // Kept in a variable so the Energie_Mfa handler can call it directly; it ignores its
      // arguments, which is why calling it with null and null works.
      var Abfall_Mfa_Changed_Handler = new NotifyCollectionChangedEventHandler((s, e) =>
      {
        Sab_gef_Abfall.IsEnabled = Abfall_Mfa.PossibleAnswers[0].IsSelected;
        Sab_ungef_Abfall.IsEnabled = Abfall_Mfa.PossibleAnswers[1].IsSelected;
      });
      Abfall_Mfa.SelectedAnswers.CollectionChanged += Abfall_Mfa_Changed_Handler;

      Energie_Mfa.SelectedAnswers.CollectionChanged += delegate(object s, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
        EnergieErl_Txt.IsEnabled = Energie_Mfa.PossibleAnswers[0].IsSelected;
        Sab_Energie.IsEnabled = Energie_Mfa.PossibleAnswers[0].IsSelected;

        // The second energy answer gates the whole waste section.
        if (Energie_Mfa.PossibleAnswers[1].IsSelected)
        {            
          Abfall_Mfa.IsEnabled = true;
          Abfall_Txt.IsEnabled = true;                    
          // Re-applies the current waste selections to the two tables, because selections kept in
          // Abfall_Mfa while it was disabled would otherwise leave the tables in a stale state
          // until its next change.
          Abfall_Mfa_Changed_Handler(null, null);          
        }
        else
        {          
          // Both tables are switched off explicitly here, because no Abfall_Mfa collection change
          // fires when only the energy answer changes.
          Abfall_Mfa.IsEnabled = false;
          Abfall_Txt.IsEnabled = false;
          Sab_gef_Abfall.IsEnabled = false;
          Sab_ungef_Abfall.IsEnabled = false;
        }
      };
    }
  }
}
