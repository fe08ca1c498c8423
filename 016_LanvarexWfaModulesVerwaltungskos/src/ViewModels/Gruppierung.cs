/*
 * Page view model that, when built, finds the single child with ID "Berechnung_Tab" in its
 * Gruppierung model and adds one new VerwaltungskostenAnswer to that table's answers.
 */
using System.Linq;
using Models_VT = Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire.VerwaltungskostenTable;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels
{
    public class Gruppierung : QuestionnairePage
    {
        public Gruppierung(IModelBase model) : base(model)
        {
            // Single throws unless exactly one child has that ID.
            Models_VT berechnung = (Models_VT) ((Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Gruppierung) model).Children.Single(c => c.ID == "Berechnung_Tab");
            berechnung.Answer.Add(new VerwaltungskostenAnswer());
        }
    }
}
