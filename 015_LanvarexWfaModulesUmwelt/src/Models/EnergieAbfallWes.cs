/*
 * Defines two questionnaire pages, EnergieAbfallWes and Oekosysteme, with the same pattern: a
 * selection question followed by a free-text question that starts disabled. The selection's
 * AnswerChanged handler enables the text for answer index 1 and the page's sub-pages for index 2,
 * then notifies the model that availability changed.
 */
using System.ComponentModel.Composition;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
	public class EnergieAbfallWes : Page
	{	
		public EnergieAbfallWes()
		{
			ID = "EnergieAbfallWes";

			var Energie_Wes = new EssentialCriterionSelectionQuestionXamlOption() {ID = "Energie_Wes", Calculation = false};
			Energie_Wes.AnswerChanged += AnswerChanged;
      Children.Add(Energie_Wes);

      // Must stay the second child, because AnswerChanged finds it as Children[1]; inserting a
      // child before it would make the handler toggle the wrong question.
      Children.Add(new TextQuestionTextTop() { ID = "Energie_Txt", IsEnabled=false, Rows = 8, MaxLength = 50000 });      
		}

    public void AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // If the sender is not an EssentialCriterionSelectionQuestion, the handler does nothing and
      // the model is not notified.
      var that = sender as EssentialCriterionSelectionQuestion;
      if (that != null)
      {
        var Energie_Txt = (IQuestion)(Children[1]);
        Energie_Txt.IsEnabled = (that.AnswerIndex == 1);

        // Index 1 and index 2 exclude each other, so at most one of text and sub-pages is enabled;
        // e.g. index 2 disables the text and enables every sub-page.
        bool subpagesEnabled = that.AnswerIndex == 2;
        foreach (var subpage in SubPages)
          subpage.IsEnabled = subpagesEnabled;

        // Runs after all enabled flags are set, so the model sees the final state.
        Model.OnModelComponentsAvailabilityChanged(null);
      }
    }
	}

  public class Oekosysteme : Page
  {
    public Oekosysteme()
    {
      ID = "Oekosysteme";

      var Oekosysteme_Wes = new EssentialCriterionSelectionQuestionXamlOption() { ID = "Oekosysteme_Wes", Calculation = false };
      Oekosysteme_Wes.AnswerChanged += AnswerChanged;
      Children.Add(Oekosysteme_Wes);

      Children.Add(new TextQuestionTextTop() { ID = "Oekosysteme_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 });
    }

    public void AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var that = sender as EssentialCriterionSelectionQuestion;
      if (that != null)
      {
        var Oekosysteme_Txt = (IQuestion)(Children[1]);
        Oekosysteme_Txt.IsEnabled = (that.AnswerIndex == 1);

        bool subpagesEnabled = that.AnswerIndex == 2;
        foreach (var subpage in SubPages)
          subpage.IsEnabled = subpagesEnabled;

        Model.OnModelComponentsAvailabilityChanged(null);
      }
    }
  }
}
