/*
 * A TableParentElement subtype that adds nothing; its constructor only runs the base one.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class FinanzenTableParentElement : TableParentElement
    {
        public FinanzenTableParentElement()
        {
        }
    }
}
