/*
 * Exception type with no extra state: it has no field for the actual count, so any detail has to
 * go in the message.
 */
using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Wird ausgelöst, wenn die ModuleList.BaseModule.Count ungleich 1 ist.
    /// </summary>
    public class WfaBaseModuleCountException :
        System.Exception
    {
        public WfaBaseModuleCountException()
            : base() { }

        public WfaBaseModuleCountException(System.String message)
            : base(message) { }

        public WfaBaseModuleCountException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
