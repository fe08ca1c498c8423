/*
 * Hosts a module view model as both DataContext and ViewModel, and passes activation from Prism's
 * IActiveAware contract on to that view model.
 */
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Microsoft.Practices.Prism;
using System;
using System.Windows;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;


namespace Lanvarex.Wfa.WfaModuleBase.Views
{
    /// <summary>
    /// Interaktionslogik für ExportedWfaModuleStubView.xaml
    /// </summary>

    public partial class ExportedWfaModuleStubView : UserControl, IWfaModuleView, IActiveAware
    {
        private bool isActive;

        /// <summary>
        /// Stores the flag locally and also sets it on ViewModel, so a view model must be present
        /// before the view is activated.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                ViewModel.IsActive = value;
            }
        }

        /// <summary>
        /// True only when a view model is present and it reports that it has a model.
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

        public IWfaModuleViewModel ViewModel { get; set; }

        public event EventHandler IsActiveChanged = delegate { };

        /// <summary>
        /// DataContext is assigned before InitializeComponent, so bindings declared in the XAML
        /// resolve against the view model as soon as the layout loads.
        /// </summary>
        public ExportedWfaModuleStubView(IWfaModuleViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.ViewModel = viewModel;

            InitializeComponent();
        }

    }

}
