/*
 * Exception that passes its message straight to System.Exception and adds nothing else.
 */
namespace Lanvarex.Wfa.Infrastructure.Exceptions
{
    public class IWfaModuleDataTransformerNotFoundException : System.Exception
    {
        public IWfaModuleDataTransformerNotFoundException(string message)
            : base(message) { }
    }
}
