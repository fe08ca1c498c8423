/*
 * Holds the ordered goal list of an assessment and keeps it in step with reordering. Each Ziel
 * added to Children is subscribed to, so a drop on any goal makes this element rebuild
 * ChildIParentElements from Children and forward the event to its own listeners.
 * UpdateZielNumbers, called from Ziel's drop, renumbers the goals in Children order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections.Specialized;

using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;


using Lanvarex.Wfa.DataStructures.CustomAttributes;


namespace Lanvarex.Wfa.Modules.Basis.Models
{
    [DefaultAddableElement(typeof(Ziel), DisplayName = "Ziel")]
    public class Ziele : ParentElement
    {
        protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.HandleChildrenCollectionChanged(sender, e);
            // For a Move, both NewItems and OldItems hold the same goal, so subscribing and then
            // unsubscribing leaves exactly one handler on it, as before.
            if (e.NewItems != null && e.NewItems.Count > 0)
                foreach (Ziel ziel in e.NewItems.OfType<Ziel>())
                    ziel.ZielIndexChangedEvent += Ziel_ZielIndexChangedEventHandler;
            if (e.OldItems != null && e.OldItems.Count > 0)
                foreach (Ziel ziel in e.OldItems.OfType<Ziel>())
                    ziel.ZielIndexChangedEvent -= Ziel_ZielIndexChangedEventHandler;
            RaisePropertyChanged(() => Children);
        }

        /// <summary>
        /// Occurs when the index of a Ziel has changed
        /// </summary>
        public event ZielIndexChangedEventHandler ZielIndexChangedEvent;
        /// <summary>
        /// Represents the method that handles the ZielIndexChanged event
        /// </summary>
        public delegate void ZielIndexChangedEventHandler(Ziel ziel, ZielIndexChangedEventArgs e);

        private void Ziel_ZielIndexChangedEventHandler(Ziel ziel, ZielIndexChangedEventArgs e)
        {
                // The element list is rebuilt before the event is forwarded, so listeners already
                // see the new order.
                UpdateChildIParentElements();
                OnZielIndexChanged(ziel, e);
        }
        protected virtual void OnZielIndexChanged(Ziel ziel, ZielIndexChangedEventArgs e)
        {
            ZielIndexChangedEventHandler handler = ZielIndexChangedEvent;
            if (handler != null)
            {
                handler(ziel, e);
            }
        }

        /// <summary>
        /// Updates the ChildElements list
        /// </summary>
        private void UpdateChildIParentElements()
        {
            // Only Ziel children are copied back, in their Children order; other kinds of child
            // drop out of this list.
            ChildIParentElements.Clear();

            foreach (Ziel item in Children.OfType<Ziel>())
                ChildIParentElements.Add(item);
        }



        public List<Ziel> ZielListe
        {
            // Reflects ChildIParentElements, so its order is that of the last rebuild.
            get { return ChildIParentElements.OfType<Ziel>().ToList(); }
        }

        public override string Name
        {
            get { return Resources.Ziele; }
        }


        public Ziele()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            ID = "Ziele";
            UserFriendlyName = "Ziele";

            UserMayAddChildIParentElements = true;

        }

        /// <summary>
        /// Updates the ziel numbers; 
        /// is called when the order of the Ziele has changed
        /// </summary>
        protected internal void UpdateZielNumbers()
        {
            // Numbers start at 1 and follow Children order; with C, A, B this gives C=1, A=2, B=3.
            int i = 1;
            foreach (Ziel item in Children.OfType<Ziel>())
            {
                item.Number = i;
                item.UpdateUserFriendlyName(i);
                i++;
            }
        }
    }
}
