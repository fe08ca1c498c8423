/*
 * Resource dictionary exported under the "ApplicationResources" contract so that importers of that
 * contract receive it as a ResourceDictionary.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Views
{
	[Export("ApplicationResources", typeof(ResourceDictionary))]
	public partial class VerwaltungskostenUnternehmenModelDataTemplates : ResourceDictionary
	{
		[ImportingConstructor]
		public VerwaltungskostenUnternehmenModelDataTemplates()
		{
			InitializeComponent();
		}
	}
}
