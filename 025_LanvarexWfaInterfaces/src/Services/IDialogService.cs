/*
 * Dialogs the application shows: an information message, a yes/no confirmation, load and save-as
 * file pickers that return a string, and an import that returns an XML document, with German
 * default button and title texts.
 */
using System.Xml;

namespace Lanvarex.Wfa.Interfaces.Services
{
    public interface IDialogService
    {
        XmlDocument ImportMikrosimulation();
        void ShowInformationDialog(string messageText, string confirmationButtonText = "OK", string windowTitle = "Hinweis");
        string ShowLoadDialog(string filter, string title, string initialDirectory = "");
        string ShowSaveAsDialog(string defaultExtension, string fileNameWithoutExtension, string filter, string title, bool addExtension = true, string initialDirectory = "", bool overwritePrompt = true);
        bool ShowYesNoDialog(string message, string windowTitle = "Aktion bestätigen", string noButtonText = "_Nein", string yesButtonText = "_Ja");
    }
}
