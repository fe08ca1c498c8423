/*
 * Exception type with the three standard constructors, each passing its arguments straight to
 * System.Exception; it adds no members of its own.
 */
using System;

namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class ResourceKeyNotFoundException : System.Exception
    {
        public ResourceKeyNotFoundException()
            : base() { }

        public ResourceKeyNotFoundException(System.String message)
            : base(message) { }

        public ResourceKeyNotFoundException(System.String message, System.Exception innerException)
            : base(message, innerException) { }
    }
}
