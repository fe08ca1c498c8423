/*
 * Page view model for a grouping that, each time it is constructed, appends one new
 * default-constructed answer to its child table.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using System.Linq;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.ViewModels
{
	public class Gruppierung : QuestionnairePage
	{
		public Gruppierung(IModelBase model)
			: base(model)
		{
			// Single throws unless exactly one child has this ID, and the casts throw if the model
			// or that child has another type.
			var verwaltungstaetigkeitenModel = (Models.Questionnaire.VerwaltungskostenTable) ((Models.Gruppierung) model).Children.Single(c => c.ID == "Verwaltungstaetigkeiten_Tab");

			verwaltungstaetigkeitenModel.Answer.Add(new VerwaltungskostenAnswer());
		}
	}
}
