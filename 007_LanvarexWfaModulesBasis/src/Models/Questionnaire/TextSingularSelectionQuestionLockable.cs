/*
 * A single-choice text question subclass with no members of its own; one constructor keeps the
 * base defaults, and the other hands the options factory on unchanged.
 */
using System;
using System.Collections.Generic;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;



namespace Lanvarex.Wfa.Modules.Basis.Models.Questionnaire
{
    public class TextSingularSelectionQuestionLockable : TextSingularSelectionQuestion
    {


        public TextSingularSelectionQuestionLockable() { }
        public TextSingularSelectionQuestionLockable(Func<IEnumerable<string>> options) : base(options) { }
    }
}
