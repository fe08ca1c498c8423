/*
 * Module view pairing a UserControl with its IWfaModuleViewModel. IsActive is stored and forwarded
 * to the view model, and HasViewModelAndModel reports whether a view model with a model is
 * attached.
 */
using System;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;
using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for VerwaltungskostenBuergerView.xaml
    /// </summary>
    public partial class VerwaltungskostenBuergerView : UserControl, IWfaModuleView
    {
        public bool IsActive {
            get {
                return isActive;
            }
            set {
                isActive = value;
                ViewModel.IsActive = value;
            }
        }

        public bool HasViewModelAndModel
        {
            get
            {
                if(ViewModel != null && ViewModel.HasModel)
                {
                    return true;
                }
                return false;
            }
        }

        public IWfaModuleViewModel ViewModel { get; set; }
        /// <summary>
        /// The empty default handler means raising this event never needs a null check.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };

        private bool isActive;

        public VerwaltungskostenBuergerView(IWfaModuleViewModel viewModel)
        {
            // DataContext is set before InitializeComponent so the XAML bindings find the view
            // model when they are created.
            DataContext = viewModel;
            ViewModel = viewModel;
            InitializeComponent();
        }
    }
}
