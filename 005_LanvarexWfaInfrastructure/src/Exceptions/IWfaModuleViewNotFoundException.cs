using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown when a HandelsStatistikMoldelView or the ModuleModelClass
    /// does not exist.
    /// </summary>
    public class IWfaModuleViewNotFoundException :
        System.Exception
    {
        public IWfaModuleViewNotFoundException()
            : base() { }

        public IWfaModuleViewNotFoundException(System.String message)
            : base(message) { }

        /// <summary>
        /// The three constructors mirror System.Exception, so a caller can wrap the underlying
        /// failure as the inner exception.
        /// </summary>
        public IWfaModuleViewNotFoundException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
