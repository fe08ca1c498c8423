/*
 * Question element with query and help texts, mandatory and read-only flags, consistency state
 * with error text, and an untyped answer to get and set.
 */
namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface IQuestion : IElement
    {
        bool DisplayConsistencyError { get; set; }
        string ErrorText { get; set; }
        bool HasDefaultValue { get; }
        bool HelpIsVisible { get; set; }
        string HelpText { get; set; }
        bool IsConsistent { get; set; }
        bool IsMandatory { get; set; }
        bool IsReadOnly { get; set; }
        string Query { get; set; }
        object GetAnswer();
        void SetAnswer(object newAnswer);
    }
}
