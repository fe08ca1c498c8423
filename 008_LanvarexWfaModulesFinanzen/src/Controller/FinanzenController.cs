/*
 * Registers the finance module with Prism through MEF and gives it a fixed identity: a well-known
 * Guid and the type id "2000".
 */
using System;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;

namespace Lanvarex.Wfa.Modules.Finanzen.Controller
{
	[ModuleExport(typeof(FinanzenController))]
	public class FinanzenController : WfaModuleController
	{
		public override Guid Guid
		{
			get { return WellKnownNames.FinanzenModulGuid; }
		}

		public override string TypeId
		{
			get { return "2000"; }
		}
	}
}
