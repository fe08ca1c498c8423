/*
 * Resource dictionary of module data templates, exported through MEF under the contract
 * "ApplicationResources" as a ResourceDictionary; the importing constructor only loads the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for VerwaltungskostenBuergerModelDataTemplates.xaml
    /// </summary>
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class VerwaltungskostenBuergerModelDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public VerwaltungskostenBuergerModelDataTemplates()
        {
            InitializeComponent();
        }
    }
}
