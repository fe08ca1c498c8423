/*
 * Header element that holds its own list of child elements.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire
{
    public interface IQuestionnaireHeader : IElement
    {
        ObservableCollection<IElement> Children { get; set; }
    }
}
