/*
 * A text single-selection question that adds no members of its own.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class RadioButtonListQuestion : TextSingularSelectionQuestion
    {
    }
}
