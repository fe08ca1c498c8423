using Lanvarex.Wfa.Interfaces.Views;
using Microsoft.Practices.Prism.Events;
using System.Collections.Generic;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Notifies the components, that the location of a WfaModules Xml file has changed.
    /// </summary>
    public class SaveLocationChangedEvent :
        CompositePresentationEvent<Dictionary<IWfaModuleView, string>>
    {
    }
}
