/*
 * Builds a page holding two mandatory text questions, each eight rows high with at most 50000
 * characters. Unlike the pages with a selection question, it starts enabled and sets no handler of
 * its own.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class SonstigeAuswirkungen : Page
    {
        public SonstigeAuswirkungen()
        {
            ID = "SonstigeAuswirkungen";

            Children.Add(new TextQuestionTextTopWithRemark
            {
                ID = "Sonstige_Auswirkungen_Txt",
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });
            
            Children.Add(new TextQuestionTextTop
            {
                ID = "Sonstige_Auswirkungen_Tab",
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });
        }
    }
}
