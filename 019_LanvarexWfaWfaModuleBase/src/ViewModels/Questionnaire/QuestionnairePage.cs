/*
 * Base view model for a questionnaire page: it adds selection, a navigation name, a page header
 * and a type name to a parent element that wraps a model. The name getters prefer values from the
 * model when one is set. Selecting a page raises property change and then publishes
 * SelectedQuestionnairePageChangedEvent with the page.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Controls;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire
{
  public class QuestionnairePage : QuestionnaireParentElement, IQuestionnairePage
  {
    protected bool isSelected;
    /// <summary>
    /// IsSelected changes are left out of model change propagation, so selecting a page is not
    /// treated as a change of the model; every other property name defers to the base rule.
    /// </summary>
    public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
    {
      return propertyName != ModelBase.GetPropertyName<bool>(() => this.IsSelected) && base.DoRaiseModelPropertyChangedEvent(propertyName);
    }

    public override string UserFriendlyName
    {
      get 
      { 
        // With a model set, the stored name is ignored: setting UserFriendlyName still raises
        // change, but the getter returns Model.UserFriendlyName.
        if(this.Model != null)
        {
          return this.Model.UserFriendlyName;
        }
        return this.userFriendlyName;
      }
      set
      {
        if (this.userFriendlyName != value)
        {
          this.userFriendlyName = value;
          if (this.ReadyToRaiseModelPropertyChangedEvent)
          {
            this.RaisePropertyChanged(() => this.UserFriendlyName);
          }
        }
      }
    }

    public virtual bool IsSelected
    {
      get { return isSelected; }
      set
      {
        if (isSelected != value)
        {
          isSelected = value;
          // Unlike the other setters, this one notifies without checking
          // ReadyToRaiseModelPropertyChangedEvent and publishes the event on every real change.
          RaisePropertyChanged(() => IsSelected);
          EventAggregator.GetEvent<WfaModuleBase.Events.SelectedQuestionnairePageChangedEvent>().Publish(this);
        }
      }
    }

    protected string navigationName = "";
    public virtual string NavigationName
    {
      get
      {
        // Falls back to the model's ShortName when a model is set. Model must then implement IParentElement, or the
        // as-cast gives null and this throws.
        if (String.IsNullOrEmpty(this.navigationName) && this.Model != null)
        {
          return (Model as IParentElement).ShortName;
        }
        else return this.navigationName;
      }
      set
      {
        if (navigationName != value)
        {
          navigationName = value;
          if (this.ReadyToRaiseModelPropertyChangedEvent)
          {
            RaisePropertyChanged(() => this.NavigationName);
          }
        }
      }
    }

    protected IQuestionnairePageHeader pageHeader;
    public IQuestionnairePageHeader PageHeader
    {
      get{ return pageHeader; }
      set
      {
        if (pageHeader != value)
        {
          pageHeader = value;
          if (this.ReadyToRaiseModelPropertyChangedEvent)
          {
            this.RaisePropertyChanged(() => this.PageHeader);
          }
        }
      }
    }

    public string PageTypeName
    {
      // Uses the runtime type, so each subclass reports its own full type name.
      get { return GetType().FullName; }
    }

    public QuestionnairePage(IModelBase model) : base(model)
    {
    }

  }
}
