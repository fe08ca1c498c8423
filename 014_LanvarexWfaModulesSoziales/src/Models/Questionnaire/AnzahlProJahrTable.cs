/*
 * Models a questionnaire table that holds one whole number for each of five years.
 * AnzahlProJahrTable keeps the values in an AnzahlProJahrAnswer and exposes Jahr1 to Jahr5 as
 * properties that read and write the matching answer fields. Every setter follows the same
 * pattern: it ignores an unchanged value and, when the base question is ready, it notifies both
 * the property and Answer. HasDefaultValue treats the table as untouched only while all five
 * numbers are still zero.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;


namespace Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire
{
    /// <summary>
    /// A class for a table that contains a number for each of five years.
    /// </summary>
    public class AnzahlProJahrTable : Question<AnzahlProJahrAnswer>
    {
        

        public int Jahr1
        {
            get { return Answer.Jahr1; }
            set
            {

                // The equality check keeps repeated assignments of the same value from writing or
                // raising events.
                if (Answer.Jahr1 != value)
                {
                    Answer.Jahr1 = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr1);
                        // Answer is raised as well because the year value is stored inside it, so
                        // listeners bound to the whole answer also see the change.
                        RaisePropertyChanged(() => Answer);
                    }
                }
                
            }
        }



        /// <summary>
        /// Jahr2 to Jahr5 repeat the Jahr1 pattern exactly, each bound to its own field of the
        /// answer.
        /// </summary>
        public int Jahr2
        {
            get { return Answer.Jahr2; }
            set
            {

                if (Answer.Jahr2 != value)
                {
                    Answer.Jahr2 = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr2);
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }

        public int Jahr3
        {
            get { return Answer.Jahr3; }
            set
            {

                if (Answer.Jahr3 != value)
                {
                    Answer.Jahr3 = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr3);
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }

        public int Jahr4
        {
            get { return Answer.Jahr4; }
            set
            {

                if (Answer.Jahr4 != value)
                {
                    Answer.Jahr4 = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr4);
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }

        public int Jahr5
        {
            get { return Answer.Jahr5; }
            set
            {

                if (Answer.Jahr5 != value)
                {
                    Answer.Jahr5 = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Jahr5);
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }



        public override bool HasDefaultValue
        {
            get
            {
                // All five must be 0 for the table to count as default: years 0,0,0,0,0 give true,
                // and 0,0,4,0,0 gives false.
                return
                    Answer.Jahr1 == 0 &&
                    Answer.Jahr2 == 0 &&
                    Answer.Jahr3 == 0 &&
                    Answer.Jahr4 == 0 &&
                    Answer.Jahr5 == 0; 
            }
        }

        public AnzahlProJahrTable()
            : base()
        {
            // The base constructor runs first, and a new answer then gives every year the int
            // default of 0, so a new table starts out as default.
            this.answer = new AnzahlProJahrAnswer();
        }
    }


    /// <summary>
    /// A class for the answer of the table AnzahlProJahrTable
    /// </summary>
    public class AnzahlProJahrAnswer
    {
        /// <summary>
        /// Plain storage with no notification of its own; edits made here directly skip the events
        /// that the table properties raise.
        /// </summary>
        public int Jahr1 { get; set; }
        public int Jahr2 { get; set; }
        public int Jahr3 { get; set; }
        public int Jahr4 { get; set; }
        public int Jahr5 { get; set; }
    }
}
