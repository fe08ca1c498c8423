/*
 * Builds a numbered entry from six child questions: a single-choice selection with options from
 * BedeckungBund.Bedeckungsarten, then five decimal amounts created with the arguments 21 and 2.
 * The constructor fixes the child order, and IsEmpty and GetBetrag depend on it by index: position
 * 0 is the selection and positions 1 to 5 are Betrag1 to Betrag5. Name is rebuilt from the
 * Resources.Bedeckung format and Number on every read.
 */
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    public class BedeckungBundEintrag : NumberedParentElement
    {
        public override string Name => string.Format(Resources.Bedeckung, Number);

        /// <summary>
        /// First throws InvalidOperationException if no child has this ID, but the constructor
        /// always adds one.
        /// </summary>
        public string Bedeckungsart => Children.First(item => item.ID == "Bedeckungsart").Value;

        /// <summary>
        /// Empty only when the selection has no value and every amount's Value text is exactly "0".
        /// Because this is a string comparison, any other text for zero counts as filled.
        /// </summary>
        internal virtual bool IsEmpty => string.IsNullOrEmpty(Questions[0].Value) && Questions[1].Value == "0" && Questions[2].Value == "0" && Questions[3].Value == "0" && Questions[4].Value == "0" && Questions[5].Value == "0";

        public BedeckungBundEintrag(int number) : base(number)
        {
            ID = "BedeckungBundEintrag";
            UserFriendlyName = "Bedeckung " + number;
            //Bedeckungsart
            Children.Add(new TextSingularSelectionQuestion
            {
				ID = "Bedeckungsart",
				PossibleAnswers = BedeckungBund.Bedeckungsarten,
				Query = "Bedeckungsart"
            });
			//Betrag 1
            Children.Add(new DecimalQuestion(21,2)
            {
                ID = "Betrag1",
                Query = "Betrag 1"
            });
            //Betrag 2
            Children.Add(new DecimalQuestion(21, 2)
            {
                ID = "Betrag2",
                Query = "Betrag 2"
            });
            //Betrag 3
            Children.Add(new DecimalQuestion(21, 2)
            {
                ID = "Betrag3",
                Query = "Betrag 3"
            });
            //Betrag 4
            Children.Add(new DecimalQuestion(21, 2)
            {
                ID = "Betrag4",
                Query = "Betrag 4"
            });
            //Betrag 5
            Children.Add(new DecimalQuestion(21, 2)
            {
                ID = "Betrag5",
                Query = "Betrag 5"
            });
        }

        /// <summary>
        /// Index 1 returns Betrag1 and index 5 returns Betrag5. Index 0 is the selection question,
        /// so the cast throws InvalidCastException.
        /// </summary>
        internal decimal GetBetrag(int number) => ((DecimalQuestion)Children[number]).Answer;
    }
}
