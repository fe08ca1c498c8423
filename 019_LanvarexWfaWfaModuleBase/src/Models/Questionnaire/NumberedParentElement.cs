/*
 * Parent element that carries a number and uses it to derive display names. ShortName falls back
 * to UserFriendlyName, which falls back to Name joined with Number, and UpdateUserFriendlyName
 * rewrites a trailing number in the stored name.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.ViewModel;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class NumberedParentElement : ParentElement, INumberedParentElement
    {
        /// <summary>
        /// nur, wenn ein Element dieser Klasse als UserFriendlyName null ist
        /// </summary>
        public override string ShortName
        {
            get
            {
                // With no short name set, the getter returns UserFriendlyName; a stored non-empty
                // short name is returned as is.
                if (string.IsNullOrEmpty(shortName))
                {
                    return UserFriendlyName;
                }

                if (string.IsNullOrEmpty(shortName))
                    shortName = GetResource("ShortName", Name);
                return shortName;
            }
            set
            {
                if (shortName != value)
                {
                    shortName = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => ShortName);
                    }
                }
            }
        }

        /// <summary>
        /// nur für SQL-Selektion, nur hier pro Instanz 
        /// </summary>
        public override string UserFriendlyName
        {
            get
            {
                if (string.IsNullOrEmpty(userFriendlyName))
                {
                    // No separator is inserted: Name Kind with Number 2 gives Kind2, while
                    // UpdateUserFriendlyName produces Kind 2.
                    return Name + number.ToString();
                }
                return base.UserFriendlyName;
            }
            set { base.UserFriendlyName = value; }
        }

        private int number;
        public int Number
        {
            get { return number; }
            set
            {
                if (number != value)
                {
                    number = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Number);
                    }
                }
            }
        }

        public NumberedParentElement(int number)
            : base()
        {
            // Goes through the setter, which raises PropertyChanged only if
            // ReadyToRaiseModelPropertyChangedEvent is already true.
            this.Number = number;
        }

        public virtual void UpdateUserFriendlyName(int number)
        {
            string prefix = string.IsNullOrEmpty(userFriendlyName) ? Name + " " + number.ToString() : UserFriendlyName;
            // Replaces a trailing space-separated integer: Kind 1 with number 3 becomes Kind 3, as
            // int.TryParse accepts the leading space kept by Substring. A name without a space, or
            // whose last word is not a number, such as Anhang, is stored unchanged.
            int i = prefix.LastIndexOf(" ");
            int ignore;
            if (i > -1 && int.TryParse(prefix.Substring(i), out ignore))
            {
                prefix = prefix.Substring(0, i) + " " + number.ToString();
            }
            UserFriendlyName = prefix;
        }
    }
}
