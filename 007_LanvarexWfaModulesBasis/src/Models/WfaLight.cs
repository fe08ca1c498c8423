/*
 * Builds the short form of the assessment as a flat list of seven free-text questions instead of
 * the nested elements that Wfa creates. Every question belongs to the Document category and
 * accepts up to 50000 characters. The first three are mandatory and the other four optional.
 * Financial data is not rebuilt here: VorblattFinanzen is read through BasisModel from the full
 * Wfa's Vorblatt, so both forms work on the same instance.
 */
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class WfaLight : ParentElement
    {
        public BasisModel BasisModel { get; set; }

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set { base.IsEnabled = value; }
        }

        public override string Name
        {
            get { return Resources.WfaLight; }
        }

        public VorblattFinanzen VorblattFinanzen
        {
            // This is resolved on every read without caching, so BasisModel, its Wfa and that
            // Wfa's Vorblatt must exist before it is read.
            get { return this.BasisModel.Wfa.Vorblatt.VorblattFinanzen; }
        }

        public WfaLight(BasisModel basisModel)
        {
            // The start of construction is logged under this type's name before any child is
            // built.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                System.Reflection.MethodBase.GetCurrentMethod().Name);

            ID = "WfaLight";
            // Unlike Wfa, which uses a literal, the user-facing name here comes from the same
            // resource as Name.
            UserFriendlyName = Resources.WfaLight;
            this.BasisModel = basisModel;
            // The children below are added in a fixed order, one question per ID. The two
            // TextQuestionTextTopWithXamlRemark questions carry a Remark next to their HelpText
            // and show eight rows. The plain questions show five rows, or two for
            // RechtsvorschriftenEU and Normerzeugungsverfahren.
            UserMayAddChildIParentElements = false;

            //##################################################################################################
            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "Problemanalyse",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Problemanalyse_Query,
                Remark = Resources.Problemdefinition_Remark,
                HelpText = Properties.Hilfe.Problemanalyse_HelpText,
                Rows = 8
            });

            //##################################################################################################
            Children.Add(new TextQuestionTextTop()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "Ziele",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Ziele_Query,
                HelpText = Properties.Hilfe.Ziele_HelpText,
                Rows = 5
            });

            //##################################################################################################
            Children.Add(new TextQuestionTextTop()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "Massnahmen",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Resources.Massnahmen,
                HelpText = Properties.Hilfe.Massnahmen_HelpText,
                Rows = 5
            });


            //##################################################################################################
            Children.Add(new TextQuestionTextTop()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "AnmerkungenAuswirkungen",
                IsMandatory = false,
                MaxLength = 50000,
                Query = Resources.AnmerkungenAuswirkungen_Query,
                HelpText = Properties.Hilfe.AnmerkungenAuswirkungen_HelpText,
                Rows = 5
            });


            // This question and the next take their help text from Resources rather than
            // Properties.Hilfe, and both are shown with two rows.
            Children.Add(new TextQuestionTextTop()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "RechtsvorschriftenEU",
                IsMandatory = false,
                MaxLength = 50000,
                Query = Resources.RechtsvorschriftenEU_Query,
                HelpText = Resources.Vorblatt_EU_HelpText,
                Rows = 2
            });

            // This is optional like RechtsvorschriftenEU. It is followed by the last question,
            // which again has an XAML remark and eight rows.
            Children.Add(new TextQuestionTextTop()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "Normerzeugungsverfahren",
                IsMandatory = false,
                MaxLength = 50000,
                Query = Resources.Normerzeugungsverfahren_Query,
                HelpText = Resources.Vorblatt_Normerzeugungsverfahren_HelpText,
                Rows = 2
            });


            //##################################################################################################
            Children.Add(new TextQuestionTextTopWithXamlRemark()
            {
                Category = Lanvarex.Wfa.DataStructures.ModelCategory.Document,
                ID = "DatenschutzFolgenabschaetzung",
                IsMandatory = false,
                MaxLength = 50000,
                Query = Resources.DatenschutzFolgenabschaetzung_Query,
                HelpText = Resources.DatenschutzFolgenabschaetzung_Help,
                Remark = Resources.DatenschutzFolgenabschaetzung_Hint,
                Rows = 8
            });
        }

        private void Darstellung_ModelPropertyChangedEvent(object sender, Lanvarex.Wfa.DataStructures.ClassicEvents.ModelPropertyChangedEventArgs e)
        {
            RaiseModelPropertyChanged(sender, e);
        }

    }
}
