/*
 * Models one numbered, user-deletable success entry with two free-text questions, a starting value
 * and a target value, each capped at 500 characters and shown in two rows.
 */
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
  public class Erfolg : NumberedParentElement
  {
    public override string Name
    {
      get { return Resources.Erfolg; }
    }

    public string Ausgangswert
    {
      get { return GetQuestionNonRecursive(() => Ausgangswert).Value; }
    }

    public bool IsEmpty
    {
      get
      {
        // True when every question is null or empty, and also when there are no questions at all.
        return Questions.All(question => string.IsNullOrEmpty(question.Value));
      }
    }

    public string Zielwert
    {
      get { return GetQuestionNonRecursive(() => Zielwert).Value; }
    }

    public Erfolg(string parentId, int number)
      : base(number)
    {
      // Both ID and display name embed the number; for example, 3 gives "Erfolg3" and "Erfolg 3".
      ID = "Erfolg" + number;
      UserFriendlyName = "Erfolg " + number;
      Children.Add(new TextQuestion {ID = "Ausgangswert", MaxLength = 500, Query = Resources.Erfolg_Ausgangswert, Rows = 2});
      Children.Add(new TextQuestion { ID = "Zielwert", MaxLength = 500, Query = Resources.Erfolg_Zielwert, Rows = 2 });
      UserMayDeleteThisElement = true;
    }
  }
}
