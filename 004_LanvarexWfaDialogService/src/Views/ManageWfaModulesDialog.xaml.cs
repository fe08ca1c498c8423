/*
 * Shows a window that lists module views as rows and lets each row cancel an export, export or
 * import through three delegates the caller supplies. The window is its own binding source, and
 * every text and list setter raises PropertyChanged so bound controls refresh. The three delegates
 * are kept here and reach the row view-models by two routes. The delegate setters push a new value
 * into every existing row, and the Views setter copies the current values into each row it builds,
 * so the caller may set Views and the delegates in either order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.DialogService.ViewModels;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.DialogService.Models;

namespace Lanvarex.Wfa.DialogService.Views
{
    /// <summary>
    ///   Interaction logic for ManageWfaModulesDialog.xaml
    /// </summary>
    public partial class ManageWfaModulesDialog : Window, INotifyPropertyChanged
    {
        #region Public Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //Public Events

        #region Fields
        /// <summary>
        /// Each row keeps its own reference to these delegates, so the values stored here are the
        /// ones copied into rows that the Views setter creates later.
        /// </summary>
        Func<IWfaModuleView, IWfaModuleView> cancelExportDelegate;
        Func<IWfaModuleView, bool, IWfaModuleView> exportDelegate;
        Func<IWfaModuleView, IWfaModuleView> importDelegate;

        private string filename;


        private List<IWfaModuleView> views;

        private ObservableCollection<WfaModuleInfoViewModel> wfaModuleInfos;

        private string closeButtonText;
        private string windowTitle;

        #endregion //Fields

        #region Properties

        public Func<IWfaModuleView, IWfaModuleView> CancelExportDelegate
        {
            get
            {
                return this.cancelExportDelegate;
            }
            set
            {
                // Delegate equality decides this, so assigning the same delegate again skips the
                // loop over the rows.
                if (this.cancelExportDelegate != value)
                {
                    this.cancelExportDelegate = value;


                    // Set this delegate for each view model
					foreach ( var wmivm  in this.WfaModuleInfos)
					{
						// Only rows already in the list are updated here, and rows added
						// afterwards take the value from the Views setter instead.
						wmivm.CancelExportDelegate = value;
					}

                }
            }
        }

        public Func<IWfaModuleView, bool, IWfaModuleView> ExportDelegate
        {
            get
            {
                return this.exportDelegate;
            }
            set
            {
                if (this.exportDelegate != value)
                {
                    this.exportDelegate = value;


                    // Set this delegate for each view model
					foreach ( var wmivm  in this.WfaModuleInfos)
					{
						wmivm.ExportDelegate = value;
					}

                }
            }
        }

        public Func<IWfaModuleView, IWfaModuleView> ImportDelegate
        {
            get
            {
                return this.importDelegate;
            }
            set
            {
                if (this.importDelegate != value)
                {
                    this.importDelegate = value;


					// Set this delegate for each view model
					foreach ( var wmivm  in this.WfaModuleInfos)
					{
						wmivm.ImportDelegate = value;
					}
                }
            }
        }

        public string FileName
        {
            get
            {
                return filename;
            }
            set
            {
                // There is no equality check, so assigning the same name still raises a change
                // notice.
                filename = value;
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// The current available views
        /// </summary>
        public List<IWfaModuleView> Views
        {
            get
            {
                return views;
            }
            set
            {
                // The value must not be null, since the loop below enumerates it, and each
                // assignment rebuilds the rows from scratch, dropping the old row view-models and
                // their export states.
                views = value;
                RaisePropertyChanged("Views");

                // Build moduleinfos from views
                WfaModuleInfos.Clear();
                foreach (var view in views)
                {
                    // Only consider views that have a model and a viewmodel
                    if (view.HasViewModelAndModel)
                    {
                        // There could be a dummy model, so reject model if base and not derived class
                        if (view.ViewModel.Model is IWfaBaseModuleModel)
                        {
                            // Such a view gets no row at all, so it cannot be exported or imported
                            // from this dialog.
                            continue;
                        }


                        WfaModuleInfoViewModel moduleInfoVm = new WfaModuleInfoViewModel();
                        WfaModuleInfoModel moduleInfoModel = new WfaModuleInfoModel();

                        // Export state
                        if (view.ViewModel.Model.ExportId == System.Guid.Empty)
                        {
                            // An empty ExportId gives NotExported and so ReadyForImport false; any
                            // other id gives Exported and ReadyForImport true, which enables the
                            // row's cancel-export and import commands.
                            moduleInfoModel.ExportState = WfaModuleExportState.NotExported;
                        }
                        else
                        {
                            moduleInfoModel.ExportState = WfaModuleExportState.Exported;
                        }


                        // Name
                        moduleInfoModel.ModuleName = view.ViewModel.Model.Name;


                        // Handling delegates
                        moduleInfoVm.CancelExportDelegate = this.CancelExportDelegate;
                        moduleInfoVm.ExportDelegate = this.ExportDelegate;
                        moduleInfoVm.ImportDelegate = this.ImportDelegate;

                        // Model must be set before the row's commands are queried, since their
                        // CanExecute methods read Model.ReadyForImport.
                        moduleInfoVm.Model = moduleInfoModel;
                        // The row keeps this view and replaces it with whatever non-null view a
                        // delegate returns.
                        moduleInfoVm.View = view;

                        WfaModuleInfos.Add(moduleInfoVm);
                    }
                }

            }
        }

        public ObservableCollection<WfaModuleInfoViewModel> WfaModuleInfos
        {
            get { return wfaModuleInfos; }
            set
            {
                // Replacing the collection notifies bindings but copies no delegates into its
                // items; the delegate setters and the Views setter work on whichever collection is
                // current when they run.
                if (wfaModuleInfos != value)
                {
                    wfaModuleInfos = value;
                    RaisePropertyChanged("WfaModuleInfos");
                }
            }
        }




        public string CloseButtonText
        {
            get
            {
                return closeButtonText;
            }
            set
            {
                closeButtonText = value;
                RaisePropertyChanged("CloseButtonText");
            }
        }

        public string WindowTitle
        {
            get
            {
                return windowTitle;
            }
            set
            {
                windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }
        #endregion //Properties

        #region Construction
        /// <summary>
        /// Default constructor
        /// </summary>
        public ManageWfaModulesDialog()
        {
            // The window binds to its own properties, and the list is created before
            // InitializeComponent so it is non-null when bindings resolve and when the Views and
            // delegate setters use it.
            this.DataContext = this;

			this.CloseButtonText = Properties.Resources.Button_Close;
			this.WfaModuleInfos = new ObservableCollection<WfaModuleInfoViewModel>();

            this.WindowTitle = Properties.Resources.ManageWfaModulesDialog_Title;

            InitializeComponent();

        } 
        #endregion //Construction



        #region Event Handling
        /// <summary>
        ///   Close the dialog
        /// </summary>
        /// <param name = "sender "></param>
        /// <param name = "e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing does not set DialogResult, so a modal ShowDialog call returns false; any row
            // actions have already taken effect through the delegates.
            Close();
        } 
        #endregion //Event Handling

        #region Misc
        /// <summary>
        /// The event is raised only when a handler is attached, and the name passed must match the
        /// property name for the binding to refresh.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 
        #endregion //Misc
    }
}
