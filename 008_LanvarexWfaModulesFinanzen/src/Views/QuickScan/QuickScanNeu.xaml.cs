/*
 * Dialog window that adds up the quick scan: a list of personnel cost rows, one operating material
 * cost block and a list of further cost rows. The window is its own binding source and raises
 * PropertyChanged for each total and collection it exposes. Every row and the block report amount
 * changes through events that all lead to UpdateCalculations. That method totals the personnel
 * costs, hands that total to the material cost block as its base, totals the further costs and
 * adds all three into AufwendungenEHGesamt. OK and Cancel close the window with DialogResult true
 * or false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lanvarex.Wfa.Modules.Finanzen.Views.QuickScan
{
    /// <summary>
    /// Interaction logic for QuickScanNeu.xaml
    /// </summary>
    public partial class QuickScanNeu : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private decimal _aufwendungenEHGesamt;

        public decimal AufwendungenEHGesamt
        {
            get { return _aufwendungenEHGesamt; }
            set
            {
                if (_aufwendungenEHGesamt != value)
                {
                    _aufwendungenEHGesamt = value;
                    RaisePropertyChanged("AufwendungenEHGesamt");
                }
            }
        }

        private BetrieblicherSachaufwand _betrieblicherSachwaufwand;

        public BetrieblicherSachaufwand BetrieblicherSachaufwand
        {
            get { return _betrieblicherSachwaufwand; }
            set
            {
                if (_betrieblicherSachwaufwand != value)
                {
                    _betrieblicherSachwaufwand = value;
                    RaisePropertyChanged("BetrieblicherSachaufwand");
                }
            }
        }

        private ObservableCollection<Personalaufwand> _personalaufwendungen;

        public ObservableCollection<Personalaufwand> Personalaufwendungen
        {
            get { return _personalaufwendungen; }
            set
            {
                if (_personalaufwendungen != value)
                {
                    _personalaufwendungen = value;
                    RaisePropertyChanged("Personalaufwendungen");
                }
            }
        }

        private decimal _personalaufwandGesamt;

        public decimal PersonalaufwandGesamt
        {
            get { return _personalaufwandGesamt; }
            set
            {
                if (_personalaufwandGesamt != value)
                {
                    _personalaufwandGesamt = value;
                    RaisePropertyChanged("PersonalaufwandGesamt");
                }
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<WeitererAufwand> _weitereAufwendungen;

        public ObservableCollection<WeitererAufwand> WeitereAufwendungen
        {
            get { return _weitereAufwendungen; }
            set
            {
                if (_weitereAufwendungen != value)
                {
                    _weitereAufwendungen = value;
                    RaisePropertyChanged("WeitereAufwendungen");
                }
            }
        }

        private decimal _weitererAufwandGesamt;

        public decimal WeitererAufwandGesamt
        {
            get { return _weitererAufwandGesamt; }
            set
            {
                if (_weitererAufwandGesamt != value)
                {
                    _weitererAufwandGesamt = value;
                    RaisePropertyChanged("WeitererAufwandGesamt");
                }
            }
        }

        /// <summary>
        /// The collections must exist before the first rows are added, because numbering uses their
        /// Count. They are also created before InitializeComponent so the bindings find them, and
        /// the final UpdateCalculations sets the totals from the starting rows.
        /// </summary>
        public QuickScanNeu()
        {
            BetrieblicherSachaufwand = new BetrieblicherSachaufwand();
            BetrieblicherSachaufwand.AufwendungenHaveChanged += BetrieblicherSachaufwand_AufwendungenHaveChanged;
            Personalaufwendungen = new ObservableCollection<Personalaufwand>();
            WeitereAufwendungen = new ObservableCollection<WeitererAufwand>();
            AddPersonalaufwand();
            AddWeitererAufwand();
            InitializeComponent();

            UpdateCalculations();
        }

        private void ButtonAddPersonalaufwand_Click(object sender, RoutedEventArgs e)
        {
            AddPersonalaufwand();
        }

        private void ButtonAddWeitererAufwand_Click(object sender, RoutedEventArgs e)
        {
            AddWeitererAufwand();
        }

        private void ButtonRemovePersonalaufwand_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the row to remove; if the Tag holds anything else, nothing
            // happens.
            var button = sender as Button;
            var personalaufwand = button.Tag as Personalaufwand;
            if (personalaufwand != null)
            {
                // Unsubscribing first means the removed row can no longer trigger recalculation of
                // totals it no longer belongs to.
                personalaufwand.AufwendungenHaveChanged -= personalaufwand_AufwendungenHaveChanged;
                Personalaufwendungen.Remove(personalaufwand);
                UpdateCalculations();
            }
        }

        private void ButtonRemoveWeitererAufwand_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var weitererAufwand = button.Tag as WeitererAufwand;
            if (weitererAufwand != null)
            {
                weitererAufwand.GesamtaufwandChanged -= weitererAufwand_AufwendungenHaveChanged;
                WeitereAufwendungen.Remove(weitererAufwand);
                UpdateCalculations();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void BetrieblicherSachaufwand_AufwendungenHaveChanged(object sender, EventArgs e)
        {
            UpdateCalculations();
        }

        private void personalaufwand_AufwendungenHaveChanged(object sender, EventArgs e)
        {
            UpdateCalculations();
        }

        private void weitererAufwand_AufwendungenHaveChanged(object sender, EventArgs e)
        {
            UpdateCalculations();
        }

        public void AddPersonalaufwand()
        {
            // Row numbers come from the current count, so a row added to a list of two gets number
            // 3.
            var personalaufwand = new Personalaufwand(Personalaufwendungen.Count + 1);
            personalaufwand.AufwendungenHaveChanged += personalaufwand_AufwendungenHaveChanged;
            Personalaufwendungen.Add(personalaufwand);
        }

        public void AddWeitererAufwand()
        {
            var weitererAufwand = new WeitererAufwand(WeitereAufwendungen.Count + 1);
            weitererAufwand.GesamtaufwandChanged += weitererAufwand_AufwendungenHaveChanged;
            WeitereAufwendungen.Add(weitererAufwand);
        }

        public void UpdateCalculations()
        {
            PersonalaufwandGesamt = Personalaufwendungen.Sum(aufwand => aufwand.AufwendungenEH);
            // The material cost block takes its amount from the personnel total, so this call must
            // follow the personnel sum and come before the block's AufwendungenEH is read below.
            // If the block's amount changes, its event calls back into this method; because the
            // setters are guarded, the nested run stops once the values stay the same.
            BetrieblicherSachaufwand.SetBaseAufwendungen(PersonalaufwandGesamt);
            WeitererAufwandGesamt = WeitereAufwendungen.Sum(aufwand => aufwand.Gesamtaufwand);
            // Example: a personnel total of 100000, a block at 35 percent and further costs of
            // 5000 give 100000 + 35000 + 5000 = 140000.
            AufwendungenEHGesamt = PersonalaufwandGesamt + BetrieblicherSachaufwand.AufwendungenEH + WeitererAufwandGesamt;
        }

        /// <summary>
        /// Raises PropertyChanged by name, so each string must match its property's name for
        /// bindings to refresh.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
