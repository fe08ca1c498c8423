/*
 * A single-choice text question with no added behaviour; the second constructor passes the base a
 * function that supplies the options.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class VerwendungsgruppeQuestion : TextSingularSelectionQuestion
	{
	public VerwendungsgruppeQuestion() { }
        public VerwendungsgruppeQuestion(System.Func<ObservableCollection<string>> options)
			: base(options)
		{}
	}
}
