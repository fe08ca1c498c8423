/*
 * Exception with a single constructor that forwards its message to the System.Exception base.
 */
namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class IWfaModuleViewModelNotFoundException : System.Exception
    {
        public IWfaModuleViewModelNotFoundException(string message)
            : base(message) { }
    }
}
