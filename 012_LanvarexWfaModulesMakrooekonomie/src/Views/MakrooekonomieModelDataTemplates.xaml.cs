namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views
{
    using System.ComponentModel.Composition;
    using System.Windows;

    /// <summary>
    /// Instantiates the data templates ResourceDictionary
    /// </summary>
    [Export("ApplicationResources", typeof(ResourceDictionary))]
    public partial class MakrooekonomieModelDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the MakrooekonomieModelDataTemplates class.
        /// </summary>
        [ImportingConstructor]
        public MakrooekonomieModelDataTemplates()
        {
            // This class is exported under the "ApplicationResources" contract, so MEF composition
            // can collect these data templates with the other application resource dictionaries.
            InitializeComponent();
        }
    }
}
