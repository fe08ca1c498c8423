/*
 * Declares the consumer-protection module's controller and exports it through MEF as a Prism
 * module. It identifies itself by a fixed Guid from WellKnownNames and the type id "9000", and
 * inherits all other behaviour from WfaModuleController.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Controller
{
    [ModuleExport(typeof(KonsumentenschutzController))]
    public class KonsumentenschutzController : WfaModuleController
    {
        public override Guid Guid
        {
            get { return WellKnownNames.KonsumentenschutzModulGuid; }
        }

        /// <summary>
        /// The id is a constant string, so every instance reports "9000".
        /// </summary>
        public override string TypeId
        {
            get { return "9000"; }
        }
    }
}
