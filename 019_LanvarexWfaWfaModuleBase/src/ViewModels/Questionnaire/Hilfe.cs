/*
 * Help button model for a question: it exposes width, visibility and margin values for the button
 * and a command that shows the help text in a dialog titled "Hilfe". Each layout getter first runs
 * CheckVisibility, then maps the same flag to 35 or 0, Visible or Hidden, and "5" or "0".
 */
using System.Windows;
using Lanvarex.Wfa.DialogService;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.Commands;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  public class Hilfe
  {
    public DelegateCommand<IQuestion> HelpCommand { get; protected set; }

    private string helptext = Resources.NoHelpAvailable;
    private IQuestion question;

    public int controlwidth
    {
      get
      {
        CheckVisibility();
        return (buttonisvisible ? 35 : 0);
      }
    }

    public Visibility IsVisible
    {
      get
      {
        CheckVisibility();
        return (buttonisvisible ? Visibility.Visible : Visibility.Hidden);
      }
    }
    public string Margin
    {
      get
      {
        CheckVisibility();
        return (buttonisvisible ? "5" : "0");
      }
    }

    public string HelpText
    {
      get { return helptext; }
      set { helptext = value; }
    }

    protected string text;
    public string Text
    {
      get { return text; }
      set
      {
        if (text != value)
        {
          text = value;
        }
      }
    }

    /// <summary>
    /// Starts true; CheckVisibility only ever sets it to true, so false comes only from direct
    /// assignment to this public field.
    /// </summary>
    public bool buttonisvisible = true;

    public Hilfe()
    {
      HelpCommand = new DelegateCommand<IQuestion>(ExecuteShowHelp, CanShowHelp);
    }

    public Hilfe(IQuestion question)
      : this()
    {
      this.question = question;
    }



    void CheckVisibility()
    {
      if (question != null && question.HelpIsVisible)
        buttonisvisible = true;
    }

    protected virtual bool CanShowHelp(IQuestion currentQuestion)
    {
      return true;
    }

    /// <summary>
    /// Ignores the question argument and shows the stored help text, which is the NoHelpAvailable
    /// resource until HelpText is set.
    /// </summary>
    protected virtual void ExecuteShowHelp(IQuestion currentQuestion)
    {
      ShowHelpText(helptext);
    }

    public void ShowHelpText(string text)
    {
      // A new dialog service is created on each call.
      var ds = new DialogService.DialogService();
      ds.ShowHelpDialog(text, "OK", "Hilfe");
    }

    public override string ToString()
    {
      return helptext;
    }
  }
}
