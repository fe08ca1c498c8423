/*
 * Exports a module controller to Prism's MEF module catalog. It identifies the module by the fixed
 * Guid from WellKnownNames and by a constant type id string.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System;

namespace Lanvarex.Wfa.Modules.Soziales.Controller
{
    [ModuleExport(typeof(SozialesController))]
    public class SozialesController : WfaModuleController
    {
        #region Public Members
        public override Guid Guid
        {
            get
            {
                return WellKnownNames.SozialesModulGuid;
            }
        }

        public override string TypeId
        {
            get
            {
                // The id is a literal, so every instance reports the same value.
                return "7000";
            }
        }

        #endregion
    }
}
