using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Wird ausgelöst, wenn die View einem Eintrag mitteilen soll, dass der Textinhalt zulang ist
    /// </summary>
    public class TextIsTooLongException : System.Exception
    {
        public TextIsTooLongException()
            : base() { }

        public TextIsTooLongException(System.String message)
            : base(message) { }

        /// <summary>
        /// Same three constructors as System.Exception; the inner exception keeps an underlying
        /// failure.
        /// </summary>
        public TextIsTooLongException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
