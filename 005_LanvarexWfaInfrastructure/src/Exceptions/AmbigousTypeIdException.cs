/*
 * Exception carrying only a caller-supplied message; it adds no fields to System.Exception.
 */
namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class AmbigousTypeIdException : System.Exception
    {
        public AmbigousTypeIdException(string message)
            : base(message) { }
    }
}
