/*
 * Builds the full assessment as a fixed tree of four child elements that the user cannot extend:
 * Problemanalyse, Ziele, Massnahmen and Vorblatt. Each child is added to Children, enabled to
 * raise model change events and subscribed to one shared handler. That handler re-raises each
 * child event from this element with the child kept as sender. Listeners on this element therefore
 * see changes from all four children.
 */
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class Wfa : ParentElement
    {
        public BasisModel BasisModel { get; set; }

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set { base.IsEnabled = value; }
        }

        public Massnahmen Massnahmen { get; private set; }

        public override string Name
        {
            // The display name comes from the localized resources, not from the literal
            // UserFriendlyName set in the constructor.
            get { return Resources.Wfa; }
        }

        public WfaProblemanalyse Problemanalyse { get; set; }

        public Vorblatt Vorblatt { get; set; }

        public Ziele Ziele { get; private set; }

        public Wfa(BasisModel basisModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName,
                System.Reflection.MethodBase.GetCurrentMethod().Name);

            ID = "Wfa";
            UserFriendlyName = "WFA";
            UserMayAddChildIParentElements = false;

            //##################################################################################################
            Problemanalyse = new WfaProblemanalyse(basisModel);
            Children.Add(Problemanalyse);
            Problemanalyse.ReadyToRaiseModelPropertyChangedEvent = true;
            Problemanalyse.ModelPropertyChangedEvent += ChildIParentElement_ModelPropertyChangedEvent;

            //##################################################################################################
            Ziele = new Ziele();
            Children.Add(Ziele);
            Ziele.ReadyToRaiseModelPropertyChangedEvent = true;
            Ziele.ModelPropertyChangedEvent += ChildIParentElement_ModelPropertyChangedEvent;


            //##################################################################################################
            Massnahmen = new Massnahmen();
            Children.Add(Massnahmen);
            Massnahmen.ReadyToRaiseModelPropertyChangedEvent = true;
            Massnahmen.ModelPropertyChangedEvent += ChildIParentElement_ModelPropertyChangedEvent;

            //##################################################################################################
            this.BasisModel = basisModel;

            Vorblatt = new Vorblatt(BasisModel);
            Children.Add(Vorblatt);
            Vorblatt.ReadyToRaiseModelPropertyChangedEvent = true;
            Vorblatt.ModelPropertyChangedEvent += ChildIParentElement_ModelPropertyChangedEvent;
        }

        private void ChildIParentElement_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            // The original sender and arguments pass through unchanged, so a listener can still
            // tell which child changed.
            RaiseModelPropertyChanged(sender, e);
        }
    }
}
