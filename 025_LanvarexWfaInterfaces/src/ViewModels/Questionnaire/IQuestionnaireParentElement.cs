/*
 * Numbered parent element in the view layer that points to its model.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire
{
    public interface IQuestionnaireParentElement : INumberedParentElement
    {
        IModelBase Model { get; set; }
    }
}
