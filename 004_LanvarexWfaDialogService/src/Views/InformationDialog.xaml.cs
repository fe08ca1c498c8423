/*
 * Modal message window whose text, title and button caption are bindable properties on the window
 * itself, with defaults from resources. DialogService fills them through an object initializer and
 * shows the window with ShowDialog.
 */
namespace Lanvarex.Wfa.DialogService.Views
{
  using System.ComponentModel;
  using System.Windows;

  using Lanvarex.Wfa.DialogService.Properties;

  public partial class InformationDialog : Window, INotifyPropertyChanged
  {
    #region Fields

    private string messageText;
    private string windowTitle;
    private string confirmationButtonText;

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Properties

    public string MessageText
    {
      get
      {
        return this.messageText;
      }
      set
      {
        this.messageText = value;
        this.RaisePropertyChanged("MessageText");
      }
    }

    public string WindowTitle
    {
      get
      {
        return this.windowTitle;
      }
      set
      {
        this.windowTitle = value;
        this.RaisePropertyChanged("WindowTitle");
      }
    }

    public string ConfirmationButtonText
    {
      get
      {
        return this.confirmationButtonText;
      }
      set
      {
        this.confirmationButtonText = value;
        this.RaisePropertyChanged("ConfirmationButtonText");
      }
    }
    #endregion

    #region ctors, event handler

    public InformationDialog()
    {

      this.DataContext = this;
      this.ConfirmationButtonText = Properties.Resources.Button_OK;
      this.WindowTitle = Properties.Resources.ConfirmationDialog_Title;
      this.InitializeComponent();

    }

    /// <summary>
    /// Setting DialogResult needs the window to have been opened with ShowDialog, as every caller
    /// in DialogService does.
    /// </summary>
    private void ConfirmationButton_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = true;
      this.Close();
    }

    #endregion

    #region methods - private methods

    /// <summary>
    /// Raised on every set, even when the value is unchanged.
    /// </summary>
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
