using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DialogService.Models;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.Interfaces.Models;
using System.Windows;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.DialogService.ViewModels
{
    /// <summary>
    /// Class that represents the view model of a WFa module
    /// Its a dependency object as we need special binding to the view.
    /// </summary>
    public class WfaModuleInfoViewModel : DependencyObject
    {

        #region Public Properties / DependencyProperties
		/// <summary>
		/// The view 
		/// </summary>
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register( "View", typeof( IWfaModuleView ), typeof( WfaModuleInfoViewModel ),
                                         new PropertyMetadata( null ) );

        /// <summary>
        /// View is a dependency property, so replacing it after a command is visible to anything
        /// bound to it.
        /// </summary>
        public IWfaModuleView View
        {
            get { return (IWfaModuleView)GetValue( ViewProperty ); }
            set { SetValue( ViewProperty, value ); }
        }


		/// <summary>
		/// Each vie model has a model for internal data
		/// </summary>
        public WfaModuleInfoModel Model { get; set; }

		/// <summary>
		/// Delegate for canceling an export. Each viewmodel is linked to the same delegates
		/// </summary>
		public Func<IWfaModuleView, IWfaModuleView> CancelExportDelegate;

		/// <summary>
		/// Delegate for exporting a module. Each viewmodel is linked to the same delegates. 2nd parameter: 
		/// Should remove all coverage (if true)
		/// </summary>
		public Func<IWfaModuleView, bool, IWfaModuleView> ExportDelegate;

		/// <summary>
		/// Delegate for importing a module. Each viewmodel is linked to the same delegates
		/// </summary>
		public Func<IWfaModuleView, IWfaModuleView> ImportDelegate;

		#region Commands
		/// <summary>
		/// All three commands are created in the constructor. Their CanExecute methods read Model,
		/// so Model must be assigned before the UI queries them.
		/// </summary>
		public DelegateCommand CancelExportCommand { get; set; }
		public DelegateCommand ExportCommand { get; set; }
		public DelegateCommand ImportCommand { get; set; }

	    #endregion //Commands

        #endregion //Public Properties / DependencyProperties

        #region Constructors
        /// <summary>
	    /// Default constructor
	    /// </summary>
        public WfaModuleInfoViewModel()
	    {
            CancelExportCommand = new DelegateCommand( ExecuteCancelExport, CanExecuteCancelExport );
            ExportCommand = new DelegateCommand( ExecuteExport, CanExecuteExport );
            ImportCommand = new DelegateCommand( ExecuteImport, CanExecuteImport );
	    } 
        #endregion //Constructors



        #region Command handling
        protected bool CanExecuteCancelExport()
	    {
		    // Cancel export is enabled only while the module is in the exported state.
		    return Model.ReadyForImport;
	    }


	    protected bool CanExecuteExport()
	    {
		    // Export stays enabled in every state, including when the module is already exported.
		    return true;
	    }


		protected bool CanExecuteImport()
	    {
		    return Model.ReadyForImport;
	    }

        protected void ExecuteCancelExport()
        {
            if ( (View != null) && (CancelExportDelegate != null ) )
            {
                // A null return leaves View and the export state unchanged. A non-null view
                // replaces the current one, so the next command acts on the returned view.
                IWfaModuleView view = CancelExportDelegate( View );

                if (view != null)
                {
                    View = view;

                    Model.ExportState = WfaModuleExportState.NotExported;

                    // Invoke refresh for command usability
                    this.CancelExportCommand.RaiseCanExecuteChanged();
                    // DelegateCommand does not requery CanExecute on its own, so all three
                    // commands are refreshed after the state change.
                    this.ExportCommand.RaiseCanExecuteChanged();
                    this.ImportCommand.RaiseCanExecuteChanged();
                }
            }
        }


        protected void ExecuteExport()
        {
            if ( ( View != null ) && ( ExportDelegate != null ) )
            {
                // False is passed as the second argument; the delegate's documentation says true
                // would remove all coverage.
                IWfaModuleView view = ExportDelegate(View, false);

                if (view != null)
                {
                    View = view;

                    Model.ExportState = WfaModuleExportState.Exported;

                    // Invoke refresh for command usability
                    this.CancelExportCommand.RaiseCanExecuteChanged();
                    this.ExportCommand.RaiseCanExecuteChanged();
                    this.ImportCommand.RaiseCanExecuteChanged();
                }
            }
        }


		protected void ExecuteImport()
        {
            if ( ( View != null ) && ( ImportDelegate != null ) )
            {
                IWfaModuleView view = ImportDelegate(View);

                if (view != null)
                {
                    View = view;

                    // A successful import puts the module back to not exported, which disables
                    // import and cancel export again.
                    Model.ExportState = WfaModuleExportState.NotExported;

                    // Invoke refresh for command usability
                    this.CancelExportCommand.RaiseCanExecuteChanged();
                    this.ExportCommand.RaiseCanExecuteChanged();
                    this.ImportCommand.RaiseCanExecuteChanged();
                }
            }
        }
	    #endregion //Command handling
    }
}
