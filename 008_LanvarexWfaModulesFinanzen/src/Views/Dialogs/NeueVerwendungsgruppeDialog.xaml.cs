/*
 * Collects a designation, a salary and a number of service hours in a modal window whose bindings
 * resolve against its own properties. The caller reads the three properties once ShowDialog
 * returns true.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs {

    /// <summary>
    /// Interaction logic for NeueVerwendungsgruppeDialog.xaml
    /// </summary>
    public partial class NeueVerwendungsgruppeDialog : Window, INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        public NeueVerwendungsgruppeDialog() {
            // DataContext is set before InitializeComponent so the bindings created while the
            // markup loads already find these properties.
            this.DataContext = this;

            InitializeComponent();
            // The text box gets focus so the user can start typing the designation at once.
            BezeichnungTextBox.Focus();
        }

        private string bezeichnung;
        public String Bezeichnung {
            get { return bezeichnung; }
            set {
                // Notifying only on a real change keeps bindings from refreshing for identical
                // values.
                if (bezeichnung != value) {
                    bezeichnung = value;
                    RaisePropertyChanged("Bezeichnung");
                }
            }
        }

        private decimal gehalt;
        public decimal Gehalt {
            get { return gehalt; }
            set {
                if (gehalt != value) {
                    gehalt = value;
                    RaisePropertyChanged("Gehalt");
                }
            }
        }

        private int leistungsstunden;
        public int Leistungsstunden {
            get { return leistungsstunden; }
            set {
                if (leistungsstunden != value) {
                    leistungsstunden = value;
                    RaisePropertyChanged("Leistungsstunden");
                }
            }
        }

        void CancelButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        void ConfirmationButton_Click(object sender, RoutedEventArgs e) {
            // A true DialogResult is the only case in which the caller uses the entered values.
            DialogResult = true;
            Close();
        }

        private void RaisePropertyChanged(string propertyName) {
            // With no bound listeners the event is null, so it is only raised when something
            // subscribed.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
