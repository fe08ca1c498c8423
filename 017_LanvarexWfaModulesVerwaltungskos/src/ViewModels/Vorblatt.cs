/*
 * Page view model extending the shared Vorblatt base with one flag, true only when this module's
 * Vorblatt model holds a non-null, non-empty Standardsatz.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.ViewModels
{
	public class Vorblatt : WfaModuleBase.ViewModels.Pages.Vorblatt
	{
		public Vorblatt(IModelBase model)
			: base (model)
		{
			
		}

		public bool Standardsatz_IsVisible
		{
			get
			{
				return !string.IsNullOrEmpty(((Models.Vorblatt) this.Model).Standardsatz);
			}

		}
		
	}
}
