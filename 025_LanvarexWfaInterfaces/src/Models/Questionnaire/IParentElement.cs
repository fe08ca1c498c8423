/*
 * Questionnaire node that holds children. It keeps all children and its parent-element children as
 * separate lists, and holds its questions, names, hierarchy level and default resources. It
 * records what the user may add and which type is added by default. Lookups find a question by id,
 * all questions, or children by type, optionally including derived types and deeper descendants.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;

namespace Lanvarex.Wfa.Interfaces.Models.Questionnaire
{
    public interface IParentElement : IElement
    {
        ObservableCollection<IParentElement> ChildIParentElements { get; }
        ObservableCollection<IElement> Children { get; set; }
        string DefaultAddableElementDisplayName { get; set; }
        Type DefaultAddableElementType { get; set; }
        ResourceManager DefaultResources { get; }
        int HierarchyLevel { get; set; }
        string Name { get; set; }
        List<IQuestion> Questions { get; }
        string ShortName { get; set; }
        bool UserMayAddChildIParentElements { get; set; }
        bool UserMayAddChildren { get; set; }
        string CheckConsistency();
        List<IQuestion> GetAllQuestions();
        List<IElement> GetFilteredChildren(Type childType, bool includeDerivedChildTypes = false, bool recursiveSearch = false);
        IQuestion GetQuestion(string id);
    }
}
