/*
 * Label subtype that adds nothing and differs from Label only by its type.
 */
namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
    public class Title : Label
    {
    }
}
