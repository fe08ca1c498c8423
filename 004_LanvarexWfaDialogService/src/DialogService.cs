/*
 * Central WPF dialog service exported through MEF as IDialogService. It wraps the Win32 open and
 * save file dialogs, and it builds, configures and shows the module's own windows, each owned by
 * the application's main window and centred on it. The constructor takes the composition
 * container, event aggregator and VersionInfo from the service locator, so the locator must be set
 * up before any instance is created, including the one AboutDialog creates itself. File dialogs
 * return the chosen path, or null on cancel. Message dialogs are modal, except the
 * consistency-check list, which is modeless and receives this service so it can open a save dialog
 * itself.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.DialogService.Views;

namespace Lanvarex.Wfa.DialogService
{
  using System;
  using System.Windows;
  using System.Xml;

  using Lanvarex.Wfa.DataStructures;
  using Lanvarex.Wfa.Interfaces.Services;
  using Lanvarex.Wfa.Interfaces.Views;

  using Microsoft.Practices.ServiceLocation;
  using Microsoft.Win32;
  using System.ComponentModel.Composition.Hosting;
  using System.ComponentModel.Composition.Primitives;

  using Properties;

  [Export(typeof (IDialogService))]
  public class DialogService : IDialogService
  {
    #region Fields

    /// <summary>
    /// Composition container used later to look up VersionInfo and IDataService.
    /// </summary>
    protected CompositionContainer Container;

    protected IEventAggregator EventAggregator;

    /// <summary>
    /// Holds the last module-management dialog; each call to ShowManageWfaModulesDialog replaces
    /// it.
    /// </summary>
    private ManageWfaModulesDialog ManageWfaModulesDialog;

    protected VersionInfo VersionInfo;

    #endregion

    #region Constructor

    /// <summary>
    /// Although marked as the importing constructor, it takes no parameters and resolves its
    /// dependencies from ServiceLocator.Current. GetExport throws unless the container holds
    /// exactly one VersionInfo export.
    /// </summary>
    [ImportingConstructor]
    public DialogService()
    {
      this.Container = ServiceLocator.Current.GetInstance<CompositionContainer>();
      this.EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
      this.VersionInfo = this.Container.GetExport<VersionInfo>().Value;
    }

    #endregion

    #region Methods

    public string ShowLoadDialog(string filter, string title, string initialDirectory = "")
    {
      // Only one existing file can be picked. An empty initialDirectory keeps the dialog's default
      // folder.
      var dialog = new OpenFileDialog { CheckFileExists = true, CheckPathExists = true, Filter = filter };

      if (initialDirectory != "")
      {
        dialog.InitialDirectory = initialDirectory;
      }

      dialog.Multiselect = false;
      dialog.Title = title;
      var dialogResult = dialog.ShowDialog();
      // ShowDialog returns a nullable bool; only an explicit true counts as confirmation, and
      // anything else returns null.
      if (dialogResult.HasValue && dialogResult.Value)
      {
        var fileName = dialog.FileName;
        dialog = null;
        return fileName;
      }

      return null;
    }

    /// <summary>
    /// Returns the chosen path, always ending in defaultExtension, or null on cancel. The extension
    /// is concatenated as given, so callers pass it with its leading dot: ".txt" with the name
    /// "Konsistenzprüfung" pre-fills "Konsistenzprüfung.txt".
    /// </summary>
    public string ShowSaveAsDialog(
      string defaultExtension, string fileNameWithoutExtension, string filter, string title, bool addExtension = true, string initialDirectory = "", bool overwritePrompt = true)
    {
      SaveFileDialog dialog = new SaveFileDialog
      {
        AddExtension = addExtension,
        CheckPathExists = true,
        DefaultExt = defaultExtension,
        Filter = filter
      };

      if (!string.IsNullOrEmpty(fileNameWithoutExtension))
      {
        dialog.FileName = fileNameWithoutExtension + defaultExtension;
      }

      if (initialDirectory != "")
      {
        dialog.InitialDirectory = initialDirectory;
      }
      dialog.OverwritePrompt = overwritePrompt;
      dialog.Title = title;
      var dialogResult = dialog.ShowDialog();
      if (dialogResult.HasValue && dialogResult.Value)
      {
        var fileName = dialog.FileName;

        dialog = null;
        // Ensures the extension even when addExtension is false or the user typed another one, so
        // "a.csv" with ".txt" comes back as "a.csv.txt".
        if (!fileName.EndsWith(defaultExtension))
        {
          fileName += defaultExtension;
        }

        return fileName;
      }

      return null;
    }

    /// <summary>
    /// Asks for an XML file and, only if one was chosen, loads it through the IDataService export;
    /// returns null on cancel.
    /// </summary>
    public XmlDocument ImportMikrosimulation()
    {
      XmlDocument mikrosimualtionXMLDocument = null;

      var filename = this.ShowLoadDialog(Lanvarex.Wfa.DialogService.Properties.Resources.DialogFilter_xml, "Ergebnisse der Mikrosimulation laden");
      if (!string.IsNullOrEmpty(filename))
      {
        var dataService = this.Container.GetExport<IDataService>().Value;

        mikrosimualtionXMLDocument = dataService.LoadXmlFile(filename);
      }

      return mikrosimualtionXMLDocument;
    }

    public void ShowHelpDialog(string messageText, string confirmationButtonText = "OK", string windowTitle = "Hilfe")
    {
      var view = new HelpDialog
      {
        ConfirmationButtonText = confirmationButtonText,
        MessageText = messageText,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        WindowTitle = windowTitle,
      };
      view.ShowDialog();
    }

    public void ShowConsistencyCheckErrorsDialog(string errors)
    {
      // The dialog gets this service so its save button can reuse ShowSaveAsDialog. Show is
      // modeless, so this method returns at once while the window stays open.
      var view = new ConsistencyCheckErrorsDialog(this)
      {
        MessageText = errors,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow
      };
      view.Show();
    }

    public void ShowFileNotSavedDialog()
    {
      var view = new InformationDialog
      {
        ConfirmationButtonText = Resources.Button_OK,
        MessageText = Resources.FileNotSavedDialog_Message,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        WindowTitle = Resources.FileNotSavedDialog_Title
      };
      view.ShowDialog();
    }

    public void ShowHelpAboutDialog(string hashID)
    {
      // The About window lists files under VersionInfo.StartupPath and opens
      // VersionInfo.FileLoggerDirectory from its log button. The shell version is written into its
      // ID label after construction.
      var view = new AboutDialog(this.VersionInfo.StartupPath, VersionInfo.FileLoggerDirectory, hashID)
      {
        Owner = Application.Current.MainWindow,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow
      };

      view.ID.Content = this.VersionInfo.ShellVersion;
      view.ShowDialog();
    }

    public void ShowInformationDialog(
      string messageText, string confirmationButtonText = "OK", string windowTitle = "Hinweis")
    {
      var view = new InformationDialog
      {
        ConfirmationButtonText = confirmationButtonText,
        MessageText = messageText,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        WindowTitle = windowTitle
      };
      view.ShowDialog();
    }

    public void ShowManageWfaModulesDialog(string filename, Func<IWfaModuleView, bool, IWfaModuleView> exportDelegate, Func<IWfaModuleView, IWfaModuleView> importDelegate, Func<IWfaModuleView, IWfaModuleView> cancelDelegate, System.Collections.Generic.List<IWfaModuleView> views)
    {
      // The three delegates and the view list are passed to the dialog unchanged. ShowDialog is
      // modal, so this method only returns after the dialog closes.
      this.ManageWfaModulesDialog = new ManageWfaModulesDialog
      {
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        FileName = filename,
        ExportDelegate = exportDelegate,
        ImportDelegate = importDelegate,
        CancelExportDelegate = cancelDelegate,
        Views = views
      };

      this.ManageWfaModulesDialog.ShowDialog();
    }

    public void ShowNoAvailableWfaSiblingIdFoundDialog()
    {
      var view = new InformationDialog
      {
        ConfirmationButtonText = Resources.Button_OK,
        MessageText = Resources.NoFreeWfaSiblingIdFoundDialog_Message,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        WindowTitle = Resources.NoFreeWfaSiblingIdFoundDialog_Title
      };
      view.ShowDialog();
    }

    public YesNoCancel ShowSaveChangesDialog(string additionalMessage = "")
    {
      var view = new YesNoCancelDialog
      {
        MessageText = Resources.SaveChangesDialog_Message,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        WindowTitle = Resources.SaveChangesDialog_Title,
      };

      // An empty additionalMessage leaves the second message line at the view's default.
      if (additionalMessage != string.Empty)
      {
        view.MessageText2 = additionalMessage;
      }

      view.ShowDialog();

      // The answer is read from the view's Tag after the modal dialog closes, so YesNoCancelDialog
      // must store a YesNoCancel value there before closing; the cast depends on it.
      return (YesNoCancel)view.Tag;
    }

    public bool ShowYesNoDialog(string message, string windowTitle = "Aktion bestätigen", string noButtonText = "_Nein", string yesButtonText = "_Ja")
    {
      var view = new YesNoDialog
      {
        MessageText = message,
        NoButtonText = noButtonText,
        Owner = Application.Current.MainWindow,
        ShowInTaskbar = false,
        WindowStartupLocation = WindowStartupLocation.CenterOwner,
        WindowStyle = WindowStyle.ToolWindow,
        Title = windowTitle,
        YesButtonText = yesButtonText
      };

      // ShowDialog yields null or false when the window is closed without confirming, and both map
      // to false.
      if (view.ShowDialog() == true)
      {
        return true;
      }

      return false;
    }

    #endregion
  }
}
