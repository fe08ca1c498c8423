/*
 * Holds a text question with an IsAvailable flag. The Answer setter only enforces MaxLength before
 * storing; it runs no SQL validation. IsAvailable changes are excluded from model property-change
 * reporting.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class OptionalYearQuestion : TextQuestion
    {
        private bool isAvailable = true;

        public override string Answer
        {
            get
            {
                return base.Answer;
            }
            set
            {
                if (answer != value)
                {   
                    // A text that is too long throws TextIsTooLongException and leaves
                    // IsConsistent and ErrorText unchanged.
                    if (value.ToString().Length > MaxLength)
                    {
                        // Hier kann der Fehler nicht auftreten, da im Editfeld der
                        // Input auf Maxlength gesetzt ist. Dies ist relevant für XML-Import.
                        throw new Infrastructure.Exceptions.TextIsTooLongException(String.Format(Resources.TextIsTooLong, MaxLength));
                    }

                    answer = value;
                    // Any accepted text marks the question consistent.
                    this.IsConsistent = true;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Answer);
                    }
                }
            }
        }

        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
            set
            {
                if (isAvailable != value)
                {
                    isAvailable = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                        RaisePropertyChanged(() => IsAvailable);
                }
            }
        }

        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Returns false for the IsAvailable name, so toggling availability is not reported as
            // a model change. All other names follow the base decision.
            return propertyName != GetPropertyName(() => IsAvailable) && base.DoRaiseModelPropertyChangedEvent(propertyName);
            
        }
    }
}
