/*
 * User control that displays a module view model and passes Prism activation on to it. The
 * constructor sets the given view model as both DataContext and ViewModel before
 * InitializeComponent, so bindings resolve against it when the XAML loads. Setting IsActive stores
 * the flag and then writes the same value to the view model through IActiveAware.
 */
using Lanvarex.Wfa.Controls;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wpf.Prism.Controls;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Views
{
    /// <summary>
    /// Interaction logic for GleichstellungView.xaml
    /// </summary>
    public partial class GleichstellungView : UserControl, IWfaModuleView, Microsoft.Practices.Prism.IActiveAware, IComponentConnector
    {
        private bool isActive = false;

        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                // The flag is stored first; the cast that follows throws if ViewModel is null or
                // does not implement IActiveAware.
                this.isActive = value;
                ((Microsoft.Practices.Prism.IActiveAware)this.ViewModel).IsActive = value;
            }
        }

        public GleichstellungView(IWfaModuleViewModel viewModel)
        {
            this.DataContext = viewModel;
            this.ViewModel = viewModel;
            InitializeComponent();
        }

        public bool HasViewModelAndModel
        {
            // False when no view model is set; otherwise whatever the view model reports for
            // HasModel.
            get { return this.ViewModel != null && this.ViewModel.HasModel; }
        }

        public IWfaModuleViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with an empty handler, so invoking it never meets a null delegate.
        /// </summary>
        public event EventHandler IsActiveChanged = (a, e) => { };
        }
}
