/*
 * Exports this controller as a Prism MEF module and identifies it by the fixed type id "4000" and
 * the Guid taken from WellKnownNames.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Controller
{
    [ModuleExport(typeof(GleichstellungController))]
    public class GleichstellungController : WfaModuleController
    {
        public override string TypeId { get { return "4000"; } }

        public override System.Guid Guid
        {
            get { return WellKnownNames.GleichstellungModulGuid; }
        }
    }

}
