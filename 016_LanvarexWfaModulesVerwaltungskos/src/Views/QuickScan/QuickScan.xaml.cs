/*
 * Modal window that shows a QuickScanCalculation and ends with OK or Cancel. It is its own
 * DataContext, so the XAML binds to Calculation and to the two button captions read from the
 * resources. The buttons set DialogResult to true or false and close the window.
 */
using System.ComponentModel;
using System.Windows;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views.QuickScan
{
    /// <summary>
    /// Interaktionslogik für QuickScan.xaml
    /// </summary>
    public partial class QuickScan : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string cancelButtonText = Properties.Resources.Button_Cancel;
        private string okButtonText = Properties.Resources.Button_OK;

        public string CancelButtonText {
            get {
                return this.cancelButtonText;
            }
        }

        public string OkButtonText {
            get {
                return this.okButtonText;
            }
        }

        public Models.QuickScanCalculation Calculation { get; set; }

        public QuickScan(Models.QuickScanCalculation calculation)
        {
            this.InitializeComponent();
            this.DataContext = this;

            this.Calculation = calculation;
            // DataContext is assigned before Calculation, so this notice makes bindings that
            // already read the unset property fetch the new value.
            this.RaisePropertyChanged("Calculation");
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is only allowed on a window opened through ShowDialog.
            this.DialogResult = false;
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void RaisePropertyChanged(string propertyName)
        {
            // ReSharper disable once UseNullPropagation
            if(this.PropertyChanged != null)
            {
                // ReSharper disable once ExplicitCallerInfoArgument
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
