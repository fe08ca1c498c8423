/*
 * Code-behind for a ResourceDictionary of data templates. MEF exports it under the
 * ApplicationResources contract, and it loads its XAML on construction.
 */
namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Views
{
    using System.ComponentModel.Composition;
    using System.Windows;

    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class KonsumentenschutzModelDataTemplates : ResourceDictionary
    {
        [ImportingConstructor]
        public KonsumentenschutzModelDataTemplates()
        {
            this.InitializeComponent();
        }
    }
}
