/*
 * Text question variant with identical behavior; only its type differs.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    using System;

    [Serializable]
    public class TextQuestionTextTop : TextQuestion
    {
        public TextQuestionTextTop() : base()
        {

        }
    }
}
