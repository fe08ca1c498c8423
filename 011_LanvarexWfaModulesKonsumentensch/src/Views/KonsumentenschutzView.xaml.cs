/*
 * UserControl for the Konsumentenschutz module. It receives its view model in the constructor and
 * uses it as DataContext. It forwards activation state to the view model and reports whether a
 * view model with a model is present.
 */
namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Views
{
    using System;
    using System.Windows.Controls;
    using Microsoft.Practices.Prism;

    using Lanvarex.Wfa.Interfaces.ViewModels;
    using Lanvarex.Wfa.Interfaces.Views;

    /// <summary>
    /// Interaction logic for KonsumentenschutzView.xaml
    /// </summary>
    public partial class KonsumentenschutzView : UserControl, IWfaModuleView, IActiveAware
    {
        private bool isActive;

        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                // The value is stored and then forwarded; ViewModel must be set and implement
                // IActiveAware, or the forwarding throws.
                this.isActive = value;
                ((IActiveAware)this.ViewModel).IsActive = value;
            }
        }

        /// <summary>
        /// Starts with an empty handler, so invoking the event never needs a null check.
        /// </summary>
        public event EventHandler IsActiveChanged = (e, s) => { };

        public bool HasViewModelAndModel
        {
            get
            {
                if (this.ViewModel != null && ViewModel.HasModel == true)
                {
                    return true;
                }

                return false;
            }
        }

        public KonsumentenschutzView(IWfaModuleViewModel viewModel)
        {
            // The view model is set as DataContext and ViewModel before the XAML is loaded.
            this.DataContext = viewModel;
            this.ViewModel = viewModel;
            this.InitializeComponent();
        }

        public IWfaModuleViewModel ViewModel { get; set; }
    }
}
