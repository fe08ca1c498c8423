/*
 * Adds three choice questions to the child list inherited from the general-data page. All three
 * start hidden and mandatory, and each is tagged with one or more module type ids.
 */
using System.Collections.Generic;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Soziales.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
	public class AllgemeineDatenSoziales : AllgemeineDaten
	{
		/// <summary>
		/// The base constructor runs first, so these questions come after any children it adds, in
		/// the order shown.
		/// </summary>
		public AllgemeineDatenSoziales(WfaModuleModel model) : base(model)
		{
			// This question carries two module type ids; the next two carry only "7000".
			Children.Add(new WfaModuleChoiceQuestion
			{
				ID = "Abschaetzung_Arbeitnehmer",
				ModuleTypeIds = new List<string> { "4000", "7000" },
				IsVisible = false,
				IsMandatory = true
			});
			Children.Add(new WfaModuleChoiceQuestion
			{
				ID = "Abschaetzung_EU2020Sozialzielgruppe",
				ModuleTypeIds = new List<string> { "7000" },
				IsVisible = false,
				IsMandatory = true
			});
			Children.Add(new WfaModuleChoiceQuestion
			{
				ID = "Abschaetzung_Arme",
				ModuleTypeIds = new List<string> { "7000" },
				IsVisible = false,
				IsMandatory = true
			});
		}
	}
}
