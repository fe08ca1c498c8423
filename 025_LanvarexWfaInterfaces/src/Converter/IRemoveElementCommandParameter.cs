/*
 * Remove command parameter: the element to delete from ParentElement.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Converter
{
    public interface IRemoveElementCommandParameter : IModifyCommandParameter
    {
        IElement ElementToDelete { get; set; }
    }
}
