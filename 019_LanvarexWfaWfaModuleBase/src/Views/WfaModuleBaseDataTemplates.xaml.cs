/*
 * Resource dictionary exported through MEF under the contract name "ApplicationResources", whose
 * constructor loads its XAML content.
 */
using System.Windows;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Lanvarex.Wfa.WfaModuleBase.Views
{
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class WfaModuleBaseDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public WfaModuleBaseDataTemplates()
        {
            InitializeComponent();
        }
    }
}
