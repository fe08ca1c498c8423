/*
 * Builds a fixed questionnaire section of seven optional free-text questions, each capped at 50000
 * characters and added to Children in a set order inside the constructor. The section's display
 * name comes from resources. VorblattFinanzen is read through the BasisModel passed in, so that
 * model's Wfa and Vorblatt must be set before the property is used.
 */
namespace Lanvarex.Wfa.Modules.Basis.Models
{
	using System.Reflection;
	using Lanvarex.Wfa.DataStructures;
	using Lanvarex.Wfa.LogService;
	using Lanvarex.Wfa.Modules.Basis.Properties;
	using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

	public class WfaLightDarstellung : ParentElement
	{
		public BasisModel BasisModel { get; set; }

		public override string Name { get { return Resources.WfaLightDarstellung; } }

		public VorblattFinanzen VorblattFinanzen
		{
			// Nothing is cached: each read walks BasisModel.Wfa.Vorblatt again, so a null anywhere
			// on that chain throws when the property is read, not at construction.
			get { return BasisModel.Wfa.Vorblatt.VorblattFinanzen; }
		}

		public WfaLightDarstellung(BasisModel basisModel)
		{
			LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name);
			// ID and UserFriendlyName are fixed literals, while Name is looked up from resources.
			ID = "WfaLightDarstellung";
			UserFriendlyName = "Darstellung";
			BasisModel = basisModel;

			// Children keep the order of these Add calls. The two
			// TextQuestionTextTopWithXamlRemark entries are the only ones given a Remark.
			Children.Add(new TextQuestionTextTopWithXamlRemark
			{
				Category = ModelCategory.Important,
				ID = "Problemanalyse",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.Problemanalyse_Query,
				Remark = Resources.Problemdefinition_Remark,
				HelpText = Hilfe.Problemanalyse_HelpText,
				Rows = 8,
			});

			Children.Add(new TextQuestionTextTop
			{
				Category = ModelCategory.Important,
				ID = "Ziele",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.Ziele_Query,
				HelpText = Hilfe.Ziele_HelpText,
				Rows = 5,
			});

			Children.Add(new TextQuestionTextTop
			{
				Category = ModelCategory.Important,
				ID = "Massnahmen",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.Massnahmen,
				HelpText = Hilfe.Massnahmen_HelpText,
				Rows = 5,
			});

			Children.Add(new TextQuestionTextTop
			{
				Category = ModelCategory.Important,
				ID = "AnmerkungenAuswirkungen",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.AnmerkungenAuswirkungen_Query,
				HelpText = Hilfe.AnmerkungenAuswirkungen_HelpText,
				Rows = 5,
			});

			// This question and the next get Rows = 2 instead of 5 or 8, and take their help text
			// from Resources rather than Hilfe.
			Children.Add(new TextQuestionTextTop
			{
				Category = ModelCategory.Important,
				ID = "RechtsvorschriftenEU",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.RechtsvorschriftenEU_Query,
				HelpText = Resources.Vorblatt_EU_HelpText,
				Rows = 2,
			});

			Children.Add(new TextQuestionTextTop
			{
				Category = ModelCategory.Important,
				ID = "Normerzeugungsverfahren",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.Normerzeugungsverfahren_Query,
				HelpText = Resources.Vorblatt_Normerzeugungsverfahren_HelpText,
				Rows = 2,
			});

			Children.Add(new TextQuestionTextTopWithXamlRemark
			{
				Category = ModelCategory.Important,
				ID = "DatenschutzFolgenabschaetzung",
				IsMandatory = false,
				MaxLength = 50000,
				Query = Resources.DatenschutzFolgenabschaetzung_Query,
				HelpText = Resources.DatenschutzFolgenabschaetzung_Help,
				Remark = Resources.DatenschutzFolgenabschaetzung_Hint,
				Rows = 8,
			});

			// Set only after all seven children have been added.
			UserMayAddChildIParentElements = false;
		}
	}
}
