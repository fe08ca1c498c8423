/*
 * Builds the "AR" questionnaire section: a mandatory yes/no/unknown decision followed by a
 * mandatory free-text question that starts disabled. Each PropertyChanged of the decision question
 * passes that question and this section's children to ModelHelper.SetChildrenEnabled. It then
 * raises VertiefendeAbschaetzungChangedEvent with the current answer, so listeners outside the
 * section hear about the decision. The section itself also starts disabled at hierarchy level 1.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Makrooekonomie.Events;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public class Arbeit : ParentElement
    {
        public override string Name
        {
            get { return Resources.Arbeit; }
        }

        public Arbeit()
        {
            ID = "AR";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            // Child IDs are the section ID plus a suffix, e.g. "AR" gives "AR_Entscheidung", which
            // keeps them apart from the "KA" children built the same way.
            var arbeitEntscheidung = new YesNoUnknownQuestionMaximumWidth
            {
                ID = ID + "_Entscheidung",
                Query = Resources.ArbeitEntscheidung,
                HelpText = Resources.ArbeitEntscheidungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            arbeitEntscheidung.PropertyChanged += ArbeitEntscheidung_PropertyChanged;

            Children.Add(arbeitEntscheidung);

            // Starts disabled, and this class changes it afterwards only through the helper call
            // in the handler.
            var arbeitBeeinflussungText = new TextQuestionTextTopWithXamlRemark
            {
                ID = ID + "_BeeinflussungText",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.ArbeitBeeinflussungText,
                Remark = Resources.ArbeitBeeinflussungRemark,
                HelpText = Resources.ArbeitBeeinflussungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };

            Children.Add(arbeitBeeinflussungText);
        }

        /// <summary>
        /// Runs on every PropertyChanged of the decision question, whichever property changed; a
        /// null Answer is sent to listeners as false.
        /// </summary>
        public void ArbeitEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var node = sender as YesNoUnknownQuestion;
            ModelHelper.SetChildrenEnabled(node, Children, 1);
            OnVertiefendeAbschaetzungChangedEvent(new VertiefendeAbschaetzungChangedEventArgs(node.Answer ?? false, null));
        }

        public event VertiefendeAbschaetzungChangedEventHandler VertiefendeAbschaetzungChangedEvent;

        protected virtual void OnVertiefendeAbschaetzungChangedEvent(VertiefendeAbschaetzungChangedEventArgs e)
        {
            // The delegate is copied to a local first, so a subscriber removing itself between the
            // null check and the call cannot leave a null to invoke.
            var handler = VertiefendeAbschaetzungChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public delegate void VertiefendeAbschaetzungChangedEventHandler(object sender, VertiefendeAbschaetzungChangedEventArgs e);
    }
}
