namespace Lanvarex.Wfa.Modules.KinderJugend.Views
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using System.Windows;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.Regions;
    using Lanvarex.Wpf.Prism.Controls;

    using Lanvarex.Wfa.Interfaces.ViewModels;
    using Lanvarex.Wfa.Interfaces.Views;

    /// <summary>
    /// Interaction logic for KinderJugendView.xaml
    /// </summary>
    public partial class KinderJugendView : UserControl, IWfaModuleView, IActiveAware
    {
        private bool isActive;

        /// <summary>
        /// Setting this pushes the value on to the view model, so it must only be set after
        /// ViewModel is assigned, and the view model must implement IActiveAware or the cast
        /// throws.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                this.isActive = value;

                // IsActive wird im ViewModel gesetzt, da man hier darauf reagieren kann
                // IsActive muss jedoch auch im Codebehind gesetzt werden, da man sonst nicht
                // vom ViewModel aus auf IsActive reagieren kann
                ((IActiveAware)this.ViewModel).IsActive = value;
            }
        }

        /// <summary>
        /// Starts with an empty handler so raising it never needs a null check; the IsActive setter
        /// shown does not raise it.
        /// </summary>
        public event System.EventHandler IsActiveChanged = (e, s) => { };

        /// <summary>
        /// False until both a view model exists and it reports HasModel.
        /// </summary>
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

        public KinderJugendView(IWfaModuleViewModel viewModel)
        {
            // DataContext and ViewModel are assigned before InitializeComponent so bindings
            // created by the XAML already see the view model.
            this.DataContext = viewModel;
            this.ViewModel = viewModel;
            this.InitializeComponent();
        }

        public IWfaModuleViewModel ViewModel { get; set; }
    }
}
