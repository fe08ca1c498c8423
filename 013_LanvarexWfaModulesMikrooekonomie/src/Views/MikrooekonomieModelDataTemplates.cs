/*
 * ResourceDictionary code-behind that MEF exports under ApplicationResources; its importing
 * constructor loads the dictionary's XAML.
 */
using System.Windows;
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Views
{
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class MikrooekonomieModelDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public MikrooekonomieModelDataTemplates()
        {
            InitializeComponent();
        }
    }
}
