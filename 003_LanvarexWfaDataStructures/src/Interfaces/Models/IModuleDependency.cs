/*
 * Links a source module type id to a target one and carries the target's name and an Exists flag.
 */
namespace Lanvarex.Wfa.DataStructures.Interfaces.Models {
    public interface IModuleDependency {
        string SourceModuleTypeId { get; set; }
        string TargetModuleTypeId { get; set; }
        string TargetModuleName { get; set; }
        bool Exists { get; set; }
    }
}
