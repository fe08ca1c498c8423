/*
 * Code-behind for the Informationsverpflichtungen view with no logic of its own; the constructor
 * only loads the XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for Informationsverpflichtungen.xaml
    /// </summary>
    public partial class Informationsverpflichtungen : UserControl
    {
        public Informationsverpflichtungen()
        {
            InitializeComponent();
        }
    }
}
