/*
 * Builds a page that starts disabled, with a mandatory text question and a mandatory five-column
 * table. The model nests it under FinanzielleAuswirkungen, whose answer index 2 enables it.
 */
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class FinanzielleSituation : Page
    {
        public FinanzielleSituation()
        {
            ID = "FinanzielleSituation";
            IsEnabled = false;

            Children.Add(new TextQuestionTextTopWithRemark
            {
                ID = "Finanzielle_Situation_Txt",
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });
            
            Children.Add(new FlexibleFiveColumnTable
            {
                ID = "Finanzielle_Situation_Tab",
                IsMandatory = true
            });
        }
    }
}
