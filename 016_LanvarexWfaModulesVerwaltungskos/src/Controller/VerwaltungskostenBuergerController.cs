/*
 * Registers this module's controller for Prism's MEF module loading and gives it a fixed Guid from
 * WellKnownNames and a type id string.
 */
using System;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Controller
{
	[ModuleExport(typeof(VerwaltungskostenBuergerController))]
	public class VerwaltungskostenBuergerController : WfaModuleController
	{
		#region WfaModuleController Members

		public override Guid Guid
		{
			get { return WellKnownNames.VerwaltungskostenBuergerModulGuid; }
		}

		public override string TypeId
		{
			// Same "3000" as VerwaltungskostenBuergerModel.TypeId returns.
			get { return "3000"; }
		}
		#endregion
	}
}
