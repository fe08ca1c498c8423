/*
 * A WPF user control that displays a module view model and passes Prism's activation state on to
 * it, using the constructor's view model as both DataContext and ViewModel.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Prism;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;

namespace Lanvarex.Wfa.Modules.Finanzen.Views
{
    /// <summary>
    ///     Interaktionslogik für FinanzenView.xaml
    /// </summary>
    public partial class FinanzenView : UserControl, IWfaModuleView, IActiveAware
    {
        #region IActiveAware

        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // The view model must implement IActiveAware, or this cast throws
                // InvalidCastException.
                isActive = value;
                ((IActiveAware)ViewModel).IsActive = value;
                GC.Collect();
            }
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event EventHandler IsActiveChanged = (a,b)=>{};

        #endregion

        public bool HasViewModelAndModel
        {
            get
            {

                // A missing view model yields false instead of throwing.
                if (ViewModel != null && ViewModel.HasModel)
                    return true;
                return false;
            }
        }

       #region Constructor, ViewModel

        public FinanzenView(IWfaModuleViewModel viewModel)
        {
            // Set before InitializeComponent so XAML bindings resolve against the view model as
            // they are created.
            DataContext = viewModel;
            ViewModel = viewModel;
            InitializeComponent();
        }
        public IWfaModuleViewModel ViewModel { get; set; }

        #endregion
    }
}
