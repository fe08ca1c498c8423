/*
 * Module-level view model that adds nothing to DynamicWfaModuleViewModel and passes the module
 * model and sibling id straight to its base constructor.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.ViewModels;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.ViewModels
{
	public class VerwaltungskostenUnternehmenViewModel : DynamicWfaModuleViewModel
	{
		public VerwaltungskostenUnternehmenViewModel(IWfaModuleModel model, WfaSiblingId siblingId)
			: base(model, siblingId)
		{	
		}
	}
}
