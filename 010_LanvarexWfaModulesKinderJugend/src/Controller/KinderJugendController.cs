/*
 * Exports a module controller through Prism's MEF module catalog with a fixed identity: the Guid
 * comes from WellKnownNames and the type id is the string "8000".
 */
using System;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Lanvarex.Wfa.Modules.KinderJugend.Controller
{
    [ModuleExport(typeof(KinderJugendController))]
    public class KinderJugendController : WfaModuleController
    {
        public override Guid Guid
        {
            get { return WellKnownNames.KinderJugendModulGuid; }
        }

        public override string TypeId
        {
            get { return "8000"; }
        }
    }
}
