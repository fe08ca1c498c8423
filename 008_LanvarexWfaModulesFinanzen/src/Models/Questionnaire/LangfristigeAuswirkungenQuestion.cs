/*
 * A plain yes/no/unknown question; Groessenordnung fills in its ID, query and help text.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class LangfristigeAuswirkungenQuestion : YesNoUnknownQuestion
	{
	    public LangfristigeAuswirkungenQuestion()
	    {
	    }
	}
}
