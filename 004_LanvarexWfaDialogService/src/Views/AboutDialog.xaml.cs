/*
 * About window that shows fixed program information from resources, the shell version, the hash ID
 * and a listing of the files in the startup folder and its direct subfolders, each with a
 * timestamp. The listing is built once in the constructor. The save button writes the label texts
 * of the grid named test to a text file, and the log button opens the logger folder in Explorer.
 */
namespace Lanvarex.Wfa.DialogService.Views
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Text;
  using Lanvarex.Wfa.DialogService.Properties;
  /// <summary>
  /// Interaction logic for AboutDialog.xaml
  /// </summary>
  public partial class AboutDialog : Window
  {
    /// <summary>
    /// Kept from the constructor for the log button handler.
    /// </summary>
    private string FileLoggerDirectory;

    public AboutDialog(string StratupPath, string fileLoggerDirectory, string hashID)
    {
      var assemblyInfoContent = new StringBuilder();

      this.InitializeComponent();
      
      this.Title = Properties.Resources.HelpAbout_WindowTitle;
      this.PathName.Content = StratupPath;
      this.PgmTitle.Content = Properties.Resources.HelpAbout_WFa;
      this.PgmVersion.Content =  Properties.Resources.HelpAbout_PgmVersion;
      this.Version.Content = Properties.Resources.HelpAbout_Version;
      this.VersionName.Content = Properties.Resources.HelpAbout_VersionName;
      this.Client.Content = Properties.Resources.HelpAbout_Client;
      this.ClientName.Content = Properties.Resources.HelpAbout_Clientname;
      this.Contact.Content = Properties.Resources.HelpAbout_Contact;
      // Resource texts use "|" as a line separator, which is turned into real line breaks here.
      this.ContactName.Content = Properties.Resources.HelpAbout_ContactName.Replace("|", Environment.NewLine);
      this.Copyright.Content = Properties.Resources.HelpAbout_Copyright;
      this.CopyrightName.Content = Properties.Resources.HelpAbout_CopyrightName.Replace("|", Environment.NewLine);
      this.Path.Content = Properties.Resources.HelpAbout_Path;
      this.OK.Content = Properties.Resources.HelpAbout_Button_OK;
      this.Save.Content = Properties.Resources.HelpAbout_Save;

      this.HashID.Content = "Hash-ID:";
      this.HashIDInfo.Content = hashID;

      this.FileLoggerDirectory = fileLoggerDirectory;

      this.LogButton.Content = Properties.Resources.LogButton_Text;

      string[] filenames;
      // Only the startup folder and its immediate subfolders are read, so deeper folders are not
      // listed. A missing StratupPath makes these calls throw.
      var directorieNames = Directory.GetDirectories(StratupPath);
      filenames = Directory.GetFiles(StratupPath);
      if (filenames.Length > 0)
      {
        // Top-level files are sorted by full path. A newline is added before every entry except
        // the first, so the text has no leading blank line.
        foreach (var filename in filenames.OrderBy(s => s))
        {
          if (assemblyInfoContent.Length > 0)
          {
            assemblyInfoContent.Append(Environment.NewLine);
          }

          // Removing the path length plus one also drops the separator, assuming StratupPath has
          // no trailing separator: "C:\App\a.dll" becomes "a.dll (timestamp)".
          assemblyInfoContent.Append(filename.Remove(0, StratupPath.Length + 1));
          assemblyInfoContent.Append(" (");
          assemblyInfoContent.Append(File.GetLastWriteTime(filename));
          assemblyInfoContent.Append(")");
        }
      }

      if (directorieNames.Length > 0)
      {
        foreach (var directoryName in directorieNames.OrderBy(s => s))
        {
          filenames = Directory.GetFiles(directoryName);
          if (filenames.Length > 0)
          {
            foreach (var filename in filenames.OrderBy(s => s))
            {
              if (assemblyInfoContent.Length > 0)
              {
                assemblyInfoContent.Append(Environment.NewLine);
              }

              // Only the path length is removed here, so subfolder entries keep a leading
              // separator: "C:\App\de\x.dll" becomes "\de\x.dll". These entries carry the file's
              // last access time.
              assemblyInfoContent.Append(filename.Remove(0, StratupPath.Length));
              assemblyInfoContent.Append(" (");
              assemblyInfoContent.Append(File.GetLastAccessTime(filename));
              assemblyInfoContent.Append(")");
            }
          }
        }
      }

      this.Assemblys.Content = Properties.Resources.HelpAbout_LoadedAssemblys;
      this.AssemblyInfo.Content = assemblyInfoContent.ToString();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Saves the About text through a new DialogService, which needs the service locator
    /// configured.
    /// </summary>
    private void Button_Save_Click(object sender, RoutedEventArgs e)
    {
      var dialogService = new DialogService();
      string filename = dialogService.ShowSaveAsDialog(Properties.Resources.HelpAbout_SaveDefaultExtension, "Info", Properties.Resources.HelpAbout_SaveFilter, Properties.Resources.HelpAbout_SaveTitle);
      // The extension that ShowSaveAsDialog guarantees is taken out again with Replace, which
      // removes every occurrence of that text in the path, so the file is written under the name
      // without it.
      if (filename != null && filename.EndsWith(Properties.Resources.HelpAbout_SaveDefaultExtension))
      {
        filename = filename.Replace(Properties.Resources.HelpAbout_SaveDefaultExtension, "");
      }

      if(filename != null)
      {
        var tw = new StreamWriter(filename);
        string sz;
        // Walks the children of the grid named test in order and skips anything that is not a
        // label. Right-aligned labels are written as they are; other labels start with a tab, and
        // so does each continuation line of a multi-line value, so "A|B" contact text becomes
        // "\tA" and "\tB".
        foreach (Control child in this.test.Children)
        {
          if (child is Label)
          {
            if (((Label)child).HorizontalAlignment == HorizontalAlignment.Right)
            {
              tw.WriteLine(((Label)child).Content);
            }
            else
            {
              sz = ((char)9).ToString() + ((Label)child).Content;
              tw.WriteLine(sz.Replace(Environment.NewLine, Environment.NewLine + ((char)9)));
            }
          }
        }

        tw.Close();
      }
    }

    private void Button_Log_Click(object sender, RoutedEventArgs e)
    {
      // Opens Explorer on the logger directory that DialogService passed in.
      System.Diagnostics.Process.Start("explorer.exe", this.FileLoggerDirectory);
    }
  }
}
