/*
 * Year page view model for the Personalaufwand part. On top of AegJahrBase, it publishes the item
 * types and display names for its two kinds of rows, and it counts how many Leistung and
 * Aufwendung items have been added. The constructor fills the type and name properties from the
 * model classes and from resources. HandleChildrenCollectionChanged runs the base handling first
 * and then raises a counter for each new item. Each setter always stores its value but raises
 * PropertyChanged only while ReadyToRaiseModelPropertyChangedEvent is true.
 */
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Security.Permissions;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Personalaufwand
{
    [CorrespondingModel(typeof(Models.AEGs.Personalaufwand.Jahr))]
    public class Jahr : AegJahrBase
    {
        #region ********************* FIELDS *****************************

        /// <summary>
        /// These are backing fields; write them through the properties so that the equality check
        /// and the notification apply.
        /// </summary>
        protected System.Type aufwendungsTyp;
        protected string aufwendungsTypDisplayName;
        protected System.Type leistungsTyp;
        protected string leistungsTypDisplayName;
        /// <summary>
        /// In this class the counts only grow: the collection handler increments them for added
        /// items, and removals leave them unchanged.
        /// </summary>
        protected int previouslyAddedAufwendungenCount;
        protected int previouslyAddedLeistungenCount;

        #endregion

        protected override void HandleChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The base handling runs before the counters change.
            base.HandleChildrenCollectionChanged(sender, e);
            // NewItems is null for Remove and Reset actions, so those events skip the counting.
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                // For example, one event that adds two Leistung items and one Aufwendung raises
                // PreviouslyAddedLeistungenCount by 2 and PreviouslyAddedAufwendungenCount by 1;
                // items of other types are not counted.
                foreach (var item in e.NewItems)
                {
                    // The two type checks are separate if statements, and each increment goes
                    // through the property setter, so it can raise a notification per item.
                    if (item is Leistung)
                        PreviouslyAddedLeistungenCount++;
                    if (item is Aufwendung)
                        PreviouslyAddedAufwendungenCount++;
                }
            }
        }

        #region *********************** PROPERTIES ***********************
        /// <summary>
        /// Der Binding-Typ für Aufwendungen
        /// </summary>
        public System.Type AufwendungsTyp
        {
            get
            {
                return aufwendungsTyp;
            }
            set
            {
                // Equal values are ignored. Otherwise the field is always updated and only the
                // notification depends on ReadyToRaiseModelPropertyChangedEvent, so a view can
                // miss a change made while that flag is false.
                if (aufwendungsTyp != value)
                {
                    aufwendungsTyp = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(
                            () => AufwendungsTyp);
                }
            }
        }

        /// <summary>
        /// Der Anzeigename für Aufwendungen
        /// </summary>
        public string AufwendungsTypDisplayName
        {
            get { return aufwendungsTypDisplayName; }
            set
            {
                if (aufwendungsTypDisplayName != value)
                {
                    aufwendungsTypDisplayName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => AufwendungsTypDisplayName);
                }
            }
        }

        /// <summary>
        /// Der Binding-Typ für Leitungen
        /// </summary>
        public System.Type LeistungsTyp
        {
            get
            {
                return leistungsTyp;
            }
            set
            {
                if (leistungsTyp != value)
                {
                    leistungsTyp = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(
                            () => LeistungsTyp);
                }
            }
        }

        /// <summary>
        /// Der Anzeigename für Leistungen
        /// </summary>
        public string LeistungsTypDisplayName
        {
            get { return leistungsTypDisplayName; }
            set
            {
                if (leistungsTypDisplayName != value)
                {
                    leistungsTypDisplayName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => LeistungsTypDisplayName);
                }
            }
        }
        
        public int PreviouslyAddedAufwendungenCount
        {
            get { return previouslyAddedAufwendungenCount; }
            set
            {
                if (previouslyAddedAufwendungenCount != value)
                {
                    previouslyAddedAufwendungenCount = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => PreviouslyAddedAufwendungenCount);
                }
            }
        }

        public int PreviouslyAddedLeistungenCount
        {
            get { return previouslyAddedLeistungenCount; }
            set {
                if (previouslyAddedLeistungenCount != value)
                {
                    previouslyAddedLeistungenCount = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => PreviouslyAddedLeistungenCount);
                }
            }
        }
        #endregion

        /// <summary>
        /// The four assignments go through the setters; if ReadyToRaiseModelPropertyChangedEvent is
        /// false at this point, the values are stored without a PropertyChanged.
        /// </summary>
        public Jahr(IModelBase model) : base(model)
        {
            // The model classes Aufwendung and Leistung serve as the binding types for the two row
            // kinds, and their display names come from resources.
            AufwendungsTyp = typeof(Models.AEGs.Personalaufwand.Aufwendung);
            AufwendungsTypDisplayName = Resources.Personalaufwand;
            LeistungsTyp = typeof(Models.AEGs.Personalaufwand.Leistung);
            LeistungsTypDisplayName = Resources.Leistung;
        }
    }
}
