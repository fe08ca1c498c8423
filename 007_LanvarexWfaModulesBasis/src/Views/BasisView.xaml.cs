/*
 * Hosts the Basis module view, binds it to the injected module view model and passes Prism's
 * active state on to that view model.
 */
using System;
using System.ComponentModel.Composition;

using Lanvarex.Wfa.Controls;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;

using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.Basis.Views
{
    /// <summary>
    /// Interaction logic for BasisView.xaml
    /// </summary>
    public partial class BasisView : IWfaModuleView, IActiveAware
    {
        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // The flag is stored here and copied to the view model, so ViewModel must be set
                // before IsActive is assigned.
                isActive = value;
                ViewModel.IsActive = value;
            }
        }

        public bool HasViewModelAndModel
        {
            get
            {
                return ViewModel != null && ViewModel.HasModel;
            }
        }

        public IWfaModuleViewModel ViewModel { get; set; }

        public event EventHandler IsActiveChanged = delegate { };

        public BasisView(IWfaModuleViewModel viewModel)
        {
            // DataContext is set before InitializeComponent, so the XAML bindings see the view
            // model from the start.
            this.DataContext = this.ViewModel = viewModel;
            InitializeComponent();
        }

    }
}
