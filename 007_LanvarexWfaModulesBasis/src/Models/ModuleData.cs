/*
 * Value type grouping a module's GUID, type id, module name and controller name as public fields.
 */
using System;

namespace Lanvarex.Wfa.Modules.Basis.Models {
    public struct ModuleData {
        public Guid ModulGuid;
        public string TypeId;
        public string ModuleName;
        public string ControllerName;
    }
}
