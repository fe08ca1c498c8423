using System;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Util
{
	/// <summary>
	/// static helper methods of the Gleichstellung Module, to access properties of the model
	/// </summary>
	public static class ModelHelper
	{
		/// <summary>
		/// Returns false when no base question is answered true, including unanswered (null) ones.
		/// A missing id throws.
		/// </summary>
		public static bool IsEnabledWesentlichkeitskriterium(GleichstellungModel model, string id)
		{
			// checks whether any of enabled base questions for this essential criterion are
			// answered as "true"
			bool retVal = false;
			foreach (var quest in model.WesentlichkeitsKriterien[id].BaseQuestions)
				if ((quest == 0 && model.BaseModuleQuestionFinanz.HasValue && model.BaseModuleQuestionFinanz.Value) ||
				(quest == 2 && model.BaseModuleQuestionLeistungVerteilung.HasValue && model.BaseModuleQuestionLeistungVerteilung.Value) ||
				(quest == 1 && model.BaseModuleQuestionArbeitnehmer.HasValue && model.BaseModuleQuestionArbeitnehmer.Value))
				{
					retVal = true;
					break;
				}

			return retVal;
		}

		/// <summary>
		/// A disabled criterion reports no consistency message; baseFunction is only called for an
		/// enabled one.
		/// </summary>
		public static string CheckConsistency(GleichstellungModel model, string id, Func<string> baseFunction)
		{
			if (!IsEnabledWesentlichkeitskriterium(model, id))
				return string.Empty;

			return baseFunction();
		}
	}
}
