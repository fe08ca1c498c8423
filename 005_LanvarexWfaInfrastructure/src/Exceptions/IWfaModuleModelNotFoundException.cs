/*
 * Message-only exception; the constructor forwards the text to System.Exception unchanged.
 */
namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class IWfaModuleModelNotFoundException : System.Exception
    {
        public IWfaModuleModelNotFoundException(string message)
            : base(message) { }
    }
}
