/*
 * Exception type adding no state; its three constructors forward to System.Exception.
 */
using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class UnableToCreateExportedWfaModuleStubException :
        System.Exception
    {
        public UnableToCreateExportedWfaModuleStubException()
            : base() { }

        public UnableToCreateExportedWfaModuleStubException(System.String message)
            : base(message) { }

        /// <summary>
        /// Keeps the causing exception as InnerException so the original stack trace survives.
        /// </summary>
        public UnableToCreateExportedWfaModuleStubException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
