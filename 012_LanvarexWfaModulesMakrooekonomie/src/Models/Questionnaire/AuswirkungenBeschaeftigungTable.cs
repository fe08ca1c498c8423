/*
 * Ties an employment-effects answer to the model and, right after creating it, sets the answer's
 * starting year from the model's current financial year; two plain title strings go with the
 * table.
 */
#region

using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;

#endregion

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class AuswirkungenBeschaeftigungTable : Question<AuswirkungenBeschaeftigungAnswer>
	{
		#region Properties

		public string TableTitle1 { get; set; }

		public string TableTitle2 { get; set; }

		#endregion

		#region Constructors

		public AuswirkungenBeschaeftigungTable(MakrooekonomieModel model)
		{
			answer = new AuswirkungenBeschaeftigungAnswer(model);

			answer.Jahr0 = model.AllgemeineDaten.LaufendesFinanzjahr;
		}

		#endregion
	}
}
