/*
 * A single-choice text question with an IsEUVorhaben flag and a MaximalSichtbareDauer count.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire
{
    public class AuswirkungsdauerFrage : TextSingularSelectionQuestion
    {
        public bool IsEUVorhaben { get; set; }

        public int MaximalSichtbareDauer { get; set; }

        public AuswirkungsdauerFrage(System.Func<ObservableCollection<string>> options)
			: base(options)
		{
            // Defaults to 5; there is no parameterless constructor, so options are always
            // supplied.
            MaximalSichtbareDauer = 5;
		}
    }
}
