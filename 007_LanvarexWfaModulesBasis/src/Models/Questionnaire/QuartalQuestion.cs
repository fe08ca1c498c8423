/*
 * A lockable single-choice question type that adds no behaviour; the second constructor passes its
 * options factory straight to the base.
 */
using System;
using System.Collections.Generic;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;




namespace Lanvarex.Wfa.Modules.Basis.Models.Questionnaire
{
    public class QuartalQuestion : TextSingularSelectionQuestionLockable
    {
        public QuartalQuestion() { }
        public QuartalQuestion(Func<IEnumerable<string>> options) : base(options) { }
    }
}
