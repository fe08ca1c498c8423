/*
 * Question whose answer is a QuickScanCalculation, created in the constructor so it exists from
 * the start.
 */
namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire
{
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    public class Schaetzung : Question<QuickScanCalculation>
    {
        public Schaetzung()
        {
            Answer = new QuickScanCalculation();
        }
    }
}
