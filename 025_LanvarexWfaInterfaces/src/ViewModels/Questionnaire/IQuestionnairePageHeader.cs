/*
 * Header of a questionnaire page; it adds no members.
 */
namespace Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire
{
    public interface IQuestionnairePageHeader : IQuestionnaireHeader
    {
    }
}
