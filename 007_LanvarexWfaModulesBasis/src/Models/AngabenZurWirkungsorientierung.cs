/*
 * Parent element for the Wirkungsorientierung table that users may neither extend nor delete; code
 * adds and removes rows through its two methods.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    /// <summary>
    /// Diese ParentElement modeliert die Tabelle der Angaben zur Wirkungsorientierung
    /// </summary>
    public class AngabenZurWirkungsorientierung : ParentElement
    {
        public override string Name
        {
            get { return "Angaben zur Wirkungsorientierung"; }
        }

        /// <summary>
        /// Starts with exactly one row, which is added after the user flags are cleared.
        /// </summary>
        public AngabenZurWirkungsorientierung()
        {
            ID = "AngabenZurWirkungsorientierung";
            UserFriendlyName = "Angaben zur Wirkungsorientierung";
            UserMayAddChildIParentElements = false;
            UserMayAddChildren = false;
            UserMayDeleteThisElement = false;
            AddAngabe();
        }

        public void AddAngabe()
        {
            this.Children.Add(new AngabeZurWirkungsorientierung());
        }

        public void RemoveAngabe(AngabeZurWirkungsorientierung angabe)
        {
            if (this.Children.Contains(angabe))
            {
                this.Children.Remove(angabe);
            }
            // Notifies HasChildren after every call, even when the row was not a child; AddAngabe
            // sends no such notification.
            RaisePropertyChanged(() => HasChildren);
        }
    }
}
