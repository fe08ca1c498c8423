/*
 * A selectable answer choice whose text is fixed at construction; a new IsSelected value first
 * notifies bindings through PropertyChanged and then calls the change handlers.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    /// <summary>
    /// One choice of a multiple selection question; a change of IsSelected is reported through
    /// ListSelectItemChangedEvent.
    /// </summary>
    public class ListSelectItem : NotificationObject
    {
        private bool isSelected;

        public event EventHandler ListSelectItemChangedEvent;

        public ListSelectItem(string choiceText)
        {
            ChoiceText = choiceText;
        }

        public string ChoiceText { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Setting the current value again raises neither notification.
                if (isSelected != value)
                {
                    isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                    // The delegate is copied to a local so that a handler removed between the null
                    // check and the call cannot leave a null delegate to invoke.
                    var handler = ListSelectItemChangedEvent;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }
        }
    }
}
