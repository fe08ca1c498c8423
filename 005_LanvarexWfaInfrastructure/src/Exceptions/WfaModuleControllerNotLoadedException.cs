/*
 * Exception type adding no state; it derives from Exception through the using for System, and its
 * constructors forward unchanged to the base.
 */
using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class WfaModuleControllerNotLoadedException :
        Exception
    {
        public WfaModuleControllerNotLoadedException()
            : base() { }

        public WfaModuleControllerNotLoadedException(string message)
            : base(message) { }

        public WfaModuleControllerNotLoadedException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
