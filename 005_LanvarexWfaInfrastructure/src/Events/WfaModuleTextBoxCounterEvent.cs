using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Teilt der View mit, dass noch x Zeichen eingegeben werden können, bevor
    /// der Text zu lang ist.
    /// </summary>
    public class WfaModuleTextBoxCounterEvent :
        CompositePresentationEvent<string>
    {
    }
}
