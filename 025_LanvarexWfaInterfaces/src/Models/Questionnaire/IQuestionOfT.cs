/*
 * Marks a question whose answer has type T; it adds no members.
 */
namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface IQuestion<T> : IQuestion
    {
    }
}
