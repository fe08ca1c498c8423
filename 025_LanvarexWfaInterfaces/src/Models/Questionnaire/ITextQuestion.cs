/*
 * Size limits of a text question: maximum length and row count.
 */
namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface ITextQuestion
    {
        double MaxLength { get; set; }
        int Rows { get; set; }
    }
}
