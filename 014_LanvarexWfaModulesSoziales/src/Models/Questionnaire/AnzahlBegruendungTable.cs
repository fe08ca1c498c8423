/*
 * Models a questionnaire table that holds one whole number and a text justification.
 * AnzahlBegruendungTable wraps an AnzahlBegruendungAnswer and exposes its two fields as
 * properties. Each setter writes through to that answer and, once the base question allows it,
 * raises change notifications for both the property and the whole Answer. HasDefaultValue tells
 * whether anything has been entered yet.
 */
using System.Linq.Expressions;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;


namespace Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire
{
    /// <summary>
    /// A class for a table that contains a number and its justification.
    /// </summary>
    public class AnzahlBegruendungTable : Question<AnzahlBegruendungAnswer>
    {



        public int Anzahl
        {
            get { return Answer.Anzahl; }
            set
            {

                // Only a real change writes and notifies, so assigning the same number again
                // raises no events.
                if (Answer.Anzahl != value)
                {
                    Answer.Anzahl = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Anzahl);
                        // Answer is announced as well because the field lives inside it, so
                        // anything bound to the whole answer also sees the edit.
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }


        public string Begruendung
        {
            get { return Answer.Begruendung; }
            set
            {

                if (Answer.Begruendung != value)
                {
                    Answer.Begruendung = value;

                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Begruendung);
                        RaisePropertyChanged(() => Answer);
                    }
                }

            }
        }


        

        public override bool HasDefaultValue
        {
            get
            {
                // Empty means a number of 0 and a null or empty text: Anzahl 0 with Begruendung ""
                // gives true, while Anzahl 3 gives false.
                return
                    Answer.Anzahl == 0 &&
                    string.IsNullOrEmpty(Answer.Begruendung);
                    
            }
        }

        public AnzahlBegruendungTable()
          
        {
             // Starting the text at an empty string instead of null means a fresh table reads as
             // default and the getter returns a non-null string.
             answer = new AnzahlBegruendungAnswer { Begruendung = string.Empty };
     
        }
    }


    /// <summary>
    /// A class for the answer of the table AnzahlBegruendungTable
    /// </summary>
    public class AnzahlBegruendungAnswer
    {
        public int Anzahl { get; set; }
        public string Begruendung { get; set; }
        
    }
}
