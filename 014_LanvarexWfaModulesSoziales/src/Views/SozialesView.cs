using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Modules.Soziales.ViewModels;
using Microsoft.Practices.Prism;

namespace Lanvarex.Wfa.Modules.Soziales.Views {
    /// <summary>
    ///     Interaction logic für SozialesView.xaml
    /// </summary>
    public partial class SozialesView : IWfaModuleView, IActiveAware {
        public bool HasViewModelAndModel => ViewModel != null && ViewModel.HasModel;

        public IWfaModuleViewModel ViewModel { get; set; }

        #region IWfaModuleView Members

        /// <summary>
        ///     Notifies, the underlying ViewModel/Adapter to get active or disabled.
        /// </summary>
        private bool isActive;

        /// <summary>
        ///     Occurs, when the underlying View was getting active or disabled.
        /// </summary>
        public event EventHandler IsActiveChanged = delegate { };

        /// <summary>
        /// Forwards activation to the view model; the cast throws if the view model does not
        /// implement IActiveAware, and a null ViewModel fails here too.
        /// </summary>
        public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                ((IActiveAware) ViewModel).IsActive = value;
            }
        }

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="SozialesView" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public SozialesView(IWfaModuleViewModel viewModel) {
            // DataContext is set before InitializeComponent so bindings created while loading the
            // XAML already see the view model.
            DataContext = viewModel;

            ViewModel = viewModel;

            InitializeComponent();
        }
    }
}
