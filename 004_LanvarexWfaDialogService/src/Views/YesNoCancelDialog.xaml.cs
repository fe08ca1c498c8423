/*
 * Asks a three-way question in a modal window that binds to its own text properties. The answer is
 * reported twice: DialogResult is true only for Yes and false for both No and Cancel, while Tag
 * holds the YesNoCancel value that tells No from Cancel. Callers read Tag after the window closes
 * to get the exact choice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Lanvarex.Wfa.DialogService.Views
{
    /// <summary>
    ///   Interaction logic for YesNoCancelDialog.xaml
    /// </summary>
    public partial class YesNoCancelDialog : Window, INotifyPropertyChanged
    {
        #region Public Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //Public Events

        #region Fields

        /// <summary>
        /// Neither message line gets a default, unlike the button texts and title, which the
        /// constructor fills from the resource strings.
        /// </summary>
        private string cancelButtonText;
        private string messageText;
        private string messageText2;
        private string noButtonText;
        private string windowTitle;
        private string yesButtonText;

        #endregion //Fields

        #region Properties

        public string CancelButtonText
        {
            get
            {
                return cancelButtonText;
            }
            set
            {
                cancelButtonText = value;
                RaisePropertyChanged("CancelButtonText");
            }
        }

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

        public string MessageText2
        {
            get
            {
                return messageText2;
            }
            set
            {
                messageText2 = value;
                RaisePropertyChanged("MessageText2");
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
        public YesNoCancelDialog()
        {
            // The window binds to itself, and the default texts below are set before
            // InitializeComponent; a caller can still overwrite them before showing the window,
            // and each setter raises PropertyChanged so the change reaches the bound controls.
            this.DataContext = this;

            // Fill default texts
            this.CancelButtonText = Properties.Resources.Button_Cancel;
            this.NoButtonText = Properties.Resources.Button_No;
            this.YesButtonText = Properties.Resources.Button_Yes;
            this.WindowTitle = Properties.Resources.YesNoCancelDialog_Title;

            // Preset return value
            Tag = DataStructures.YesNoCancel.Cancel;

            // Tag already holds Cancel at this point, so closing the window without a button, for
            // example from the title bar, leaves Cancel as the answer.
            InitializeComponent();

            // YesButton exists only after InitializeComponent has created the named controls, so
            // this call must come after it; Yes starts out as the focused answer.
            YesButton.Focus();
        } 
        #endregion //Construction

        #region Event Handling
        /// <summary>
        ///   Close the dialog with cancelation
        /// </summary>
        /// <param name = "sender "></param>
        /// <param name = "e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Tag is set again here so the answer is explicit even if something changed it after
            // construction.
            Tag = DataStructures.YesNoCancel.Cancel;
            DialogResult = false;
        }


        /// <summary>
        ///   Close the dialog with a negative result
        /// </summary>
        /// <param name = "sender "></param>
        /// <param name = "e"></param>
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Tag = DataStructures.YesNoCancel.No;
            // DialogResult is the same as for Cancel, so only Tag tells the caller this answer was
            // No.
            DialogResult = false;
        }


        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Tag = DataStructures.YesNoCancel.Yes;
            // Setting DialogResult closes the window and ends ShowDialog with this value; it
            // throws if the window was opened with Show rather than ShowDialog.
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
