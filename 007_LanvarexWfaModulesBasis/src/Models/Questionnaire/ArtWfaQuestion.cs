/*
 * Defines a single-choice question whose three options are the WFA kinds held in the static
 * strings, and gives each option a boolean for binding. Setting a flag to true writes the matching
 * string into Answer. Each setter then raises its change notice, but only when the base's
 * ReadyToRaiseModelPropertyChangedEvent allows it.
 */
using System.Collections.Generic;

using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models.Questionnaire
{
    public class ArtWfaQuestion : TextSingularSelectionQuestion
    {
        public static string WfaLight = "Vereinfachte WFA";
        public static string Wfa = "Vollinhaltliche WFA";
        public static string WfaBuendelung = "Vollinhaltliche WFA Bündelung";
        public static string WfaBoth = "Beides";

        private bool _isWfaLight = false;
        private bool _isWfa = false;
        private bool _isWfaBuendelung = false;

        public List<string> ArtenListe { get; set; }

        /// <summary>
        /// The base receives a factory for the option list, while ArtenListe gets its own separate
        /// list with the same three values in the same order.
        /// </summary>
        public ArtWfaQuestion() : base(() => new List<string>(){ WfaLight, Wfa, WfaBuendelung })
        {
            ArtenListe = new List<string>() { WfaLight, Wfa, WfaBuendelung };
        }

        public bool IsWfaLight
        {
            get { return _isWfaLight; }
            set
            {
                // A false value only clears this flag and leaves Answer as it was; setting one
                // flag does not reset the other two.
                _isWfaLight = value;
                if (value)
                    Answer = WfaLight;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => IsWfaLight);
            }
        }
        public bool IsWfa
        {
            get { return _isWfa; }
            set
            {
                _isWfa = value;
                if (value)
                    Answer = Wfa;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => IsWfa);
            }
        }
        public bool IsWfaBuendelung
        {
            get { return _isWfaBuendelung; }
            set
            {
                _isWfaBuendelung = value;
                if (value)
                    Answer = WfaBuendelung;
                if (ReadyToRaiseModelPropertyChangedEvent)
                    RaisePropertyChanged(() => IsWfaBuendelung);
            }
        }
    }
}
