using System.ComponentModel;
using System.Windows;

using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views.QuickScan
{
	/// <summary>
	/// Interaction logic for QuickScan.xaml
	/// </summary>
	public partial class QuickScan : Window, INotifyPropertyChanged
	{	
		#region Event

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		
		#region Field

		private string cancelButtonText = Properties.Resources.Button_Cancel;
		private string okButtonText = Properties.Resources.Button_OK;

		#endregion

		#region Properties

		public string CancelButtonText
		{
			get
			{
				return this.cancelButtonText;
			}
		}

		public string OkButtonText
		{
			get
			{
				return this.okButtonText;
			}
		}

		public QuickScanCalculation Calculation { get; set; }

		#endregion
		
		#region Constructor

		public QuickScan(QuickScanCalculation calculation)
		{
			InitializeComponent();
			
			// The window binds to itself, so the XAML reaches the button texts directly and the
			// figures through Calculation.
			this.DataContext = this;
			
			// Calculation is set after the data context and its setter raises no change notice,
			// so the notice is raised here for the bindings that already read it.
			this.Calculation = calculation;
			this.RaisePropertyChanged("Calculation");
			
		}

		#endregion

		#region Methods

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult on a modal window closes it already; Close is then a second
			// request for the same outcome.
			DialogResult = false;
			Close();
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		#endregion

		#region Utility

		private void RaisePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		} 

		#endregion


	}
}
