/*
 * Text question for explanations, adding nothing to its base type.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class ErlaeuterungTextQuestion : TextQuestionTextTop
    {
        public ErlaeuterungTextQuestion()
        {
        }
    }
}
