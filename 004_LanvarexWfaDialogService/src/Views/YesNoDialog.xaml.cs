/*
 * Asks a yes/no question in a modal window that binds to its own properties and reports the answer
 * only through DialogResult, true for Yes and false for No. The button texts default to the
 * resource strings, while the message has no default and must be set by the caller.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Lanvarex.Wfa.DialogService.Views
{
    /// <summary>
    ///   Interaction logic for YesNoDialog.xaml
    /// </summary>
    public partial class YesNoDialog : Window, INotifyPropertyChanged
    {
        #region Public Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //Public Events

        #region Fields

        private string messageText;
        /// <summary>
        /// Field initializers run before the constructor body, so these texts are in place before
        /// InitializeComponent builds the controls.
        /// </summary>
        private string noButtonText = Properties.Resources.Button_No;
        private string yesButtonText = Properties.Resources.Button_Yes;

        #endregion //Fields

        #region Properties

        public string MessageText
        {
            get
            {
                return messageText;
            }
            set
            {
                messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }

        public string NoButtonText
        {
            get
            {
                return noButtonText;
            }
            set
            {
                noButtonText = value;
                RaisePropertyChanged("NoButtonText");
            }
        }

        public string YesButtonText
        {
            get
            {
                return yesButtonText;
            }
            set
            {
                yesButtonText = value;
                RaisePropertyChanged("YesButtonText");
            }
        } 
        #endregion //Properties

        #region Construction
        /// <summary>
        /// Default constructor
        /// </summary>
        public YesNoDialog()
        {
            // DataContext is set first, so the controls created by InitializeComponent bind to
            // this window's properties.
            this.DataContext = this;
            InitializeComponent();

            // YesButton exists only after InitializeComponent has created the named controls, so
            // the focus call must follow it.
            YesButton.Focus();
        } 
        #endregion //Construction

        #region Event Handling
        /// <summary>
        ///   Close the dialog with a negative result
        /// </summary>
        /// <param name = "sender "></param>
        /// <param name = "e"></param>
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing from the title bar also makes ShowDialog return false, so a caller cannot
            // tell that apart from No.
            DialogResult = false;
        }


        /// <summary>
        /// Close the dialog with a positive answer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        #endregion //Event Handling

        #region Misc
        /// <summary>
        /// The event is raised only when a handler is attached.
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
