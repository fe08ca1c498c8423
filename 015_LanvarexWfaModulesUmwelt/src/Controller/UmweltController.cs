/*
 * Exports this module controller through Prism's MEF module catalog, identifying the module by a
 * shared well-known Guid and the fixed type id "6500".
 */
namespace Lanvarex.Wfa.Modules.Umwelt.Controller
{
    using DataStructures;
    using WfaModuleBase.Controller;

    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    using Models;

    [ModuleExport(typeof(UmweltController))]
    public class UmweltController : WfaModuleController
    {
        /// <inheritdoc />
        public override System.Guid Guid => WellKnownNames.UmweltModulGuid;

        /// <inheritdoc />
        public override string TypeId => "6500";
    }
}
