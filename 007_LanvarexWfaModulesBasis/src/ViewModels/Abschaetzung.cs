/*
 * Makes the follow-up questions of an Abschaetzung page visible when its
 * Abschaetzung_NatuerlichePersonen question holds the string "True", once, while the page is built
 * from its model.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    [CorrespondingModel(typeof(Models.Abschaetzung))]
    public class Abschaetzung : QuestionnairePage
    {
        public Abschaetzung(IModelBase model)
            : base(model)
        {
            var abschaetzung = (Models.Abschaetzung)model;
            // If the gate question is absent, index ends at Count and nothing changes; with [A,
            // gate=True, B, C], B and C become visible.
            int index = 0;
            while (index < abschaetzung.Questions.Count && abschaetzung.Questions[index].ID != "Abschaetzung_NatuerlichePersonen")
               index++;
            if (index < abschaetzung.Questions.Count && abschaetzung.Questions[index].Value == "True")
            {
                index++;
                // Each question after the gate must be a YesNoUnknownQuestion, or the cast throws.
                while (index < abschaetzung.Questions.Count)
                {
                    ((Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.YesNoUnknownQuestion)abschaetzung.Questions[index]).IsVisible = true;
                    index++;
                }
            }
        }
    }
}
