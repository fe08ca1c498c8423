/*
 * Exception type adding no state; its three constructors pass message and inner exception straight
 * to System.Exception.
 */
namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class UnknownTypeIdException : System.Exception
    {
        public UnknownTypeIdException()
            : base() { }

        public UnknownTypeIdException(string message)
            : base(message) { }

        public UnknownTypeIdException(string message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
