/*
 * Defines a page with an always-enabled free-text question and a flexible table for other
 * environmental effects, with no handlers linking them.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
	public class SonstigeUmweltauswirkungen : Page
	{
		/// <summary>
		/// Refers to the same object as the first child, so other code can reach it without
		/// indexing Children.
		/// </summary>
		public TextQuestionTextTop SonstigeAuswirkungen_Txt;

		public SonstigeUmweltauswirkungen()
		{
			ID = "SonstigeUmweltauswirkungen";

			var Sonstige_Txt = new TextQuestionTextTop() { ID = "Sonstige_Txt", Rows = 8, MaxLength = 50000 };
			Children.Add(Sonstige_Txt);
			SonstigeAuswirkungen_Txt = Sonstige_Txt;

			var Sab_Sonstige = new FlexibleTable_DdlDdlText {ID = "Sab_Sonstige" };
      Children.Add(Sab_Sonstige);
		}		
	}
}
