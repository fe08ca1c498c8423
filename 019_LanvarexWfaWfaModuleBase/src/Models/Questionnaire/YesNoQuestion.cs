/*
 * Models a yes/no question backed by two radio-style flags, YesIsChecked and NoIsChecked, kept
 * mutually exclusive with Answer. Setting a flag to true clears the other through its property and
 * sets Answer. The Answer setter writes the flag fields directly, so the chain does not loop back
 * into the properties. Setting a flag to false changes neither the other flag nor Answer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Soap;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class YesNoQuestion : Question<bool>
    {
        #region Protected Fields

        protected string noButtonText;

        protected bool noIsChecked = false;

        protected string yesButtonText;

        protected bool yesIsChecked = false;

        /// <summary>
        /// The fields start false, so the constructor always checks one flag: DefaultIsYes true
        /// goes through YesIsChecked and sets Answer to true; false goes through NoIsChecked and
        /// sets Answer to false.
        /// </summary>
        public YesNoQuestion(bool DefaultIsYes):base()
        {
            NoButtonText = Resources.NoButtonText;
            YesButtonText = Resources.YesButtonText;
            if (!this.yesIsChecked && !this.noIsChecked)
                if (DefaultIsYes)
                    YesIsChecked = true;
                else
                    NoIsChecked = true;
        }
        

        #endregion Protected Fields
        #region Public Properties

        public override bool Answer
        {
            get
            {
                return answer;
            }
            set
            {
                // Only a real change updates the flags, marks the question consistent and raises
                // the Answer event.
                if (answer != value)
                {
                    answer = value;
                    if (value)
                    {
                        // Fields are written directly, so no change notification is raised for
                        // YesIsChecked or NoIsChecked here.
                        this.yesIsChecked = true;
                        this.noIsChecked = false;
                    }
                    else
                    {
                        this.noIsChecked = true;
                        this.yesIsChecked = false;
                    }
                    IsConsistent = true;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }
        public string NoButtonText
        {
            get
            {
                return noButtonText;
            }
            set
            {
                if (noButtonText != value)
                {
                    noButtonText = value;
                    // Raised whether or not ReadyToRaiseModelPropertyChangedEvent is set, unlike
                    // Answer.
                    RaisePropertyChanged(() => NoButtonText);
                }
            }
        }
        public bool NoIsChecked
        {
            get
            {
                return this.noIsChecked;
            }
            set
            {
                if (this.noIsChecked != value)
                {
                    this.noIsChecked = value;
                    if (noIsChecked)
                    {
                        // Example: with yes checked, setting NoIsChecked true stores it, clears
                        // YesIsChecked (whose setter does nothing more for false), then sets
                        // Answer false, which rewrites both fields to the same values.
                        this.YesIsChecked = false;
                        this.Answer = false;
                    }
                }
            }
        }
        public string YesButtonText
        {
            get
            {
                return yesButtonText;
            }
            set
            {
                if (yesButtonText != value)
                {
                    yesButtonText = value;
                    RaisePropertyChanged(() => YesButtonText);
                }
            }
        }
        public bool YesIsChecked
        {
            get
            {
                return yesIsChecked;
            }
            set
            {
                if (yesIsChecked != value)
                {
                    yesIsChecked = value;
                    if (yesIsChecked)
                    {
                        // Clearing the other flag first and then setting Answer leaves yes true,
                        // no false and Answer true.
                        this.NoIsChecked = false;
                        this.Answer = true;
                    }
                }
            }
        }
        #endregion Public Properties
    }
}
