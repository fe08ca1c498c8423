/*
 * Builds the "KA" questionnaire section with the same shape as the "AR" one. It holds a mandatory
 * yes/no/unknown decision and a mandatory eight-row free-text question, capped at 50000
 * characters, that starts disabled. Each PropertyChanged of the decision passes that question and
 * the section's children to ModelHelper.SetChildrenEnabled. Unlike the "AR" section, no event is
 * raised afterwards.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public class Kapital : ParentElement
    {
        public override string Name
        {
            get { return Resources.Kapital; }
        }

        public Kapital()
        {
            ID = "KA";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            var kapitalEntscheidung = new YesNoUnknownQuestionMaximumWidth
            {
                ID = ID + "_Entscheidung",
                Query = Resources.KapitalEntscheidung,
                HelpText = Resources.KapitalEntscheidungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            kapitalEntscheidung.PropertyChanged += KapitalEntscheidung_PropertyChanged;

            Children.Add(kapitalEntscheidung);

            // Starts disabled, and this class changes it afterwards only through the helper call
            // in the handler.
            var kapitalBeeinflussungText = new TextQuestionTextTopWithXamlRemark
            {
                ID = ID + "_BeeinflussungText",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.KapitalBeeinflussungText,
                Remark = Resources.KapitalBeeinflussungRemark,
                HelpText = Resources.KapitalBeeinflussungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };

            Children.Add(kapitalBeeinflussungText);
        }

        /// <summary>
        /// Reacts to any property change of the decision, not only its answer, and passes 1 as the
        /// helper's third argument, as the "AR" handler does.
        /// </summary>
        public void KapitalEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var node = sender as YesNoUnknownQuestion;
            ModelHelper.SetChildrenEnabled(node, Children, 1);
        }
    }
}
