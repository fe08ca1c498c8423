/*
 * Resource dictionary exported through MEF under the contract name "ApplicationResources" with
 * type ResourceDictionary, so any import of that contract can receive it.
 */
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Markup;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Views
{
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class GleichstellungDataTemplates : ResourceDictionary, IComponentConnector
    {
        [ImportingConstructor]
        public GleichstellungDataTemplates()
        {
            // Loads the XAML-defined entries into this dictionary; without this call the exported
            // instance would hold none of them.
            this.InitializeComponent();
        }
    }
}
