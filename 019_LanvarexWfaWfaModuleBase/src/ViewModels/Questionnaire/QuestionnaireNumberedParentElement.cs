/*
 * Questionnaire parent element whose constructor replaces the base's temporary number 0 with the
 * number passed in.
 */
namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  using Lanvarex.Wfa.DataStructures.Interfaces.Models;

  public class QuestionnaireNumberedParentElement : QuestionnaireParentElement
  {
    public QuestionnaireNumberedParentElement(IModelBase model, int number)
      : base(model)
    {
      this.Number = number;
    }
  }
}
