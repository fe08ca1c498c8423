/*
 * Code-behind for the Informationsverpflichtung view with no logic of its own; the constructor
 * only loads the XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for Informationsverpflichtung.xaml
    /// </summary>
    public partial class Informationsverpflichtung : UserControl
    {
        public Informationsverpflichtung()
        {
            InitializeComponent();
        }
    }
}
