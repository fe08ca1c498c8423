using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown when the ReferencedModelType Property returns a type that could not be resolved.
    /// Resonsible: WfaModuleController
    /// </summary>
    public class ReferencedModelTypeNotFoundException : System.Exception
    {
        public ReferencedModelTypeNotFoundException()
            : base() { }

        public ReferencedModelTypeNotFoundException(System.String message)
            : base(message) { }

        /// <summary>
        /// Use this overload to keep the original type resolution failure as the inner exception.
        /// </summary>
        public ReferencedModelTypeNotFoundException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
