/*
 * A text question subclass that adds nothing; its constructor only runs the base constructor.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;


namespace Lanvarex.Wfa.Modules.Basis.Models.Questionnaire
{
    public class TextQuestionLockable : TextQuestion
    {
        public TextQuestionLockable()
        {
        }
    }
}
