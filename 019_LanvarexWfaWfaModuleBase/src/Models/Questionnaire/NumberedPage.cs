/*
 * Page whose number feeds its display texts: Title and the default user-friendly name read "Name
 * Number", and ShortName reads "Number: shortened name". UpdateUserFriendlyName replaces a
 * trailing number in the user-friendly name, and Shorten keeps short names to one line of at most
 * 30 characters plus an ellipsis.
 */
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class NumberedPage : Page, INumberedParentElement
    {
        private int number;

        public new virtual string Title
        {
            // Declared with new, so callers holding the object as a Page get the base Title
            // instead.
            get { return string.Format("{0} {1}", Name, Number); }
        }

        public override string ShortName
        {
            // The setter stores into the base, but this getter never reads that value.
            get { return string.Format("{0}: {1}", Number, Shorten(Name)); }
            set { base.ShortName = value; }
        }

        public override string UserFriendlyName
        {
            get
            {
                if (string.IsNullOrEmpty(userFriendlyName))
                {
                    return String.Format("{0} {1}", Name, Number);
                }
                return base.UserFriendlyName;
            }
            set { base.UserFriendlyName = value; }
        }

        public override string Name
        {
            get { return base.Name; }
            set
            {
                if (base.Name != value)
                {
                    base.Name = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Name);
                    }
                }
            }
        }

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
                        // ShortName is notified too because it contains the number; Title and
                        // UserFriendlyName get no notification.
                        RaisePropertyChanged(() => Number);
                        RaisePropertyChanged(() => ShortName);
                    }
                }
            }
        }

        public NumberedPage(int number)
        {
            Number = number;
        }

        /// <summary>
        /// replaces the number in the userfriendly-name
        /// </summary>
        /// <param name="number">new number</param>
        public virtual void UpdateUserFriendlyName(int number)
        {
            var ufnIndex = UserFriendlyName.LastIndexOf(" ");
            var ufn = UserFriendlyName;

            int userFriendlyNumber;
            // Substring keeps the leading space, which int.TryParse accepts. Example: "Page 3"
            // with number 7 gives " 3", which parses, so the result is "Page 7"; "Page A" stays as
            // it is.
            if (ufnIndex > -1 &&
                int.TryParse(ufn.Substring(ufnIndex), out userFriendlyNumber))
            {
                ufn = ufn.Substring(0, ufnIndex) + " " + number;
            }

            // Assigned even when nothing was replaced, so the computed "Name Number" fallback is
            // passed to the setter.
            UserFriendlyName = ufn;
        }

        /// <summary>
        /// crutches an string -> delete line breaks, cut off to 30 signs
        /// </summary>
        /// <returns></returns>
        protected string Shorten(string bezeichnung)
        {
            if (string.IsNullOrEmpty(bezeichnung)) return String.Empty;

            int index = bezeichnung.IndexOf('\r');
            if (index > -1) bezeichnung = bezeichnung.Substring(0, index); // \r
            index = bezeichnung.IndexOf('\n');
            if (index > -1) bezeichnung = bezeichnung.Substring(0, index); // \n

            // Example: a first line of 40 characters becomes its first 30 plus "...", 33
            // characters in all.
            if (bezeichnung.Length > 30) bezeichnung = bezeichnung.Substring(0, 30) + "...";

            return bezeichnung;
        }
    }
}
