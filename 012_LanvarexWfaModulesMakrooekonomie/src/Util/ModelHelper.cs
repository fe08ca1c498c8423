/*
 * Switches every child element from startingIndex onward on or off according to a yes/no/unknown
 * question. Nothing happens when the question is null or startingIndex lies past the end.
 */
namespace Lanvarex.Wfa.Modules.Makrooekonomie.Util
{
    using System.Collections.ObjectModel;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    public class ModelHelper
    {
        public static void SetChildrenEnabled(YesNoUnknownQuestion question, ObservableCollection<IElement> children, int startingIndex)
        {
            if(question!=null)
            {
                if(children.Count> startingIndex)
                {
                    for(int i=startingIndex; i< children.Count; i++)
                    {
                        // Only an explicit yes enables the children; no and unanswered both
                        // disable them.
                        children[i].IsEnabled = question.Answer.HasValue && question.Answer.Value;
                    }
                }
            }
        }
    }
}
