using System;
using System.Linq;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown when you request a HandelsstatistikBaseModul from ModuleList and
    /// none exists.
    /// </summary>
    public class NoWfaBaseModuleFoundException : System.Exception
    {
        public NoWfaBaseModuleFoundException()
            : base() { }

        public NoWfaBaseModuleFoundException(System.String message)
            : base(message) { }

        /// <summary>
        /// Matches the standard Exception constructors; the inner exception preserves whatever
        /// failure caused the missing base module.
        /// </summary>
        public NoWfaBaseModuleFoundException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
