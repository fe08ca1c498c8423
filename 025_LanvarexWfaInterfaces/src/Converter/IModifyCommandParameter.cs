/*
 * Shared by add and remove command parameters: the parent element changed.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Converter
{
    public interface IModifyCommandParameter
    {
        IParentElement ParentElement { get; set; }
    }
}
