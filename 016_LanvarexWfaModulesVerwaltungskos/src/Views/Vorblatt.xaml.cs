using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Views
{
    /// <summary>
    /// Interaction logic for Vorblatt.xaml
    /// </summary>
    public partial class Vorblatt : UserControl
    {
        /// <summary>
        /// Creates the view for the Vorblatt page; all behaviour comes from the XAML and its data
        /// context.
        /// </summary>
        public Vorblatt()
        {
            InitializeComponent();
        }
    }
}
