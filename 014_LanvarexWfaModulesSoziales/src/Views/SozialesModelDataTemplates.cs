/*
 * Soziales data templates as a resource dictionary, exported through MEF under the
 * "ApplicationResources" contract so that importers receive it as a ResourceDictionary.
 */
namespace Lanvarex.Wfa.Modules.Soziales.Views {
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    
    
    [ExportAttribute("ApplicationResources", typeof(ResourceDictionary))]
    public partial class SozialesModelDataTemplates : ResourceDictionary {
        [ImportingConstructorAttribute()]
        public SozialesModelDataTemplates() {
            this.InitializeComponent();
        }
    }
}
