/*
 * A yes/no/unknown question whose constructor loads its query and both button captions from
 * resources, with Taetigkeit1Beschreibung on yes and Taetigkeit2Beschreibung on no.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class TaetigkeitsartQuestion : YesNoUnknownQuestion
    {
        public TaetigkeitsartQuestion()
		{
            NoButtonText = Properties.Resources.Taetigkeit2Beschreibung;
            Query = Properties.Resources.Taetigkeitstyp;
            YesButtonText = Properties.Resources.Taetigkeit1Beschreibung;
		}
    }
}
