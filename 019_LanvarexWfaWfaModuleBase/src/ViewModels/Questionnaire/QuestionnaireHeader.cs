/*
 * Header element that holds child elements and keeps them linked to itself: whenever items are
 * added to Children, the collection handler sets each new element's Parent to this header.
 * Replacing the collection moves that subscription from the old collection to the new one.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using IElementViewModel = Lanvarex.Wfa.Interfaces.Models.Questionnaire.IElement;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  public class QuestionnaireHeader : Element, IQuestionnaireHeader
  {
    protected ObservableCollection<IElementViewModel> children;
    public ObservableCollection<IElementViewModel> Children
    {
      get { return children; }
      set
      {
        if (value != children)
        {
          if (children != null)
          {
            // Unsubscribing stops the old collection from still reassigning parents after it has
            // been replaced.
            children.CollectionChanged -= children_CollectionChanged;
          }
          children = value;
          children.CollectionChanged += children_CollectionChanged;
          if (ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => Children);
          }
        }
      }
    }

    public QuestionnaireHeader()
    {
      Children = new ObservableCollection<IElementViewModel>();
    }

    /// <summary>
    /// Only NewItems are handled, so removed elements keep their Parent, and items already in a
    /// collection when it is assigned are not re-parented.
    /// </summary>
    protected void children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.NewItems != null
          && e.NewItems.Count > 0)
      {
        foreach (var currentNew in e.NewItems)
        {
          if (currentNew is IElementViewModel)
          {
            (currentNew as IElementViewModel).Parent = this;
          }
        }
      }
    }
  }
}
