/*
 * A text question subtype that has only an empty constructor and no other members of its own.
 */
using System;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextQuestionShowDisabled : TextQuestion
    {
        public TextQuestionShowDisabled()
        {
        }
    }
}
