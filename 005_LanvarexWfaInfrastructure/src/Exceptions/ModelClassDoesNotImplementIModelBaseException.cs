using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown when a model does not implement the interface IModelBase
    /// </summary>
    public class ModelClassDoesNotImplementIModelBaseException : System.Exception
    {
        public ModelClassDoesNotImplementIModelBaseException()
            : base() { }

        public ModelClassDoesNotImplementIModelBaseException(System.String message)
            : base(message) { }

        /// <summary>
        /// As with the base exception, innerException keeps the original failure when a model type
        /// check is rethrown.
        /// </summary>
        public ModelClassDoesNotImplementIModelBaseException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
