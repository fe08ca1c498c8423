/*
 * A text single-selection question subtype that adds no behaviour. Its second constructor passes
 * the options factory straight to the base.
 */
using System;
using System.Collections.Generic;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TextSingularSelectionQuestionTextTop : TextSingularSelectionQuestion
    {
        public TextSingularSelectionQuestionTextTop()
        {
        }
        public TextSingularSelectionQuestionTextTop(Func<IEnumerable<string>> options)
            : base(options)
        { }
            
    }
}
