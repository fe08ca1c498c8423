/*
 * Request to create a module: its controller is named by Guid and name, and the request carries
 * the base module, base data, initialization data, position and sibling id.
 */
using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Interfaces.Models
{
    public interface INewWfaModuleRequestedEventPayload
    {
        IParentElement BaseData { get; set; }
        IWfaBaseModuleModel BaseModule { get; set; }
        object InitializationData { get; set; }
        WfaModulePosition ModulePosition { get; set; }
        WfaSiblingId SiblingId { get; set; }
        Guid WfaModuleControllerGuid { get; set; }
        string WfaModuleControllerName { get; set; }
    }
}
