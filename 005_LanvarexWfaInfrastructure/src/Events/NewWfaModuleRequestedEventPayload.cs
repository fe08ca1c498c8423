/*
 * Plain settable payload for a request to create a new WFA module, bundling base data, the base
 * module model, untyped initialization data, a position and sibling id, and the controller's Guid
 * and name; no property is validated or defaulted here.
 */
using System;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;

namespace Lanvarex.Wfa.Infrastructure.Events
{
    public class NewWfaModuleRequestedEventPayload : INewWfaModuleRequestedEventPayload
    {
        public IParentElement BaseData { get; set; }
        public IWfaBaseModuleModel BaseModule { get; set; }
        public object InitializationData { get; set; }
        public WfaModulePosition ModulePosition { get; set; }
        public WfaSiblingId SiblingId { get; set; }
        public Guid WfaModuleControllerGuid { get; set; }
        public string WfaModuleControllerName { get; set; }
    }
}
