/*
 * Numbered parent element that can renew its display name from a number.
 */
namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface INumberedParentElement : IParentElement
    {
        int Number { get; set; }
        void UpdateUserFriendlyName(int number);
    }
}
