using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for Gruppierung.xaml
    /// </summary>
    public partial class Gruppierung : UserControl
    {
        /// <summary>
        /// Creates the view for a Gruppierung page; the markup and its bindings do the work.
        /// </summary>
        public Gruppierung()
        {
            InitializeComponent();
        }
    }
}
