/*
 * Code-behind for the AusmassBereicheJahreTable user control; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for AusmassBereicheJahreTable.xaml
    /// </summary>
    public partial class AusmassBereicheJahreTable : UserControl
    {
        public AusmassBereicheJahreTable()
        {
            InitializeComponent();
        }
    }
}
