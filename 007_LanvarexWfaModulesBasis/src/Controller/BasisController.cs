/*
 * Exports the module controller to Prism's MEF module catalog through ModuleExport and supplies
 * the identity the WfaModuleController base asks for: the well-known basis module GUID and the
 * fixed type id "1000".
 */
using System;
using System.Windows;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Controller;

using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Lanvarex.Wfa.Modules.Basis.Controller {
    [ModuleExport(typeof(BasisController))]
    public class BasisController : WfaModuleController {

        public override Guid Guid {
            get { return WellKnownNames.BasisModulGuid; }
        }

        public override string TypeId {
            get { return "1000"; }
        }

    }
}
