/*
 * Code-behind for a XAML resource dictionary that MEF exports under the contract name
 * ApplicationResources; InitializeComponent loads the markup into it.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace Lanvarex.Wfa.DataStructures.Views {
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class DataStructuresDataTemplates : ResourceDictionary {
        [ImportingConstructor]
        public DataStructuresDataTemplates() {
            InitializeComponent();
        }
    }
}
