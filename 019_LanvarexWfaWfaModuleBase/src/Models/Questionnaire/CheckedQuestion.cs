/*
 * Boolean question whose constructor sets the initial answer to yes or no.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class CheckedQuestion : Question<bool>
    {
        public CheckedQuestion(bool defaultIsYes)
        {
            Answer = defaultIsYes;
        }
    }
}
