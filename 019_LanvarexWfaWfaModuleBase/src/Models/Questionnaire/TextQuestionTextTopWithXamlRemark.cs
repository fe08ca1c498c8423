/*
 * Adds no members to the text question it derives from.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class TextQuestionTextTopWithXamlRemark : TextQuestionTextTop
    {

    }
}
