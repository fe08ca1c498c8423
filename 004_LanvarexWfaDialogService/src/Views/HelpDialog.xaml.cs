/*
 * Modal help window that renders a message, given either as RTF or as XAML flow content, in a rich
 * text view and opens its hyperlinks with the system's default handler. Setting MessageText loads
 * the text, sets the page width and hooks each found hyperlink to link_RequestNavigate. The view
 * control exists only after InitializeComponent, so MessageText and MessageDocument must be
 * assigned after construction, as DialogService does with an object initializer.
 */
using System.Windows.Navigation;

namespace Lanvarex.Wfa.DialogService.Views
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Text;
  using System.Windows;
  using System.Windows.Documents;

  using Lanvarex.Wfa.DialogService.Properties;

  public partial class HelpDialog : Window, INotifyPropertyChanged
  {
    #region Fields

    private FlowDocument messageDocument;

    private string windowTitle;
    private string confirmationButtonText;

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Replaces the shown document directly, at a page width of 1000.
    /// </summary>
    public FlowDocument MessageDocument
    {
      get
      {
        return this.messageDocument;
      }
      set
      {
        this.messageDocument = value;
        this.messageDocument.PageWidth = 1000;
        this.HelpTextView.Document = this.messageDocument;
        this.RaisePropertyChanged("MessageText");
      }
    }
    
    /// <summary>
    /// Write-only. Text whose trimmed, upper-cased start is "{\RTF" is loaded as RTF; anything else
    /// must be valid XAML flow content, or Load throws. The text is encoded as UTF-8 bytes before
    /// loading.
    /// </summary>
    public string MessageText
    {
      set
      {
          var tr = new MemoryStream(Encoding.UTF8.GetBytes(value));
          if (value.Trim().ToUpper().StartsWith("{\\RTF"))
          {
              // Loading into the selection replaces the current selection, which in a newly
              // created dialog is the whole empty document.
              this.HelpTextView.Selection.Load(tr, DataFormats.Rtf);
          }
          else
          {
              this.HelpTextView.Selection.Load(tr, DataFormats.Xaml);
          }
          this.messageDocument = this.HelpTextView.Document;
          this.messageDocument.PageWidth = 850;
          
          //Links ändern
          foreach (var mBlock in this.HelpTextView.Document.Blocks)
          {
              //Im Paragraph nach Hyperlinks suchen
              if (mBlock.GetType() == typeof(Paragraph))
              {
                  // Hyperlinks are hooked only when they are direct inlines of a top-level
                  // paragraph, or of a paragraph directly inside a list item. Links in nested
                  // spans, tables, sections or lists within lists are not connected.
                  foreach (var mInline in ((Paragraph)mBlock).Inlines)
                  {
                      if (mInline.GetType() == typeof(Hyperlink))
                      {
                          var hyperLink = (Hyperlink)mInline;
                          hyperLink.RequestNavigate += this.link_RequestNavigate;
                      }
                  }
              }

              //In Liste nach Hyperlinks suchen
              if (mBlock.GetType() == typeof(List))
              {
                  foreach (ListItem listItem in ((List)mBlock).ListItems)
                  {
                      //Im Listenelement die Paragraphen anschauen
                      foreach (Block lBlock in listItem.Blocks)
                      {
                          if(lBlock.GetType() == typeof(Paragraph))
                          {
                              foreach (var pInline in ((Paragraph)lBlock).Inlines)
                              {
                                  if (pInline.GetType() == typeof(Hyperlink))
                                  {
                                      var hyperLink = (Hyperlink)pInline;
                                      hyperLink.RequestNavigate += this.link_RequestNavigate;
                                  }
                              }
                          }
                      }
                  }
              }
          }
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

    /// <summary>
    /// Defaults for the button text and title are set before InitializeComponent, and the caller's
    /// initializer values override them afterwards.
    /// </summary>
    public HelpDialog()
    {

      this.DataContext = this;
      this.ConfirmationButtonText = Properties.Resources.Button_OK;
      this.WindowTitle = Properties.Resources.ConfirmationDialog_Title;
      this.InitializeComponent();

    }

    /// <summary>
    /// Setting DialogResult on a modally shown window closes it, so no explicit Close is needed.
    /// </summary>
    private void ConfirmationButton_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = true;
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

    /// <summary>
    /// Hands the link's URI to Process.Start, which opens it with the handler the system associates
    /// with it.
    /// </summary>
    private void link_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        Process.Start(e.Uri.ToString());
    }

    #endregion
  }
}
