/*
 * A yes/no/unknown question subtype whose only member is an empty constructor.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    using System;

    [Serializable]
    public class YesNoUnknownQuestionWithXamlRemark : YesNoUnknownQuestion
    {
        public YesNoUnknownQuestionWithXamlRemark ()
        {
        }
    }
}
