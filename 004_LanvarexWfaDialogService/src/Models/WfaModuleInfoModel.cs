using System.ComponentModel;
using System.Windows;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Services;

namespace Lanvarex.Wfa.DialogService.Models
{
    /// <summary>
    /// ExportState is a dependency property with a change callback, while ModuleName and
    /// ReadyForImport notify through PropertyChanged.
    /// </summary>
    public class WfaModuleInfoModel : DependencyObject , INotifyPropertyChanged
    {
        #region Public Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //Public Events

        #region Fields
		private string moduleName;
        #endregion //Fields

        #region Public properties / dependency properties

        /// <summary>
        /// The export state of this module (invariant read-only)
        /// </summary>
        public static readonly DependencyProperty ExportStateProperty =
         DependencyProperty.Register( "ExportState", typeof( WfaModuleExportState ), typeof( WfaModuleInfoModel ),
                                      new FrameworkPropertyMetadata(
                                          WfaModuleExportState.Undefined,
                                          new PropertyChangedCallback( OnExportStateChanged ) ) );


        public WfaModuleExportState ExportState
        {
            get { return (WfaModuleExportState)GetValue( ExportStateProperty ); }
            set { SetValue( ExportStateProperty, value ); }
        }


		/// <summary>
		/// The name of the module
		/// </summary>
		public string ModuleName
		{
			get
			{
				return this.moduleName;
			}
			set
			{
				// Assigning an equal name raises no notification.
				if (this.moduleName != value)
				{
					this.moduleName = value;

					RaisePropertyChanged( "ModuleName" );
				}
			}
		}



        /// <summary>
        /// Check if this module is ready for import
        /// </summary>
        public bool ReadyForImport
        {
            // This value is derived and has no setter. Its change notice comes from
            // OnExportStateChanged; for example, Exported gives true and NotExported
            // gives false.
            get { return this.ExportState == WfaModuleExportState.Exported; }
        } 
        #endregion //Public properties / dependency properties

        #region Event handling
        public static void OnExportStateChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            WfaModuleInfoModel model = d as WfaModuleInfoModel;
            if (model != null)
            {
                // The callback runs only when ExportState actually changes value, so setting the
                // same state again raises nothing.
                model.RaisePropertyChanged( "ReadyForImport" );
            }
        } 
        #endregion //Event handling

        #region Misc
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
