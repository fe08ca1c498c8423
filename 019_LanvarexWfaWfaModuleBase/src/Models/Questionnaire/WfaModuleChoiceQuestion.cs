/*
 * A yes/no/unknown question placed in the module-choice category. It carries a list of module type
 * IDs and reports itself consistent whenever it is hidden.
 */
using System.Collections.Generic;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class WfaModuleChoiceQuestion : YesNoUnknownQuestion
    {
        public List<string> ModuleTypeIds
        {
            get { return moduleTypeIds; }
            set
            {
                // The list is compared by reference, so adding or removing items raises no
                // notification.
                if (moduleTypeIds != value)
                {
                    moduleTypeIds = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ModuleTypeIds);
                    }
                }
            }
        }
        private List<string> moduleTypeIds = new List<string>();

        public override bool IsConsistent
        {
            get
            {
                // Wenn diese Frage versteckt ist dann soll sie automatisch immer konsistent sein
                if (!IsVisible)
                    IsConsistent = true;

                return base.IsConsistent;
            }
            set
            {
                base.IsConsistent = value;
            }
        }

        public WfaModuleChoiceQuestion()
        {
            Category = ModelCategory.ModuleChoiceBlock;
        }
    }
}
