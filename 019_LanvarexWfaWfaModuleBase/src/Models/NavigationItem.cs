/*
 * A bindable tree node: Header and IsEnabled raise PropertyChanged when their values change, and
 * Children starts empty and can be filled but not replaced. Page links the node to its
 * questionnaire page view model.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models
{
    /// <summary>
    /// Node of a module's navigation tree; it points to its questionnaire page and holds the nodes
    /// of the page's subpages.
    /// </summary>
    public class NavigationItem : NotificationObject
    {
        private string header;
        /// <summary>
        /// Nodes start enabled.
        /// </summary>
        private bool isEnabled = true;

        public NavigationItem()
        {
            Children = new ObservableCollection<NavigationItem>();
        }

        public ObservableCollection<NavigationItem> Children { get; private set; }

        public string Header
        {
            get { return header; }
            set
            {
                // Strings compare by value, so assigning equal text raises no PropertyChanged.
                if (header != value)
                {
                    header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        /// <summary>
        /// A plain auto-property: changing Page later raises no PropertyChanged, so bindings keep
        /// showing the old page.
        /// </summary>
        public QuestionnairePage Page { get; set; }
    }
}
