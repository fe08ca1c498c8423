/*
 * Page-level header: a QuestionnaireHeader that also serves as IQuestionnairePageHeader and adds
 * no members.
 */
namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;

  public class QuestionnairePageHeader : QuestionnaireHeader, IQuestionnairePageHeader
  {
    public QuestionnairePageHeader()
    {
    }
  }
}
