/*
 * Modeless window that shows the consistency-check error text, bound through MessageText, and lets
 * the user save it as a .txt file through the owning DialogService.
 */
namespace Lanvarex.Wfa.DialogService.Views
{
  using System.Windows;
  using System.ComponentModel;
  using System.IO;

  using Lanvarex.Wfa.DialogService.Properties;
  using Lanvarex.Wfa.Interfaces.Services;

  public partial class ConsistencyCheckErrorsDialog : Window, INotifyPropertyChanged
  {
    #region Fields

    private DialogService DialogService;

    private string messageText;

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

    #endregion

    #region ctors, event handler

    public ConsistencyCheckErrorsDialog(DialogService dialogService)
    {
      // DataContext is set before InitializeComponent so the XAML bindings resolve against this
      // window from the start.
      this.DataContext = this;
      this.DialogService = dialogService;
      this.InitializeComponent();
    }

    private void ConfirmationButton_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
      // ShowSaveAsDialog returns null on cancel and otherwise a path ending in .txt. The whole
      // MessageText is written, replacing any existing file.
      var filename = this.DialogService.ShowSaveAsDialog(".txt", "Konsistenzprüfung", "Textdateien|*.txt", "Fehlerliste speichern");
      if (filename != null)
      {
        File.WriteAllText(filename, this.MessageText);
      }
    }
    
    #endregion

    #region methods - private methods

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
