/*
 * Question whose answer starts as a zeroed QuickScanCalculation rather than null.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire
{
	public class Schaetzung : Question<QuickScanCalculation>
	{
		public Schaetzung()
		{
			Answer = new QuickScanCalculation();
		}
	}
}
