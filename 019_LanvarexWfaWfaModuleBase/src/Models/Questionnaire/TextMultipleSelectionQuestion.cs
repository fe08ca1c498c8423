/*
 * Multiple-choice question over string options; the optional options factory is passed unchanged
 * to the base constructor.
 */
using System;
using System.Collections.Generic;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextMultipleSelectionQuestion : MultipleSelectionQuestion<string>
    {
        public TextMultipleSelectionQuestion()
            : base()
        {
        }

        public TextMultipleSelectionQuestion(Func<IEnumerable<string>> options)
            : base(options)
        {
        }
    }
}
