/*
 * Adds nothing to DynamicWfaModuleDataTransformer; it only passes the module controller to the
 * base constructor.
 */
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.Interfaces.Controller;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Data
{
	public class VerwaltungskostenBuergerDataTransformer : DynamicWfaModuleDataTransformer
	{
		public VerwaltungskostenBuergerDataTransformer(IWfaModuleController moduleController) : base(moduleController)
		{
		}
	}
}
