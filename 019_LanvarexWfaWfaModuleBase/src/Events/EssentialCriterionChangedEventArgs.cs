/*
 * Event data reporting that an essential criterion, identified by its ID and option type, now
 * exists or no longer exists; all three values are fixed once the object is constructed.
 */
using System;

namespace Lanvarex.Wfa.WfaModuleBase.Events
{
    public class EssentialCriterionChangedEventArgs : EventArgs
    {
        public EssentialCriterionChangedEventArgs(string id, Models.Pages.WesentlichkeitsKriterium.EnumOptionType optionType, bool exists)
    : base()
        {
            this.ID = id;
            this.OptionType = optionType;
            this.Exists = exists;
        }

    public bool Exists { get; private set; }

        public string ID { get; private set; }

        public Models.Pages.WesentlichkeitsKriterium.EnumOptionType OptionType { get; private set; }
    }
}
