/*
 * Text question with remark for explanations, adding nothing to its base.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class ErlaeuterungTextQuestionWithRemark : TextQuestionTextTopWithRemark
    {
        public ErlaeuterungTextQuestionWithRemark()
        {
        }
    }
}
