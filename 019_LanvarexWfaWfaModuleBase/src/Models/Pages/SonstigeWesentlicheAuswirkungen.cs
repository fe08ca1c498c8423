/*
 * Defines a top-level page holding a long free-text question and a three-column table for further
 * effects. IsEmpty reports whether both are unanswered. Vorblatt reads SonstigeAuswirkungen_Txt
 * from this page to decide whether its own text field is enabled.
 */
using System.Linq;
using System.Xml.Schema;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Pages
{
    public class SonstigeWesentlicheAuswirkungen : Page
    {
        public TextQuestionTextTopWithRemark SonstigeAuswirkungen_Txt;

        public FlexibleThreeColumnTable Sonstige_Auswirkungen_Tab;
        public override string Name
        {
            get
            {
                return Resources.SonstigeWesentlicheAuswirkungen_Name;
            }
        }
        public bool IsEmpty 
        { 
            get 
            {
                // Empty only when the text is null or "" and every table row reports IsEmpty; a
                // table with no rows counts as empty because All returns true on an empty
                // sequence.
                return string.IsNullOrEmpty(SonstigeAuswirkungen_Txt.Answer) && Sonstige_Auswirkungen_Tab.Answer.Details.All(row => row.IsEmpty);
            } 
        }
        public SonstigeWesentlicheAuswirkungen()
        {
            ID = "SonstigeWesentlicheAuswirkungen";
            HierarchyLevel = 0;
            UserFriendlyName = Name;

            #region Text-Frage für vage Beschreibung

            // ReadyToRaiseModelPropertyChangedEvent is set at creation; Vorblatt subscribes to
            // this question's AnswerChanged to re-evaluate its text field.
            this.SonstigeAuswirkungen_Txt = new TextQuestionTextTopWithRemark()
            {
                ID = "Sonstige_Auswirkungen_Txt",
                Query = Resources.Sonstige_Auswirkungen_Txt_Query,
                Remark = Resources.Sonstige_Auswirkungen_Txt_Remark,
                ReadyToRaiseModelPropertyChangedEvent = true,
                MaxLength =50000,
                Rows = 8
            };
            Children.Add(SonstigeAuswirkungen_Txt);

            #endregion Text-Frage für vage Beschreibung

            #region Sonstige_Auswirkungen_Tab

            this.Sonstige_Auswirkungen_Tab = new FlexibleThreeColumnTable() { ID = "Sonstige_Auswirkungen_Tab" };
            Children.Add(Sonstige_Auswirkungen_Tab);

            #endregion Sonstige_Auswirkungen_Tab
        }
    }
}
