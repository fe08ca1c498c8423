/*
 * Models one indicator of a Maßnahme as a numbered element holding two free-text questions, one
 * for the starting value and one for the target value; Ausgangswert and Zielwert read their
 * answers back.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class MassnahmeErfolg : NumberedParentElement
    {
        public override string Name
        {
            get { return Properties.Resources.MassnahmeErfolg; }
        }
        
        public string Ausgangswert
        {
            get { return GetQuestionNonRecursive(() => Ausgangswert).Value; }
        }
        
        public string BeitragZuZiel
        {
            // This returns fixed text rather than an answer; the constructor creates no question
            // with this ID.
            get { return "Beitrag_Zu_Ziel"; }
        }
        public string Zielwert
        {
            get { return GetQuestionNonRecursive(() => Zielwert).Value; }
        }

        public MassnahmeErfolg(string parentId, int number)
            : base(number)
        {
            // For number 2 this yields the ID "MassnahmeErfolg2" and the display name "Erfolg 2".
            this.ID = "MassnahmeErfolg" + number.ToString();
            this.UserFriendlyName = "Erfolg " + number.ToString();

            this.Children.Add(
                new TextQuestionTextTop
                {
                    Category = ModelCategory.UserInput,
                    ID = "Ausgangswert",
                    Query = Properties.Resources.Erfolg_Ausgangswert,
                    MaxLength = 50000,
                    Rows = 8,
                });
            this.Children.Add(
                new TextQuestionTextTop
                {
                    Category = ModelCategory.UserInput,
                    ID = "Zielwert",
                    Query = Properties.Resources.Erfolg_Zielwert,
                    MaxLength = 50000,
                    Rows = 8,
                });
            // Neither question sets IsMandatory, unlike those of Massnahme, and only deletion is
            // enabled here, not adding child elements.
            this.UserMayDeleteThisElement = true;
        }
    }
}
