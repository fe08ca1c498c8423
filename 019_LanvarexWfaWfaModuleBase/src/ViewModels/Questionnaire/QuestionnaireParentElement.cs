/*
 * Numbered parent element that carries a model and an optional header; the header setter raises
 * change only for a new value and only once ReadyToRaiseModelPropertyChangedEvent is true.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using IElementViewModel = Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  public class QuestionnaireParentElement : NumberedParentElement, IQuestionnaireParentElement
  {
    protected IQuestionnaireHeader header;
    public IQuestionnaireHeader Header
    {
      get { return header; }
      set { if (header != value) { header = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Header); } } }
    }

    /// <summary>
    /// Has a public setter, so the wrapped model can be swapped after construction.
    /// </summary>
    public IModelBase Model { get; set; }
    public QuestionnaireParentElement(IModelBase model)
      : base(0) // 0 is a temporary number.  It must be overwritten
    {
      Model = model;
    }
  }
}
