/*
 * Hosts one module's view model in a WPF user control: the constructor makes it both the
 * DataContext and ViewModel, and the IActiveAware state set on the view is passed on to the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.ViewModels;

using Microsoft.Practices.Prism;
using Lanvarex.Wfa.Interfaces.Views;


namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Views
{
    /// <summary>
    /// Interaction logic for MikrooekonomieView.xaml
    /// </summary>
    public partial class MikrooekonomieView : UserControl, IWfaModuleView, IActiveAware
    {
        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set 
            { 
                // Passes the value on to the view model, which must implement IActiveAware,
                // otherwise the cast throws.
                isActive = value;
                ((IActiveAware)ViewModel).IsActive = value;
            }
        }
        public bool HasViewModelAndModel
        {
            get
            {
                if ((ViewModel != null) && ViewModel.HasModel) return true;
                else return false;
            }
        }
        public IWfaModuleViewModel ViewModel { get; set; }
        public event System.EventHandler IsActiveChanged = delegate { };

        public MikrooekonomieView(IWfaModuleViewModel viewModel)
        {           
            // DataContext is set before InitializeComponent, so the XAML's bindings find the view
            // model when they are first built.
            DataContext = viewModel;
            ViewModel = viewModel;   
            InitializeComponent();
            
        }
    }
}
