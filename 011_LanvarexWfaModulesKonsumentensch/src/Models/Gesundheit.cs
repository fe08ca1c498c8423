/*
 * Builds a page that starts disabled, with a mandatory text question and a mandatory three-column
 * table. The model nests it under GesundheitSicherheit, so only answer index 2 there enables it.
 */
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class Gesundheit : Page
    {
        public Gesundheit()
        {
            ID = "Gesundheit";
            IsEnabled = false;

            Children.Add(new TextQuestionTextTopWithRemark
            {
                ID = "Gesundheit_Txt",
                IsMandatory = true,
                Rows = 8,
                MaxLength = 50000
            });

            Children.Add(new FlexibleThreeColumnTable
            {
                ID = "Gesundheit_Tab",
                IsMandatory = true
            });
        }
    }
}
