/*
 * A year question subtype with no members of its own.
 */
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class YearQuestionShowDisabled : YearQuestion
    {
    }
}
