using System;
using System.Collections.Generic;
using Lanvarex.Wfa.DataStructures;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    /// <summary>
    /// Triggers if a WfaModule is closed/disposed by the user.
    /// </summary>
    public class WfaModuleClosedEvent :
        CompositePresentationEvent<KeyValuePair<String, WfaSiblingId>>
    {
    }
}
