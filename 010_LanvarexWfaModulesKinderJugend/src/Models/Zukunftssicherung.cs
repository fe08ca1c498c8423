/*
 * Defines a page that starts disabled and holds one mandatory eight-row text question of up to
 * 50000 characters.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models
{
	public class Zukunftssicherung : Page
	{
		public Zukunftssicherung()
		{
			ID = "Zukunftssicherung";
			IsEnabled = false;

			Children.Add(new TextQuestionTextTopWithXamlRemark() { ID = "Zukunftssicherung_Txt", IsMandatory = true, Rows = 8, MaxLength = 50000 });
		}
	}
}
