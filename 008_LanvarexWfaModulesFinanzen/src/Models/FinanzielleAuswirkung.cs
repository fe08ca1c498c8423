/*
 * Describes one numbered financial effect: a mandatory description of at most 200 characters and
 * five decimal amount questions, which IsEmpty inspects to tell whether the user has entered
 * anything.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class FinanzielleAuswirkung : NumberedParentElement
    {

        #region "Properties"

        /// <summary>
        /// True only when the first question's value is null or empty and questions 1 to 5 each
        /// hold exactly the string "0". It reads the questions by index, so this relies on them
        /// keeping the order the constructor adds them.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return String.IsNullOrEmpty(Questions[0].Value) && Questions[1].Value == "0" && Questions[2].Value == "0" && Questions[3].Value == "0" && Questions[4].Value == "0" && Questions[5].Value == "0";
            }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Initialisiert und erstellt eine neue <strong>Finanzielle Auswirkung</strong>.
        /// </summary>
        /// <param name="number">Nummer der <strong>Finanziellen Auswirkung</strong>, die angelegt werden soll</param>
        public FinanzielleAuswirkung(int number) : base(number)
        {
            ID = "FinanzielleAuswirkung";
            // The display name carries the number, so number 3 gives "Finanzielle Auswirkung 3".
            UserFriendlyName = "Finanzielle Auswirkung " + number;

            Children.Add(new TextQuestion { ID = "Beschreibung", IsMandatory = true, MaxLength = 200, Query = "Beschreibung", Rows = 5 });
            Children.Add(new DecimalQuestion(14, 2) { ID = "Betrag1", Query = "Betrag 1" });
            Children.Add(new DecimalQuestion(14, 2) { ID = "Betrag2", Query = "Betrag 2" });
            Children.Add(new DecimalQuestion(14, 2) { ID = "Betrag3", Query = "Betrag 3" });
            Children.Add(new DecimalQuestion(14, 2) { ID = "Betrag4", Query = "Betrag 4" });
            Children.Add(new DecimalQuestion(14, 2) { ID = "Betrag5", Query = "Betrag 5" });

        }
        #endregion
    }
}
