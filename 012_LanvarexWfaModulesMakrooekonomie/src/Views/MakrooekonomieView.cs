/*
 * WPF user control for the module that takes its view model in the constructor. It sets that view
 * model as both DataContext and ViewModel before loading the XAML, and passes the Prism active
 * state on to the view model.
 */
using System;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views
{
    using System.Windows.Controls;
    using Lanvarex.Wfa.Interfaces.ViewModels;

    /// <summary>
    /// Interaction logic for MakrooekonomieView.xaml
    /// </summary>
    public partial class MakrooekonomieView : UserControl, Lanvarex.Wfa.Interfaces.Views.IWfaModuleView, Microsoft.Practices.Prism.IActiveAware
    {
        private bool isActive;

        /// <summary>
        /// The setter casts the view model to IActiveAware, so a view model without that interface
        /// throws here; this class never raises IsActiveChanged.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value;
            ((Microsoft.Practices.Prism.IActiveAware)ViewModel).IsActive = value; }
        }

        /// <summary>
        /// An empty handler is attached at start, so the event is never null.
        /// </summary>
        public event EventHandler IsActiveChanged = (b, e) =>
        {
        };

        /// <summary>
        /// True only when a view model is set and reports having a model.
        /// </summary>
        public bool HasViewModelAndModel
        {
            get
            {
                if (ViewModel != null && ViewModel.HasModel)
                {
                    return true;
                }

                return false;
            }
        }

        public Lanvarex.Wfa.Interfaces.ViewModels.IWfaModuleViewModel ViewModel { get; set; }

        public MakrooekonomieView(IWfaModuleViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.ViewModel = viewModel;
            this.InitializeComponent();
        }
    }
}
