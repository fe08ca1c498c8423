/*
 * Plain implementation of IModuleDependency whose values the constructor sets and which stay
 * writable.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.DataStructures.Models {
    public class ModuleDependency : IModuleDependency {
        public string SourceModuleTypeId { get; set; }
        public string TargetModuleTypeId { get; set; }
        public bool Exists { get; set; }
        public string TargetModuleName { get; set; }

        /// <summary>
        /// The parameter order differs from the property declaration order, with the name before
        /// the exists flag, so positional calls must follow this order.
        /// </summary>
        public ModuleDependency(string sourceModuleTypeId, string targetModuleTypeId, string targetModuleName, bool exists) {
            SourceModuleTypeId = sourceModuleTypeId;
            TargetModuleTypeId = targetModuleTypeId;
            TargetModuleName = targetModuleName;
            Exists = exists;
        }
    }
}
