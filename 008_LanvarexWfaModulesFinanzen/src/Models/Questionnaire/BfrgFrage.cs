/*
 * A single-choice text question with no added behaviour, optionally built from a function that
 * supplies its options.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class BfrgFrage : TextSingularSelectionQuestion
    {
        public BfrgFrage() { }
        public BfrgFrage(System.Func<ObservableCollection<string>> options)
            : base(options)
        { }
    }
}
