/*
 * Exported through MEF as a ResourceDictionary under the contract "ApplicationResources", so any
 * importer of that contract receives these XAML-defined resources.
 */
namespace Lanvarex.Wfa.Modules.KinderJugend.Views
{
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Practices.Prism.Regions;

    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class KinderJugendModelDataTemplates : ResourceDictionary
    {
        #region Constructors and Destructors

        [ImportingConstructor]
        public KinderJugendModelDataTemplates()
        {
            // Loads the entries declared in the paired XAML file.
            this.InitializeComponent();
        }
        #endregion
    }
}
