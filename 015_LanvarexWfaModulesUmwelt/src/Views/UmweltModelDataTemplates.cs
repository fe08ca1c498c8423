/*
 * Resource dictionary exported through MEF under the contract name "ApplicationResources", so
 * importers of that contract receive its contents.
 */
using System.Windows;
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.Modules.Umwelt.Views
{
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class UmweltModelDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public UmweltModelDataTemplates()
        {
            InitializeComponent();
        }
    }
}
