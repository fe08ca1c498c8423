/*
 * Models a questionnaire item with three choices, keeping the chosen one as a string answer and
 * mirroring it in three nullable flags. Writing Answer with one of the three resource texts sets
 * that text's flag and clears the other two. Setting a flag to true clears the other flags and
 * writes the matching text back into Answer, so both views stay aligned whichever side the UI
 * binds to. Each setter acts only when the value actually changes, and it raises change
 * notifications only while the base class reports that it is ready. ConvertXmlToModel and
 * AnswerXml translate between the stored text and the one-letter codes used in XML.
 */
using System;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    [Serializable]
    public class YesYesOtherNoUnknownQuestion : Question<String>
    {
        private bool isVisible = true;

        protected String noButtonText;

        /// <summary>
        /// The three flags start as false, not null, so a new question shows no option selected
        /// until Answer or a flag is set.
        /// </summary>
        protected Boolean? noIsChecked = false;

        protected String yesButtonText;

        protected Boolean? yesIsChecked = false;

        protected String yesOtherButtonText;

        protected Boolean? yesOtherIsChecked = false;

        /// <summary>
        /// Captions come from the same resource texts that the Answer setter and the flag setters
        /// use. While the captions are left unchanged, AnswerXml's comparisons against them
        /// therefore match those answers.
        /// </summary>
        public YesYesOtherNoUnknownQuestion()
        {
            NoButtonText = Resources.NeinButtonText;
            YesButtonText = Resources.JaButtonText;
            YesOtherButtonText = Resources.JaAndereButtonText;
        }

        public override string Answer
        {
            get { return answer; }

            set
            {
                // The equality guard also ends the cascade: a flag setter writes Answer, and
                // Answer then rewrites the flag fields directly without calling any property
                // setter back.
                if (answer != value)
                {
                    answer = value;
                    // Sets the matching flag field and clears the other two. An
                    // unmatched value leaves every flag as it was.
                    if (value == Resources.JaButtonText)
                    {
                        yesIsChecked = true;
                        noIsChecked = false;
                        yesOtherIsChecked = false;
                    }
                    else if (value == Resources.NeinButtonText)
                    {
                        noIsChecked = true;
                        yesIsChecked = false;
                        yesOtherIsChecked = false;
                    }
                    else if (value == Resources.JaAndereButtonText)
                    {
                        yesOtherIsChecked = true;
                        yesIsChecked = false;
                        noIsChecked = false;
                    }
                    // IsConsistent becomes true on every actual change, even when the new value
                    // matches none of the three texts.
                    IsConsistent = true;
                    // Change events are raised for Answer and for the flags.
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => Answer);
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesIsChecked);
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => NoIsChecked);
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesOtherIsChecked);
                }
            }
        }

        public Boolean IsVisible
        {
            get { return isVisible; }

            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => IsVisible);
                }
            }
        }

        public String NoButtonText
        {
            get { return noButtonText; }
            set
            {
                if (noButtonText != value)
                {
                    noButtonText = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => NoButtonText);
                }
            }
        }

        public Boolean? NoIsChecked
        {
            get { return noIsChecked; }
            set
            {
                if (noIsChecked != value)
                {
                    noIsChecked = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => NoIsChecked);
                    // Only true cascades. Setting false or null just clears this flag, so no
                    // option may appear selected while Answer still holds the old text.
                    if (noIsChecked == true)
                    {
                        YesIsChecked = false;
                        // This step clears the yes-other field directly, so it raises no
                        // YesOtherIsChecked notification itself; the following Answer write raises
                        // one if the answer changes.
                        yesOtherIsChecked = false;
                        Answer = Resources.NeinButtonText;
                    }
                }
            }
        }

        public String YesButtonText
        {
            get { return yesButtonText; }
            set
            {
                if (yesButtonText != value)
                {
                    yesButtonText = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesButtonText);
                }
            }
        }

        public Boolean? YesIsChecked
        {
            get { return yesIsChecked; }
            set
            {
                if (yesIsChecked != value)
                {
                    yesIsChecked = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesIsChecked);
                    // Example: with No checked, setting this to true calls NoIsChecked = false,
                    // which does not cascade because it is false. It then calls YesOtherIsChecked
                    // = false and finally Answer = yes text, which rewrites the fields and raises
                    // the four notifications.
                    if (yesIsChecked == true)
                    {
                        NoIsChecked = false;
                        YesOtherIsChecked = false;
                        Answer = Resources.JaButtonText;
                    }
                }
            }
        }

        public String YesOtherButtonText
        {
            get { return yesOtherButtonText; }
            set
            {
                if (yesOtherButtonText != value)
                {
                    yesOtherButtonText = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesOtherButtonText);
                }
            }
        }

        public Boolean? YesOtherIsChecked
        {
            get { return yesOtherIsChecked; }
            set
            {
                if (yesOtherIsChecked != value)
                {
                    yesOtherIsChecked = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => YesOtherIsChecked);
                    if (yesOtherIsChecked == true)
                    {
                        NoIsChecked = false;
                        YesIsChecked = false;
                        Answer = Resources.JaAndereButtonText;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the caption for a code but does not assign Answer; any other code, including
        /// null, gives an empty string.
        /// </summary>
        public String ConvertXmlToModel(String xml)
        {
            if (xml == "J")
                return YesButtonText;
            if (xml == "N")
                return NoButtonText;
            if (xml == "M")
                return YesOtherButtonText;
            return String.Empty;
        }

        /// <summary>
        ///     Gets the answer XML.
        /// </summary>
        /// <value> The answer XML. </value>
        public string AnswerXml
        {
            get
            {
                // Compares against the current captions, so an answer that matches none of the
                // three, or null, yields an empty string.
                return Answer == YesButtonText? "J" : 
                    Answer == NoButtonText? "N" : 
                    Answer == YesOtherButtonText? "M" : string.Empty;
            }
        }



    }
}
