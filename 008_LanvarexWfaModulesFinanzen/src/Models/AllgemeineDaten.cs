/*
 * Builds the general-data section of the questionnaire from three child questions: a project title
 * of up to 5000 characters shown in three rows, a project type of up to 100 characters, and a year
 * question that users cannot edit. The three read-only properties return those answers by looking
 * up each child by the same ID string the constructor assigned, so each ID must stay identical in
 * both places.
 */
using Lanvarex.Wfa.Modules.Finanzen.Events;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class AllgemeineDaten : ParentElement
    {
        public override string Name
        {
            get { return Resources.AllgemeineDaten; }
        }

        public int LaufendesFinanzjahr
        {
            // int.Parse throws a FormatException when the stored year answer is empty or not
            // numeric, and an ArgumentNullException when it is null.
            get { return int.Parse(GetQuestionNonRecursive("Laufendes_Finanzjahr").Value); }
        }

        public string Vorhabensart
        {
            get { return GetQuestionNonRecursive("Vorhabensart").Value; }
        }

        public string Vorhabensbezeichnung
        {
            get { return GetQuestionNonRecursive("Vorhabensbezeichnung").Value; }
        }

        public AllgemeineDaten()
        {
            ID = "AllgemeineDaten";
            UserFriendlyName = "Allgemeine Daten";

            Children.Add(new TextQuestionShowDisabled
            {
                ID = "Vorhabensbezeichnung",
                Query = Resources.AllgemeineDaten_Vorhabensbezeichnung,
                MaxLength = 5000,
                Rows = 3
            });

            Children.Add(new TextQuestionShowDisabled
            {
                ID = "Vorhabensart",
                Query = Resources.AllgemeineDaten_Vorhabensart,
                MaxLength = 100,
            });

            Children.Add(new YearQuestion
            {
                ID = "Laufendes_Finanzjahr",
                IsEnabled = false,
                Query = Resources.AllgemeineDaten_Laufendes_Finanzjahr
            });
        }
    }
}
