/*
 * Holds the list of Massnahme elements and relays their reordering. Whenever Children changes, it
 * subscribes to the index-changed event of each added Massnahme and unsubscribes each removed one.
 * When a child reports a drop, it rebuilds ChildIParentElements from the current Children order
 * and forwards the event through its own MassnahmeIndexChangedEvent. UpdateMassnahmeNumbers, which
 * Massnahme calls after a move, renumbers all children from 1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Reflection;

using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    [DefaultAddableElement(typeof(Massnahme), DisplayName = "Maßnahme")]
    public class Massnahmen : ParentElement
    {
        protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.HandleChildrenCollectionChanged(sender, e);

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (var item in e.NewItems.OfType<Massnahme>())
                {
                    item.MassnahmeIndexChangedEvent += new Massnahme.MassnahmeIndexChangedEventHandler(Massnahme_MassnahmeIndexChangedEventHandler);
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (var item in e.OldItems.OfType<Massnahme>())
                {
                    // Removing a freshly created delegate works because delegates compare equal by
                    // target and method, so this detaches the handler added above.
                    item.MassnahmeIndexChangedEvent -= new Massnahme.MassnahmeIndexChangedEventHandler(Massnahme_MassnahmeIndexChangedEventHandler);
                }
            }
            RaisePropertyChanged(() => Children);
        }

        public override string Name
        {
            get { return Properties.Resources.Massnahmen; }
        }
        
        public List<Massnahme> MassnahmenListe
        {
            // OfType includes subclasses of Massnahme, and a new list is built on each read.
            get { return this.ChildIParentElements.OfType<Massnahme>().ToList(); }
        }
                
        public Massnahmen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");

            this.ID = "Massnahmen";
            this.UserFriendlyName = "Maßnahmen";

            this.UserMayAddChildIParentElements = true;
        }

        #region Mass Unit Events

        public delegate void MassnahmeIndexChangedEventHandler(Massnahme massnahme, MassnahmeIndexChangedEventArgs e);
        public event MassnahmeIndexChangedEventHandler MassnahmeIndexChangedEvent;

        private void Massnahme_MassnahmeIndexChangedEventHandler(Massnahme massnahme, MassnahmeIndexChangedEventArgs e)
        {
            // Rebuilding first lets handlers of the forwarded event read MassnahmenListe in the
            // moved order.
            UpdateChildIParentElements();
            OnMassnahmeIndexChanged(massnahme, e);
        }

        protected virtual void OnMassnahmeIndexChanged(Massnahme massnahme, MassnahmeIndexChangedEventArgs e)
        {
            MassnahmeIndexChangedEventHandler handler = MassnahmeIndexChangedEvent;
            if (handler != null)
            {
                handler(massnahme, e);
            }
        }

        private void UpdateChildIParentElements()
        {
            // The list is cleared and refilled rather than reordered in place, and only Massnahme
            // children are copied, so any other children are left out of it.
            this.ChildIParentElements.Clear();
            foreach (Massnahme child in this.Children.OfType<Massnahme>())
            {
                this.ChildIParentElements.Add(child);
            }
        }

        #endregion
        #region Weitere Methoden

        protected internal void UpdateMassnahmeNumbers()
        {
            // Numbers are assigned in Children order starting at 1. For example, three Maßnahmen
            // get 1, 2 and 3, and UpdateUserFriendlyName receives the same number.
            int number = 1;
            foreach (Massnahme newChild in this.Children.OfType<Massnahme>())
            {
                newChild.Number = number;
                newChild.UpdateUserFriendlyName(number);
                number++;
            }
        }

        #endregion
    }
        
}
