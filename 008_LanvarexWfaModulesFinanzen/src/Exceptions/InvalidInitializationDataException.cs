/*
 * Exception that carries only a message, for invalid data met during initialization.
 */
using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class InvalidInitializationDataException : System.Exception
    {
        public InvalidInitializationDataException(System.String message)
            : base(message) { }
    }
}
