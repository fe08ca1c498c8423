/*
 * Loads the table's XAML layout and adds no row handling of its own, so any behaviour comes from
 * the markup and its bindings.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for SteuerVerteilungTable.xaml
    /// </summary>
    public partial class SteuerVerteilungTable
    {
        public SteuerVerteilungTable()
        {
            InitializeComponent();
        }
    }
}
