/*
 * Payload contract for base-data changes: an untyped module model plus answers keyed by string.
 */
using System.Collections.Generic;

namespace Lanvarex.Wfa.DataStructures.Interfaces.Models {
    public interface IBaseDataChangedEventPayload {
        object WfaBaseModuleModel { get; set; }
        Dictionary<string, IBaseDataAnswer> BaseDataAnswers { get; }
    }
}
