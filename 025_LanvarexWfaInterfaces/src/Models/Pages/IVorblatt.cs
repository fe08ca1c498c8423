/*
 * Parent element with change notification, exposing a text answer and its enabled state.
 */
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Models.Pages
{
    public interface IVorblatt : IParentElement, INotifyPropertyChanged
    {
        string TextQuestion_Answer { get; }
        bool TextQuestion_IsEnabled { get; }
    }
}
