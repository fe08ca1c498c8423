/*
 * Builds a questionnaire page, created disabled, that holds three yes/no/unknown questions. Each
 * question is followed by a text question and a MikroFinanzenTable, and both of these start
 * disabled. Each yes/no question's AnswerChanged handler switches its two follow-ups on together
 * only when the answer is true; false or no answer switches them off.
 */
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models
{
  public class FinanzielleAuswirkungen : Page
  {
    public FinanzielleAuswirkungen()
    {
      ID = "FinanzielleAuswirkungen";
      IsEnabled = false;

      var question_11 = new YesNoUnknownQuestion {ID = "Steueraenderung_Ent", IsMandatory = true};
      Children.Add(question_11);

      var question_11a_1 = new TextQuestionTextTopWithXamlRemark()
      {
        ID = "Lasten_Txt",
        IsEnabled = false,
        IsMandatory = true,
        Rows = 8,
        MaxLength = 50000
      };
      Children.Add(question_11a_1);

      var question_11a_2 = new MikroFinanzenTable()
      {
        ID = "Lasten_Tab",
        IsEnabled = false
      };
      Children.Add(question_11a_2);

      // Null counts as false here, so only an explicit true enables both follow-ups. The handler
      // runs only on AnswerChanged, so nothing is re-enabled until that event fires.
      question_11.AnswerChanged += (s, e) =>
      {
        question_11a_1.IsEnabled =
          question_11a_2.IsEnabled =
          (question_11.Answer ?? false) == true;
      };

      var question_12 = new YesNoUnknownQuestion { ID = "Kostenstruktur_Ent", IsMandatory = true };
      Children.Add(question_12);

      var question_12a = new TextQuestionTextTopWithXamlRemark()
      {
        ID = "Kostenstruktur_Txt",
        IsEnabled = false,
        IsMandatory = true,
        Rows = 8,
        MaxLength = 50000
      };
      Children.Add(question_12a);

      var question_12b = new MikroFinanzenTable
      {
        ID = "Kostenstruktur_Tab",
        IsEnabled = false
      };
      Children.Add(question_12b);

      question_12.AnswerChanged += (s, e) =>
      {
        question_12a.IsEnabled =
          question_12b.IsEnabled =
          (question_12.Answer ?? false) == true;
      };
      
      // Unlike the first two groups, neither this question nor its follow-up text question is
      // mandatory, and the text question carries no XAML remark.
      var question_13 = new YesNoUnknownQuestion { ID = "Zugang_Finanzmittel_Ent" };
      Children.Add(question_13);
      
      var question_13a = new TextQuestionTextTop()
      {
        ID = "Zugang_Txt",
        IsEnabled = false,
        Rows = 8,
        MaxLength = 50000
      };
      Children.Add(question_13a);

      var question_13b = new MikroFinanzenTable
      {
        ID = "Finanzmittel_Tab",
        IsEnabled = false
      };
      Children.Add(question_13b);

      question_13.AnswerChanged += (s, e) =>
      {
        question_13a.IsEnabled =
          question_13b.IsEnabled =
          (question_13.Answer ?? false) == true;
      };
    }
  }
}
