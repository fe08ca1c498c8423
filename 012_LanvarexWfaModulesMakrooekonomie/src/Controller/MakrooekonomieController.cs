/*
 * Exports this controller as a Prism MEF module that identifies itself by a GUID shared through
 * WellKnownNames and by a constant type id string.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Controller
{
	[ModuleExport(typeof(MakrooekonomieController))]
	public class MakrooekonomieController : WfaModuleController
	{
		public override Guid Guid
		{
			get { return WellKnownNames.MakrooekonomieModulGuid; }
		}

		public override String TypeId
		{
			get { return "6000"; }
		}
	}
}
